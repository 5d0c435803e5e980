/*
 * Wraps an Android ad object through Unity's Java bridge. Each method forwards a Java call by
 * name, and the listener is first wrapped in a DislikeInteractionCallback before it is passed
 * across.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public sealed class AdDislike {
        private readonly AndroidJavaObject ad;

        internal AdDislike(AndroidJavaObject ad) {
            this.ad = ad;
        }

        public void ShowDislikeDialog() {
            ad.Call("showDislikeDialog");
        }

        public void SetDislikeInteractionCallback(IDislikeInteractionListener listener) {
            DislikeInteractionCallback dislikeInteractionCallback = new DislikeInteractionCallback(listener);
            ad.Call("setDislikeInteractionCallback", dislikeInteractionCallback);
        }
    }

}
