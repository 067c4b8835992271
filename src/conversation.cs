using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A dialogue of Lang keys. Shown, it starts at its first line; each click shows the next, and a
/// click on the last line ends it.
/// </summary>
public class conversation : MonoBehaviour {

    public TextMesh label;
    public string[] lines;
    int index;
    List<callback.callbackVoid> list_onConvEnded = new List<callback.callbackVoid>();

    public void addOnConvEnded(callback.callbackVoid callback) {
        list_onConvEnded.Add(callback);
    }

    void OnEnable() {
        index = 0;
        label.text = Lang.Instance.getString(lines[index]);
    }

    void OnClick() {
        index++;
        if (index < lines.Length) {
            label.text = Lang.Instance.getString(lines[index]);
            return;
        }
        foreach (callback.callbackVoid callback in list_onConvEnded) {
            callback();
        }
    }
}
