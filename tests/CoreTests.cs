/*
 * Drives the game scene through the GameTest helpers and checks the singleton state that results:
 * tree height and HP, cargo and money, saves, and UI hit testing. Each test calls Start first.
 * Start writes any given save keys and loads the scene. The test then feeds text commands such as
 * "tap", "swipe n", "wait s", "send target message" and "quit". Because the GameTest constructor
 * clears PlayerPrefs, a bare Start is a brand new game.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartAndTapTests : GameTest
{
    [Fact]
    public void NewGameStartsAtHeightOneWithOnlyThatSegmentShown()
    {
        Start();
        Assert.Equal(1, Tree.Instance.CurHeight);
        Assert.Equal(45, Tree.Instance.CurHP);
        Assert.Equal(45, Tree.Instance.MaxHP);
        Assert.Equal(1, Tree.Instance.CurLevel);
        Assert.Equal(100ul, Cargo.Instance.MaxCapacity);
        Assert.Equal(0ul, Cargo.Instance.Money);
        Assert.Equal(1f, license.Instance.getRate());
        Assert.Equal(BussinessMan.State.beforemeet, BussinessMan.Instance.curstate);
        Assert.Equal(0, butterflyManager.Instance.getcurButterflyCount());
        // A range of (1, 1) means only height 1 is visible, which is why exactly one TreeChild
        // exists.
        Assert.Equal(new Vector2(1, 1), TreeVisibleManager.Instance.getVisibleRange());
        TreeChild[] shown = UnityEngine.Object.FindObjectsOfType<TreeChild>();
        Assert.Single(shown);
        Assert.Equal(1, shown[0].myHeight_Dynamic);
        Assert.Equal("1km", shown[0].label_heigh.text);
    }

    [Fact]
    public void TapsGrowTheTreeAndPopTheNewTop()
    {
        Start();
        // Each tap costs exactly 1 HP, so 44 taps take 45 down to 1. The 45th tap empties the HP,
        // grows the tree to height 2 and refills it to the new maximum of 75.
        Repeat(44, "tap");
        Assert.Equal(1, Tree.Instance.CurHP);
        Do("tap");
        Assert.Equal(2, Tree.Instance.CurHeight);
        Assert.Equal(75, Tree.Instance.CurHP);
        Assert.Equal(75, Tree.Instance.MaxHP);
        TreeChild top = System.Array.Find(UnityEngine.Object.FindObjectsOfType<TreeChild>(), t => t.myHeight_Dynamic == 2);
        Assert.Equal("2km", top.label_heigh.text);
        // The new top segment is marked by a bold label and an attached iTween component.
        Assert.Equal(FontStyle.Bold, top.label_heigh.fontStyle);
        Assert.NotNull(top.GetComponent<iTween>());
    }

    [Fact]
    public void SwipesAndTapsOnUiTakeNoHp()
    {
        Start();
        // A swipe of 10 still counts as a tap and takes 1 HP, but swipes of 11 and -50 take none.
        Do("swipe 11", "swipe -50");
        Assert.Equal(45, Tree.Instance.CurHP);
        Do("swipe 10");
        Assert.Equal(44, Tree.Instance.CurHP);
        // While the tree shop panel is open, a tap lands on UI and leaves HP at 44.
        PanelManager.Instance.openShopOfTree();
        Do("tap");
        Assert.Equal(44, Tree.Instance.CurHP);
    }

    [Fact]
    public void TapSoundPlaysOnlyOnAndroid()
    {
        Start();
        Assert.DoesNotContain("AudioCenter", Printed("tap"));
        // The GameTest constructor resets the platform to LinuxPlayer for every test, so this
        // change lasts only for this test.
        Application.platform = RuntimePlatform.Android;
        Assert.Contains("AudioCenter.playSound 0 0.3", Printed("tap"));
    }

    [Fact]
    public void TreeHpFollowsTheTableBands()
    {
        Start();
        Tree tree = Tree.Instance;
        // Heights up to 50 give the table value unscaled. From 51 the value is scaled by 0.5, from
        // 61 by 0.05f and from 81 by 0.01f. Height 510 also adds 100000.
        Assert.Equal(0, tree.getTreeHP(0));
        Assert.Equal(200, tree.getTreeHP(3));
        Assert.Equal(3307216, tree.getTreeHP(50));
        Assert.Equal(3968659 * 0.5, tree.getTreeHP(51));
        // The expected value multiplies by the float literal 0.05f widened to double. It matches
        // only float scaling, because a double 0.05 would differ in the last bits.
        Assert.Equal(24572893d * 0.05f, tree.getTreeHP(61));
        Assert.Equal(942065751d * 0.01f, tree.getTreeHP(81));
        Assert.Equal(99999999999999d * 0.01f + 100000, tree.getTreeHP(510));
    }

    [Fact]
    public void TreeStopsAt140()
    {
        // One HP at height 139 means a single tap reaches the top height of 140.
        Start(("height", 139), ("hp", 1));
        Do("tap");
        Assert.Equal(140, Tree.Instance.CurHeight);
        double hp = Tree.Instance.CurHP;
        Do("tap");
        // At 140, taps, hitted and minushit all leave both height and HP unchanged.
        Tree.Instance.hitted(5f);
        Tree.Instance.minushit(5f);
        Assert.Equal(140, Tree.Instance.CurHeight);
        Assert.Equal(hp, Tree.Instance.CurHP);
    }
}

public class DamageTests : GameTest
{
    [Fact]
    public void ButterfliesHitTheTreeEverySecondWithGreenPopups()
    {
        // Seeds one butterfly: slot 0 holds butterfly1 and butterflyY0 is 5, on a height 20 tree
        // with 1000 HP.
        Start(("height", 20), ("hp", 1000), ("butterflies", 1), ("butterfly0", "butterfly1"), ("butterflyY0", 5));
        float power = butterflyManager.Instance.gettotalButterflyPower();
        // Waiting 3.1 seconds covers three one-second hits of the total power. The extra 0.1 keeps
        // the third hit inside the wait.
        Do("wait 3.1");
        Assert.Equal(1000 - 3 * power, Tree.Instance.CurHP, 3);
        TextMesh popup = GameObject.Find("popupText(Clone)").GetComponent<TextMesh>();
        // The popup shows the power truncated to an int.
        Assert.Equal(((int)power).ToString(), popup.text);
        Assert.Equal(Color.green, popup.color);
    }

    [Fact]
    public void HealingIsCappedAndGrowthToATenthHeightShowsAKmNotice()
    {
        Start(("height", 9), ("hp", 3));
        // Healing 1000 from 3 HP stops at 300, the maximum HP at height 9.
        Tree.Instance.minushit(1000f);
        Assert.Equal(300, Tree.Instance.CurHP);
        // Removing all 300 HP grows the tree to height 10. Since 10 is a multiple of ten, the
        // green "10KM !!!!!" notice appears.
        Tree.Instance.hitted(300f);
        Assert.Equal(10, Tree.Instance.CurHeight);
        Assert.Equal("10KM !!!!!", Notice.Instance.label.text);
        Assert.Equal(Color.green, Notice.Instance.label.color);
        // After a second, the averages hold the requested amounts: 1000 healed and 300 hit, not
        // the 297 actually healed.
        Do("wait 1.1");
        Assert.Equal(1000f, Tree.Instance.minusAvr);
        Assert.Equal(300f, Tree.Instance.plusAvr);
    }
}

public class CargoTests : GameTest
{
    [Fact]
    public void LoadPastCapacityIsRefusedAndUnloadStopsAtZero()
    {
        Start();
        Cargo cargo = Cargo.Instance;
        cargo.Load("fruit1", 60);
        // 60 plus 41 exceeds the capacity of 100, so the whole fruit2 load is refused rather than
        // trimmed. Loading 40 then fills it to exactly 100.
        cargo.Load("fruit2", 41);
        Assert.Equal(0, cargo.curLoaded("fruit2"));
        cargo.Load("fruit2", 40);
        Assert.Equal(100, cargo.curTotalLoaded());
        // Unloading 70 of 60 stops at zero. Unloading the unheld "gem" changes nothing, which
        // leaves the 40 fruit2.
        cargo.UnLoad("fruit1", 70);
        Assert.Equal(0, cargo.curLoaded("fruit1"));
        cargo.UnLoad("gem", 1);
        Assert.Equal(40, cargo.curTotalLoaded());
    }

    [Fact]
    public void SellingPaysExchangeRateTimesAmountTimesLicenceRate()
    {
        Start(("license", "license2"), ("fruit3", 40));
        List<int> increases = new List<int>();
        Cargo.Instance.addCallbackMoneyIncrease(increases.Add);
        // With licence rate 1.5, 40 fruit3 sell for 3600, which puts fruit3's exchange rate at 60:
        // 60 × 40 × 1.5 = 3600.
        string printed = Printed("send cargo Sell fruit3");
        Assert.Equal(3600ul, Cargo.Instance.Money);
        Assert.Equal(0, Cargo.Instance.curLoaded("fruit3"));
        // The callback receives each increase once, as an int.
        Assert.Equal(new[] { 3600 }, increases);
        Assert.Contains("sound: suc", printed);
    }
}

public class SaveTests : GameTest
{
    [Fact]
    public void QuitSavesAndTheNextStartRestores()
    {
        Start(("height", 30), ("hp", 500));
        // The cheat grants money, Vibranium and fruit9. Three items are bought and one tap takes
        // HP from 500 to 499. "quit" then writes the save.
        Do("send cheat Increase", "send shop buy cargo2", "send shop buy license2", "send shop buy tree2", "tap", "quit");
        Start();
        Assert.Equal(30, Tree.Instance.CurHeight);
        Assert.Equal(499, Tree.Instance.CurHP);
        Assert.Equal(2, Tree.Instance.CurLevel);
        Assert.IsType<Tree2>(TreeVisibleManager.Instance.getCurTreeChild());
        // The shop tests show cargo2 and license2 costing 150000 together, which leaves 3000000
        // for tree2.
        Assert.Equal(10000000000ul - 50000 - 100000 - 3000000, Cargo.Instance.Money);
        Assert.Equal(100000ul, Cargo.Instance.Vibranium);
        Assert.Equal(1000000, Cargo.Instance.curLoaded("fruit9"));
        Assert.Equal("cargo2", ItemShop.Shop.Instance.getCurUseCargo());
        Assert.Equal(500ul, Cargo.Instance.MaxCapacity);
        Assert.Equal(1.5f, license.Instance.getRate());
    }

    [Fact]
    public void CheatKeys()
    {
        Start(("height", 5));
        Do("send cheat Increase");
        Assert.Equal(10000000000ul, Cargo.Instance.Money);
        Assert.Equal(100000ul, Cargo.Instance.Vibranium);
        Assert.Equal(1000000, Cargo.Instance.curLoaded("fruit9"));
        Do("send cheat moneyZero");
        Assert.Equal(0ul, Cargo.Instance.Money);
        // After deleteSave, Start finds no saved height 5 and begins at height 1 again.
        Do("send cheat deleteSave");
        Start();
        Assert.Equal(1, Tree.Instance.CurHeight);
    }
}

public class UiTests : GameTest
{
    [Fact]
    public void CanvasAnchorTakesTheFieldWidth()
    {
        Start();
        RectTransform anchor = (RectTransform)GameObject.Find("anchor").transform;
        // The expected width is 5 × 2 × 720 / 1280 / 0.01 = 562.5, compared to 2 decimals.
        Assert.Equal(5f * 2 * 720 / 1280 / 0.01f, anchor.sizeDelta.x, 2);
    }

    [Fact]
    public void PointerIsOverUiButNotOverPopupsAndTtttLogs()
    {
        Start();
        Assert.False(checkUIOverClick.IsPointerOverUIObject());
        // A bare RectTransform under the pointer does not count as UI. Only the opened shop panel
        // does.
        GameObject popup = new GameObject("popup", typeof(RectTransform));
        popup.transform.position = new Vector3(360, 640);
        ((RectTransform)popup.transform).sizeDelta = new Vector2(100, 100);
        Assert.False(checkUIOverClick.IsPointerOverUIObject());
        PanelManager.Instance.openShopOfTree();
        Assert.True(checkUIOverClick.IsPointerOverUIObject());
        // Sending OnMouseDown and OnMouseOver to tttt prints "aa" and "bbb".
        string printed = Printed("send tttt OnMouseDown", "send tttt OnMouseOver");
        Assert.Contains("aa", printed);
        Assert.Contains("bbb", printed);
    }
}
