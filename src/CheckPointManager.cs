/*
 * Holds one checkpoint Transform in a static field any code can read or set.
 */
using UnityEngine;

public class CheckPointManager : MonoBehaviour {

    public static Transform checkPoint;
}
