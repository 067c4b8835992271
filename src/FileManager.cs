/*
 * Loads the game state from PlayerPrefs in Start, with defaults for a first run, and hands it to
 * Tree, Shop, license, Cargo, BussinessMan, StoneState and butterflyManager. Save reads the same
 * state back from them and writes it under the same keys. Start reaches the managers through
 * Instance, so they must exist in the scene by then. OnApplicationQuit saves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's start: loads the save from PlayerPrefs, or a new game where there is none, and hands
/// it to the tree, cargo, shop, licence, merchant and butterflies. Saves them all again on Save and
/// on quit.
/// </summary>
public class FileManager : Singleton<FileManager> {

    /// <summary>
    /// Fruit counts are kept as fruit1 to fruit9 in both Start and Save, so the same keys are read
    /// and written.
    /// </summary>
    const int fruitKinds = 9;

    void Start() {
        // A negative HP makes the tree take its table's HP.
        Tree.Instance.init(PlayerPrefs.GetInt("height", 1), PlayerPrefs.GetInt("level", 1), PlayerPrefs.GetFloat("hp", -1));

        // The saved cargo id goes both to the shop, as the cargo in use, and to Cargo.Init.
        string cargo = PlayerPrefs.GetString("cargo", "cargo1");
        ItemShop.Shop.Instance.curUseCargo = cargo;
        license.Instance.id = PlayerPrefs.GetString("license", "license1");
        Hashtable fruit = new Hashtable();
        for (int i = 1; i <= fruitKinds; i++) {
            fruit["fruit" + i] = PlayerPrefs.GetInt("fruit" + i, 0);
        }
        // Money and vibranium are ulongs, which PlayerPrefs has no type for, so they are kept as
        // decimal strings with "0" for a first run.
        Cargo.Instance.Init(cargo, ulong.Parse(PlayerPrefs.GetString("money", "0")), ulong.Parse(PlayerPrefs.GetString("vibranium", "0")), fruit);

        BussinessMan.State state = (BussinessMan.State)PlayerPrefs.GetInt("merchant", (int)BussinessMan.State.beforemeet);
        BussinessMan.Instance.init(state, PlayerPrefs.GetInt("star", 0));
        // Only stone2 changes, and only for a merchant past the gem; otherwise the stones keep
        // their default notme.
        if (state == BussinessMan.State.aftergem)
            StoneState.Instance.stoneStateChange("stone2", stoneState.STONESTATE.me);

        List<struct_string_float> butterflies = new List<struct_string_float>();
        int count = PlayerPrefs.GetInt("butterflies", 0);
        // Butterflies are read as butterfly0, butterflyY0 and onward up to the saved count, so
        // keys left over from a longer list are never read.
        for (int i = 0; i < count; i++) {
            butterflies.Add(new struct_string_float(PlayerPrefs.GetString("butterfly" + i), PlayerPrefs.GetFloat("butterflyY" + i)));
        }
        butterflyManager.Instance.init(butterflies);

        // The tree's hit handler is registered only after the tree is initialised above.
        touchManager.Instance.AddClickLaistener(Tree.Instance.hitted);
    }

    public void Save() {
        PlayerPrefs.SetInt("height", Tree.Instance.CurHeight);
        PlayerPrefs.SetInt("level", Tree.Instance.CurLevel);
        PlayerPrefs.SetFloat("hp", (float)Tree.Instance.CurHP);
        PlayerPrefs.SetString("cargo", ItemShop.Shop.Instance.getCurUseCargo());
        PlayerPrefs.SetString("license", license.Instance.id);
        PlayerPrefs.SetString("money", Cargo.Instance.Money.ToString());
        PlayerPrefs.SetString("vibranium", Cargo.Instance.Vibranium.ToString());
        for (int i = 1; i <= fruitKinds; i++) {
            PlayerPrefs.SetInt("fruit" + i, Cargo.Instance.curLoaded("fruit" + i));
        }
        PlayerPrefs.SetInt("merchant", (int)BussinessMan.Instance.curstate);
        PlayerPrefs.SetInt("star", BussinessMan.Instance.curStarNumber);
        List<butterfly_unit> butterflies = butterflyManager.Instance.list_current;
        PlayerPrefs.SetInt("butterflies", butterflies.Count);
        for (int i = 0; i < butterflies.Count; i++) {
            struct_string_float struc = butterflies[i].getStruc();
            PlayerPrefs.SetString("butterfly" + i, struc.str);
            PlayerPrefs.SetFloat("butterflyY" + i, struc.f);
        }
        // Writes the keys set above to PlayerPrefs' storage.
        PlayerPrefs.Save();
    }

    void OnApplicationQuit() {
        Save();
    }
}
