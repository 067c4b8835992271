/*
 * Turns a press on this object's collider into a click for registered listeners. OnMouseDown
 * stores the pointer's y, and OnMouseUp treats a vertical move of over 10 pixels as a swipe. A
 * release over UI is dropped. A click plays a sound on Android and then calls every listener in
 * the order added.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
// ReSharper disable All

public class touchManager : Singleton<touchManager> {
    private int id;
    private float mouseDownPos;

    private List<callback.callbackVoid> callbackList= new List<callback.callbackVoid>();
    private void Start()
    {

    }


    public void AddClickLaistener(callback.callbackVoid callback)
    {
        callbackList.Add(callback);
    }

    public void removeClickListener(callback.callbackVoid callback)
    {
        callbackList.Remove(callback);
    }

    public void audioplay()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AudioCenter.playSound(id, 0.3f);
        }
    }



    void OnMouseDown()
    {
        if (IsPointerOverUIObject())
            return;
        mouseDownPos = Input.mousePosition.y;
    }

    void OnMouseUp()
    {
        float dif = Input.mousePosition.y-mouseDownPos;
        // A 15-pixel vertical move counts as a swipe; horizontal movement is not checked.
        if (Mathf.Abs(dif) >10)
        {
//            swipping
            return;
        }

        if (IsPointerOverUIObject())
            return;
        OnMouseClick();

    }

    private void OnMouseClick()
    {
        audioplay();
        foreach (callback.callbackVoid callback in callbackList)
        {
            callback.Invoke();
        }
    }


    bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        // Any raycast hit from the current EventSystem under the pointer counts as being over UI.
        return results.Count > 0;
    }

}
