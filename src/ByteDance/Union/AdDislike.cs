/*
 * Wraps an Android-side ad object so Unity code can open its dislike dialog and attach a listener,
 * which is wrapped in a DislikeInteractionCallback before being handed to the Java object.
 */
using UnityEngine;

namespace ByteDance.Union {
    public sealed class AdDislike {
        private readonly AndroidJavaObject ad;

        internal AdDislike(AndroidJavaObject ad) {
            this.ad = ad;
        }
        public void ShowDislikeDialog() {
            ad.Call("showDislikeDialog");
        }

        public void SetDislikeInteractionCallback(IDislikeInteractionListener listener) {
            var listenerImpl = new DislikeInteractionCallback(listener);
            ad.Call("setDislikeInteractionCallback", listenerImpl);
        }
    }
}
