/*
 * Pools bird objects by name and keeps spawning them onto tree heights while the game runs. Start
 * makes eight inactive copies of each prefab, queues them under the prefab's name and starts
 * PutBirdLoop. Every two seconds, that loop rolls random chances for each height from 15 up to the
 * tree's current height and takes a bird from the pool carrying money, vibranium or nothing. Birds
 * on the field are tracked in bird_OnField for the nearest-bird and same-height queries.
 * returnBird and CatchBirdByHuman put a bird back in its pool, and a catch also passes the bird's
 * name to the listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class birdManager : Singleton<birdManager> {
    public GameObject[] prefab_bird;
    /// <summary>
    /// Live vibranium birds: raised in setbird_vibranium, lowered when such a bird goes back to the
    /// pool, and compared with 5 in PutBirdLoop.
    /// </summary>
    int curvibBirdnum = 0;
    void Start() {
        //Prewarming birds
        for (int i = 0; i < prefab_bird.Length; i++) {
            int count = 8;
            GameObject prefab = prefab_bird[i];
            for (int j = 0; j < count; j++) {
                GameObject bird = Instantiate(prefab);
                // Copies keep the prefab's name without Unity's clone suffix, because the pool key
                // and the catch listeners use the name.
                bird.name = prefab.name;
                bird.SetActive(true);
                // Activating and then deactivating leaves the pooled copy hidden after one enable
                // cycle.
                bird.SetActive(false);
                bird.GetComponent<bird>().init();
                // The eight copies of each kind get sorting orders 0, 20, 40, and so on up to 140.
                bird.GetComponent<bird>().setLayerOrder(j * 20);
                Enqueue_bird(bird);
            }
        }
        StartCoroutine("PutBirdLoop");
    }


List<callback.callbackStirng> callback_birdCatch = new List<callback.callbackStirng>();

public void addOnBirdCatch(callback.callbackStirng onBirdCatched) {

    callback_birdCatch.Add(onBirdCatched);
}

    /// <summary>
    /// Pool of inactive birds, keyed by prefab name, each value a Queue&lt;GameObject&gt;.
    /// </summary>
    Hashtable hash_birds = new Hashtable();
    public void Enqueue_bird(GameObject bird) {
        if (hash_birds.ContainsKey(bird.name) == false) {
            hash_birds[bird.name] = new Queue<GameObject>();
        }
        Queue<GameObject> queue = (Queue<GameObject>)hash_birds[bird.name];
        queue.Enqueue(bird);
    }


    /// <summary>
    /// Returns null for an unknown name or an empty queue, so a spawn is skipped once every copy of
    /// that kind is on the field.
    /// </summary>
    public GameObject Dequeue_bird(string key) {
        if (hash_birds.ContainsKey(key) == false) return null;
        if (((Queue<GameObject>)hash_birds[key]).Count == 0) return null;
        return ((Queue<GameObject>)hash_birds[key]).Dequeue();

    }

    List<bird> bird_OnField = new List<bird>();

    void setbird_money(string id_bird, int height, ulong money) {
        GameObject bird = Dequeue_bird(id_bird);
        if (bird == null)
            return;
        bird_OnField.Add(bird.GetComponent<bird>());
        bird.SetActive(true);
        bird.GetComponent<bird>().putMe_Money(height, money);
    }

    void setbird_vibranium(string id_bird, int height, int vib) {
        GameObject bird = Dequeue_bird(id_bird);
        if (bird == null)
            return;
        bird_OnField.Add(bird.GetComponent<bird>());
        bird.SetActive(true);
        bird.GetComponent<bird>().putMe_Vibranium(height, vib);
        curvibBirdnum++;
        // The height is passed boxed as an object, because StartCoroutine by method name takes one
        // object argument; goldchestAppearCallback unboxes it.
        StartCoroutine("goldchestAppearCallback", height);
    }

    void setbird_empty(string id_bird, int height) {
        GameObject bird = Dequeue_bird(id_bird);
        if (bird == null)
            return;
        bird_OnField.Add(bird.GetComponent<bird>());
        bird.SetActive(true);
        bird.GetComponent<bird>().putMe_empty(height);
    }

    public void returnBird(GameObject bird) {
        bird b = bird.GetComponent<bird>();
        bird_OnField.Remove(b);
        bird.SetActive(false);
        if (b.isVibraniumBird())
            curvibBirdnum--;
        Enqueue_bird(bird);
    }

    /// <summary>
    /// Unlike returnBird, this also runs the catch listeners with the bird's name, which equals the
    /// prefab name.
    /// </summary>
    public void CatchBirdByHuman(GameObject bird) {
        bird b = bird.GetComponent<bird>();
        bird_OnField.Remove(b);
        bird.SetActive(false);
        Enqueue_bird(bird);
        if (b.isVibraniumBird())
            curvibBirdnum--;

        foreach(callback.callbackStirng cb in callback_birdCatch) {
            cb(bird.name);
        }
    }

    /// <summary>
    /// Among birds in the stay state, vibranium ones included, returns the first bird found within
    /// 10 units (squared distance under 100); otherwise it returns the nearest, or null if no bird
    /// is staying.
    /// </summary>
    public bird getNearBird_moneyStayOnly(Vector3 position) {
        float mindistance = 1000000000f;
        bird nearestbird = null;
        float bound = 10;
        foreach (bird b in bird_OnField) {
            if (b.state != bird.birdState.stay)
                continue;
            float distance = Vector3.SqrMagnitude(b.transform.position - position);
            if (distance < bound*bound)
                return b;
            if (distance < mindistance) {
                nearestbird = b;
                mindistance = distance;
            }
        }
        return nearestbird;
        
    }

    public List<bird> getBirdOnHeight__moneyStayOnly(int height) {
        List<bird> rt_list = new List<bird>();
        foreach (bird b in bird_OnField) {
            if (b.state != bird.birdState.stay)
                continue;
            if (b.height != height)
                continue;
            if (b.isVibraniumBird())
                continue;
            rt_list.Add(b);
        }
        return rt_list;
    }
    ArrayList goldChestCallback = new ArrayList();
    public void addGoldChestCallback(callback.callbackInt callback) {
        goldChestCallback.Add(callback);
    }

    /// <summary>
    /// Same search as the other overload, but vibranium birds are skipped. A nearest bird farther
    /// than maxDistance gives null, while a bird within 10 units is returned at once.
    /// </summary>
    public bird getNearBird_moneyStayOnly(Vector3 position,float maxDistance) {
        float mindistance = 1000000000f;
        bird nearestbird = null;
        float bound = 10;
        foreach (bird b in bird_OnField) {
            if (b.state != bird.birdState.stay)
                continue;
            if (b.isVibraniumBird())
                continue;
            float distance = Vector3.SqrMagnitude(b.transform.position - position);
            if (distance < bound * bound)
                return b;
            if (distance < mindistance) {
                nearestbird = b;
                mindistance = distance;
            }
        }
        if (mindistance > maxDistance * maxDistance)
            return null;
        return nearestbird;

    }
    IEnumerator goldchestAppearCallback(object height) {
        yield return new WaitForSeconds(8);
        foreach(callback.callbackInt callback in goldChestCallback) {
            callback((int)height);
        }
    }

    IEnumerator PutBirdLoop(){
        yield return new WaitForSeconds(0.3f);
        while (true) {
            // Height is read once per pass, so tree growth takes effect on the next pass.
            int height = Tree.Instance.CurHeight;
            // For each height, rand1 is in 0..3599 and rand2 in 0..12499. rand1 above 3594 (5
            // chances in 3600) adds an empty bird0. In each band, rand2 under 35 or 20 gives a
            // vibranium bird if fewer than five are live; otherwise rand1 under 35 or 15 gives a
            // money bird. Heights 117 to 129 get no band bird, and from 150 up only the empty bird
            // can appear.
            for (int i = 15; i < height; i++) {
                int rand1 = UnityEngine.Random.Range(0, 3600);
                int rand2 = UnityEngine.Random.Range(0, 12500);
                if (rand1 > 3600-6)
                    setbird_empty("bird0", i);

                if (i < 30) {
                    string id = "bird1";
                    // In this first band, vibranium birds also need a height above 18.
                    if (curvibBirdnum < 5 && i > 18 && rand2 < 35) {
                        setbird_vibranium(id, i, rewardVibranum(i));
                    }
                    else if (rand1 < 35)
                        setbird_money(id, i, rewardMoney(i));
                    
                }
                else if (i < 35) {
                    string id = "bird2";
                    if (curvibBirdnum < 5 && rand2 < 35) {
                        setbird_vibranium(id, i, rewardVibranum(i)); 
                    }
                    else if (rand1 < 35)
                        setbird_money(id, i, rewardMoney(i));
                }
                else if (i < 40) {
                    string id = "bird3";
                    if (curvibBirdnum < 5 && rand2 < 20) {
                        setbird_vibranium(id, i, rewardVibranum(i));
                    }
                    else if (rand1 < 35)
                        setbird_money(id, i, rewardMoney(i));
                }
                else if (i < 47) {
                    string id = "bird4";
                    if (curvibBirdnum < 5 && rand2 < 20) {
                        setbird_vibranium(id, i, rewardVibranum(i));
                    }
                    else if (rand1 < 35)
                    setbird_money(id, i, rewardMoney(i));
                }
                else if (i < 70) {
                    string id = "bird5";
                    if (curvibBirdnum < 5 && rand2 < 20) {
                        setbird_vibranium(id, i, rewardVibranum(i));
                    }
                    else if (rand1 < 35)
                        setbird_money(id, i, rewardMoney(i));
                }
                else if (i < 95) {
                    string id = "bird6";
                    if (curvibBirdnum < 5 && rand2 < 20) {
                        setbird_vibranium(id, i, rewardVibranum(i));
                    }
                    else if (rand1 < 15)
                        setbird_money(id, i, rewardMoney(i));
                }
                else if (i < 117) {
                    string id = "bird7";
                    if (curvibBirdnum < 5 && rand2 < 20) {
                        setbird_vibranium(id, i, rewardVibranum(i));
                    }
                    else if (rand1 < 15)
                        setbird_money(id, i, rewardMoney(i));
                }
                else if (i < 130)
                    continue;
                else if (i < 150) {
                    string id = "bird8";
                    if (curvibBirdnum < 5 && rand2 < 20) {
                        setbird_vibranium(id, i, rewardVibranum(i));
                    }
                    else if (rand1 < 15)
                        setbird_money(id, i, rewardMoney(i));
                }
                // Yields a frame at heights 100, 200 and so on, spreading a long pass over frames.
                if (i % 100 == 0)
                    yield return null;
            }
            yield return new WaitForSeconds(2f);
        }
        
    }
    

    public ulong rewardMoney(int depth) {
        
        if (depth < 10)
            return 0;
        // One roll in 20 (flag == 1) pays nothing.
        int flag = UnityEngine.Random.Range(0, 20);
        if (flag == 1) {
            return 0;
        }
        float K = 1000;
        if (depth < 20) {
            K = 500;
        } else if (depth < 30) {
            K = 1300;
        } else if (depth < 40) {
            K = 2000;
        } else if (depth < 50) {
            K = 4550;
        } else if (depth < 60) {
            K = 10000;
        } else if (depth < 70) {
            K = 40000;
        } else {
            // Above depth 69, K grows by 120 per level; depth 100 gives 100000 + 31 * 120 =
            // 103720.
            K = 100000 + (depth - 69) * 120;
        }
        float M = K - 200;
        // The float Range overload returns a value from M to K, so pay falls in the 200 just below
        // K and is then truncated; depth 25 gives 1100 to 1300.
        return (ulong)UnityEngine.Random.Range(M, K);
        }
    public int rewardVibranum(int depth) {
        
        return 2;
    }

}
