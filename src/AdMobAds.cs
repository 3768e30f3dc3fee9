using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

//GoogleMobile을 이용하여 작성된 AdMob Plugin 스크립트입니다.
public class AdMobAds : MonoBehaviour
{
    /// <summary>
    /// Only the first instance is stored, but every instance still initializes ads and loads a
    /// rewarded ad.
    /// </summary>
    public static AdMobAds instance = null;

    static public bool bannerLoaded;
    static public bool shown;

    private BannerView bannerView;

    string appId = "ca-app-pub-0000000000000000~0000000000"; // Google Admod 에서 발급받은 Android App 고유 ID (변경 할 수 없습니다)
    string bannerID = "ca-app-pub-0000000000000000/0000000001";  //배너 광고 ID.
    string rewardID = "ca-app-pub-0000000000000000/0000000002"; //보상형 광고.
    string interstitial = "ca-app-pub-0000000000000000/0000000003"; //전면 광고

    void Start()
    {
        if (instance == null)
        {
            instance = this; //스크립트를 인스턴스에 복사.

        }

        // Loads a rewarded ad right away so one can be ready when ShowVideoAds is called.
        MobileAds.Initialize(appId);
        SetUpAdsRewardAds(adUnitID: rewardID, isTest: false); //true는 보기용 광고, false는 실제 광고
    }

    private RewardedAd myRewardAd;
    private string myRewardUnitId = string.Empty;

    private bool myIsRewardAdsSucess = false; //보상이 성공했는지.
    private System.Action myRewardSucessCallBack = null;
    private System.Action myRewardFailCallBack = null;
    private System.Action myRewardNotLoadCallBack = null;

    // 배너 광고.
    public void LoadAds()
    {
        string adUnitId = bannerID;

        // The previous banner is destroyed first, so repeated calls leave only one banner.
        if (this.bannerView != null)
        {
            this.bannerView.Destroy();
        }
        
        //배너 처음에 보여줄때 사이즈, y축 위치는 0으로 해준, 피드백 결과에 따라 적당히 맞춰서 조정해주기바람
        this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, 0, (int)((Screen.height * 160) / Screen.dpi * 0.87));
        this.bannerView.OnAdLoaded += this.HandleOnAdLoaded;
        this.bannerView.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
        this.bannerView.OnAdOpening += this.HandleOnAdOpened;
        this.bannerView.OnAdClosed += this.HandleOnAdClosed;
        this.bannerView.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;

