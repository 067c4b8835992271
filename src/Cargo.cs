/*
 * Keeps the player's money, vibranium and per-fruit loaded counts, and tells registered listeners
 * when they change. Init restores saved values and reads this cargo's maxCapacity from DataBase.
 * When the shop reports a different cargo in use, the capacity of that cargo replaces the old one.
 * Money changes run the increase or decrease listeners with the amount as an int, then the
 * state-change listeners. Load checks the total of all loaded counts against MaxCapacity, while
 * LoadForce does not, and the table-based checks look only at keys fruit0 to fruit49.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cargo : Singleton<Cargo> {

    public string id = string.Empty;
    mint maxCapacity = new mint(100);

    mint money = new mint(0);
    /// <summary>
    /// Maps a fruit id to a boxed int count; a missing key reads as null, which curLoaded, Load and
    /// LoadForce treat as zero and Sell treats as nothing to sell.
    /// </summary>
    Hashtable loaded = new Hashtable();

    List<callback.callbackInt> callbackMoneyIncrease = new List<callback.callbackInt>();
    List<callback.callbackInt> callbackMoneyDecrease = new List<callback.callbackInt>();
    List<callback.callbackVoid> callbackOnStateChange = new List<callback.callbackVoid>();
    mint vibranium = new mint(0);

    public void Init(string id, ulong initmoney, ulong vibranium,Hashtable fruittable) {
        this.vibranium.value = vibranium;
        this.id = id;
        this.money.value = initmoney;
        foreach (string key in fruittable.Keys) {
            // The cast unboxes, so each value in the saved table must be a boxed int.
            loaded[key] = (int)fruittable[key];
        }
        // Concatenating onto an empty string turns whatever object the record holds into text
        // before parsing.
        maxCapacity.value = ulong.Parse(string.Empty + DataBase.Instance.getRecord(id)["maxCapacity"]);
    }

    public void addcallbackOnStateChange(callback.callbackVoid callback) {
        callbackOnStateChange.Add(callback);
    }


    public void addCallbackMoneyIncrease(callback.callbackInt callback ) {
        callbackMoneyIncrease.Add(callback);
    }
    public void addCallbackMoneyDecrease(callback.callbackInt callback) {
        callbackMoneyDecrease.Add(callback);
    }

    void Start() {
        ItemShop.Shop.Instance.addOnStateChange(OnShopUpated);
    }

    void OnShopUpated() {
        string usedId = ItemShop.Shop.Instance.getCurUseCargo();
        // An unchanged id returns early and skips the DataBase lookup.
        if(id == usedId) {
            return;
        }
        id = usedId;
        maxCapacity.value = ulong.Parse(string.Empty + DataBase.Instance.getRecord(usedId)["maxCapacity"]);
    }

    public ulong MaxCapacity {
        get {
            return maxCapacity.value;
        }
    }

    public ulong Money {
        get {
            return money.value;
        }
    }

    public ulong Vibranium {
        get {
            return vibranium.value;
        }
    }

    public void decreaseVibranium(ulong amount) {
        vibranium.value -= amount;
        foreach (callback.callbackVoid callback in callbackOnStateChange) {
            callback();
        }
    }

    public void increaseVibranium(ulong amount) {
        if (amount <= 0)
            return;
        vibranium.value += amount;
        foreach (callback.callbackVoid callback in callbackOnStateChange) {
            callback();
        }
        SoundManager.Instance.playSound("suc");
    }

    public void decreaseMoney(ulong amount) {
        money.value -= amount;
            foreach (callback.callbackInt callback in callbackMoneyDecrease) {
                callback((int)amount);
            

        }
        foreach (callback.callbackVoid callback in callbackOnStateChange) {
            callback();
        }
    }

    public void increaseMoney(ulong amount) {
        if (amount <= 0)
            return;
        money.value += amount;
        SoundManager.Instance.playSound("suc");
        foreach (callback.callbackInt callback in callbackMoneyIncrease) {
            callback((int)amount);
        }
        foreach (callback.callbackVoid callback in callbackOnStateChange) {
            callback();
        }
    }

    public bool checkMoneyEnough(ulong value) {
        if (this.Money < value) {
            return false;
        }
        return true;
    }

    public bool checkMineralEnough(Hashtable hashtable) {
        // Checks fruit0 through fruit49; a key absent from the table requires zero and passes.
        // Example: {fruit3: 5} with 4 fruit3 loaded returns false at i = 3.
        for (int i = 0; i < 50; i++) {
            int value = 0;
            if (hashtable.ContainsKey("fruit" + i)) {
                value = int.Parse(string.Empty + hashtable["fruit" + i]);
            }
            if (Cargo.Instance.curLoaded("fruit" + i) < value)
                return false;
        }
        return true;
    }
    public void UnLoad(string id, int amount) {
        if (loaded.ContainsKey(id) != true)
            return;
        // Counts are clamped at zero, so unloading more than is held just empties the slot.
        loaded[id] = (int)loaded[id] - amount;
        if ((int)loaded[id] < 0)
            loaded[id] = 0;
        foreach (callback.callbackVoid callback in callbackOnStateChange) {
            callback();
        }
    }

    public void UnLoad(Hashtable hashtable) {
        // Each per-key UnLoad fires the state-change listeners, and they fire once more after the
        // loop.
        for (int i = 0; i < 50; i++) {
            string key = "fruit" + i;
            if (hashtable.ContainsKey(key)) {
                UnLoad(key, int.Parse(string.Empty + hashtable[key]));
            }
        }
        foreach (callback.callbackVoid callback in callbackOnStateChange) {
            callback();
        }
    }

    public void Load(string id, int amount) {
        int usedSize = curTotalLoaded();
        // The whole amount is rejected if it would exceed capacity, and nothing is partly loaded.
        // Example: with 90 loaded and capacity 100, Load of 15 gives 105 and adds nothing.
        if ((ulong)(usedSize + amount) > MaxCapacity) {
            return;
        }
        if (loaded[id] == null)
            loaded[id] = 0;
        loaded[id] = (int)loaded[id] + amount;
        foreach (callback.callbackVoid callback in callbackOnStateChange) {
            callback();
        }
    }

    /// <summary>
    /// Adds with no capacity check, so the total can go past MaxCapacity.
    /// </summary>
    public void LoadForce(string id, int count) {
        if (loaded[id] == null)
            loaded[id] = 0;
        loaded[id] = (int)loaded[id] + count;
        foreach (callback.callbackVoid callback in callbackOnStateChange) {
            callback();
        }
    }

    public void Sell(string id) {
        if (loaded[id] == null)
            return;
        int amount = (int)loaded[id];
        loaded[id] = 0;
        Hashtable record = DataBase.Instance.getRecord(id);

        float exchangeRate = float.Parse(string.Empty + record["exchangeRate"]); // 기본가격
        // Pay is exchangeRate times count times the license rate, truncated to ulong. For example,
        // rate 2.5, 10 fruit and license rate 1.2 give 30. The slot is zeroed before paying, and
        // increaseMoney plays the sound and runs the money listeners.
        increaseMoney((ulong)(exchangeRate * amount * license.Instance.getRate()));
        foreach (callback.callbackVoid callback in callbackOnStateChange) {
            callback();
        }
    }

    public int curLoaded( string id) {
        if (loaded[id] == null)
            return 0;
        return (int)loaded[id];
    }

    /// <summary>
    /// Sums every slot, including ones that have dropped to zero; Load compares this total with
    /// MaxCapacity.
    /// </summary>
    public int curTotalLoaded() {
        int curUsedSize = 0;
        foreach (string id in loaded.Keys) {
            curUsedSize += (int)loaded[id];
        }
        return curUsedSize;
    }

}
