/*
 * Forwards analytics events to native code, through an imported function on iOS and through the
 * static trackEvent method of NativeController's tracking class on Android. Parameters travel as
 * one JSON string. Events are dropped on other platforms, or when the Android class is null.
 */
using UnityEngine;
using SOLDANO.Native;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SOLDANO.Unity {
    public class EventTracker : MonoBehaviour {
        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void _trackEvent(string eventName, string valueJson);

        public void Track(string eventName, Dictionary<string, string> dic) {
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                // A dictionary holding level = "3" is sent as {"level":"3"}; a null dictionary
                // serializes to the text null.
                _trackEvent(eventName, JsonConvert.SerializeObject(dic));
            } else if (Application.platform == RuntimePlatform.Android){
                if( NativeController.Instance.AndroidTrackUtils != null) {
                    NativeController.Instance.AndroidTrackUtils.CallStatic("trackEvent", eventName, JsonConvert.SerializeObject(dic));
                }
            }
        }

        public void Track(string eventName) {
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                // When there are no parameters, an empty string is sent instead of JSON, on both
                // platforms.
                _trackEvent(eventName, string.Empty);
            } else if (Application.platform == RuntimePlatform.Android){
                if( NativeController.Instance.AndroidTrackUtils != null) {
                    NativeController.Instance.AndroidTrackUtils.CallStatic("trackEvent", eventName, "");
                }
            }
        }

        /// <summary>
        /// Only one status callback is kept; a later call replaces it, and passing null clears it.
        /// </summary>
        public void SetAppStatusCallback(CommonDelegate.DidAppStatus didAppStatus) {
            NativeController.Instance.didAppStatus = didAppStatus;
        }
    }
}
