/*
 * Entry point that builds one persistent GameObject carrying every SDK component and exposes those
 * components through static fields. Init must run before the fields are used: until then they are
 * null, and a call such as SOLDANO.RewardVideoAd.Show would throw. The object is found or created
 * by the class name and kept across scene loads.
 */
using SOLDANO.Native;
using UnityEngine;

namespace SOLDANO.Unity {
    public class SOLDANO : MonoBehaviour {
        /// <summary>
        /// Set only by Init when it creates the object; each one points to a component on that same
        /// object.
        /// </summary>
        public static InterstitialAd InterstitialAd;
        public static RewardVideoAd   RewardVideoAd;
        public static ExitAd ExitAd;
        public static EventTracker EventTracker;
        public static InAppPurchase InAppPurchase;
        public static Banner Banner;
        public static NativeAd NativeAd;
        public static TimingReward TimingReward;
        public static AppGuide AppGuide;
        public static Feedback Feedback;

        /// <summary>
        /// Set by Init and never reset, so later Init calls skip all of their work.
        /// </summary>
        private static bool _isInitialized = false;
        public static bool isInitialized => SOLDANO._isInitialized;

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void _init(string settingStr);

        private const string version = "2.1.5";
        public static string Version {
            get { return version; }
        }

        /// <summary>
        /// Creates one GameObject named "SOLDANO" that carries every component. If an object with
        /// that name already exists, nothing is added and the static fields keep their old values,
        /// yet the SDK is still marked initialized. Later calls return immediately.
        /// </summary>
        public static void Init() {
            if (!SOLDANO._isInitialized) {
                // The lookup name comes from the class name, so renaming the class changes which
                // object Init finds.
                string gameObjectName = typeof(SOLDANO).Name;
                GameObject obj = GameObject.Find(gameObjectName);
                if (!obj) {
                    obj = new GameObject(gameObjectName);
                    // The SOLDANO component is added as well, so its Start logs once the object
                    // begins running.
                    obj.AddComponent<SOLDANO>();
                    SOLDANO.InterstitialAd = obj.AddComponent<InterstitialAd>();
                    SOLDANO.RewardVideoAd = obj.AddComponent<RewardVideoAd>();
                    SOLDANO.ExitAd = obj.AddComponent<ExitAd>();
                    SOLDANO.EventTracker = obj.AddComponent<EventTracker>();
                    SOLDANO.InAppPurchase = obj.AddComponent<InAppPurchase>();
                    SOLDANO.Banner = obj.AddComponent<Banner>();
                    SOLDANO.NativeAd = obj.AddComponent<NativeAd>();
                    SOLDANO.TimingReward = obj.AddComponent<TimingReward>();
                    SOLDANO.AppGuide = obj.AddComponent<AppGuide>();
                    SOLDANO.Feedback = obj.AddComponent<Feedback>();
                    
                    NativeController.Start(obj.transform);
                    // Keeps the object and its components across scene loads, so the static
                    // references keep pointing at live components.
                    DontDestroyOnLoad(obj);
                }

                SOLDANO._isInitialized = true;
            }
        }

        void Start() {
            Debug.Log("SOLDANO SDK begin init");
        }

        void Update() {

        }
    }
}
