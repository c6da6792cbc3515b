/*
 * Shows rewarded videos for a shop reward and a player respawn, plus an AdMob interstitial. Each
 * rewarded request tries Unity Ads first and falls back to Chartboost, using CBLocation.MainMenu
 * for the shop and CBLocation.GameScreen for respawn. Both providers lead to the same outcomes:
 * gameui.SetADSCallback for the shop and GameManager.OnPlayerRespawn for respawn.
 */
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class ADSManager : MonoBehaviour {
    public const string admobIOS = "YOUR_ADMOB_IOS_AD_UNIT_ID";
    public const string admobAndroid = "YOUR_ADMOB_ANDROID_AD_UNIT_ID";
    public _UIObjects gameui,gameui111;//미리 오브젝트들을 가져옴
    /// <summary>
    /// Set by every Awake, so the most recently awakened instance is the one returned.
    /// </summary>
    public static ADSManager Instance { get; set; }
    ShowOptions shopoptions = new ShowOptions();
    private InterstitialAd interstitial;

    void Awake()
    {
        Instance = GetComponent<ADSManager>();
        
        // The static flag keeps the Chartboost handlers from being added twice across scene
        // reloads; they stay bound to the first instance that ran this, and later instances never
        // subscribe.
        if(GameManager.chartboostEventsAdded == false)
        {
            Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
            Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
            Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
            Chartboost.didClickRewardedVideo += didClickRewardedVideo;
            Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
            Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
            Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
            Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
            GameManager.chartboostEventsAdded = true;
        }
        
        
    }

    void Start()
    {
        RequestInterstitial();
    }
    //적립형 shop광고보기 chartboost
    public void ShowChartBoost()
    {
        // When no video is cached for this location, a cache is requested and show is called in
        // the same step.
        if (Chartboost.hasRewardedVideo(CBLocation.MainMenu))
        {
            Chartboost.showRewardedVideo(CBLocation.MainMenu);
        }
        else
        {
            Chartboost.cacheRewardedVideo(CBLocation.MainMenu);
            Chartboost.showRewardedVideo(CBLocation.MainMenu);
        }
    }
    //적립형 resapwn광고보기 chartboost
    public void ShowRespawnChartBoost()
    {
        if (Chartboost.hasRewardedVideo(CBLocation.GameScreen))
        {
            Chartboost.showRewardedVideo(CBLocation.GameScreen);
        }
        else
        {
            Chartboost.cacheRewardedVideo(CBLocation.GameScreen);
            Chartboost.showRewardedVideo(CBLocation.GameScreen);
        }
    }



    bool shouldDisplayRewardedVideo(CBLocation location)
    { 
        return true;
    }

    void didDisplayRewardedVideo(CBLocation location)
    {
        // Pauses the game while the video plays; only didCompleteRewardedVideo sets the time scale
        // back to 1.
        Time.timeScale = 0f;
    }

    void didCacheRewardedVideo(CBLocation location) { 
    }
    
    void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error) 
    {
    }
    
    void didDismissRewardedVideo(CBLocation location) 
    {
    }

    void didCloseRewardedVideo(CBLocation location) 
    {
    }
    
    void didClickRewardedVideo(CBLocation location) {
    }

    void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        Time.timeScale = 1;
        // The location tells which reward was asked for, since the shop and respawn paths share
        // this handler.
        if(location == CBLocation.MainMenu)
        {
            gameui.SetADSCallback();
        }else if(location == CBLocation.GameScreen)
        {
            GameManager.OnPlayerRespawn();
        }
    }

    void willDisplayVideo(CBLocation location)
    {
    }
    //적림형 유니티광고 shop
    public void ShowADS()
    {
        // Both buttons are hidden before the ad; only a Failed result calls OffInAPPBtn(true)
        // again.
        gameui.OffInAPPBtn(false);
        gameui.ADSButton.gameObject.SetActive(false);
        if (Advertisement.IsReady())
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideoZone", options);
        }
        else
        {
            ShowChartBoost();
        }
    }
    //적립형 유니티광고 resapwn
    public void ShowADSWhenRespawn()
    {
        if (Advertisement.IsReady())
        {
            var options = new ShowOptions { resultCallback = HandleShowResultWhenRespawn };
            Advertisement.Show("rewardedVideoZone", options);
        }
        else
        {
            ShowRespawnChartBoost();
        }
    }

    //광고끝난후 콜백 shop
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                gameui.SetADSCallback();
                break;
            // A skipped shop ad gives no reward and leaves both buttons as ShowADS set them.
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                gameui.OffInAPPBtn(true);
                break;
        }
    }

    //광고끝난후 콜백 resapwnt
    private void HandleShowResultWhenRespawn(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                GameManager.OnPlayerRespawn();
                break;
            // Skipping or failing the respawn ad sends the player to the dead state instead of
            // respawning.
            case ShowResult.Skipped:
                _UIManager.Instance.OnPlayerDead();
                break;
            case ShowResult.Failed:
                _UIManager.Instance.OnPlayerDead();
                break;
        }
    }


    public void RequestInterstitial()
    {
        // The Android ID is used on every platform.
        string adUnitId = admobAndroid;
        // Each call replaces the current interstitial with a fresh one and starts loading it.
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

}
