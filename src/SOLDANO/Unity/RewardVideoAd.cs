/*
 * Shows rewarded video ads and checks whether they are available through native code. The caller's
 * event handlers are kept on NativeController.Instance. Every Show call replaces the show, fail,
 * hide and reward handlers, while the receive handler is set separately and is kept through later
 * Show calls.
 */
using SOLDANO.Native;
using UnityEngine;

namespace SOLDANO.Unity {
    public class RewardVideoAd : MonoBehaviour {
        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void _rewardVideoAdShow(string strategyId);

        public void Show(string strategyId, ADDelegate.DidReward didReward = null, ADDelegate.DidShow didShow = null, ADDelegate.DidFail didFail = null, ADDelegate.DidHide didHide = null) {
            // All four slots are overwritten, so an omitted argument clears the handler left by an
            // earlier Show.
            NativeController.Instance.rewardVideoDidShowDelegate = didShow; 
            NativeController.Instance.rewardVideoDidFailDelegate = didFail; 
            NativeController.Instance.rewardVideoDidHideDelegate = didHide; 
            NativeController.Instance.rewardVideoDidRewardDelegate = didReward;

            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                _rewardVideoAdShow(strategyId);
            } else if (Application.platform == RuntimePlatform.Android){
                if( NativeController.Instance.AndroidAdUtils != null) {
                    NativeController.Instance.AndroidAdUtils.CallStatic("showRewardedVideoAd", strategyId);
                }
            }
        }

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern bool _isRewardVideoAvailable(string strategyId);

        /// <summary>
        /// Returns false in the editor and on other platforms, and on Android when the ad class is
        /// null. Otherwise it returns the native answer unchanged.
        /// </summary>
        public bool isAvailable(string strategyId) {
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                return _isRewardVideoAvailable(strategyId);
            } else if (Application.platform == RuntimePlatform.Android){
                if( NativeController.Instance.AndroidAdUtils != null) {
                    return NativeController.Instance.AndroidAdUtils.CallStatic<bool>("isRewardedVideoAvailable", strategyId);
                }
            }

            return false;
        }

        /// <summary>
        /// Only one receive handler is kept; a new registration replaces the old one.
        /// </summary>
        public void registerDidReceive(ADDelegate.DidReceive didReceive) {
            NativeController.Instance.rewardVideoDidReceiveDelegate = didReceive;
        }
    }
}
