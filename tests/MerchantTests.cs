/*
 * Walks the merchant quest through its states: beforemeet, then beforecomplete, aftercomplete and
 * aftergem. Clicks on conversation objects, star increments and getGem advance it. Along the way
 * the tests check the camera position, conversation text, and the visibility of the gem and speech
 * bubbles. The final quit and Start prove the last state and the stone survive a save.
 */
using UnityEngine;
using Xunit;

public class MerchantTests : GameTest
{
    static TextMesh Line(string conversation)
    {
        // GameObject.Find returns null when no object has that name, so a missing conversation
        // fails the test with a NullReferenceException.
        return GameObject.Find(conversation).GetComponent<conversation>().label;
    }

    [Fact]
    public void QuestRunsFromTheFirstTalkToTheGem()
    {
        Start();
        BussinessMan man = BussinessMan.Instance;
        // Meeting the merchant moves the camera to y 8, and the swipe during the talk does not
        // move it.
        Do("click merchant", "wait 1", "swipe -500");
        Assert.Equal(8, Camera.main.transform.position.y);
        Assert.Equal(Lang.Instance.getString("firstMeet1"), Line("conv_firstMeet").text);
        Do("click conv_firstMeet", "click conv_firstMeet");
        Assert.Equal(Lang.Instance.getString("firstMeet3"), Line("conv_firstMeet").text);
        // The third click ends the talk. The swipe of -128 then moves the camera one unit, to 9.
        Do("click conv_firstMeet", "swipe -128");
        Assert.Equal(BussinessMan.State.beforecomplete, man.curstate);
        Assert.True(man.speak_beforeMisstion.activeSelf);
        Assert.Equal(9, Camera.main.transform.position.y, 3);
        // A second click on the merchant does not recreate the first-meet conversation.
        Do("click merchant");
        Assert.Null(GameObject.Find("conv_firstMeet"));

        Repeat(20, "send merchant increaseRat");
        Assert.Equal(BussinessMan.State.aftercomplete, man.curstate);
        // The first click on the completion talk keeps the gem hidden. The second click shows it
        // along with the after-mission speech.
        Do("click conv_complete");
        Assert.False(man.gem.activeSelf);
        Do("click conv_complete");
        Assert.True(man.gem.activeSelf);
        Assert.True(man.speak_afterMisstion.activeSelf);
        Do("send merchant getGem");
        Assert.Equal(stoneState.STONESTATE.me, GameObject.Find("stone2").GetComponent<stoneState>().state);

        Do("quit");
        Start();
        Assert.Equal(BussinessMan.State.aftergem, BussinessMan.Instance.curstate);
        Assert.Equal(stoneState.STONESTATE.me, GameObject.Find("stone2").GetComponent<stoneState>().state);
    }

    [Fact]
    public void StarsCountOnlyDuringTheQuestAndCompleteOnExactlyTwenty()
    {
        Start();
        // Before the first meeting, stars are not counted.
        Do("send merchant increaseRat");
        Assert.Equal(0, BussinessMan.Instance.curStarNumber);
        Start(("merchant", 1), ("star", 19));
        Do("send merchant increaseRat", "send merchant increaseRat");
        Assert.Equal(20, BussinessMan.Instance.curStarNumber);
        Assert.Equal(BussinessMan.State.aftercomplete, BussinessMan.Instance.curstate);
        Assert.NotNull(GameObject.Find("conv_complete"));
        // Completion happens only when the count reaches exactly 20. Going from 20 to 21 leaves
        // the state at beforecomplete.
        Start(("merchant", 1), ("star", 20));
        Do("send merchant increaseRat");
        Assert.Equal(21, BussinessMan.Instance.curStarNumber);
        Assert.Equal(BussinessMan.State.beforecomplete, BussinessMan.Instance.curstate);
    }

    [Fact]
    public void InitShowsTheGemAndSpeechOfEachSavedState()
    {
        Start();
        BussinessMan man = BussinessMan.Instance;
        // Each row gives a state and whether init shows the gem, the before-mission speech and the
        // after-mission speech.
        foreach ((BussinessMan.State state, bool gem, bool before, bool after) in new[] {
            (BussinessMan.State.beforemeet, false, false, false), (BussinessMan.State.beforecomplete, false, true, false),
            (BussinessMan.State.aftercomplete, true, false, true), (BussinessMan.State.aftergem, false, false, true) })
        {
            man.init(state, 0);
            Assert.Equal(gem, man.gem.activeSelf);
            Assert.Equal(before, man.speak_beforeMisstion.activeSelf);
            Assert.Equal(after, man.speak_afterMisstion.activeSelf);
        }
    }
}
