using UnityEngine;

/// <summary>
/// The evolution fruit on the tree; clicked, it starts the worm minigame once.
/// </summary>
public class RevolutionFruit : MonoBehaviour {

    public string id;
    bool clicked = false;

    public void put(string id, Vector3 position) {
        this.id = id;
        transform.position = position;
    }

    void OnClick() {
        if (clicked)
            return;
        clicked = true;
        butterflyManager.Instance.wormGame();
    }
}
