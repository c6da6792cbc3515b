/*
 * Builds the play track by chaining copies of one track prefab end to end. Start loads the prefab
 * chosen by GameManager.mapResourceIndex, spawns the first copy and sets the skybox and
 * checkpoint. Each later GenerateMap places a copy at the current track's end attach point, turned
 * by that track's rotation value. Three tracks are tracked as current, before and before-before,
 * and from the fourth spawn on, the oldest gets OnTrackDeSpawn and its pooled coins are returned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewMapGenerator : MonoBehaviour {

    public static NewMapGenerator mapInstance
    {
        get
        {
            return Instance;
        }
    }

    public static float _pof = 0;

    private List<Transform> CurrentBGObject = new List<Transform>();
    public _UIObjects gamepanel;

    private int _currentSpdLevel;
    private int _currentMapIndex;

    private Vector3 idleSpawnPos = new Vector3(0.0f, 0.0f, -7.0f);

    public GameObject currentMapObj;

    public CheckPoint checkPointObj;

    public int RapTime;

    public float Pof = 0;
    public int valu;

    public Transform[] coinPos;
    public Transform coin;


    public _Track currentTrack;
    public _Track beforeTrack;
    public _Track beforebeforeTrack;

    private bool firstSpawn = false;

    public Transform despawnParticle;

    public Transform trackParent;

    private static NewMapGenerator Instance;
    private void Start()
    {

        Instance = gameObject.GetComponent<NewMapGenerator>();

        // Index 3 loads "Track/TrackNum3". The layer is set on the loaded prefab, so every
        // instantiated copy carries layer 8.
        currentMapObj = Resources.Load("Track/TrackNum" + GameManager.mapResourceIndex) as GameObject;
        currentMapObj.layer = 8;
        if(GameManager.mapResourceIndex == 0 )
            gamepanel.ShowTutorial();

        GenerateMap();
        SetSkyBox();
        checkPointObj.transform.position = currentTrack._endAttachPoint.transform.position;
    }

    public void WhenOutScene()
    {
        if (currentTrack != null)
        {
            for (int i = 0; i < currentTrack.myCoinLists.Count; i++)
            {
                // Returns only the current track's coins to the pool.
                EZ_Pooling.EZ_PoolManager.Despawn(currentTrack.myCoinLists[i].transform);
            }
        }

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Kept across calls: a rotation value of 1 adds 90, 2 subtracts 90, 3 adds 180, and 0 resets
    /// to 0. Tracks with values 1, 1, 2 give angles 90, 180 and 90.
    /// </summary>
    int spawnAngle;
    private Quaternion spawnRot;
    public void GenerateMap()
    {
        GameObject ReSpawnMap;
        if (currentTrack == null)
        {
            ReSpawnMap = Instantiate(currentMapObj, idleSpawnPos, Quaternion.identity);
        }
        else
        {
            switch ((int)currentTrack.myRotValue)
            {
                case 0:
                    spawnAngle = 0;
                    break;
                case 1:
                    spawnAngle += 90;
                    break;
                case 2:
                    spawnAngle -= 90;
                    break;
                case 3:
                    spawnAngle += 180;
                    break;
            }
            spawnRot = Quaternion.Euler(0.0f, spawnAngle, 0.0f);
            ReSpawnMap = Instantiate(currentMapObj, currentTrack._endAttachPoint.transform.position, spawnRot);

            if(beforebeforeTrack != null)
            {
                beforebeforeTrack.OnTrackDeSpawn();
                EZ_Pooling.EZ_PoolManager.Spawn(despawnParticle.transform, beforebeforeTrack.transform.position, Quaternion.identity);
            }
            // The coroutine is handed the track being removed, before the track references shift.
            StartCoroutine(StartDespawnCoin(beforebeforeTrack));
            // The oldest slot moves up only once beforeTrack exists. The third spawn puts the
            // first track in beforebeforeTrack, and from the fourth spawn on each call despawns
            // the oldest.
            if (beforeTrack != null)
            {
                beforebeforeTrack = beforeTrack;
            }
            beforeTrack = currentTrack;

        }
        currentTrack = ReSpawnMap.gameObject.GetComponent<_Track>();

        SetCheckPoint();
        // coinPos is cleared right after; the coroutine already holds the array passed to it.
        coinPos = currentTrack.coinPositions;
        StartCoroutine(SpawnCoin(coinPos));
        coinPos = null;
    }

    public IEnumerator SpawnCoin(Transform[] spawnPositions)
    {
        // Coins appear one second after the track, then one every 0.01 seconds.
        yield return new WaitForSeconds(1.0f);
        for (int i = 0; i < spawnPositions.Length; i++)
        {
            Transform spawnedCoin = EZ_Pooling.EZ_PoolManager.Spawn(coin.transform, spawnPositions[i].transform.position, Quaternion.identity);

            // A coin reused from the pool leaves the lists of the older tracks, so removing the
            // track it was on before does not take it off this one.
            if (spawnedCoin.gameObject.GetComponent<Coin>().isListed == false)
            {
                if (beforeTrack != null) beforeTrack.myCoinLists.Remove(spawnedCoin);
                if (beforebeforeTrack != null) beforebeforeTrack.myCoinLists.Remove(spawnedCoin);
                // currentTrack is read when each coin spawns, after the wait, so a coin joins
                // whichever track is newest at that moment.
                currentTrack.myCoinLists.Add(spawnedCoin.gameObject.transform);
                // The flag keeps the same pooled coin from being added twice; a coin already
                // flagged is spawned but left out of every list.
                spawnedCoin.GetComponent<Coin>().isListed = true;
            }
 
            yield return new WaitForSeconds(0.01f);
        }
    }

    public Material[] skyboxArray;

    public void SetSkyBox()
    {        
        // The mapdatas row is picked by mapResourceIndex, and its skyboxindex must fall within
        // skyboxArray.
        GameManager.skyboxIndex = DBManager.Instance.mapdatas[GameManager.mapResourceIndex].skyboxindex;
        RenderSettings.skybox = skyboxArray[GameManager.skyboxIndex];
    }

    /// <summary>
    /// The parameter shadows the field, so the loop works on the track passed in even after the
    /// field moves on.
    /// </summary>
    public IEnumerator StartDespawnCoin(_Track beforebeforeTrack)
    {
        if(beforebeforeTrack != null)
        {
            for (int i = 0; i < beforebeforeTrack.myCoinLists.Count; i++)
            {
                EZ_Pooling.EZ_PoolManager.Despawn(beforebeforeTrack.myCoinLists[i].transform);
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    /// <summary>
    /// Once a previous track exists, the checkpoint sits at its end, one track behind the newest;
    /// on the first track it uses that track's own end.
    /// </summary>
    public void SetCheckPoint()
    {
        if (beforeTrack != null)
        {
            checkPointObj.transform.position = beforeTrack._endAttachPoint.transform.position;
        }

        else
        {
            checkPointObj.transform.position = currentTrack._endAttachPoint.transform.position;
        }
    }
}
