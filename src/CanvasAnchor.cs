/*
 * On Start, sets this RectTransform's horizontal size to ScreenManager's field width divided by
 * rect's x scale, so the scaled width matches the field.
 */
using UnityEngine;

public class CanvasAnchor : MonoBehaviour {
    public RectTransform rect;
    // Use this for initialization
    void Start () {

        GetComponent<RectTransform>().SetSizeWithCurrentAnchors(
        RectTransform.Axis.Horizontal, ScreenManager.Instance.getFieldWidthSize() / rect.localScale.x); 
	}
	

}
