using UnityEngine;

/// <summary>
/// Shows a message on its label, in yellow or green.
/// </summary>
public class Notice : Singleton<Notice> {

    public TextMesh label;

    public void Msg_Yellow(string text) {
        show(text, Color.yellow);
    }

    public void Msg_Green(string text) {
        show(text, Color.green);
    }

    void show(string text, Color color) {
        label.text = text;
        label.color = color;
    }
}
