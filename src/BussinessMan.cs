/*
 * Runs a non-player character through a four-step quest: beforemeet, beforecomplete,
 * aftercomplete, aftergem. init restores a saved state and star count, then shows the gem and the
 * speech object that match that state. A click in beforemeet pans and locks the camera and opens
 * the first-meet conversation. When that conversation ends, the state moves to beforecomplete and
 * the camera is released. increaseRat counts stars only in beforecomplete; at maxStar it switches
 * to aftercomplete and opens the completion conversation, whose end reveals the gem, and getGem
 * moves the state to aftergem and updates StoneState.
 */
using UnityEngine;

public class BussinessMan : Singleton<BussinessMan> {

    [HideInInspector]
    public State curstate;
    public conversation conv_firstMeet;
    public conversation conv_complete;
    [HideInInspector]
    public int curStarNumber;
    /// <summary>
    /// Star count that completes the quest; increaseRat tests with ==, so the switch fires on the
    /// exact step from 19 to 20.
    /// </summary>
    const int maxStar = 20;
    public Transform position;
    public GameObject gem;

    public GameObject speak_beforeMisstion;
    public GameObject speak_afterMisstion;

    public void init(State state, int starNumber) {
        curstate = state;
        curStarNumber = starNumber;
        // The gem is visible only in aftercomplete; aftergem hides it, as does every earlier
        // state.
        if(curstate == State.aftercomplete) {
            gem.SetActive(true);
        } else {
            gem.SetActive(false);
        }
        if(curstate == State.beforemeet) {
            speak_beforeMisstion.SetActive(false);
            speak_afterMisstion.SetActive(false);
        } else if(curstate == State.beforecomplete) {
            speak_beforeMisstion.SetActive(true);
            speak_afterMisstion.SetActive(false);
        } else {
            speak_beforeMisstion.SetActive(false);
            speak_afterMisstion.SetActive(true);
        }
        
    }

    public void getGem() {
        curstate = State.aftergem;
        StoneState.Instance.stoneStateChange("stone2", stoneState.STONESTATE.me);
    }

    void OnClick() {
        if (curstate == State.beforemeet) {
            // Pans the camera to this character's y over 0.6 seconds and locks it until the
            // conversation-ended callback unlocks it.
            UIDraggableCamera.Instance.setPoisitionForceSmooth(position.position.y, 0.6f);
            UIDraggableCamera.Instance.fixcam();
            conv_firstMeet.gameObject.SetActive(true);
            conv_firstMeet.addOnConvEnded(OnfirstmeetConvEnded);
        }
    }

    void OnfirstmeetConvEnded() {
        curstate = State.beforecomplete;
        UIDraggableCamera.Instance.unfixcam();
        speak_beforeMisstion.SetActive(true);
        speak_afterMisstion.SetActive(false);
        conv_firstMeet.gameObject.SetActive(false);
    }
    public enum State { beforemeet, beforecomplete, aftercomplete ,aftergem}

    void increaseRat() {
        if (curstate != State.beforecomplete)
            return;
        curStarNumber++;
        if (curStarNumber == maxStar) {
            curstate = State.aftercomplete;
            UIDraggableCamera.Instance.setPoisitionForceSmooth(position.position.y, 0.6f);
            UIDraggableCamera.Instance.fixcam();
            conv_complete.gameObject.SetActive(true);
            conv_complete.addOnConvEnded(OnCompleteConvEnded);
        }
    }

    void OnCompleteConvEnded() {
        gem.SetActive(true);
        UIDraggableCamera.Instance.unfixcam();
        conv_complete.gameObject.SetActive(false);
        speak_beforeMisstion.SetActive(false);
        speak_afterMisstion.SetActive(true);
    }
}
