/*
 * Shows and hides a native ad for a strategy id. iOS uses imported functions, and Android calls
 * showPauseAd and hidePauseAd on the ad class held by NativeController, skipping them when that
 * class is null. No result handlers are registered, and other platforms do nothing.
 */
using UnityEngine;

namespace SOLDANO.Unity {
    public class NativeAd : MonoBehaviour {

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void _nativeShow(string strategyId);

        public void Show(string strategyId) {
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                _nativeShow(strategyId);
            } else if (Application.platform == RuntimePlatform.Android){
                if( Native.NativeController.Instance.AndroidAdUtils != null) {
                    Native.NativeController.Instance.AndroidAdUtils.CallStatic("showPauseAd", strategyId);
                }
            }
        }

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void _nativeHide();

        /// <summary>
        /// Hide passes no strategy id to either platform.
        /// </summary>
        public void Hide() {
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                _nativeHide();
            } else if (Application.platform == RuntimePlatform.Android) {
                if (Native.NativeController.Instance.AndroidAdUtils != null) {
                    Native.NativeController.Instance.AndroidAdUtils.CallStatic("hidePauseAd");
                }
            }
        }

    }
}
