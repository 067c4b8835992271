/*
 * Checks how swipes move the camera and which tree segments are visible. The camera moves one unit
 * per 128 swipe units, as the asserted positions show: 2000 / 128 = 15.625. The tests also cover
 * pinning the camera, the mapping between heights and y positions, and the shop. The shop tests
 * include buying tree2, which swaps every segment type and changes where apples grow.
 */
using UnityEngine;
using Xunit;

public class ScrollTests : GameTest
{
    static float CameraY
    {
        get { return Camera.main.transform.position.y; }
    }

    [Fact]
    public void SwipeScrollsTheCameraAndTheSegmentGroupsFollow()
    {
        Start(("height", 140));
        TreeVisibleManager visible = TreeVisibleManager.Instance;
        // At height 140 the camera starts at the bottom, showing heights 1 through 20.
        Assert.Equal(new Vector2(1, 20), visible.getVisibleRange());
        Do("swipe -2000");
        Assert.Equal(15.625f, CameraY, 3);
        // Scrolling up widens the range to 30 heights. The mid group sits one YDif_group above
        // YOfGroup0, and its first segment is height 11.
        Assert.Equal(new Vector2(1, 30), visible.getVisibleRange());
        Assert.Equal(visible.YDif_group + visible.YOfGroup0, visible.mid.position.y, 3);
        Assert.Equal(11, visible.mid.GetChild(0).GetComponent<TreeChild>().myHeight_Dynamic);
    }

    [Fact]
    public void PinnedCameraIgnoresDragsButMovesWhenTold()
    {
        Start();
        // A pinned camera ignores drags but still obeys setPoisitionForceSmooth.
        UIDraggableCamera.Instance.fixcam();
        Do("swipe -500");
        Assert.Equal(0, CameraY);
        UIDraggableCamera.Instance.setPoisitionForceSmooth(8, 0.6f);
        // Halfway through the 0.6 second move, the camera is partway between 0 and 8. By 0.7
        // seconds it has arrived exactly.
        Do("wait 0.3");
        Assert.InRange(CameraY, 1, 7);
        Do("wait 0.4");
        Assert.Equal(8, CameraY);
        UIDraggableCamera.Instance.unfixcam();
        Do("swipe -128");
        Assert.Equal(9, CameraY, 3);
    }

    [Fact]
    public void HeightsYsAndTheVisibleBounds()
    {
        Start(("height", 140));
        TreeVisibleManager visible = TreeVisibleManager.Instance;
        Assert.Equal(-3 + 5 * TreeVisibleManager.YDif_Child, visible.height2y(5), 4);
        // Half a unit above height 5's y maps to height 6.
        Assert.Equal(6, visible.y2Height(visible.height2y(5) + 0.5f));
        // The visible bounds are inclusive: 1 through 20 here, and height 0 is never visible.
        Assert.False(visible.isCurVisibleHeight(0));
        Assert.True(visible.isCurVisibleHeight(20));
        Assert.False(visible.isCurVisibleHeight(21));
        // A swipe of -3900 puts the camera at 3900 / 128 = 30.47, which shifts the range to
        // heights 21 through 50.
        Do("swipe -3900");
        Assert.False(visible.isCurVisibleHeight(20));
        Assert.True(visible.isCurVisibleHeight(21));
        Assert.True(visible.isCurVisibleHeight(50));
        Assert.False(visible.isCurVisibleHeight(51));
        Assert.Equal(new Vector2(21, 50), visible.getVisibleRange());
    }
}

public class ShopTests : GameTest
{
    [Fact]
    public void ShopOpensFromLowSegmentsAndSellsCargoLicenceAndTree()
    {
        Start(("height", 30));
        // A click at 1 , 0 leaves the shop closed, and a click at 0 , 3 opens it.
        Do("click 1 , 0");
        Assert.False(PanelManager.Instance.shopPanel.activeSelf);
        Do("click 0 , 3");
        Assert.True(PanelManager.Instance.shopPanel.activeSelf);
        // With no money, buying cargo2 changes nothing.
        Do("send shop buy cargo2");
        Assert.Equal(100ul, Cargo.Instance.MaxCapacity);
        Do("send cheat Increase", "send shop buy cargo2", "send shop buy license2");
        Assert.Equal(500ul, Cargo.Instance.MaxCapacity);
        Assert.Equal(1.5f, license.Instance.getRate());
        Assert.Equal(10000000000ul - 150000, Cargo.Instance.Money);
        // After a short wait, all Tree1 segments are replaced by 20 Tree2 segments.
        Do("send shop buy tree2", "wait 0.1");
        Assert.Equal(2, Tree.Instance.CurLevel);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Tree1>());
        Assert.Equal(20, UnityEngine.Object.FindObjectsOfType<Tree2>().Length);
        ulong money = Cargo.Instance.Money;
        // Buying the tree already in use charges nothing and keeps level 2.
        Do("send shop buy tree2");
        Assert.Equal(money, Cargo.Instance.Money);
        Assert.Equal(2, Tree.Instance.CurLevel);
    }

    [Fact]
    public void ApplesGrowOnTheCurrentTreeAndTree2BranchesAlternate()
    {
        Start(("height", 30));
        TreeVisibleManager visible = TreeVisibleManager.Instance;
        Vector3 apple = visible.getCurTreeChild().getRandomApplePosition(5);
        // On Tree1, an apple for height 5 lands within 0.44 of the given point.
        Assert.InRange(Vector3.SqrMagnitude(apple - new Vector3(-0.01624025f, visible.YOfGroup0 + 3 * 0.9517211f + 1.6f, -0.2f)), 0, 0.44f * 0.44f);
        Do("send cheat Increase", "send shop buy tree2", "wait 0.1");
        Vector3 stem = new Vector3(0, visible.YOfGroup0 + 5 * TreeVisibleManager.YDif_Child, -0.2f);
        for (int i = 0; i < 40; i++)
        {
            // Height 6 is even, so only the left branch is active. Each of the 40 samples must
            // fall within 0.41 of the centre spot or within 0.14 of the left branch spot.
            apple = visible.getCurTreeChild().getRandomApplePosition(6);
            bool onCenter = Vector3.SqrMagnitude(apple - stem - new Vector3(0, 1.6f)) <= 0.41f * 0.41f;
            bool onLeft = Vector3.SqrMagnitude(apple - stem - new Vector3(-0.7f, 1.2f)) <= 0.14f * 0.14f;
            Assert.True(onCenter || onLeft);
        }
        foreach (Tree2 segment in UnityEngine.Object.FindObjectsOfType<Tree2>())
        {
            // Tree2 segments alternate: even heights show the left branch and odd heights the
            // right.
            Assert.Equal(segment.myHeight_Dynamic % 2 == 0, segment.lefttree.activeSelf);
            Assert.Equal(segment.myHeight_Dynamic % 2 == 1, segment.righttree.activeSelf);
        }
    }
}
