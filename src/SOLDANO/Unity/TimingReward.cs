/*
 * Registers one timed reward callback on NativeController.Instance, replacing any earlier one. On
 * iOS it also sends the strategy ids as a JSON array such as ["a","b"]; on other platforms only
 * the callback is stored.
 */
using UnityEngine;
using SOLDANO.Native;
using Newtonsoft.Json;

namespace SOLDANO.Unity {
    public class TimingReward : MonoBehaviour {
        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void _registerTimingReward(string strategyIds);

        public void Register(string[] strategyIds, CommonDelegate.DidTimingReward didTimingReward) {
            NativeController.Instance.didTimingReward = didTimingReward;
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                _registerTimingReward(JsonConvert.SerializeObject(strategyIds));
            }
        }
    }
}
