/*
 * Debug actions: grant large amounts of vibranium and money plus 1000000 each of fruit1 to fruit9,
 * ignoring capacity; zero the money by subtracting the current balance; or wipe all PlayerPrefs.
 */
using UnityEngine;

public class cheatKey : MonoBehaviour {

	public void Increase () {
        Cargo.Instance.increaseVibranium(100000);
        Cargo.Instance.increaseMoney(10000000000);
        for (int i = 1; i < 10; i++)
            Cargo.Instance.LoadForce("fruit" + i, 1000000);
    }

    public void moneyZero() {
        Cargo.Instance.decreaseMoney(Cargo.Instance.Money);
    }

    public void deleteSave() {
        PlayerPrefs.DeleteAll();
    }

}
