// Stand-in for iTween, a third-party Unity tweening asset that can't be had here: only PunchScale,
// as the game calls it.
using System;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 start;
    Vector3 amount;
    float time;
    float elapsed;

    /// <summary>
    /// Punches the scale by amount, dying away, and brings it back to where it was when time is up.
    /// </summary>
    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.start = target.transform.localScale;
        tween.amount = amount;
        tween.time = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= time)
        {
            transform.localScale = start;
            Destroy(this);
            return;
        }
        float t = elapsed / time;
        transform.localScale = start + amount * (float)(Math.Sin(t * 4 * Math.PI) * (1 - t));
    }
}
