/*
 * Singleton holding two inspector-set arrays of scene transforms, one for left positions and one
 * for right positions.
 */
using UnityEngine;

public class Cage : Singleton<Cage> {

    public Transform[] leftPos;
    public Transform[] RightPos;

}
