using UnityEngine;

/// <summary>
/// Shows a short-lived text over the field, such as a butterfly's damage.
/// </summary>
public class popupTextMaker : Singleton<popupTextMaker> {

    public GameObject prefab_text;
    const float lifeTime = 1f;

    public void popupText2(Vector3 position, string text, Color color) {
        GameObject popup = Instantiate(prefab_text, position, Quaternion.identity);
        TextMesh label = popup.GetComponent<TextMesh>();
        label.text = text;
        label.color = color;
        Destroy(popup, lifeTime);
    }
}
