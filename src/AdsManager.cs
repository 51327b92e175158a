using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance
    {
        get;
        private set;
    }

    // Enable Singletone
    private void Awake()
    {
        // Set in Awake so other scripts can use Instance from their Start; if several exist, the
        // last to wake wins.
        Instance = this;
    }

    private void Start()
    {
        //Initialize your App ID
        Advertisement.Initialize("YOUR_GAME_ID", true);
    }

    //Must put this method from everywhere we want to call our advertisement video
    public void ShowRewardedVideo()
    {
        //We define all that we want to do after the video
        var options = new ShowOptions();
        // If IsReady is false, Show is not called and this callback never runs, so nothing below
        // happens for that request.
        options.resultCallback = HandleShowResult;

        //Show the video with the place we created previously
        if(Advertisement.IsReady())
            Advertisement.Show("rewardedVideo", options);
    }

    private void HandleShowResult(ShowResult r)
    {
        if (r == ShowResult.Finished)
        {
            // Only a Finished view grants the reward through adCompleted; Skipped and Failed leave
            // it unset.
            GameController.Instance.uIC.AdviseToUser(GameController.Instance.textManager.GetTextFromEnum(Text_Enums.USER_ADVISE_ADS_THANKS));
            GameController.Instance.EventManager.adCompleted = true;
        }
        else if(r == ShowResult.Skipped)
            Debug.LogWarning("VIDEO_SKIPPED");
        else if(r == ShowResult.Failed)
        {
            Debug.LogError("ADS_ERROR!");
            GameController.Instance.uIC.AdviseToUser(GameController.Instance.textManager.GetTextFromEnum(Text_Enums.USER_ADVISE_ADS_CONECTION));
        }

        // Runs for every result, including Skipped, so the menu is deactivated whether or not the
        // reward was granted.
        GameController.Instance.inputControl.ActivateMenu(false);

    }

    public void PrayGods_ShowRewardedVideo(int god)
    {
        //We define all that we want to do after the video
        var options = new ShowOptions();
        options.resultCallback = HandleShowResult_PrayGods;

        // Called before the readiness check; with no ad ready it tells the player and does not wait.
        GameController.Instance.kingdomControl.StartPrayerAdsWait(god);

        //Show the video with the place we created previously
        if (Advertisement.IsReady())
            Advertisement.Show("rewardedVideo", options);
    }

    private void HandleShowResult_PrayGods(ShowResult r)
    {
        if (r == ShowResult.Finished)
        {
            GameController.Instance.uIC.AdviseToUser(GameController.Instance.textManager.GetTextFromEnum(Text_Enums.USER_ADVISE_ADS_THANKS));
            // Only a Finished view sets GodsPrayer. Unlike HandleShowResult, this handler does not
            // call ActivateMenu.
            GameController.Instance.kingdomControl.GodsPrayer = true;
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Advertisement Finished: Resources Boost");
        }
        else if(r == ShowResult.Skipped)
            Debug.LogWarning("VIDEO_SKIPPED");
        else if(r == ShowResult.Failed)
        {
            Debug.LogError("ADS_ERROR!");
            GameController.Instance.uIC.AdviseToUser(GameController.Instance.textManager.GetTextFromEnum(Text_Enums.USER_ADVISE_ADS_CONECTION));
        }
    }

}
