using UnityEngine;
using System.Collections.Generic;
using callback;

namespace ItemShop {

    /// <summary>
    /// Sells cargos, licences and the tree upgrade for their DataBase price, and tells its listeners
    /// each time something is bought.
    /// </summary>
    public class Shop : Singleton<Shop> {

        public string curUseCargo = "cargo1";
        List<callbackVoid> list_onStateChange = new List<callbackVoid>();

        public void addOnStateChange(callbackVoid callback) {
            list_onStateChange.Add(callback);
        }

        public string getCurUseCargo() {
            return curUseCargo;
        }

        /// <summary>
        /// With too little money nothing changes; the tree upgrade "treeN" is sold only while the tree
        /// is below level N.
        /// </summary>
        public void buy(string id) {
            ulong price = ulong.Parse(string.Empty + DataBase.Instance.getRecord(id)["price"]);
            if (id.StartsWith("tree") && Tree.Instance.CurLevel >= int.Parse(id.Substring("tree".Length)))
                return;
            if (!Cargo.Instance.checkMoneyEnough(price))
                return;
            Cargo.Instance.decreaseMoney(price);
            if (id.StartsWith("cargo")) {
                curUseCargo = id;
            } else if (id.StartsWith("license")) {
                license.Instance.id = id;
            } else {
                Tree.Instance.levelUp();
            }
            foreach (callbackVoid callback in list_onStateChange) {
                callback();
            }
        }
    }
}
