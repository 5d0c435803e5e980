/*
 * Exercises the ad code end to end. Each test starts a session through Play with a config reply,
 * or null for a failed request, and drives it with text commands such as waits, button presses,
 * skip and dislike. It then counts lines in Play.output or reads AdManager's static fields. One
 * test instead works on AdDislike directly, with recording fakes for the Java object and the
 * listener.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ByteDance.Union;
using UnityEngine;
using Xunit;

/// <summary>The ad jobs, through AdManager as the level scenes hold it and the example's commands.</summary>
public class AdTests
{
    /// <summary>
    /// Fields five to eight are the splash, banner, reward video and full-screen video ids; then 12
    /// is timerMax, 1 turns ads on and 7 is timerMaxBanner, as the tests assert. The first four
    /// fields are not checked here.
    /// </summary>
    const string Reply = "0,game,1.0,android,887000004,945000005,945000006,945000007,12,1,7";

    /// <summary>
    /// Counts literal, non-overlapping occurrences in everything logged so far; Regex.Escape keeps
    /// the brackets and parentheses in ad lines from acting as pattern syntax.
    /// </summary>
    static int Count(string text) => Regex.Matches(Play.output.ToString(), Regex.Escape(text)).Count;

    [Fact]
    public void ConfigReplySetsIdsTimersAndSwitchThenTheSplashShowsUntilSkipped()
    {
        Play.Start(Reply);
        Assert.Equal(new[] { "887000004", "945000005", "945000006", "945000007" },
            new[] { AdManager.splashId, AdManager.bannerId, AdManager.videoId, AdManager.fullVideoId });
        Assert.True(AdManager.isOpenAd);
        Assert.Equal(12f, AdManager.manager.timerMax);
        Assert.Equal(7f, AdManager.manager.timerMaxBanner);
        Assert.Equal(1, Count("showSplashAd(currentActivity, SplashAd 887000004)"));

        // Skipping must log exactly one destorySplashView call.
        Play.Do("skip");
        Assert.Equal(1, Count("destorySplashView(currentActivity)"));

        AdManager first = AdManager.manager;
        // Reloading the level must keep the same AdManager object and must not show the splash a
        // second time.
        Play.Do("press GameManager.RestartLevel", "wait 0.1");
        Assert.Same(first, AdManager.manager);
        Assert.NotNull(AdManager.manager);
        Assert.Equal(1, Count("showSplashAd"));
    }

    [Fact]
    public void BannerShowsEachPeriodWhileAdsAreOnAndDislikeDestroysIt()
    {
        Play.Start(Reply);
        Assert.Equal(1, Count("[ad] express banner 945000005 shown"));
        // After 28 more seconds the banner has been shown a second time and the first one
        // destroyed; 7 more seconds bring a third show.
        Play.Do("wait 28");
        Assert.Equal(2, Count("[ad] express banner 945000005 shown"));
        Assert.Equal(1, Count("[ad] express banner 945000005 destroyed"));
        Play.Do("wait 7");
        Assert.Equal(3, Count("[ad] express banner 945000005 shown"));

        // Dislike brings the destroyed count to three, and pressing ShowExpressBannerAd afterwards
        // still shows a fourth banner.
        Play.Do("dislike");
        Assert.Equal(3, Count("[ad] express banner 945000005 destroyed"));
        Play.Do("press AdManager.ShowExpressBannerAd");
        Assert.Equal(4, Count("[ad] express banner 945000005 shown"));
    }

    [Fact]
    public void FullScreenVideoWaitsForItsCooldownExceptOnTheFirstShow()
    {
        Play.Start(Reply);
        // Before any cooldown has passed, the regular button shows nothing, while the first-show
        // button shows at once.
        Play.Do("press AdManager.ShowBannerVideoBtAd");
        Assert.Equal(0, Count("[ad] full-screen video"));

        Play.Do("press AdManager.FirstShowBannerVideoBtAd");
        Assert.Equal(1, Count("[ad] full-screen video 945000007 shown"));

        // After 28 seconds the regular button shows again. OkOpen is then false and timer is back
        // at the timerMax of 12, compared to one decimal place.
        Play.Do("wait 28", "press AdManager.ShowBannerVideoBtAd");
        Assert.Equal(2, Count("[ad] full-screen video 945000007 shown"));
        Assert.False(AdManager.manager.OkOpen);
        Assert.Equal(12f, AdManager.manager.timer, 1);
    }

    [Fact]
    public void RewardVideoLoadsWithItsRewardAndUserAndReusesTheStoredAd()
    {
        Play.Start(Reply);
        Play.Do("press AdManager.WatchRewardedVideoAd", "press AdManager.ShowExpressRewardAd");
        // The group captures the digits after the fixed user prefix. Both shows must carry the
        // same number, between 1 and 9999, so the second button reuses the ad loaded for that
        // user.
        var shown = Regex.Matches(Play.output.ToString(), @"\[ad\] reward video 945000006 shown: 金币 x 50 for user 945225215(\d+)");
        Assert.Equal(2, shown.Count);
        Assert.Single(shown.Select(m => m.Groups[1].Value).Distinct());
        Assert.InRange(int.Parse(shown[0].Groups[1].Value), 1, 9999);
    }

    /// <summary>
    /// Records each Call instead of reaching Java, so the test can read the method names and
    /// arguments that AdDislike passes.
    /// </summary>
    class JavaAd : AndroidJavaObject
    {
        public readonly List<(string method, object[] args)> calls = new List<(string, object[])>();
        public JavaAd() : base("ExpressAd") { }
        public override void Call(string methodName, params object[] args) => calls.Add((methodName, args));
    }

    /// <summary>
    /// Turns each callback into a string, so the order and arguments can be compared.
    /// </summary>
    class Listener : IDislikeInteractionListener
    {
        public readonly List<string> heard = new List<string>();
        public void OnSelected(int index, string reason) => heard.Add(index + " " + reason);
        public void OnCancel() => heard.Add("cancel");
        public void OnRefuse() => heard.Add("refuse");
    }

    [Fact]
    public void AdDislikeShowsTheJavaDialogAndHandsOverACallbackThatReachesTheListener()
    {
        var ad = new JavaAd();
        var dislike = new AdDislike(ad);
        dislike.ShowDislikeDialog();
        var listener = new Listener();
        dislike.SetDislikeInteractionCallback(listener);

        Assert.Equal(new[] { "showDislikeDialog", "setDislikeInteractionCallback" }, ad.calls.Select(c => c.method));
        // The second call's argument is the proxy; invoking it with the Java-side method names
        // must reach the listener's OnSelected and OnCancel.
        var callback = (AndroidJavaProxy)ad.calls[1].args[0];
        callback.Invoke("onSelected", new object[] { 2, "seen it" });
        callback.Invoke("onCancel", new object[0]);
        Assert.Equal(new[] { "2 seen it", "cancel" }, listener.heard);
    }

    [Fact]
    public void SwitchOtherThanOneLeavesAdsOffAndTheBannerTimerLoadsNothing()
    {
        // A space before the switch field makes it " 1", which must not count as on; 31 seconds
        // then pass with no ad line and no splash.
        Play.Start(Reply.Replace(",12,1,", ",12, 1,"));
        Assert.False(AdManager.isOpenAd);
        Play.Do("wait 31");
        Assert.Equal(0, Count("[ad]"));
        Assert.Equal(0, Count("showSplashAd"));
    }

    [Fact]
    public void ShortReplyStopsAtTheFirstMissingField()
    {
        // Nine fields: the reply ends after timerMax, so ads stay off and timerMaxBanner keeps 30.
        Play.Start("0,game,1.0,android,887000004,945000005,945000006,945000007,9");
        Assert.Equal("945000007", AdManager.fullVideoId);
        Assert.Equal(9f, AdManager.manager.timerMax);
        Assert.False(AdManager.isOpenAd);
        Assert.Equal(30f, AdManager.manager.timerMaxBanner);
    }

    [Fact]
    public void FailedRequestLeavesEverythingAsItWas()
    {
        // A null reply plays a failed request: the ids stay empty, timerMax keeps 30 and nothing
        // is logged as an ad.
        Play.Start(null);
        Assert.Equal("", AdManager.splashId);
        Assert.Equal(30f, AdManager.manager.timerMax);
        Assert.False(AdManager.isOpenAd);
        Assert.Equal(0, Count("[ad]"));
    }

    [Fact]
    public void SplashOfPackageTypeTwoLoadsAtOnceAndAnEmptyCodeIdGetsTheSdkError()
    {
        // Runs only 2/60 of a second before PackageType4 is set to 2. The 0.1 second wait must
        // then give one load error and no splash shown.
        Play.Start(Reply, seconds: 2 / 60f);
        AdManager.manager.PackageType4 = 2;
        Play.Do("wait 0.1");
        Assert.Equal(1, Count("splash load Onerror:"));
        Assert.Equal(0, Count("showSplashAd"));
    }
}
