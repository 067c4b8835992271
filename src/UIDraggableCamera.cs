using UnityEngine;

/// <summary>
/// The main camera, dragged up and down the tree (NGUI's OnDrag) unless it is pinned, or moved
/// smoothly to a height by the game.
/// </summary>
public class UIDraggableCamera : Singleton<UIDraggableCamera> {

    bool isFixed = false;
    float fromY;
    float toY;
    float moveTime;
    float movedTime = -1;

    public void fixcam() {
        isFixed = true;
    }

    public void unfixcam() {
        isFixed = false;
    }

    /// <summary>
    /// Moves there over the given seconds, pinned or not.
    /// </summary>
    public void setPoisitionForceSmooth(float y, float time) {
        fromY = transform.position.y;
        toY = y;
        moveTime = time;
        movedTime = 0;
    }

    /// <summary>
    /// The camera moves against the drag, so the tree follows the finger.
    /// </summary>
    void OnDrag(Vector2 delta) {
        if (isFixed)
            return;
        float worldPerPixel = GetComponent<Camera>().orthographicSize * 2 / Screen.height;
        setY(transform.position.y - delta.y * worldPerPixel);
    }

    void Update() {
        if (movedTime < 0)
            return;
        movedTime += Time.deltaTime;
        if (movedTime >= moveTime) {
            movedTime = -1;
            setY(toY);
        } else {
            setY(fromY + (toY - fromY) * movedTime / moveTime);
        }
    }

    void setY(float y) {
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
    }
}
