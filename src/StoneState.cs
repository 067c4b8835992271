using UnityEngine;

/// <summary>
/// Holds the stones and sets their states.
/// </summary>
public class StoneState : Singleton<StoneState> {

    public stoneState[] stones;

    public void stoneStateChange(string id, stoneState.STONESTATE state) {
        foreach (stoneState stone in stones) {
            if (stone.id == id)
                stone.state = state;
        }
    }
}


/// <summary>
/// One stone: not yet the player's, or the player's (me).
/// </summary>
public class stoneState : MonoBehaviour {

    public enum STONESTATE { notme, me }

    public string id;
    public STONESTATE state = STONESTATE.notme;
}
