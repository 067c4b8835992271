/*
 * A butterfly that sits at a stored y and hits the tree once per second with a fixed power,
 * showing that power as green popup text. init must run before Start, which places the butterfly
 * at ypos. init also fixes power from the tree's HP at that height. getStruc returns the id and y
 * pair that butterflyManager.init takes back.
 */
using UnityEngine;
using System.Collections;

public class butterfly_unit : MonoBehaviour {
    public string id;
    [HideInInspector]
    public float ypos;

    public float power;

    public void init(float ypos) {
        this.ypos = ypos;
        power = getPower();
    }
    // Use this for initialization
    void Start () {
        StartCoroutine("hit");
        transform.position = new Vector3(0, ypos, transform.position.z);
    }

    IEnumerator hit() {
        while (true) {
            yield return new WaitForSeconds(1f);
            Tree.Instance.hitted(power);
            popupTextMaker.Instance.popupText2(transform.position, ((int)power) + string.Empty, Color.green);
        }
    }

    float getPower() {
        float treeHP = (float)Tree.Instance.getTreeHP(TreeVisibleManager.Instance.y2Height(ypos));
        float MaxHP = (float)Tree.Instance.MaxHP;
        // Example: local HP 10000 and max HP 100000 give 4 + 1 = 5; any result under 2 is raised
        // to 2.
        float power = treeHP * 0.0004f + MaxHP * 0.00001f;
        if (power < 2)
            power = 2f;
        return power;
    }

    public struct_string_float getStruc() {
        return new struct_string_float(id, ypos);
    }
}
