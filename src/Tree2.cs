/*
 * Defines a tree with a center crown and one side branch that alternates by row. Apples go with
 * even odds into the center circle or onto the branch that matches the height's parity.
 * HeightChanged shows only that branch's object.
 */
using UnityEngine;

public class Tree2 : TreeChild
{

    public Transform center;
    public Transform left;
    public Transform right;
    

    public GameObject lefttree;
    public GameObject righttree;


    /// <summary>
    /// Last height applied; -1 means none yet, so the first call with any other height sets the
    /// branches.
    /// </summary>
    int before = -1;

    public override Vector3 getRandomApplePosition(int height)
    {
        float yCore;
        Vector2 start = Vector2.zero;
        Vector2 scale = Vector2.zero;

        // Random.Range with int bounds excludes the max, so this yields 0 or 1.
        switch (Random.Range(0, 2))
        {
            case 0: 
                start = center.localPosition;
                // Only scale.x is used as the radius: 1.1 × 0.37 ≈ 0.41 for the center and 1.1 ×
                // 0.12 = 0.132 for a branch.
                scale = new Vector3(1.1f, 1) *0.37f;
                break;
            case 1:
                if (height % 2 == 0)
                {
                    start = left.localPosition;
                    scale = new Vector3(1.1f, 1)*0.12f;

                }
                else
                {
                    start = right.localPosition;
                    scale = new Vector3(1.1f, 1) * 0.12f;
                }
                break;
        }

        yCore = Singleton<TreeVisibleManager>.Instance.YOfGroup0 + (height - 1) * TreeVisibleManager.YDif_Child;
        start += new Vector2(0, yCore);

        Vector3 final = start + Random.insideUnitCircle * scale.x;
        final += new Vector3(0, 0, -0.2f);

        return final;

    }

    public override void HeightChanged(int height)
    {
        if (before != height)
        {
            if (height % 2 == 0)
            {
                lefttree.SetActive(true);
                righttree.SetActive(false);
            }
            else
            {
                lefttree.SetActive(false);
                righttree.SetActive(true);
            }
            before = height;
        }
    }


}
