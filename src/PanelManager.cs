using UnityEngine;

/// <summary>
/// Opens and closes the shop and butterfly panels.
/// </summary>
public class PanelManager : Singleton<PanelManager> {

    public GameObject shopPanel;
    public GameObject butterflyPanel;
    public TextMesh butterflyLabel;

    public void openShopOfTree() {
        shopPanel.SetActive(true);
    }

    public void openButterfly(string id) {
        butterflyPanel.SetActive(true);
        butterflyLabel.text = id + " x" + butterflyManager.Instance.getcurButterflyCount()
            + " power " + (int)butterflyManager.Instance.gettotalButterflyPower();
    }

    /// <summary>
    /// The panels' close button.
    /// </summary>
    public void closePanel() {
        shopPanel.SetActive(false);
        butterflyPanel.SetActive(false);
    }
}
