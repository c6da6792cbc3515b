/*
 * Swaps the player car's body for the prefab picked by GameManager.ChrNum and hands the new body's
 * parts to the car's SimpleCarController.
 */
using UnityEngine;

public class BodySpawnManager : MonoBehaviour {

    public GameManager _GameMng;
    public Body[] bodys;
    public GameObject playerObj;
    // Use this for initialization
    void Awake()
    {
        _GameMng = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        SpawnBody();
    }
    public void SpawnBody()
    {
        // The player and GameManager are looked up again on each call, so SpawnBody does not
        // depend on what Awake found.
        playerObj = GameObject.Find("Player");
        _GameMng = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        SimpleCarController SCC = playerObj.GetComponent<SimpleCarController>();
        if(SCC.carBody != null)
        {
            Destroy(SCC.carBody.gameObject);
        }
        // ChrNum must be a valid index into bodys.
        Transform trs = Instantiate(bodys[_GameMng.ChrNum].gameObject.transform,playerObj.transform.position,Quaternion.identity);
        Body newBody = trs.gameObject.GetComponent<Body>();
        trs.transform.parent = playerObj.transform;
        //new body
        SCC.carBody = newBody;
        // Body.Awake has already run during Instantiate, so skidTrailPrefab is loaded by now.
        SCC.skidTrailPrefab = newBody.skidTrailPrefab.transform;
        SCC.getSmoke.transform.localPosition = newBody.firePos;
        SCC.carBodyBody = newBody.bodybody.transform;

    }
}
