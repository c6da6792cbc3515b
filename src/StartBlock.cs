/*
 * Plays the start intro: the player drops from a height to the track while the camera eases into
 * its start framing, then physics returns to the player and the lap timer starts. Start plays it
 * for this object, and Out can replay it whenever GameManager raises OnPlayerStartScene.
 */
using System.Collections;
using UnityEngine;

public class StartBlock : MonoBehaviour {

    private GameManager _GameMng;
    public _CamPos cam;
    public NewMapGenerator mg;
    private GameObject playerObj;

    public static bool Outed;

    private Vector3 initPos = new Vector3(0f, 10f, 0f);
    private Vector3 outPos = new Vector3(0f, 0.5f, 0f);
    private Vector3 caminitPos = new Vector3(0f, 8.5f, -8f);
    private Quaternion endRot = Quaternion.Euler(37f, 0f, 0f);

    private void Awake()
    {
        // Outed is static, so only the first instance ever created subscribes Out, and the handler
        // is never added twice.
        if (!Outed)
        {
            GameManager.OnPlayerStartScene += Out;
            Outed = true;
        }
        _GameMng = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        playerObj = GameObject.Find("Player");
    }
    
    private void Start()
    {
        Init();
        Out();
    }

    public void Init()
    {
        transform.position = initPos;
    }

    public void Out()
    {
        StartCoroutine("OutCoroutine");
    }

    IEnumerator OutCoroutine()
    {
        _GameMng.readyToDrive = false;
        float t = 0;

        while (t < 1)
        {
            // At half of deltaTime per frame the loop lasts about two seconds; the camera lerps
            // start from their current value each frame, so they settle sooner than the player's
            // straight-line drop.
            t += Time.deltaTime * 0.5f;
            cam.cam.fieldOfView = Mathf.Lerp(cam.cam.fieldOfView, 75, t);
            cam.transform.position = Vector3.Lerp(cam.transform.position, caminitPos, t);
            cam.transform.rotation = Quaternion.Slerp(cam.transform.rotation, endRot, t);
            playerObj.transform.position = Vector3.Lerp(initPos, outPos, t);
            yield return null;
        }
        _GameMng.playerDead = false;
        // Only after the drop does the player get physics back and leave its parent.
        playerObj.GetComponent<Rigidbody>().isKinematic = false;
        playerObj.transform.parent = null;

        LapTimeManager.Instance.StartCoroutine("goCounting");
    }
}
