/*
 * Opens a native rating prompt, through an imported function on iOS. On Android it calls
 * showScoreGuide on the guide class held by NativeController, and skips the call when that class
 * is null. Other platforms do nothing.
 */
using UnityEngine;
using SOLDANO.Native;

namespace SOLDANO.Unity {
    public class Feedback : MonoBehaviour {
        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void _feedbackShow();

        public void Show() {
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                _feedbackShow();
            } else if (Application.platform == RuntimePlatform.Android){
                if( NativeController.Instance.AndroidGuideUtils != null) {
                    NativeController.Instance.AndroidGuideUtils.CallStatic("showScoreGuide");
                }
            }
        }
    }
}
