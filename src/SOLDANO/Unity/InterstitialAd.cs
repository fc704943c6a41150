using SOLDANO.Native;
using UnityEngine;

namespace SOLDANO.Unity {
    public class InterstitialAd : MonoBehaviour {
        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void _interstitialAdShow(string strategyId);

        /// <summary>
        /// Like RewardVideoAd.Show: the callbacks are stored on the shared controller first, and
        /// each Show replaces those of any earlier Show.
        /// </summary>
        public void Show(string strategyId, ADDelegate.DidShow didShow = null, ADDelegate.DidFail didFail = null, ADDelegate.DidHide didHide = null) {
            NativeController.Instance.interstitialDidShowDelegate = didShow;
            NativeController.Instance.interstitialDidFailDelegate = didFail;
            NativeController.Instance.interstitialDidHideDelegate = didHide;

            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                _interstitialAdShow(strategyId);
            } else if (Application.platform == RuntimePlatform.Android) {
                if (NativeController.Instance.AndroidAdUtils != null) {
                    NativeController.Instance.AndroidAdUtils.CallStatic("showInterstitialAd", strategyId);
                }
            }
        }

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void _interstitialAdCheckPreload(string strategyId);

        /// <summary>
        /// Asks the SDK to load an ad for the strategy id if it has none ready.
        /// </summary>
        public void CheckPreloadAd(string strategyId) {
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                _interstitialAdCheckPreload(strategyId);
            } else if (Application.platform == RuntimePlatform.Android) {
                if (NativeController.Instance.AndroidAdUtils != null) {
                    NativeController.Instance.AndroidAdUtils.CallStatic("checkPreloadAd", strategyId);
                }
            }
        }
    }
}
