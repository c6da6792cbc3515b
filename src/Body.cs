/*
 * Holds a car body's mount positions and parts for the spawner, and on Awake loads its skid trail
 * prefab from Resources under Skids/ by skidname.
 */
using UnityEngine;

public class Body : MonoBehaviour {
    public Transform mySuspension;
    public Vector3 firePos;
    public Vector3 SkidleftPos;
    public Vector3 SkidrightPos;
    public Vector3 boosterLeftPos;
    public Vector3 boosterRightPos;
    public GameObject skidTrailPrefab;
    public GameObject bodybody;
    public string skidname;
    void Awake()
    {
        skidTrailPrefab = Resources.Load("Skids/" + skidname) as GameObject;
    }

}
