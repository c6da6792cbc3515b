/*
 * Chase camera for the player. While neither readyToDrive nor playerDead is set, LateUpdate eases
 * the camera toward a point above and behind the player, looks slightly over it, and widens or
 * narrows the field of view from the static booster and top-speed flags. CamInit, run on
 * OnPlayerJoinGameScene, and CamRespawnInit snap the camera to fixed start or respawn framings.
 * Instance holds the last object that ran Awake.
 */
using UnityEngine;

public class _CamPos : MonoBehaviour
{
    private static _CamPos camInstance
    {
        get { return Instance; }
    }

    private GameManager _GameMng;
    public Transform playerObj;
    [HideInInspector]
    public Camera cam;

    public static bool _playerBooster = false;
    public static bool _playerRichedMaxSpd = false;

    private Vector3 playerPos;
    public Transform _campos;
    private Quaternion camLook;

    private Vector3 initPos = new Vector3(0f, 12f, -7f);
    private Vector3 upTwo = new Vector3(0, 2, 0);

    public static _CamPos Instance;
    public float distanceAway;
    public float distanceUp;
    public float smooth;
    private float _distanceaway;
    private float _distanceup;

    private Vector3 targetPos;
    private Vector3 lookPos;
    private Vector3 currentLookTargetPos;
    private Transform tp;

    public static bool RespawnCamPosition;

    private void Awake()
    {
        GameManager.OnPlayerJoinGameScene += CamInit;

        cam = GetComponent<Camera>();
        Instance = GetComponent<_CamPos>();

        _GameMng = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        _distanceaway = distanceAway;
        _distanceup = distanceUp;
    }

    private void LateUpdate()
    {
        if (!_GameMng.readyToDrive && !_GameMng.playerDead)
        {
            // The offset uses the player's own axes: with distanceUp 3 and distanceAway 6, a
            // player at the origin facing +z gives (0, 3, -6).
            targetPos = playerObj.position + playerObj.up * distanceUp - playerObj.forward * distanceAway;
            // Lerping by smooth * deltaTime closes that fraction of the remaining gap each frame,
            // so a higher smooth follows more tightly.
            transform.position = Vector3.Lerp(transform.position, targetPos, smooth * Time.deltaTime);

            lookPos = playerObj.transform.position + currentLookTargetPos + upTwo;
            transform.LookAt(lookPos);

            // Booster wins over top speed: 105 at rate 3; otherwise 80 at rate 2 at top speed,
            // else back to 70 at rate 1.
            if (!_playerBooster)
            {
                if (_playerRichedMaxSpd)
                {
                    cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, 80f, Time.deltaTime * 2);
                }

                else
                {
                    cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, 70, Time.deltaTime * 1);
                }
            }

            else
            {
                cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, 105, Time.deltaTime * 3);
            }
        }
        
    }

    public void CamInit()
    {
        transform.position = initPos;
        transform.LookAt(playerObj.transform);
        cam.fieldOfView = 100f;
        // The fixed 20-degree pitch set last replaces the rotation that LookAt gave.
        transform.rotation = Quaternion.Euler(20f, 0, 0);
    }

    public void CamRespawnInit(Transform pos)
    {
        // 7 up and 8 back from the respawn point, in world space.
        Vector3 camRespawnInitPos = new Vector3(pos.transform.position.x, pos.transform.position.y + 7f, pos.transform.position.z - 8);
        transform.position = camRespawnInitPos;
        cam.fieldOfView = 80;

        targetPos = pos.position + pos.up * distanceUp - pos.forward * distanceAway;

        lookPos = pos.transform.position + currentLookTargetPos + upTwo;
        transform.LookAt(pos);
    }
}
