/*
 * Reports whether the mouse is over any UI element by raycasting through the current EventSystem
 * at the mouse position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

class checkUIOverClick {

    public static bool IsPointerOverUIObject( ) {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        int count = results.Count;
        foreach (RaycastResult result in results) {
            // Hits on objects named popup are taken off the count, so a pointer over only those
            // returns false.
            if(result.gameObject.name == "popup") {
                count--;
            }
        }
        return count > 0;
    }
}
