using UnityEngine;

public class CheckPoint : MonoBehaviour {

    /// <summary>
    /// NewMapGenerator moves this object to the start of the current piece; respawns go there.
    /// </summary>
    void Awake()
    {
        CheckPointManager.checkPoint = transform;
    }
}
