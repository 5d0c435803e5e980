/*
 * Runs the game's ads through the ad SDK as one persistent singleton component. On the first Start
 * in an app run it does one of two things, depending on PackageType4. It either fetches a
 * comma-separated remote config that fills the static slot IDs, the timers and the on/off switch,
 * or it loads the splash ad at once. Update then counts down two timers: one gates full-screen
 * videos through OkOpen, and the other reloads the banner on a fixed period while ads are on. Each
 * Load method builds an AdSlot and passes a nested listener, which stores the loaded ad in a field
 * on this manager and shows it; splash and banner display go through Android Java objects tied to
 * the current activity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ByteDance.Union;
using System;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake. Later instances destroy themselves, and Update claims it
    /// again if it becomes null.
    /// </summary>
    public static AdManager manager;
    private AdNative adNative;
    /// <summary>
    /// Creates the SDK loader on first read, so the Load methods work even if they are called
    /// before Start has run.
    /// </summary>
    private AdNative AdNative
    {
        get
        {
            if (adNative == null)
            {
                adNative = SDK.CreateAdNative();
            }
            return adNative;
        }
    }

    /// <summary>
    /// Last loaded ads, written by the listeners and read by the Show methods; for example,
    /// ShowExpressRewardAd loads instead of showing while rewardAd is null.
    /// </summary>
    private RewardVideoAd rewardAd;
    private FullScreenVideoAd fullScreenVideoAd;
    private NativeAd bannerAd;
    private NativeAd intersititialAd;
    private BUSplashAd splashAd;
    private BUExpressSplashAd expressSplashAd;
    private AndroidJavaObject mSplashAdManager;
    private AndroidJavaObject mBannerAd;
    private AndroidJavaObject mIntersititialAd;
    private AndroidJavaObject activity;
    private AndroidJavaObject mNativeAdManager;
    private ExpressAd mExpressFeedad;
    /// <summary>
    /// Holds at most one banner: ExpressAdListener destroys the old native handle before storing a
    /// new one, and the dislike callback clears it.
    /// </summary>
    private ExpressAd mExpressBannerAd;
    private ExpressAd mExpressInterstitialAd;

    /// <summary>
    /// Static, so it outlives this component and scene reloads: only the first Start in an app run
    /// takes the splash path.
    /// </summary>
    private static bool isLoadingSplash=true;
    /// <summary>
    /// Image size passed to every ad slot built here.
    /// </summary>
    private static int adwidth = 1080;
    private static int adheight = 1920;

    /// <summary>
    /// The response is read as a comma-separated list by index in SendSplashAd. The setting
    /// AD_CONFIG_URL points it elsewhere.
    /// </summary>
    private static string bgurl = Environment.GetEnvironmentVariable("AD_CONFIG_URL") ?? "http://203.0.113.10:8080/yunying/qufumanage/wtlqzl_yyh.php";

    /// <summary>
    /// Static slot IDs, filled from fields 4 to 7 of the remote config; every Load method reads
    /// them at the moment it builds its slot.
    /// </summary>
    public static string bannerId = "";
    public static string videoId="";
    public static string splashId = "";
    public static string fullVideoId="";

    /// <summary>
    /// Cooldown gate for full-screen video: Update sets it once timer reaches 0, and
    /// ShowBannerVideoBtAd clears it and restarts timer from timerMax.
    /// </summary>
    public bool OkOpen;
    [HideInInspector]
    public REWARD_TYPE rewardType;
    /// <summary>
    /// Set from field 9 of the remote config; while it is false, Update's banner timer still resets
    /// but requests nothing.
    /// </summary>
    public static bool isOpenAd=false;   //是否开启广告
    //包类型(0,1测试包不播出广告,2信息媒体)
    public int PackageType4 = 1;
    //视频计时
    public float timer = 30;
    /// <summary>
    /// Overwritten from config field 8; float.TryParse writes 0 here if the field does not parse.
    /// </summary>
    public float timerMax = 30;
    //banner计时
    public float timerBanner = 30;
    /// <summary>
    /// Overwritten from config field 10 under the same TryParse rule.
    /// </summary>
    public float timerMaxBanner = 30;
    private void Awake()
    {
        // A second copy, for example from reloading the scene that holds this object, destroys its
        // GameObject and returns before it can claim the static.
        if(manager!=null)  //单例模式
        {
            Destroy(this.gameObject);
            return;
        }
        manager = this;
        // Keeps the manager, its cached Java objects and its stored ads alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }
    private void Start()
    {
        if (adNative == null)
        {
            adNative = SDK.CreateAdNative();
        }
      
        if (isLoadingSplash==true)   //第一次进入时为true
        {
            isLoadingSplash = false;  //下次不会再进入
            // A value of 1 fetches the remote config first, and that loads the splash only if the
            // config turns ads on; 2 loads the splash at once with the current splashId; any other
            // value skips the splash.
            if(PackageType4==1)
            {
                ShowSplashBtAd();   //请求从网页上读取数据
            }
            else if(PackageType4==2)
            {
                LoadSplashAd();
            }
        }
        
    }

    private void Update()
    {
        // Re-claims the singleton if the static reference was cleared while this object still
        // lives.
        if (manager == null)
        {
            manager = this;

            DontDestroyOnLoad(this.gameObject);
        }


        if (adNative == null)
        {
            adNative = SDK.CreateAdNative();
        }
        //限制广告  超休闲版不开启视频广告
        if (PackageType4 != 0)
        {
            // The video cooldown runs only while no video is allowed. For example, with timerMax
            // 30, OkOpen turns true about 30 s after the last gated video.
            if (OkOpen == false)
            {
                timer -= Time.deltaTime;
            }
            if (timer <= 0 && OkOpen == false)
            {
                OkOpen = true;
            }


            // The banner timer runs whether or not ads are on. Each time it reaches 0 it restarts
            // from timerMaxBanner, so with 30 a new banner is requested about every 30 s while
            // isOpenAd is true.
            timerBanner -= Time.deltaTime;
            if (timerBanner <= 0)
            {
                if (isOpenAd == true)
                {
                    timerBanner = timerMaxBanner;
                    ShowBannerAd();
                }
                else
                {
                    timerBanner = timerMaxBanner;
                }

            }
        }
    }

    public void WatchRewardedVideoAd()//播放激励视频广告
    {
        // Always requests a fresh reward ad; the listener shows it as soon as it loads, so no
        // separate show call is needed.
        LoadExpressRewardAd();
    }

    public void ShowNormalAd()
    {
    }


    public void ShowBannerAd()
    {
        // Loads rather than shows: the banner appears when ExpressAdListener receives it and calls
        // ShowExpressBannerAd.
        LoadExpressBannerAd();
    }


    private IEnumerator SendSplashAd(string _url)
    {
      

        // WWW without post data sends a GET, and yielding it suspends the coroutine until the
        // response or an error arrives.
        WWW getData = new WWW(_url);
        yield return getData;//直到从网页上读取到数据为止
        if (getData.error == null)
        {
            Debug.Log(getData.text);

            // Fields are read by fixed positions 4 to 10, so the response needs at least 11
            // fields; a shorter one throws here and ends the coroutine before isOpenAd is set.
            String[] getList = getData.text.Split(',');
            splashId = getList[4];
            bannerId = getList[5];
            videoId = getList[6];
            fullVideoId = getList[7];   //全部的ID
            // For example, a field of "30" gives a 30-second video cooldown.
            float.TryParse(getList[8], out timerMax);
            // Only the exact string "1" turns ads on. The IDs are assigned above first, so the
            // splash and banner requests below use the fetched values.
            if (getList[9] == "1")
            {
                isOpenAd = true;
                LoadSplashAd();   //加载开屏广告
                ShowBannerAd();
            }
            else
            {
                isOpenAd = false;
            }

            float.TryParse(getList[10], out timerMaxBanner);

        }
        else
        {
            // On a failed request only the error is logged; IDs, timers and isOpenAd keep their
            // previous values.
            Debug.Log(getData.error);
        }

    }
    /// <summary>
    /// 展示插屏视频广告
    /// </summary>
    public void ShowBannerVideoBtAd()
    {
        // Needs both the remote switch and an expired cooldown; otherwise the call does nothing.
        if (isOpenAd == true)
        {
            if (OkOpen == true)
            {
                // The gate is cleared and the timer restarted before the load, so repeated calls
                // while the video loads cannot request a second one.
                OkOpen = false;
                timer = timerMax;
                WatchFullViderAd();
            }
        }

    }


    public void FirstShowBannerVideoBtAd()
    {
        // Skips the cooldown: it neither checks nor resets OkOpen and timer, so it does not delay
        // the next gated video.
        if (isOpenAd == true)
        {
            WatchFullViderAd();
        }

    }
    /// <summary>
    /// 显示开屏广告
    /// </summary>
    public void ShowSplashBtAd()
    {
        // The coroutine runs on this component, so it stops if this GameObject is destroyed before
        // the response arrives.
        StartCoroutine(SendSplashAd(bgurl));   //发送读取广告配置的请求
    }
    //实现express的banner广告加载
    public void LoadExpressBannerAd()
    {
        // An express size of 900x60 asks for a banner-shaped view; listener type 1 tells
        // ExpressAdListener to treat the result as the banner.
        AdSlot adSlot = new AdSlot.Builder()
           .SetCodeId(bannerId)
           .SetExpressViewAcceptedSize(900, 60)
           .SetSupportDeepLink(true)
           .SetImageAcceptedSize(adwidth, adheight)
           .SetAdCount(1)
           .SetOrientation(AdOrientation.Horizontal)
           .Build();

        //加载广告
        this.AdNative.LoadExpressBannerAd(adSlot, new ExpressAdListener(this, 1));

    }

    //实现express的插屏广告加载
    public void LoadExpressInterstitialAd()
    {
    }

   
    //加载全屏视频广告
    public void WatchFullViderAd()
    {
        
        LoadFullScreenVideoAd();
    }

    public void LoadFullScreenVideoAd()
    {

        // The loaded ad arrives in FullScreenVideoAdListener, which keeps it in fullScreenVideoAd.
        AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(fullVideoId)
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(adwidth, adheight)
            .SetOrientation(AdOrientation.Horizontal)
            .Build();

        //加载广告
        this.AdNative.LoadFullScreenVideoAd(adSlot, new FullScreenVideoAdListener(this));

    }

    //实现express的激励视频广告加载
    public void LoadExpressRewardAd()
    {
        // Integer Random.Range excludes the max, so rdNum runs from 1 to 9999. It is appended to
        // the fixed digit prefix; for example, 42 gives the prefix followed by "42", so the user
        // ID varies per request.
        int rdNum = UnityEngine.Random.Range(1, 10000);
        AdSlot adSlot = new AdSlot.Builder()
                   .SetCodeId(videoId)
                   .SetSupportDeepLink(true)
                   .SetImageAcceptedSize(adwidth, adheight)
                   .SetRewardName("金币")
                   .SetRewardAmount(50)
                   .SetUserID("945225215" + rdNum)
                   .SetMediaExtra("media_extra")
                   .SetOrientation(AdOrientation.Horizontal)
                   .Build();

        // RewardVideoAdListener keeps the loaded ad in rewardAd and shows it at once.
        this.AdNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener(this));
    }
    public void ShowExpressRewardAd()
    {

        // With no ad stored, this loads one and returns; the ad is then shown in the load
        // callback.
        if (rewardAd == null)
        {

            LoadExpressRewardAd();
            return;
        }
        rewardAd.ShowRewardVideoAd();
    }

    //展示express banner 广告
    public void ShowExpressBannerAd()
    {
        if (mExpressBannerAd == null)
        {
            LoadExpressBannerAd();
            return;
        }

        // The slide interval is in milliseconds: 30 * 1000 rotates the banner every 30 s.
        mExpressBannerAd.SetSlideIntervalTime(30 * 1000);
        ExpressAdInteractionListener interactionListener = new ExpressAdInteractionListener(this, 1);
        ExpressAdDislikeCallback dislikeCallback = new ExpressAdDislikeCallback(this, 1);
        mExpressBannerAd.SetDownloadListener(new AppDownloadListener(this));
        // The native handle and the current Android activity are passed so the Java side can place
        // the view; listener type 1 matches the banner case in the dislike callback.
        NativeAdManager.Instance().ShowExpressBannerAd(GetActivity(), mExpressBannerAd.handle, interactionListener, dislikeCallback);

    }


    //展示express 插屏广告
    public void ShowExpressInterstitialAd()
    {
        
    }

    //请求信息流广告
    public AndroidJavaObject GetNativeAdManager()
    {
        // Cached after the first call; the activity is looked up here too, so GetActivity can
        // reuse it.
        if (mNativeAdManager != null)
        {
            return mNativeAdManager;
        }

        if (activity == null)
        {
            // UnityPlayer.currentActivity is the Android activity running the Unity player.
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        }

        AndroidJavaClass adManager = new AndroidJavaClass("com.bytedance.android.NativeAdManager");
        mNativeAdManager = adManager.CallStatic<AndroidJavaObject>("getNativeAdManager");
        return mNativeAdManager;
    }

    public AndroidJavaObject GetActivity()
    {
        if (activity == null)
        {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        }

        return activity;
    }


    //获取开屏广告
    public void LoadSplashAd()
    {
        AdSlot adSlot = new AdSlot.Builder()
                   .SetCodeId(splashId)
                   .SetImageAcceptedSize(adwidth, adheight)
                   .SetOrientation(AdOrientation.Horizontal)
                   .Build();
        // The activity and the Java splash manager are handed to the listener, which needs both to
        // show the splash view and later remove it.
        this.AdNative.LoadSplashAd(adSlot, new SplashAdListener(this, GetActivity(), GetSplashAdManager()));
    }

    public AndroidJavaObject GetSplashAdManager()
    {
        // Cached, so every splash load and its interaction listener share one Java manager object.
        if (mSplashAdManager != null)
        {
            return mSplashAdManager;
        }

        AndroidJavaClass adManager = new AndroidJavaClass("com.bytedance.android.SplashAdManager");
        mSplashAdManager = adManager.CallStatic<AndroidJavaObject>("getSplashAdManager");
        return mSplashAdManager;
    }

    /// <summary>
    /// Shows the ad as soon as it loads. When the video is cached, it marks the stored ad
    /// downloaded.
    /// </summary>
    private class FullScreenVideoAdListener : IFullScreenVideoAdListener
    {
        AdManager csj;

        public FullScreenVideoAdListener(AdManager csj)
        {
            this.csj = csj;
        }

        public void OnError(int code, string message)
        {
            Debug.LogError("OnFullScreenError: " + message);
        }

        public void OnFullScreenVideoAdLoad(FullScreenVideoAd ad)
        {
            Debug.Log("OnFullScreenAdLoad");
            ad.SetFullScreenVideoAdInteractionListener(new FullScreenAdInteractionListener(csj));
            ad.SetDownloadListener(new AppDownloadListener(csj));
            // Stored so OnFullScreenVideoCached can flag it; each later load replaces it.
            csj.fullScreenVideoAd = ad;
            csj.fullScreenVideoAd.ShowFullScreenVideoAd();

        }

        public void OnExpressFullScreenVideoAdLoad(ExpressFullScreenVideoAd ad)
        {

        }

        public void OnFullScreenVideoCached()
        {
            Debug.Log("OnFullScreenVideoCached");
            // Guarded because the field stays null until a load callback has stored an ad.
            if (csj.fullScreenVideoAd != null)
            {
                csj.fullScreenVideoAd.IsDownloaded = true;
            }
        }
    }

    private class FullScreenAdInteractionListener : IFullScreenVideoAdInteractionListener
    {
        AdManager csj;

        public FullScreenAdInteractionListener(AdManager csj)
        {
            this.csj = csj;
        }

        public void OnAdShow()
        {
            Debug.Log("fullScreenVideoAd show");
        }

        public void OnAdVideoBarClick()
        {
            Debug.Log("fullScreenVideoAd bar click");
        }

        public void OnAdClose()
        {
            Debug.Log("fullScreenVideoAd close");
        }

        public void OnVideoComplete()
        {
            Debug.Log("fullScreenVideoAd complete");
        }

        public void OnVideoError()
        {
            Debug.Log("fullScreenVideoAd OnVideoError");

        }

        public void OnSkippedVideo()
        {
            Debug.Log("fullScreenVideoAd OnSkippedVideo");
        }
    }

    private class RewardVideoAdListener : IRewardVideoAdListener
    {
        AdManager csj;

        public RewardVideoAdListener(AdManager csj)
        {
            this.csj = csj;
        }

        public void OnError(int code, string message)
        {
        }

        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {

            // A null ad is ignored, and rewardAd keeps its previous value.
            if (ad != null)
            {
                ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(csj));
                ad.SetDownloadListener(new AppDownloadListener(csj));
                csj.rewardAd = ad;
                csj.rewardAd.ShowRewardVideoAd();
                
            }

        }

        public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
        {

        }

        public void OnRewardVideoCached()
        {
            if (csj.rewardAd != null)
            {
                // Attaches fresh listeners to the stored ad again once its video is cached.
                csj.rewardAd.SetRewardAdInteractionListener(new RewardAdInteractionListener(csj));
                csj.rewardAd.SetDownloadListener(new AppDownloadListener(csj));
            }
        }
    }

    private class RewardAdInteractionListener : IRewardAdInteractionListener
    {
        AdManager csj;

        public RewardAdInteractionListener(AdManager csj)
        {
            this.csj = csj;
        }

        public void OnAdShow()
        {
        }

        public void OnAdVideoBarClick()
        {
        }

        public void OnAdClose()
        {
        }

        public void OnVideoComplete()
        {
        }

        public void OnVideoError()
        {
        }

        public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {

        }
    }

    private class ExpressAdListener : IExpressAdListener
    {
        AdManager csj;
        /// <summary>
        /// Selects which slot the loaded ads belong to; only 1, the banner, is handled.
        /// </summary>
        private int type = -1;

        public ExpressAdListener(AdManager csj, int type)
        {
            this.csj = csj;
            this.type = type;
        }

        public void OnError(int code, string message)
        {

        }

        public void OnExpressAdLoad(List<ExpressAd> ads)
        {
            IEnumerator<ExpressAd> enumerator = ads.GetEnumerator();
            // Only the first ad in the list is used; an empty list does nothing.
            if (enumerator.MoveNext())
            {
                switch (this.type)
                {
                    case 1:
                        if (csj.mExpressBannerAd != null)
                        {
                            // The previous banner's native view is destroyed before it is
                            // replaced, so repeated timer reloads keep a single banner.
                            NativeAdManager.Instance().DestoryExpressAd(csj.mExpressBannerAd.handle);
                        }
                        csj.mExpressBannerAd = enumerator.Current;
                        csj.ShowExpressBannerAd();
                        break;
                    default:
                        break;
                }
            }
            
        }
    }

    //信息流interaction
    private class ExpressAdInteractionListener : IExpressAdInteractionListener
    {
        AdManager csj;
        private int type = -1;

        public ExpressAdInteractionListener(AdManager csj, int type)
        {
            this.csj = csj;
            this.type = type;
        }

        public void OnAdClicked(ExpressAd ad)
        {
        }

        public void OnAdShow(ExpressAd ad)
        {
        }

        public void OnAdViewRenderError(ExpressAd ad, int code, string message)
        {
        }

        public void OnAdViewRenderSucc(ExpressAd ad, float width, float height)
        {
        }

        public void OnAdClose(ExpressAd ad)
        {
        }
    }


    //express dislike callback
    private class ExpressAdDislikeCallback : IDislikeInteractionListener
    {
        AdManager csj;
        private int type = -1;

        public ExpressAdDislikeCallback(AdManager csj, int type)
        {
            this.csj = csj;
            this.type = type;
        }

        public void OnCancel()
        {
        }

        public void OnRefuse()
        {
        }

        /// <summary>
        /// Choosing a dislike reason removes the banner and clears the field, so the next
        /// ShowExpressBannerAd call loads a new banner instead of reshowing the old one.
        /// </summary>
        public void OnSelected(int index, string reason)
        {
            switch (this.type)
            {
                case 1:
                    if (csj.mExpressBannerAd != null)
                    {
                        NativeAdManager.Instance().DestoryExpressAd(csj.mExpressBannerAd.handle);
                        csj.mExpressBannerAd = null;
                    }

                    break;
                default:
                    break;
            }
        }
    }

    //广告下载进度
    private class AppDownloadListener : IAppDownloadListener
    {
        AdManager csj;

        public AppDownloadListener(AdManager csj)
        {
            this.csj = csj;
        }

        public void OnIdle()
        {
        }

        public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
        {
        }

        public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
        {
        }

        public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
        {
        }

        public void OnDownloadFinished(long totalBytes, string fileName, string appName)
        {
        }

        public void OnInstalled(string fileName, string appName)
        {
        }
    }

    private class SplashAdListener : ISplashAdListener
    {
        AdManager csj;
        /// <summary>
        /// Both Java references come from LoadSplashAd; the one-argument constructor leaves them
        /// null, and then the ad is stored but never shown.
        /// </summary>
        private AndroidJavaObject activity;
        private AndroidJavaObject splashAdManager;
        public SplashAdListener(AdManager csj)
        {
            this.csj = csj;
        }

        public SplashAdListener(AdManager csj, AndroidJavaObject activity, AndroidJavaObject splashAdManager)
        {
            this.csj = csj;
            this.activity = activity;
            this.splashAdManager = splashAdManager;
        }

        public void OnError(int code, string message)
        {
            Debug.Log("splash load Onerror:" + code + ":" + message);
        }

        public void OnSplashAdLoad(BUSplashAd ad)
        {

            if (ad != null)
            {
                csj.splashAd = ad;
                Debug.Log("splash load Onsucc:");
                ad.SetSplashInteractionListener(new SplashAdInteractionListener(csj, activity, splashAdManager));
                // Only splashes whose interaction type matches the nested constant get a download
                // listener.
                if (ad.GetInteractionType() == INTERACTION_TYPE_DOWNLOAD)
                {
                    Debug.Log("splash is download type ");
                    ad.SetDownloadListener(new AppDownloadListener(csj));
                }
            }
            // The Java manager shows the current splash object, and only when the ad, the manager
            // and the activity are all present.
            if (ad != null && this.splashAdManager != null && this.activity != null)
            {
                this.splashAdManager.Call("showSplashAd", activity, ad.getCurrentSplshAd());
            }
        }


        private class SplashAdInteractionListener : ISplashAdInteractionListener
        {
            AdManager csj;
            private AndroidJavaObject activity;
            private AndroidJavaObject splashAdManager;

            public SplashAdInteractionListener(AdManager csj)
            {
                this.csj = csj;
            }

            public SplashAdInteractionListener(AdManager csj, AndroidJavaObject activity, AndroidJavaObject splashAdManager)
            {
                this.csj = csj;
                this.activity = activity;
                this.splashAdManager = splashAdManager;
            }

            /// <summary>
            /// Removes the native splash view; without both Java references it does nothing.
            /// </summary>
            private void DestorySplash()
            {
                if (splashAdManager != null && activity != null)
                {
                    splashAdManager.Call("destorySplashView", activity);
                }
            }

            public void OnAdClicked(int type)
            {
                Debug.Log("splash Ad OnAdClicked type " + type);

                // A click of the download type leaves the splash up; any other click removes it.
                if (type != SplashAdListener.INTERACTION_TYPE_DOWNLOAD)
                {
                    DestorySplash();
                }
            }

            public void OnAdShow(int type)
            {
                Debug.Log("splash Ad OnAdShow");
            }

            /// <summary>
            /// Skip, countdown end and close each remove the splash view.
            /// </summary>
            public void OnAdSkip()
            {
                Debug.Log("splash Ad OnAdSkip");
                DestorySplash();
            }

            public void OnAdTimeOver()
            {
                Debug.Log("splash Ad OnAdTimeOver");
                DestorySplash();
            }

            public void OnAdClose()
            {
                DestorySplash();
            }
        }
        /// <summary>
        /// Private to SplashAdListener, but its nested interaction listener also reads it to
        /// compare click types against the same value.
        /// </summary>
        private const int INTERACTION_TYPE_DOWNLOAD = 4;
    }
}
