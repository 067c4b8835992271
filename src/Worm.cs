using UnityEngine;

/// <summary>
/// The minigame's worm: once the game starts, each click hurts it, and when it is beaten the fruit
/// hatches into a butterfly.
/// </summary>
public class Worm : MonoBehaviour {

    public int hp = 10;
    bool ready = false;

    public void StartMiniGame() {
        ready = true;
    }

    void OnClick() {
        if (!ready)
            return;
        hp--;
        if (hp > 0)
            return;
        ready = false;
        butterflyManager.Instance.putButterfly();
        butterflyManager.Instance.EraseFruit();
        butterflyManager.Instance.minigameEnded();
        Destroy(gameObject);
    }
}
