/*
 * Once put, a bird sits at a tree height at x 1.5, carrying money, vibranium or nothing. A click
 * while it stays pays Cargo and tells birdManager it was caught. After stayTime seconds, the stay
 * coroutine hands it back to birdManager. init must run before setLayerOrder, because init fetches
 * the SpriteRenderer.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A pooled bird that birdManager puts beside the tree. It stays for a while carrying money,
/// vibranium or nothing: clicked, it is caught and pays; left alone, it leaves.
/// </summary>
public class bird : MonoBehaviour {

    public enum birdState { stay, leave }

    [HideInInspector]
    public birdState state = birdState.leave;
    [HideInInspector]
    public int height;
    public float stayTime = 30f;
    const float x = 1.5f;

    ulong money;
    int vibranium;
    SpriteRenderer sprite;

    public void init() {
        sprite = GetComponent<SpriteRenderer>();
    }

    public void setLayerOrder(int order) {
        sprite.sortingOrder = order;
    }

    public void putMe_Money(int height, ulong money) {
        put(height, money, 0);
    }

    public void putMe_Vibranium(int height, int vibranium) {
        put(height, 0, vibranium);
    }

    public void putMe_empty(int height) {
        put(height, 0, 0);
    }

    public bool isVibraniumBird() {
        return vibranium > 0;
    }

    void put(int height, ulong money, int vibranium) {
        this.height = height;
        this.money = money;
        this.vibranium = vibranium;
        state = birdState.stay;
        transform.position = new Vector3(x, TreeVisibleManager.Instance.height2y(height), transform.position.z);
        // The coroutine is started by name, so it runs on this bird.
        StartCoroutine("stay");
    }

    IEnumerator stay() {
        yield return new WaitForSeconds(stayTime);
        state = birdState.leave;
        birdManager.Instance.returnBird(gameObject);
    }

    /// <summary>
    /// The state check stops a bird that has left, or was already caught, from paying twice.
    /// </summary>
    void OnClick() {
        if (state != birdState.stay)
            return;
        state = birdState.leave;
        Cargo.Instance.increaseMoney(money);
        Cargo.Instance.increaseVibranium((ulong)vibranium);
        birdManager.Instance.CatchBirdByHuman(gameObject);
    }
}
