/*
 * On click, asks PanelManager to open the butterfly panel for this object's id.
 */
using UnityEngine;

public class butterflyClick : MonoBehaviour {
    public string id;

    void OnClick () {
        PanelManager.Instance.openButterfly(id);
    }
	

}
