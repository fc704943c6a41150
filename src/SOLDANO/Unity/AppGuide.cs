/*
 * Shows, measures and hides a native guide view on iOS. It converts between Unity screen pixels
 * and the viewport fractions sent to and from native code as JSON. Other platforms make no native
 * call, and GetSize returns zero there.
 */
using UnityEngine;
using SOLDANO.Native;
using Newtonsoft.Json;

namespace SOLDANO.Unity {
    public class AppGuide : MonoBehaviour {

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void _appGuideShow(string point);

        public void Show(Vector2 point) {
            // Converts to camera viewport fractions, so (500, 500) on a 1000x2000 camera becomes
            // (0.5, 0.25). This runs on every platform, so Camera.main must exist even where
            // nothing is shown.
            Vector2 v = Camera.main.ScreenToViewportPoint(point);
            LFPoint lfPoint = new LFPoint(v.x, v.y);
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                _appGuideShow(JsonConvert.SerializeObject(lfPoint));
            }
        }

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern string _appGuideSize();

        public Vector2 GetSize() {
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                LFSize size = JsonConvert.DeserializeObject<LFSize>(_appGuideSize());
                Vector2 v = new Vector2(size.width, size.height);

                // Treats the native width and height as viewport fractions: 0.5 by 0.1 on a
                // 1000x2000 camera gives (500, 200).
                return Camera.main.ViewportToScreenPoint(v);
            }
            return Vector2.zero; 
        }

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void _appGuideHide();

        public void Hide() {
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                _appGuideHide();
            }
        }
    }
}