        // Create an empty ad request.
        if (!GameManager.GetSpelling()) {
            AdRequest request = new AdRequest.Builder().Build();

            // Load the banner with the request.
            this.bannerView.LoadAd(request);
        }
    }

    /// <summary>
    /// 보상형 광고 세팅.
    /// myRewardAd에 Admod 정보를 로드해줍니다.
    /// </summary>
    /// <param name="adUnitID">광고 고유 ID</param>
    /// <param name="isTest">true는 보기용 광고, false 실제 광고</param>
    public void SetUpAdsRewardAds(string adUnitID = "", bool isTest = false)
    {
        // The old ad object is dropped with its handlers still attached.
        if (this.myRewardAd != null)
        {
            this.myRewardAd = null;
        }
        myRewardUnitId = adUnitID;
        this.myRewardAd = new RewardedAd(myRewardUnitId);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the rewarded ad with the request.

        this.myRewardAd.LoadAd(request);
        this.myRewardAd.OnAdLoaded += HandleRewardedAdLoaded;
        this.myRewardAd.OnAdFailedToLoad += HandleRewardedAdFailedToLoad;
        this.myRewardAd.OnAdOpening += HandleRewardedAdOpening;
        this.myRewardAd.OnAdFailedToShow += HandleRewardedAdFailedToShow;
        this.myRewardAd.OnUserEarnedReward += HandleUserEarnedReward;
        this.myRewardAd.OnAdClosed += HandleRewardedAdClosed;
    }

    /// <summary>
    /// 보상형 광고를 보여줍니다.
    /// 그후 불러온 callback을 실행합니다.
    /// </summary>
    /// <param name="sucessCallBack">광고를보고 끝마쳤을떄불러올 callback</param>
    /// <param name="failCallBack">광고를보다가 실패한 callback</param>
    /// <param name="notReadyCallBack">광고를 불러오지 못했거나 광고 준비가 되지않은 상태에서 불러올 callback</param>
    public void ShowVideoAds(System.Action sucessCallBack = null, System.Action failCallBack = null, System.Action notReadyCallBack = null)
    {
        // Each call replaces the stored callbacks, so only the latest set is ever invoked.
        myRewardSucessCallBack = sucessCallBack;
        myRewardFailCallBack = failCallBack;
        myRewardNotLoadCallBack = notReadyCallBack;
        // When no ad is loaded the not-ready callback runs at once and nothing is shown.
        if(myRewardAd.IsLoaded())
        {
            // Cleared so a reward earned on an earlier view is not counted for this one.
            myIsRewardAdsSucess = false;
            myRewardAd.Show();
            return;
        }


        Debug.Log("Admob: Video Not Loaded.");
        if (myRewardNotLoadCallBack != null)
            myRewardNotLoadCallBack();
    }

    public void RequestBanner()
    {
        if (GameManager.GetSpelling()) return;
        // Requires LoadAds to have run first, since bannerView is used directly.
        this.bannerView.Show();
        shown = true;
    }
    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        bannerLoaded = true;
        print("HandleAdLoaded event received");
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: "
                            + args.Message);
    }

    public void HandleOnAdOpened(object sender, System.EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {
        print("HandleAdLeavingApplication event received");
    }

    // 광고 지우기.
    public void RemoveBanner()
    {
        // A banner still loading is destroyed too, so it never shows.
        if (bannerView != null)
        {
            this.bannerView.Destroy();
            shown = false;
            bannerLoaded = false;
        }
    }

    //보상형 광고.
    public void HandleRewardedAdLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("AdMob: HandleRewardedAdLoaded event received");
    }

    public void HandleRewardedAdFailedToLoad(object sender, AdErrorEventArgs args)
    {
        Debug.Log("AdMob: HandleRewardedAdFailedToLoad event received with message: " + args.Message);

        // Also fires for the reload started after each close; the closed ad's caller is forgotten
        // by then.
        if(myRewardFailCallBack != null)
            myRewardFailCallBack();
    }

    public void HandleRewardedAdOpening(object sender, System.EventArgs args)
    {
        Debug.Log("AdMob: HandleRewardedAdOpening event received");
    }

    public void HandleRewardedAdFailedToShow(object sender, AdErrorEventArgs args)
    {
        Debug.Log("AdMob: HandleRewardedAdFailedToShow event received with message: " + args.Message);

        if (myRewardFailCallBack != null)
            myRewardFailCallBack();
    }

    public void HandleRewardedAdClosed(object sender, System.EventArgs args)
    {
        Debug.Log("AdMob: HandleRewardedAdClosed event received");

        // Success is only acted on at close: the reward event sets the flag, and the callback
        // waits until the ad is dismissed.
        if (myIsRewardAdsSucess)
        {
            if (myRewardSucessCallBack != null)
            {
                Debug.Log("AdMob: Video Reward Got!!");
                myRewardSucessCallBack();
            }
            else
            {
                Debug.Log("AdMob: Video Reward Got!! BUT NO CallBack!?");
            }
        }

        myIsRewardAdsSucess = false;
        myRewardFailCallBack = null;
        // A new rewarded ad is loaded after every close so the next ShowVideoAds can find one
        // ready.
        SetUpAdsRewardAds(rewardID); 
        //시청이 끝나면 광고를 다시 리프레쉬 해준다.
    }

    public void HandleUserEarnedReward(object sender, GoogleMobileAds.Api.Reward args)
    {
        Debug.Log("AdMob: Can get Reward!!");
        // Only records the reward; the success callback runs when the ad closes.
        myIsRewardAdsSucess = true;
    }
}
