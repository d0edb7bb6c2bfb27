using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Wraps the Google Mobile Ads SDK: the banner and the reward video that gives a hero.
/// </summary>
public class AdsController : MonoBehaviour
{
    public static AdsController instance = null;
    public string bannerId = "YOUR_ADMOB_BANNER_ID", rewardVideoId = "YOUR_ADMOB_REWARD_VIDEO_ID";
    public BannerView bannerView;

    private RewardBasedVideoAd rewardBasedVideo;
    // Set by the SDK's events; Update acts on them on the game's own thread.
    private bool videoLoaded, videoFailed, videoRewarded;

    void Awake()
    {
        instance = this;
    }

    public void initAds()
    {
        if (rewardBasedVideo == null)
        {
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            rewardBasedVideo.OnAdLoaded += (sender, args) => videoLoaded = true;
            rewardBasedVideo.OnAdFailedToLoad += (sender, args) => videoFailed = true;
            rewardBasedVideo.OnAdRewarded += (sender, args) => videoRewarded = true;
        }
        bannerView = new BannerView(bannerId);
        bannerView.LoadAd();
    }

    public void showBanner()
    {
        bannerView.Show();
    }

    public void destroyLastAds()
    {
        bannerView.Destroy();
    }

    public void loadRewardBasedVideo()
    {
        rewardBasedVideo.LoadAd(rewardVideoId);
    }

    public void showRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
            rewardBasedVideo.Show();
    }

    void Update()
    {
        if (videoLoaded)
        {
            videoLoaded = false;
            bowAndArrow.instance.typeAds = "google";
            bowAndArrow.instance.canGetHero = true;
            bowAndArrow.instance.hideLoadingInMenuGetHero();
        }
        if (videoFailed)
        {
            videoFailed = false;
            // Unity Ads takes over when it has a video ready.
            if (Advertisement.IsReady("rewardedVideo"))
            {
                bowAndArrow.instance.typeAds = "unity";
                bowAndArrow.instance.canGetHero = true;
            }
            bowAndArrow.instance.hideLoadingInMenuGetHero();
        }
        if (videoRewarded)
        {
            videoRewarded = false;
            bowAndArrow.instance.StartGetHero();
        }
    }
}
