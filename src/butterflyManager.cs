/*
 * Runs a cycle of evolution fruits on the tree and keeps the butterflies they produce. While the
 * tree is at least 14 high, Update counts down a wait timer, then places a fruit at a random
 * height and starts a 180-second fruit timer. That timer pauses while the worm minigame runs. When
 * it expires, or EraseFruit is called, the fruit is destroyed and a new wait begins. putButterfly
 * turns the current fruit into the matching butterfly at the fruit's height and saves, and
 * listeners are told each time a fruit appears or is removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class butterflyManager : Singleton<butterflyManager> {

    enum state { wait, fruit }
    state curstate = state.wait;
    public GameObject[] prefab_butterfly;
    public GameObject[] prefab_evolutionFruit;
    [HideInInspector]
    public GameObject currentFruit;
    float remainTime;
    public float remainTime_fruit;
    const float fruitTime = 180f;

    [HideInInspector]
    public List<butterfly_unit> list_current = new List<butterfly_unit>();
    public void init(List<struct_string_float> list_butterflyStruc) {
        // Reverses the caller's list in place, so butterflies are added in reverse of the saved
        // order.
        list_butterflyStruc.Reverse();
        foreach (struct_string_float isf in list_butterflyStruc) {
            GameObject butterfly = Instantiate(getPrefab_butterfly(isf.str));
            butterfly_unit unit = butterfly.GetComponent<butterfly_unit>();
            unit.init(isf.f);
            butterfly.SetActive(true);
            list_current.Add(unit);
        }
    }

    const int minHeight = 14;

    public int getcurButterflyCount() {
        return list_current.Count;
    }

    public float gettotalButterflyPower() {
        float total = 0;
        foreach (butterfly_unit b in list_current) {
            total += b.power;
        }
        return total;
    }

    // Use this for initialization
    void Start () {
        // The first fruit comes after 35% of the normal wait; with no butterflies that is 130 *
        // 0.35 = 45.5 seconds.
        remainTime = getIntervalTime() * 0.35f;
    }
    List<callback.callbackVoid> list_onfruitStateChanged = new List<callback.callbackVoid>();

    public void addOnFruitStateChanged(callback.callbackVoid callback) {
        list_onfruitStateChanged.Add(callback);
    }

    public int aimTreeHeight = 24;
	// Update is called once per frame
	void Update () {
        if (Singleton<Tree>.Instance.CurHeight < minHeight)
            return;
        if(curstate == state.wait) {
            remainTime -= Time.deltaTime;
            if(remainTime <= 0f) {
                remainTime = 0;
                curstate = state.fruit;
                // The int Range excludes its upper bound, so h is 14 up to CurHeight - 1, and the
                // fruit is placed one height lower.
                int h = UnityEngine.Random.Range(minHeight, Singleton<Tree>.Instance.CurHeight);
                remainTime_fruit = fruitTime;
                PutFruit(h-1);
            }
        } else if(curstate == state.fruit) {
            // clockStop is set by wormGame and cleared by minigameEnded, freezing the fruit
            // countdown in between.
            if(clockStop == false)
            remainTime_fruit -= Time.deltaTime;
            if(remainTime_fruit <= 0f) {
                EraseFruit();
            }
        }
	}
    public Transform wormPos;
    GameObject worm;
    bool clockStop = false;
    public void minigameEnded() {
        clockStop = false;
    }

    public GameObject prefab_Worm;
    void wormGame_() {
        worm.GetComponent<Worm>().StartMiniGame();

    }

    public void wormGame() {
        clockStop = true;
        // The worm is created at wormPos and the camera pans there over 0.5 seconds; StartMiniGame
        // runs 0.65 seconds later, after the pan.
        worm = Instantiate(prefab_Worm, wormPos.position, Quaternion.identity);

        Singleton<UIDraggableCamera>.Instance.setPoisitionForceSmooth(wormPos.position.y, 0.5f);
        Invoke("wormGame_", 0.65f);
    }

    /// <summary>
    /// More butterflies per tree height means a longer wait. With height 30: 0 to 10 butterflies
    /// give 130 seconds, 11 to 15 give 200, 16 to 30 give 300, and over 30 give 500.
    /// </summary>
    public float getIntervalTime() {
        if(list_current.Count > Singleton<Tree>.Instance.CurHeight) {
            return 500f;
        } else if (list_current.Count > Singleton<Tree>.Instance.CurHeight / 2) {
            return 300;
        }else if (list_current.Count > Singleton<Tree>.Instance.CurHeight / 3) {
            return 200f;
        } else {
            return 130f;
        }
    }

    public void EraseFruit() {
        Destroy(currentFruit);
        currentFruit = null;
        curstate = state.wait;
        remainTime = getIntervalTime();
        foreach(callback.callbackVoid callback in list_onfruitStateChanged) {
            callback();
        }
    }
    public void putButterfly() {
        // The butterfly id is the fruit id with _fruit removed, so butterfly1_fruit gives
        // butterfly1; a current fruit must exist, since its position sets the height.
        GameObject butterfly = Instantiate(getPrefab_butterfly(getCurrentFruitId().Replace("_fruit", string.Empty)));
        butterfly.GetComponent<butterfly_unit>().init(currentFruit.transform.position.y);
        butterfly.SetActive(true);
        list_current.Add(butterfly.GetComponent<butterfly_unit>());
        Singleton<FileManager>.Instance.Save();
    }

    public string getCurrentFruitId() {
        if (currentFruit == null)
            return string.Empty;
        return currentFruit.GetComponent<RevolutionFruit>().id;
    }
    GameObject getPrefab_butterfly(string id) {
        foreach (GameObject butterfly in prefab_butterfly) {

            if (butterfly.GetComponent<butterfly_unit>().id == id) {
                return butterfly;
            }
        }
        return null;
    }

    void PutFruit(int height) {
        string id = string.Empty;
        aimTreeHeight = height;
        // y comes from the height plus up to half a unit of random jitter; z is fixed at -5.
        Vector3 pos = new Vector3(0,TreeVisibleManager.Instance.height2y(height) + UnityEngine.Random.Range(-0.5f, 0.5f), -5);
        // Heights under 70 grow butterfly1_fruit, and higher ones grow butterfly2_fruit.
        if (height < 70) {
            id = "butterfly1_fruit";
        } else {
            id = "butterfly2_fruit";
        }
        currentFruit = Instantiate(getPrefab_evolutionFruit(id));
        currentFruit.GetComponent<RevolutionFruit>().put(id,pos);
        Notice.Instance.Msg_Yellow(Lang.Instance.getString("revolutionfruitGrow"));
        foreach (callback.callbackVoid callback in list_onfruitStateChanged) {
            callback();
        }
    }

    GameObject getPrefab_evolutionFruit(string id) {
        foreach(GameObject fruit in prefab_evolutionFruit) {
            if (fruit.GetComponent<RevolutionFruit>().id == id)
                return fruit;
        }
        return null;
    }

}
