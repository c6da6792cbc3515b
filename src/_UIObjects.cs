/*
 * Drives both menu and in-game UI from one component, with myvalue choosing which panel the
 * instance serves. panel_1 is the in-game HUD: it fills stage and best-lap text on enable, and
 * gold and lap count every frame. panel_2 keeps gold current and shows the gacha button from 1000
 * gold. Most button handlers play the click sound and forward to singletons for sound, ads,
 * purchases, social features, the body preview and scene changes. ADSOn animates the result
 * screen, and gold is read and spent through the static GameManager.Gold.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class _UIObjects : MonoBehaviour
{
    /// <summary>
    /// Found by tag in each OnEnable; ADSOn reads its ad counter from it.
    /// </summary>
    private GameManager _GameMng;

    public GameObject mapscrollpanel;
    public Image mapscrollopenblock;
    public Text mapscrollopenTxt;
    public Image mapscrollopenblockWhileLoadMap;
    public Text mapscrollopenTxtWhileLoadMap;
    public enum myValue
    { 
        panel_0,
        panel_1,
        panel_2,
    }

    public myValue myvalue;

    public GameObject _chrSelection;
    public GameObject _mapSelection;
    public GameObject _creditPanel;
    public GameObject _gachaPanel;
    public GameObject _InAppPanel;
    public GameObject _credit;
    public GameObject _inApp;
    public Image fadeOutPanel;

    private bool _chrSelectionOpened;
    private bool _creditOpened;
    private bool _InAppOpened;
    
    public Text currentLvlTxt;
    public Text stageTxt;
    public Text GoldText;
    public Text inGameScoreText;
    public Text highScoreText;
    public Text BestLapTimeTxt;
    

    public Animator ani;

    public Button inappBtn;
    public Image inappImage;
    public Button ADSButton;
    public Button GachaButton;

    //UI_4 Star Image
    public Image[] stars;
    /// <summary>
    /// Star counter for ADSOn. It is kept on the instance and only ever incremented, so the star
    /// thresholds count on from its value at entry.
    /// </summary>
    private int num;

    //Callback Text
    public Text callbackTxt;

    public GameObject CrystalObj;

    public Text ingameBestLapTime;

    //CoinCarPurchaseBtn
    public Button[] coincarpurchaseBtn;
    public Text coincarpurchasewatingTxt;
    public Image coincarpurchasewatingBg;

    //Crystal Purchase
    public Button[] crystalPurchaseBtn;
    public Text crystalPurchasewatingTxt;
    public Image crystalpurchasewatingBg;

    public GameObject TutorialUI;

    public GameObject QuitPanel;

    private void OnEnable()
    {
        _GameMng = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        if (myvalue == myValue.panel_1)
        {
            SetStageTxt();
        }
    }

    #region Choose Chr Button Click
    public void ChrSelection(bool open)
    {
        SoundManager.SoundInstance.ButtonRinging();
        // The preview body is destroyed on both open and close, and closing spawns a fresh one, so
        // no body is shown while the selection panel is open.
        if (MainBodySpawnManager.MBInstance.currentBody != null)
        {
            Destroy(MainBodySpawnManager.MBInstance.currentBody);
        }
             
        if (open)
        {
            _chrSelection.gameObject.SetActive(true);
        }
        else
        {
            _chrSelection.gameObject.SetActive(false);
            MainBodySpawnManager.MBInstance.SpawnBody();
        }
    }
    #endregion

    #region Gacha button Click Event
    public void PopupGacha(bool open)
    {
        SoundManager.SoundInstance.ButtonRinging();

        // The in-app button and its image stay disabled while the gacha popup is open and come
        // back on close; the credit and in-app popups do the same.
        inappBtn.enabled = !open;
        inappImage.enabled = !open;

        if (open)
        {
            _gachaPanel.gameObject.SetActive(true);
        }

        else
        {
            _gachaPanel.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Credit And Inapp Button Click Event
    public void PopupCredit(bool open)
    {
        SoundManager.SoundInstance.ButtonRinging();

        inappBtn.enabled = !open;
        inappImage.enabled = !open;

        if (open)
        {
            _creditPanel.gameObject.SetActive(true);
        }
        else
        {
            _creditPanel.gameObject.SetActive(false);
        }
    }

    public void PopupInApp(bool open)
    {
        SoundManager.SoundInstance.ButtonRinging();

        inappBtn.enabled = !open;
        inappImage.enabled = !open;

        if (open)
        {
            _InAppPanel.gameObject.SetActive(true);
        }
        else
        {
            _InAppPanel.gameObject.SetActive(false);
        }
    }
    #endregion

    #region In Game Result Views
    public IEnumerator ADSOn()
    {
        // adsCount is counted down once per result. Starting from 3, the button is hidden, and the
        // count reaches 0 on the third result, which shows the button and resets the count to 3,
        // so the rewarded-ad button appears on every third result.
        if (GameManager.adsCount >= 1)
        {
            ADSButton.gameObject.SetActive(false);
        }

        // Best values come from static GameManager fields, with the time formatted by
        // FormatSeconds.
        highScoreText.text = "Best : " + GameManager.HighLapCount + " Laps";
        BestLapTimeTxt.text =  string.Empty + FormatSeconds(GameManager._currentMapBestLapTime);

        // Only while _admobCount is 0: adMobInitCount counts down per result, and when it hits 0
        // an interstitial shows and the count restarts at 4, so after that every fourth result
        // shows one.
        if (_GameMng._admobCount == 0)
        {
            GameManager.adMobInitCount--;
            Debug.Log("MINUSED GameManager.adMobInitCount" + GameManager.adMobInitCount);
            if (GameManager.adMobInitCount == 0)
            {
                ADSManager.Instance.ShowInterstitial();
                GameManager.adMobInitCount = 4;
            }
        }
        GameManager.adsCount--;
        // Score achievements and the lap leaderboard are updated on every result, before the star
        // animation.
        SocialPlatformManager.Instance.CheckScoreAchivement();
        SocialPlatformManager.Instance.LapCountLeaderBoard();

        if (GameManager.adsCount == 0)
        {
            ADSButton.gameObject.SetActive(true);
            GameManager.adsCount = 3;
        }

        // After half a second, lights one star per lap up to three, playing the star sound for
        // each, and raises the score text by one every 0.1 seconds; laps past three only raise the
        // number.
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < GameManager.LapCount; i++)
        {
            num++;
            if (num == 1)
            {
                stars[0].enabled = true;
                SoundManager.SoundInstance.StarRinging();
            }

            else if (num == 2)
            {
                stars[1].enabled = true;
                SoundManager.SoundInstance.StarRinging();
            }

            else if (num == 3)
            {
                stars[2].enabled = true;
                SoundManager.SoundInstance.StarRinging();

                // The third star also triggers the three-star achievement check.
                SocialPlatformManager.Instance.Check3StarAchivement();
            }

            inGameScoreText.text = string.Empty + num;
            yield return new WaitForSeconds(0.1f);
        }
        yield return null;
    }

    public void SetADSCallback()
    {
        SoundManager.SoundInstance.UseCoin();
        GameManager.adsCount = 3;
        // The reward is 800 to 1099, since the integer Range excludes its maximum; this local
        // hides the num field.
        int num = UnityEngine.Random.Range(800, 1100);
        GameManager.Gold += num;
        
        // Shows the reward as fading text and re-enables the in-app button.
        StartCoroutine(callbackTxtOffset(num));
        OffInAPPBtn(true);
    }

    public IEnumerator callbackTxtOffset(int num)
    {
        float t = 0;
        callbackTxt.text = "+" + num;
        // t grows by deltaTime, so the text fades from white to fully clear in about one second.
        while (t < 1)
        {
            t += Time.deltaTime * 1f;
            callbackTxt.color = Color.Lerp(Color.white, Color.clear, t);
            yield return num;
        }
    }

    public void OffInAPPBtn(bool on)
    {
        inappBtn.enabled = on;
        inappImage.enabled = on;
    }
    #endregion

    #region In game Animation Methodes
    /// <summary>
    /// Animator states are named by number, e.g. 2 plays "2_ux_in".
    /// </summary>
    public void UIIn(int num)
    {
        ani.Play(num + "_ux_in");
    }

    public void UIOut(int num)
    {
        ani.Play(num + "_ux_out");
    }
    #endregion

    public void Update()
    {
        // Escape opens the quit panel whichever panel this instance serves.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PopupQuitPanel(true);
        }
        if (myvalue == myValue.panel_1)
        {
            GoldText.text = string.Empty + GameManager.Gold;
            inGameScoreText.text = string.Empty + GameManager.LapCount;
        }

        else if (myvalue == myValue.panel_2)
        {
            GoldText.text = string.Empty + GameManager.Gold;

            // The gacha button shows only at 1000 gold or more, checked every frame.
            if (GameManager.Gold >= 1000)
            {
                GachaButton.gameObject.SetActive(true);
            }
            else
            {
                GachaButton.gameObject.SetActive(false);
            }
        }
    }

    public void SetStageTxt()
    {
        // grade comes from the map's lod: 0, 1 and 2 pick EASY, NORMAL and HARD in rich-text
        // colours, and any other value leaves stageTxt as it was.
        int grade = DBManager.Instance.mapdatas[GameManager.mapResourceIndex].lod;
        int num = MapScrollManager.Instance.mapListArrays[GameManager.mapResourceIndex].mapListNum;
        switch (grade)
        {
            case 0:
                stageTxt.text = "<color=cyan>EASY</color>" + "\n" + "STAGE " +num;
                break;

            case 1:
                stageTxt.text = "<color=yellow>NORMAL</color>" + "\n" + "STAGE " + num;
                break;

            case 2:
                stageTxt.text = "<color=red>HARD</color>" + "\n" + "STAGE " + num;
                break;
        }

        // A stored lap time of 0 counts as no record and shows zeros.
        if (DBManager.playtabledatas[GameManager.mapResourceIndex].laptime == 0)
        {
            ingameBestLapTime.text = "Best 00:00:00";
        }
        else
        {
            ingameBestLapTime.text = string.Format("Best {0}", FormatSeconds(DBManager.playtabledatas[GameManager.mapResourceIndex].laptime));
        }
    }

    #region IAP Button Click Event
    /// <summary>
    /// Opens an external page in the system browser after the click sound.
    /// </summary>
    public void ShowFB()
    {
        SoundManager.SoundInstance.ButtonRinging();
        Application.OpenURL(url: "https://www.facebook.com/examplestudio/");
    }

    public void RateUs()
    {
        SoundManager.SoundInstance.ButtonRinging();
        Application.OpenURL(url: "https://play.google.com/store/apps/details?id=YOUR_APP_ID");
    }

    /// <summary>
    /// Each purchase handler here only plays the click sound and forwards to IapManager.
    /// </summary>
    public void Buy5000CRYSTALS()
    {
        SoundManager.SoundInstance.ButtonRinging();
        IapManager.Instance.Buy5000CRYSTAL();
    }

    public void Buy15000CRYSTALS()
    {
        SoundManager.SoundInstance.ButtonRinging();
        IapManager.Instance.Buy15000CRYSTAL();
    }

    public void Buy33000CRYSTALS()
    {
        SoundManager.SoundInstance.ButtonRinging();
        IapManager.Instance.Buy33000CRYSTAL();
    }

    public void BuyCoinCars()
    {
        SoundManager.SoundInstance.ButtonRinging();
        IapManager.Instance.BuyCoinCAR();
    }

    public void RestoreBuy()
    {
        SoundManager.SoundInstance.ButtonRinging();
        IapManager.Instance.RestorePurchases();
    }

    public void ShowAchivement()
    {
        SoundManager.SoundInstance.ButtonRinging();
        SocialPlatformManager.Instance.ShowAchivements();
    }

    public void ShowLeaderBoard()
    {
        SoundManager.SoundInstance.ButtonRinging();
        SocialPlatformManager.Instance.ShowLeaderBoard();
    }
    #endregion
    #region Respawn Player
    public void OnRespawnPlayerADS()
    {
        ADSManager.Instance.ShowADSWhenRespawn();
    }

    public void OnRespawnPlayerGiveCrystal()
    {
        // Respawn costs 300 gold; below that nothing happens and no sound plays.
        if (GameManager.Gold >= 300)
        {
            Debug.Log(GameManager.OnPlayerRespawn);
            GameManager.Gold -= 300;
            GameManager.OnPlayerRespawn();
        }
        else
        { return; }
    }

    public void OnPlayerSayNope()
    {
        SoundManager.SoundInstance.ButtonRinging();
        // Declining the respawn hands over to the UI manager's death handling.
        _UIManager.Instance.OnPlayerDead();
    }
    #endregion

    public void DestroyMainBody()
    {
        SoundManager.SoundInstance.ButtonRinging();
        if (MainBodySpawnManager.MBInstance.currentBody != null)
        {
            Destroy(MainBodySpawnManager.MBInstance.currentBody);
        }
    }

    public void spawnBody()
    {
        MainBodySpawnManager.MBInstance.SpawnBody();
    }

    /// <summary>
    /// Splits seconds into minutes, seconds and hundredths: 75.5 gives 7550 hundredths, 7550 / 6000
    /// = 1 minute, 1550 / 100 = 15 seconds and 50 left over, so "01:15:50". The cast truncates, and
    /// minutes past 99 print more digits.
    /// </summary>
    public static string FormatSeconds(float elapsed)
    {
        int hundredths = (int)(elapsed * 100);
        int minutes = hundredths / (60 * 100);
        int seconds = (hundredths % (60 * 100)) / 100;
        int hunds = hundredths % 100;

        return System.String.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, hunds);
    }

    public void Set300Crystal()
    {
        // Falls back to finding the button by object name when it is not assigned; the 300-gold
        // threshold matches OnRespawnPlayerGiveCrystal.
        if (CrystalObj == null)
        {
            CrystalObj = GameObject.Find("GIVECRYSTAL Btn");
        }
        if (GameManager.Gold >= 300)
        {
            CrystalObj.gameObject.SetActive(true);
        }
        else CrystalObj.gameObject.SetActive(false);
    }

    public void OpenMapArray()
    {
        StartCoroutine(OpenMap());
    }

    /// <summary>
    /// Shows the tutorial overlay for five seconds, then hides it.
    /// </summary>
    public void ShowTutorial()
    {
        StartCoroutine("TutorialCoroutine");
    }

    IEnumerator TutorialCoroutine()
    {
        TutorialUI.SetActive(true);
        yield return new WaitForSeconds(5f);
        TutorialUI.SetActive(false);
    }

    /// <summary>
    /// Keeps the blocking image and text on for about one second, then activates the map scroll
    /// objects and hides them again.
    /// </summary>
    IEnumerator OpenMap()
    {
        float t = 0f;

        while (t < 1)
        {
            t += Time.deltaTime * 1f;
            mapscrollopenblock.enabled = true;
            mapscrollopenTxt.enabled = true;
            yield return null;
        }
        mapscrollpanel.GetComponent<MapScrollManager>().SetObjectActive();
        mapscrollopenblock.enabled = false;
        mapscrollopenTxt.enabled = false;
    }

    public void OpenBlockWhileLoadScene()
    {
        mapscrollopenblockWhileLoadMap.enabled = true;
        mapscrollopenTxtWhileLoadMap.enabled = true;
    }

    public void ChangeSceneToGame()
    {
        // Scene changes go through the UI manager using the scene names "Game" and "Main".
        _UIManager.Instance.ChangeScene("Game");
    }

    public void ChangeSceneToMain()
    {
        _UIManager.Instance.ChangeScene("Main");
    }

    public void GameSceneSoundHandling()
    {
        _UIManager.Instance.SoundHandling();
    }

    public void GameSceneScreenShot()
    {
        _UIManager.Instance.ShareScreenShot();
    }

    public void GameSceneShowAchivement()
    {
        _UIManager.Instance.ShowAchievment();
    }

    public void GameSceneShowRanking()
    {
        _UIManager.Instance.ShowRanking();
    }

    public void ReadyCoinCarPurchasing(bool waiting)
    {
        // Purchase buttons stay disabled and the waiting text shows while waiting is set.
        for (int i = 0; i < coincarpurchaseBtn.Length; i++)
        {
            coincarpurchaseBtn[i].enabled = !waiting;
        }
        coincarpurchasewatingTxt.enabled = waiting;
        coincarpurchasewatingBg.enabled = waiting;
    }

    /// <summary>
    /// Same waiting toggle as the coin-car buttons, applied to the crystal purchase buttons.
    /// </summary>
    public void ReadyCrystalPurchasing(bool waiting)
    {
        for (int i = 0; i < crystalPurchaseBtn.Length; i++)
        {
            crystalPurchaseBtn[i].enabled = !waiting;
        }

        crystalPurchasewatingTxt.enabled = waiting;
        crystalpurchasewatingBg.enabled = waiting;
    }

    public void PopupQuitPanel(bool open)
    {
        SoundManager.SoundInstance.ButtonRinging();
        // Opening sets timeScale to 0, which halts deltaTime-driven motion and WaitForSeconds
        // coroutines until closing restores 1. Both branches do nothing without a QuitPanel,
        // though the click sound still plays.
        if (open)
        {
            if (QuitPanel != null)
            {
                Time.timeScale = 0f;
                QuitPanel.gameObject.SetActive(true);
            }
        }
        else
        {
            if (QuitPanel != null)
            {
                Time.timeScale = 1f;
                QuitPanel.gameObject.SetActive(false);
            }
        }
    }

    public void ApplicationQuit()
    {
        // Writes gold, the counters, the character array JSON and gm.ChrNum through DBManager
        // before quitting, so the save happens first.
        GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();

        DBManager.Instance.SavePlayerData(GameManager.Gold, gm._CMCount, DBManager.chrArrayJson.ToString(), gm._admobCount, gm.ChrNum);

        Application.Quit();
    }
}
