using UnityEngine;

public class ScreenManager : Singleton<ScreenManager> {

    /// <summary>
    /// The field's width in world units, as the main camera shows it on this screen.
    /// </summary>
    public float getFieldWidthSize() {
        return Camera.main.orthographicSize * 2 * Screen.width / Screen.height;
    }
}
