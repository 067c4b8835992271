using UnityEngine;

/// <summary>
/// Base of the game's managers: Instance is the scene's one T, found when first asked for and found
/// again once the one it held is destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

    static T instance;

    public static T Instance {
        get {
            if (instance == null)
                instance = FindObjectOfType<T>();
            return instance;
        }
    }
}
