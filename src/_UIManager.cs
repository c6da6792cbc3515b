/*
 * A UI controller that persists across scene loads and wires GameManager's static events to
 * in-game panel animations. Each scene load calls OnSceneChanged, which steps a loading, main and
 * game state and, for the game scene, finds panels and buttons by object name and attaches their
 * click handlers. ChangeScene saves player data through DBManager before asking SceneChangeManager
 * to load, and marks a reload of the same scene as a replay. Sound toggling, sharing, social menus
 * and purchase results are also handled here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using AppAdvisory.SharingSystem;

public class _UIManager : MonoBehaviour {

    public enum currentScene
    {
        loading,
        main,
        game
    }

    private GameManager _GameMng;

    public currentScene currentscene;

    public _UIObjects MainUI;
    public _UIObjects[] GameUI;

    public Sprite[] sfxSoundSprite;
    public Sprite[] bgmSoundSprite;
    public Image _soundImg;

    public Text[] _game_deadtxt;

    public Button[] MainSceneBtn;
    public Button[] GameSceneBtn;

    private static bool created = false;

    private bool isReplay;
    private string scenename;

    public static UnityEngine.UI.Text debug;

    private string shareTextBeforeUrl = "Oops! I fall in love with #RoadStar. Follow me? Search RoadStar in Appstore!";
    private string ios_url = "https://itunes.apple.com/app/id0000000000?mt=8/";
    private string shareTextBeforeUrlAndroid = "Oops! I fall in love with #RoadStar. Follow me? Search RoadStar in GooglePlay!";
    private string Android_url = "https://play.google.com/store/apps/details?id=com.example.roadstar";

    public static _UIManager Instance = null;

    static _UIManager UIInstance
    {
        get
        {
            return Instance;
        }
    }

    /// <summary>
    /// The Android text followed directly by the Android link, with nothing between them.
    /// </summary>
    private string ShareText
    {
        get
        {
            return shareTextBeforeUrlAndroid + Android_url;
        }
    }

    /// <summary>
    /// The created flag is shared by every copy, so a copy made when the scene loads again is
    /// destroyed and leaves Instance and the event handlers to the first.
    /// </summary>
    void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }

        Instance = gameObject.GetComponent<_UIManager>();

        _GameMng = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        GameManagerInit();
    }

    public void GameManagerInit()
    {
        // The events are static, so each added handler stays attached for the life of the app;
        // Awake's early return keeps this to one call from Awake.
        GameManager.OnPlayerDead += OnPlayerDead;
        GameManager.OnPlayerRespawn += OnPlayerRespawnFinishedShowADS;
        GameManager.OnPlayerEndLev += _GameMng.LevelUp;
        GameManager.OnPlayerJoinGameScene += _GameMng.JoinedGameScene;
    }
    #region 게임매니저 코드

    public void OnPlayerDead()
    {
        // A panel destroyed by a scene change compares equal to null in Unity, so it is looked up
        // again by object name.
        if (GameUI[0] == null)
            GameUI[0] = GameObject.Find("1_IngamePanel").GetComponent<_UIObjects>();
        if (GameUI[1] == null)
            GameUI[1] = GameObject.Find("2_DeadPanel").GetComponent<_UIObjects>();

        SoundManager.SoundInstance.DeadUIPopup();

        GameUI[0].ani.Play("1_ux_out");
        GameUI[1].ani.Play("2_ux_in");
        // Starts the dead panel's coroutine by name on that panel's own behaviour.
        GameUI[1].StartCoroutine("ADSOn");

    }

    public void OnPlayerRespawnPopup()
    {
        if (GameUI[0] == null)
            GameUI[0] = GameObject.Find("1_IngamePanel").GetComponent<_UIObjects>();

        SoundManager.SoundInstance.DeadUIPopup();

        GameUI[0].Set300Crystal();
        GameUI[0].ani.Play("1_ux_respawn");

    }

    public void OnPlayerRespawnFinishedShowADS()
    {
        if (GameUI[0] == null)
            GameUI[0] = GameObject.Find("1_IngamePanel").GetComponent<_UIObjects>();

        GameUI[0].ani.Play("1_ux_respawnout");

    }
    #endregion

    /// <summary>
    /// Unity sends this message after each scene load.
    /// </summary>
    void OnLevelWasLoaded()
    {
        OnSceneChanged();
    }

    /// <summary>
    /// The first load moves loading to main and main moves to game. Game moves back to main unless
    /// a replay was flagged: ChangeScene("Game") from the Game scene sets isReplay, so the state
    /// stays game, the game setup runs again and the flag is cleared.
    /// </summary>
    public void OnSceneChanged()
    {
        // Recorded on each load and compared with the requested name in ChangeScene.
        scenename = SceneManager.GetActiveScene().name;
        if(currentscene == currentScene.loading)
        {
            currentscene = currentScene.main;
            JoinMainSceneSetting();
        }
        else if(currentscene == currentScene.game)
        {
            if (isReplay == false)
            {
                currentscene = currentScene.main;
                // Found by the exact object name, including the space after "0_".
                MainUI = GameObject.Find("0_ MainPanel").GetComponent<_UIObjects>();
                JoinMainSceneSetting();
            }
            else
            {
                JoinGameSceneSetting();
                isReplay = false;
            }
        }
        else if (currentscene == currentScene.main)
        {
            currentscene = currentScene.game;
            JoinGameSceneSetting();
        }
    }

    public void JoinGameSceneSetting()
    {
        GameManager.LapCount = 0;
        // The playtabledatas row is picked by mapResourceIndex, so the row order must match the
        // map indexes.
        GameManager.HighLapCount = DBManager.playtabledatas[GameManager.mapResourceIndex].record;

        SimpleCarController.Instance.ChangeSpdValue();
        GameManager.OnPlayerJoinGameScene();
        // Game scene objects are new after each load, so the panel and button references and their
        // listeners are rebuilt every time.
        GameUI[0] = GameObject.Find("1_IngamePanel").GetComponent<_UIObjects>();
        GameUI[1] = GameObject.Find("2_DeadPanel").GetComponent<_UIObjects>();

        _soundImg = GameObject.Find("SoundBtn").GetComponent<UnityEngine.UI.Image>();
        GameSceneBtn[0] = GameObject.Find("Replay Button").GetComponent<Button>();
        GameSceneBtn[1] = GameObject.Find("Home Btn").GetComponent<Button>();
        GameSceneBtn[2] = GameObject.Find("SoundBtn").GetComponent<Button>();
        GameSceneBtn[3] = GameObject.Find("SHARE Btn").GetComponent<Button>();
        GameSceneBtn[4] = GameObject.Find("Achivement ").GetComponent<Button>();
        GameSceneBtn[5] = GameObject.Find("Ranking Btn").GetComponent<Button>();

        GameUI[0].ani.Play("1_ux_in");

        GameSceneBtn[0].onClick.AddListener(() =>
        {
            ChangeScene("Game");
        });

        GameSceneBtn[1].onClick.AddListener(() =>
        {
            ChangeScene("Main");
        });

        GameSceneBtn[2].onClick.AddListener(() =>
        {
            SoundHandling();
        });

        GameSceneBtn[3].onClick.AddListener(() =>
        {
            ShareScreenShot();
        });
        GameSceneBtn[4].onClick.AddListener(() =>
        {
            ShowAchievment();
        });
        GameSceneBtn[5].onClick.AddListener(() =>
        {
            ShowRanking();
        });
        // Sprite 0 shows sound on and sprite 1 shows sound off.
        if (_GameMng._SoundOn == true)
            _soundImg.sprite = sfxSoundSprite[0];
        else
            _soundImg.sprite = sfxSoundSprite[1];
    }

    public void ChangeScene(string name)
    {
        if(scenename == name)
        {
            isReplay = true;
        }
        else
        {
            isReplay = false;
        }

        // Saving before the load keeps gold, the counters, the character JSON and the chosen
        // character even when a run is left midway.
        DBManager.Instance.SavePlayerData(GameManager.Gold, _GameMng._CMCount, DBManager.chrArrayJson.ToString(), _GameMng._admobCount, _GameMng.ChrNum);
        SceneChangeManager.SceneInstance.ChangeScene(name);
    }

    /// <summary>
    /// A successful purchase writes the same player data at once, without a scene change.
    /// </summary>
    public void SuccessInAppPurchase()
    {
        DBManager.Instance.SavePlayerData(GameManager.Gold, _GameMng._CMCount, DBManager.chrArrayJson.ToString(), _GameMng._admobCount, _GameMng.ChrNum);        
    }

    public void JoinMainSceneSetting()
    {
    }


    public void SoundHandling()
    {
        // Turning sound on plays the button sound first and restarts the BGM if it stopped;
        // PlayerPrefs key "sound" stores 1 or 0, and MuteBGM runs after both branches.
        if (_GameMng._SoundOn == false)
        {
            SoundManager.SoundInstance.ButtonRinging();
            _GameMng._SoundOn = true;
            if (!SoundManager.SoundInstance.bgmAudio.isPlaying)
                SoundManager.SoundInstance.bgmAudio.Play();
            PlayerPrefs.SetInt("sound", 1);
        }
        else
        {
            _GameMng._SoundOn = false;
            PlayerPrefs.SetInt("sound", 0);
        }
        if (_GameMng._SoundOn == true)
            _soundImg.sprite = sfxSoundSprite[0];
        else
            _soundImg.sprite = sfxSoundSprite[1];
        SoundManager.SoundInstance.MuteBGM();
    }

    public void TakeScreenShot()
    {
        VSSHARE.DOTakeScreenShot();
    }

    public void ShareScreenShot()
    {
        VSSHARE.DOShareScreenshot(ShareText);
    }

    public void ShowAchievment()
    {
        SocialPlatformManager.Instance.ShowAchivements();
    }

    public void ShowRanking()
    {
        SocialPlatformManager.Instance.ShowLeaderBoard();
    }

    public void InappCallBackCoinCar(bool success)
    {
        // The main panel is found by name when missing, then told whether the purchase succeeded.
        if (MainUI == null)
            MainUI = GameObject.Find("0_ MainPanel").GetComponent<_UIObjects>();

        if (success)
        {
            MainUI.ReadyCoinCarPurchasing(true);
        }
        else
        {
            MainUI.ReadyCoinCarPurchasing(false);
        }
    }

    public void InappCallBackCoins(bool success)
    {
        // Crystal purchase results go to the dead panel, which is looked up by name if it is
        // missing.
        if (GameUI[1] == null)
            GameUI[1] = GameObject.Find("2_DeadPanel").GetComponent<_UIObjects>();

        if (success)
        {
            GameUI[1].ReadyCrystalPurchasing(true);
        }
        else
        {
            GameUI[1].ReadyCrystalPurchasing(false);
        }
    }
}
