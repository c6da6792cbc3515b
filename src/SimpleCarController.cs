using UnityEngine;

/// <summary>
/// The player's car. While alive it drives forward at the current car's speed; a touch held on the
/// left or right half of the screen turns it that way and drifts. Falling below the track kills it.
/// </summary>
public class SimpleCarController : MonoBehaviour {

    public static SimpleCarController Instance;
    private GameManager _GameMng;
    private Rigidbody rb;

    // Set by BodySpawnManager.SpawnBody.
    public Body carBody;
    public Transform skidTrailPrefab;
    public GameObject getSmoke;
    public Transform carBodyBody;

    // The current car's values from the carspeed table.
    private float speed, rotSpeed, slowValue, driftFactor;
    private float currentSpeed;

    private const float FallY = -5f;
    private const float LeanAngle = 10f;
    private const float SkidInterval = 0.1f;
    private float skidTime;
    // Only the latest skid trails are kept.
    private Transform[] skids = new Transform[20];
    private int skidNum;
    private Vector3 respawnUp = new Vector3(0f, 0.5f, 0f);

    void Awake()
    {
        Instance = GetComponent<SimpleCarController>();
        _GameMng = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        rb = GetComponent<Rigidbody>();
        // InitGameManager clears the events on every scene change, so each game scene subscribes anew.
        GameManager.OnPlayerRespawn += Respawn;
    }

    public void ChangeSpdValue()
    {
        int num = _GameMng.ChrNum;
        speed = _GameMng._changeSpdValue[num];
        rotSpeed = _GameMng._changeRotValue[num];
        slowValue = _GameMng._changeSlowValoValue[num];
        driftFactor = _GameMng._changeDriftFactorBonus[num];
        currentSpeed = speed;
    }

    void FixedUpdate()
    {
        if (_GameMng.playerDead)
            return;

        if (transform.position.y < FallY)
        {
            Dead();
            return;
        }

        float steer = 0f;
        if (Input.GetMouseButton(0))
            steer = Input.mousePosition.x < Screen.width / 2f ? -1f : 1f;
        bool drifting = steer != 0f;

        transform.Rotate(0f, steer * rotSpeed * Time.fixedDeltaTime, 0f);
        carBodyBody.rotation = transform.rotation;
        carBodyBody.Rotate(0f, 0f, -steer * LeanAngle);

        // Drifting lowers the speed by slowValue and releasing brings it back, each over a second.
        currentSpeed = Mathf.MoveTowards(currentSpeed, drifting ? speed - slowValue : speed, slowValue * Time.fixedDeltaTime);
        _CamPos._playerRichedMaxSpd = currentSpeed >= speed;

        // Forward at currentSpeed; while drifting driftFactor of the sideways slide is kept. y is left to gravity.
        Vector3 v = rb.velocity;
        float side = drifting ? Vector3.Dot(v, transform.right) * driftFactor : 0f;
        Vector3 flat = transform.forward * currentSpeed + transform.right * side;
        rb.velocity = new Vector3(flat.x, v.y, flat.z);

        SoundManager.SoundInstance.DriftSound(drifting);
        getSmoke.SetActive(drifting);
        skidTime += Time.fixedDeltaTime;
        if (drifting && skidTime >= SkidInterval)
        {
            skidTime = 0f;
            LaySkid(carBody.SkidleftPos);
            LaySkid(carBody.SkidrightPos);
        }
    }

    void LaySkid(Vector3 localPos)
    {
        if (skids[skidNum] != null)
            Destroy(skids[skidNum].gameObject);
        skids[skidNum] = Instantiate(skidTrailPrefab, carBody.transform.TransformPoint(localPos), transform.rotation);
        skidNum = (skidNum + 1) % skids.Length;
    }

    void Dead()
    {
        _GameMng.playerDead = true;
        SoundManager.SoundInstance.DriftSound(false);
        getSmoke.SetActive(false);
        rb.velocity = Vector3.zero;
        rb.isKinematic = true;

        // The first fall offers a respawn; after one, a fall ends the game.
        if (!GameManager.respawned)
            _UIManager.Instance.OnPlayerRespawnPopup();
        else
            GameManager.OnPlayerDead();
    }

    void Respawn()
    {
        GameManager.respawned = true;
        Transform checkPoint = CheckPointManager.checkPoint;

        rb.isKinematic = false;
        rb.velocity = Vector3.zero;
        transform.position = checkPoint.position + respawnUp;
        transform.rotation = NewMapGenerator.mapInstance.currentTrack.transform.rotation;
        currentSpeed = speed;

        _CamPos.Instance.CamRespawnInit(checkPoint);
        SoundManager.SoundInstance.RespawnCar();
        _GameMng.playerDead = false;
    }
}
