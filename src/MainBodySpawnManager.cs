/*
 * Shows the selected body in the main menu: Start records this object as MBInstance, finds
 * GameManager by name, and SpawnBody replaces the previous copy with mainBodys[ChrNum] placed
 * under parent at local (0, 0, -250) and scale 60.
 */
using UnityEngine;

public class MainBodySpawnManager : MonoBehaviour {
    private static MainBodySpawnManager Instance;

    public static MainBodySpawnManager MBInstance
    {
        get
        {
            return Instance;
        }
    }

    private GameManager _GameMng;
    public Transform[] mainBodys;
    public GameObject currentBody;
    public GameObject parent;
    private Vector3 newPos = new Vector3(0, 0, -250);
    private Vector3 Scale = new Vector3(60, 60, 60);
    void Start () {
       
        Instance = GetComponent<MainBodySpawnManager>();
        _GameMng = GameObject.Find("GameManager").GetComponent<GameManager>();
        SpawnBody();
    }

    public void SpawnBody()
    {
		if (currentBody != null)
		{
			Destroy(currentBody.gameObject);
		}

        Transform trs = Instantiate(mainBodys[_GameMng.ChrNum].gameObject.transform, parent.gameObject.transform.position, Quaternion.identity);
	    trs.gameObject.transform.parent = parent.gameObject.transform;
	    trs.gameObject.layer = 4;
		currentBody = trs.gameObject;

	    trs.transform.localPosition = newPos;
        trs.transform.localScale = Scale;
	    // AddComponent runs OnEnable at once, starting the spin before yy is set; the coroutine
	    // reads yy each step, so it turns at 100 degrees per second.
	    trs.gameObject.AddComponent<AutoRotation>().yy = 100f;
		
    }
}
