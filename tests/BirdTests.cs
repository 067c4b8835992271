/*
 * Exercise birdManager's birds through the game's test host: placing birds directly, clicking
 * them, letting time pass, and checking what Cargo, the catch callbacks and the nearest-bird
 * queries report. Birds are placed by calling the manager's private setbird_ methods on its
 * singleton, so the tests depend on those method names and argument orders. Every test calls Start
 * before touching the singletons.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BirdTests : GameTest
{
    /// <summary>
    /// Puts a bird on the field as the spawn loop does.
    /// </summary>
    static bird Put(string method, params object[] args)
    {
        // GetMethod returns null for a wrong or public method name, and Invoke on that null then
        // throws. The first argument must be the bird's object name, because it is also used to
        // find the bird afterwards.
        typeof(birdManager).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(birdManager.Instance, args);
        return GameObject.Find((string)args[0]).GetComponent<bird>();
    }

    [Fact]
    public void ClickedBirdPaysAndGoesBackToThePoolAndAnUncaughtOneLeaves()
    {
        Start(("height", 10));
        List<string> caught = new List<string>();
        birdManager.Instance.addOnBirdCatch(caught.Add);
        bird money = Put("setbird_money", "bird1", 20, 1000ul);
        Assert.Equal(bird.birdState.stay, money.state);
        Assert.Equal(TreeVisibleManager.Instance.height2y(20), money.transform.position.y);
        Do("click bird1");
        Assert.Equal(1000ul, Cargo.Instance.Money);
        Assert.False(money.gameObject.activeSelf);
        Put("setbird_vibranium", "bird2", 20, 2);
        Put("setbird_empty", "bird0", 20);
        Do("click bird2", "click bird0");
        Assert.Equal(2ul, Cargo.Instance.Vibranium);
        Assert.Equal(1000ul, Cargo.Instance.Money);
        // Catch callbacks fire in click order and for every kind of bird, including the empty
        // bird0, which pays nothing.
        Assert.Equal(new[] { "bird1", "bird2", "bird0" }, caught);
        bird left = Put("setbird_money", "bird3", 20, 5ul);
        // An unclicked bird left for 31 seconds leaves the stay state and deactivates, without
        // paying or raising the catch callback.
        Do("wait 31");
        Assert.NotEqual(bird.birdState.stay, left.state);
        Assert.False(left.gameObject.activeSelf);
        Assert.Equal(1000ul, Cargo.Instance.Money);
        Assert.Equal(3, caught.Count);
    }

    [Fact]
    public void BirdsSpawnEveryTwoSecondsByHeightBand()
    {
        Start(("height", 140));
        Do("wait 20");
        bird[] birds = Object.FindObjectsOfType<bird>();
        Assert.NotEmpty(birds);
        int[] bandTops = { 30, 35, 40, 47, 70, 95, 117, 150 };
        foreach (bird b in birds.Where(b => b.name != "bird0"))
        {
            // NotInRange is inclusive, so no bird other than bird0 may sit at a height from 117 to
            // 129.
            Assert.NotInRange(b.height, 117, 129);
            // The name is the band number: FindIndex gives the first top above the height, so a
            // height of 42 stops at 47, index 3, giving bird4.
            Assert.Equal("bird" + (System.Array.FindIndex(bandTops, top => b.height < top) + 1), b.name);
        }
        Assert.All(birds, b => Assert.InRange(b.height, 15, 139));
    }

    [Fact]
    public void NearestBirdQueries()
    {
        Start(("height", 10));
        birdManager birds = birdManager.Instance;
        Assert.Null(birds.getNearBird_moneyStayOnly(Vector3.zero));
        bird vibranium = Put("setbird_vibranium", "bird1", 40, 2);
        bird money = Put("setbird_money", "bird2", 100, 10ul);
        Vector3 atVibranium = vibranium.transform.position;
        // From the origin the nearest bird is the vibranium one at height 40, so this query does
        // not skip vibranium birds, unlike getBirdOnHeight__moneyStayOnly below.
        Assert.Same(vibranium, birds.getNearBird_moneyStayOnly(Vector3.zero));
        Assert.Same(money, birds.getNearBird_moneyStayOnly(atVibranium, 100));
        Assert.Null(birds.getNearBird_moneyStayOnly(atVibranium, 50));
        Assert.Same(money, birds.getNearBird_moneyStayOnly(money.transform.position + new Vector3(0, 9), 1));
        Assert.Equal(new[] { money }, birds.getBirdOnHeight__moneyStayOnly(100));
        Assert.Empty(birds.getBirdOnHeight__moneyStayOnly(40));
    }

    [Fact]
    public void RewardMoneyBands()
    {
        Start();
        birdManager birds = birdManager.Instance;
        Assert.Equal(0ul, birds.rewardMoney(9));
        int zeros = 0;
        for (int i = 0; i < 400; i++)
        {
            ulong reward = birds.rewardMoney(75);
            if (reward == 0)
                zeros++;
            else
                Assert.InRange(reward, 100520ul, 100720ul);
        }
        // Zero must come out 5 to 40 times in 400 draws, about 1.25 to 10 percent.
        Assert.InRange(zeros, 5, 40);
        // Each nonzero reward must lie within the 200 below its band's top, for example 4350 to
        // 4550 at depth 45; a zero is allowed at every depth.
        foreach ((int depth, ulong top) in new[] { (15, 500ul), (25, 1300ul), (35, 2000ul), (45, 4550ul), (55, 10000ul), (65, 40000ul) })
        {
            ulong reward = birds.rewardMoney(depth);
            if (reward != 0)
                Assert.InRange(reward, top - 200, top);
        }
    }

    [Fact]
    public void AtMostFiveVibraniumBirdsAndGoldChestsEightSecondsLater()
    {
        Start(("height", 140));
        for (int i = 0; i < 5; i++)
            Put("setbird_vibranium", "bird1", 20, 2);
        Do("wait 28");
        // With five vibranium birds already placed, 28 seconds of spawning add none, so five is
        // the cap.
        Assert.Equal(5, Object.FindObjectsOfType<bird>().Count(b => b.isVibraniumBird()));

        List<int> chests = new List<int>();
        birdManager.Instance.addGoldChestCallback(chests.Add);
        birdManager.Instance.StartCoroutine("goldchestAppearCallback", 25);
        // The chest callback gets the coroutine's argument, 25, only once 8 seconds have passed:
        // not at 7.9, but by 8.1.
        Do("wait 7.9");
        Assert.Empty(chests);
        Do("wait 0.2");
        Assert.Equal(new[] { 25 }, chests);
    }
}
