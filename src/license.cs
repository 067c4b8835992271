using UnityEngine;

/// <summary>
/// The selling licence the player holds; its rate multiplies what fruit sells for.
/// </summary>
public class license : Singleton<license> {

    public string id = "license1";

    public float getRate() {
        return float.Parse(string.Empty + DataBase.Instance.getRecord(id)["rate"]);
    }
}
