/*
 * Picks a random apple spot for a tree row: a point within radius 0.44 (1.1 × 0.4) of a fixed
 * offset above the row, with z set to -0.2.
 */
using UnityEngine;

public class Tree1 : TreeChild
{

    public override Vector3 getRandomApplePosition(int height)
    {
        Vector2 positionStart = new Vector2(0, 1.6f);
        Vector2 scale = new Vector2(1.1f, 1);

        float xzero = -0.01624025f;

        // Rows are YDif_Child apart, so height 3 gives YOfGroup0 plus one step.
        float yCore = Singleton<TreeVisibleManager>.Instance.YOfGroup0 + (height-2) * TreeVisibleManager.YDif_Child;
        positionStart += new Vector2(xzero, yCore);

        Vector3 final = positionStart + Random.insideUnitCircle * (scale.x*0.4f);
        final += new Vector3(0, 0, -0.2f);

        return final;
    }

    public override void HeightChanged(int height)
    {
    }

}
