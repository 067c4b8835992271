/*
 * Check the butterfly cycle: a fruit grows on a timer, clicking it starts a worm minigame, and
 * beating the worm hatches a butterfly that is saved to PlayerPrefs. Saved butterflies then set
 * the fruit interval and their own power. Tests set state through Start's key-value pairs and
 * PlayerPrefs, then drive time and clicks with Do and Repeat.
 */
using UnityEngine;
using Xunit;

public class ButterflyTests : GameTest
{
    [Fact]
    public void BeatingTheWormHatchesAButterflyAtTheFruitAndSaves()
    {
        Start(("height", 20));
        Do("wait 45");
        Assert.Null(butterflyManager.Instance.currentFruit);
        Do("wait 1");
        GameObject fruit = butterflyManager.Instance.currentFruit;
        Assert.Equal("butterfly1_fruit(Clone)", fruit.name);
        Assert.Equal(Lang.Instance.getString("revolutionfruitGrow"), Notice.Instance.label.text);
        Assert.Equal(Color.yellow, Notice.Instance.label.color);
        float fruitY = fruit.transform.position.y;
        Do("click butterfly1_fruit(Clone)", "wait 1");
        Assert.Equal(-2, Camera.main.transform.position.y);
        Repeat(10, "click worm(Clone)");
        Assert.Null(butterflyManager.Instance.currentFruit);
        Assert.Null(GameObject.Find("worm(Clone)"));
        Assert.Equal(1, butterflyManager.Instance.getcurButterflyCount());
        // The hatched butterfly takes the fruit's height, and the count is saved under butterflies
        // straight away.
        Assert.Equal(fruitY, GameObject.Find("butterfly1(Clone)").transform.position.y);
        Assert.Equal(1, PlayerPrefs.GetInt("butterflies"));
        Do("click butterfly1(Clone)");
        Assert.True(PanelManager.Instance.butterflyPanel.activeSelf);
        Assert.Equal("butterfly1 x1 power 2", PanelManager.Instance.butterflyLabel.text);

        Start(("height", 250));
        Do("wait 46");
        Assert.Equal("butterfly2_fruit(Clone)", butterflyManager.Instance.currentFruit.name);
        Assert.True(butterflyManager.Instance.aimTreeHeight >= 200);
    }

    [Fact]
    public void FruitIntervalGrowsWithTheButterflies()
    {
        foreach ((int count, float interval) in new[] { (2, 130f), (3, 200f), (4, 300f), (7, 500f) })
        {
            for (int i = 0; i < count; i++)
                PlayerPrefs.SetString("butterfly" + i, "butterfly1");
            // Each count comes with that many saved butterfly entries, set before Start; three,
            // for example, must give a 200-second interval.
            Start(("height", 6), ("butterflies", count));
            Assert.Equal(interval, butterflyManager.Instance.getIntervalTime());
        }
    }

    [Fact]
    public void FruitLasts180SecondsButItsClockStopsDuringTheMinigame()
    {
        Start(("height", 20));
        // After 46 seconds grow the fruit, it is still standing 178 seconds later and gone 2
        // seconds after that, so it lasts about 180 seconds.
        Do("wait 46", "wait 178");
        Assert.NotNull(butterflyManager.Instance.currentFruit);
        Do("wait 2");
        Assert.Null(butterflyManager.Instance.currentFruit);

        Start(("height", 20));
        Do("wait 46", "click butterfly1_fruit(Clone)");
        float left = butterflyManager.Instance.remainTime_fruit;
        // Once the fruit is clicked, 200 seconds pass without remainTime_fruit changing, so the
        // minigame stops the fruit's clock.
        Do("wait 200");
        Assert.NotNull(butterflyManager.Instance.currentFruit);
        Assert.Equal(left, butterflyManager.Instance.remainTime_fruit);
    }

    [Fact]
    public void PowerComesFromTheTreeHpWithAFloorOfTwo()
    {
        Start(("height", 20), ("butterflies", 2), ("butterfly0", "butterfly1"), ("butterflyY0", 0), ("butterfly1", "butterfly1"), ("butterflyY1", 45));
        butterfly_unit low = butterflyManager.Instance.list_current.Find(b => b.ypos == 0);
        butterfly_unit high = butterflyManager.Instance.list_current.Find(b => b.ypos == 45);
        // The butterfly at ypos 0 gets the floor power of 2.
        Assert.Equal(2f, low.power);
        // At ypos 45 the power is the tree HP at 51 times 0.0004 plus 0.04074, compared after
        // rounding to two decimal places.
        Assert.Equal((float)Tree.Instance.getTreeHP(51) * 0.0004f + 4074 * 0.00001f, high.power, 2);
    }
}
