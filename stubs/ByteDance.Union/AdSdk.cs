// Stand-in for the ByteDance (Pangle) ad SDK, an ad service that is not rebuilt: each load answers
// its listener at once (an error for an empty code id, else an ad made from the slot, then, for the
// videos, the cached call), and showing an ad prints "[ad] ..." with its code id and tells its
// interaction listener. The device user's acts (dislike the banner, skip the splash) reach the
// listener that the SDK holds.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public enum AdOrientation { Horizontal }

    public sealed class AdSlot
    {
        public string CodeId { get; private set; }
        public string RewardName { get; private set; }
        public int RewardAmount { get; private set; }
        public string UserID { get; private set; }

        public sealed class Builder
        {
            readonly AdSlot slot = new AdSlot();
            public Builder SetCodeId(string codeId) { slot.CodeId = codeId; return this; }
            /// <summary>
            /// Sizes, deep link, ad count and orientation are dropped here, as is the media extra
            /// below. The real SDK sends them with its ad request.
            /// </summary>
            public Builder SetExpressViewAcceptedSize(float width, float height) => this;
            public Builder SetSupportDeepLink(bool support) => this;
            public Builder SetImageAcceptedSize(int width, int height) => this;
            public Builder SetAdCount(int count) => this;
            public Builder SetOrientation(AdOrientation orientation) => this;
            public Builder SetRewardName(string name) { slot.RewardName = name; return this; }
            public Builder SetRewardAmount(int amount) { slot.RewardAmount = amount; return this; }
            public Builder SetUserID(string id) { slot.UserID = id; return this; }
            public Builder SetMediaExtra(string extra) => this;
            public AdSlot Build() => slot;
        }
    }

    public static class SDK
    {
        internal static BUSplashAd shownSplash;

        public static AdNative CreateAdNative() => new AdNative();

        /// <summary>The device user skips the splash on screen.</summary>
        public static void SkipSplash() => shownSplash?.listener?.OnAdSkip();
    }

    public sealed class AdNative
    {
        const int EmptyCodeId = 40004;

        /// <summary>
        /// Only an empty code id fails, always with this code, and every load answers before it
        /// returns. The real SDK requests ads over the network and answers its listener later.
        /// </summary>
        static bool Empty(AdSlot slot, Action<int, string> onError)
        {
            if (!string.IsNullOrEmpty(slot.CodeId)) return false;
            onError(EmptyCodeId, "the code id is empty");
            return true;
        }

        public void LoadExpressBannerAd(AdSlot slot, IExpressAdListener listener)
        {
            if (!Empty(slot, listener.OnError))
                listener.OnExpressAdLoad(new List<ExpressAd> { new ExpressAd(slot.CodeId) });
        }

        public void LoadFullScreenVideoAd(AdSlot slot, IFullScreenVideoAdListener listener)
        {
            if (Empty(slot, listener.OnError)) return;
            listener.OnFullScreenVideoAdLoad(new FullScreenVideoAd(slot.CodeId));
            listener.OnFullScreenVideoCached();
        }

        public void LoadRewardVideoAd(AdSlot slot, IRewardVideoAdListener listener)
        {
            if (Empty(slot, listener.OnError)) return;
            listener.OnRewardVideoAdLoad(new RewardVideoAd(slot));
            listener.OnRewardVideoCached();
        }

        public void LoadSplashAd(AdSlot slot, ISplashAdListener listener)
        {
            if (!Empty(slot, listener.OnError))
                listener.OnSplashAdLoad(new BUSplashAd(slot.CodeId));
        }
    }

    public sealed class FullScreenVideoAd
    {
        readonly string codeId;
        IFullScreenVideoAdInteractionListener listener;
        internal FullScreenVideoAd(string codeId) { this.codeId = codeId; }
        public bool IsDownloaded { get; set; }
        public void SetFullScreenVideoAdInteractionListener(IFullScreenVideoAdInteractionListener l) => listener = l;
        /// <summary>
        /// Download listeners are dropped, so none of their calls ever come.
        /// </summary>
        public void SetDownloadListener(IAppDownloadListener l) { }

        /// <summary>
        /// The whole video runs at once: show, complete and close in a row, with no skip or error.
        /// On a device these come as the user watches.
        /// </summary>
        public void ShowFullScreenVideoAd()
        {
            Console.WriteLine($"[ad] full-screen video {codeId} shown" + (IsDownloaded ? " (cached)" : ""));
            listener?.OnAdShow();
            listener?.OnVideoComplete();
            listener?.OnAdClose();
        }
    }

    public sealed class RewardVideoAd
    {
        readonly AdSlot slot;
        IRewardAdInteractionListener listener;
        internal RewardVideoAd(AdSlot slot) { this.slot = slot; }
        public void SetRewardAdInteractionListener(IRewardAdInteractionListener l) => listener = l;
        public void SetDownloadListener(IAppDownloadListener l) { }

        public void ShowRewardVideoAd()
        {
            Console.WriteLine($"[ad] reward video {slot.CodeId} shown: {slot.RewardName} x {slot.RewardAmount} for user {slot.UserID}");
            listener?.OnAdShow();
            listener?.OnVideoComplete();
            // The reward is always verified as granted, whereas the real SDK reports a verdict
            // that can be false.
            listener?.OnRewardVerify(true, slot.RewardAmount, slot.RewardName);
            listener?.OnAdClose();
        }
    }

    public sealed class ExpressAd
    {
        static int lastHandle;
        internal static readonly Dictionary<int, ExpressAd> made = new Dictionary<int, ExpressAd>();
        internal readonly string codeId;
        public readonly int handle;

        internal ExpressAd(string codeId)
        {
            this.codeId = codeId;
            handle = ++lastHandle;
            made[handle] = this;
        }

        public void SetSlideIntervalTime(int milliseconds) { }
        public void SetDownloadListener(IAppDownloadListener l) { }
    }

    public sealed class BUSplashAd
    {
        readonly string codeId;
        internal ISplashAdInteractionListener listener;
        internal BUSplashAd(string codeId) { this.codeId = codeId; }
        public void SetSplashInteractionListener(ISplashAdInteractionListener l) => listener = l;
        public void SetDownloadListener(IAppDownloadListener l) { }

        /// <summary>A splash that opens a page, not a download.</summary>
        public int GetInteractionType() => 2;

        /// <summary>The Java view of the splash; from now on it is the one on screen.</summary>
        public AndroidJavaObject getCurrentSplshAd()
        {
            SDK.shownSplash = this;
            return new AndroidJavaObject("SplashAd " + codeId);
        }
    }

    public sealed class NativeAdManager
    {
        static readonly NativeAdManager instance = new NativeAdManager();
        DislikeInteractionCallback dislike;

        public static NativeAdManager Instance() => instance;

        /// <summary>Shows the banner of that handle and keeps its dislike callback, as the Java side does.</summary>
        public void ShowExpressBannerAd(AndroidJavaObject activity, int handle, IExpressAdInteractionListener listener, IDislikeInteractionListener dislikeCallback)
        {
            ExpressAd ad = ExpressAd.made[handle];
            Console.WriteLine($"[ad] express banner {ad.codeId} shown (handle {handle})");
            dislike = new DislikeInteractionCallback(dislikeCallback);
            listener.OnAdShow(ad);
        }

        public void DestoryExpressAd(int handle)
        {
            Console.WriteLine($"[ad] express banner {ExpressAd.made[handle].codeId} destroyed (handle {handle})");
            ExpressAd.made.Remove(handle);
            dislike = null;
        }

        /// <summary>The device user dislikes the banner on screen.</summary>
        public void Dislike() => dislike?.Invoke("onSelected", new object[] { 0, "not interested" });
    }

    public sealed class NativeAd { }
    public sealed class BUExpressSplashAd { }
    public sealed class ExpressRewardVideoAd { }
    public sealed class ExpressFullScreenVideoAd { }

    /// <summary>The Java callback that passes the dislike dialog's choices to its listener.</summary>
    public sealed class DislikeInteractionCallback : AndroidJavaProxy
    {
        readonly IDislikeInteractionListener listener;

        public DislikeInteractionCallback(IDislikeInteractionListener listener) : base("DislikeInteractionCallback")
        {
            this.listener = listener;
        }

        void onSelected(int position, string value) => listener.OnSelected(position, value);
        void onCancel() => listener.OnCancel();
        void onRefuse() => listener.OnRefuse();
    }
}
