// Stand-in for the ad SDK's native (Android) side: its ad class com.soldano.sdk.AdUtils, answering by message to "NativeController".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.soldano.sdk {
    public static class AdUtils {
        /// <summary>Test-only: the next rewarded video closes before its reward. Nothing in the game sets it.</summary>
        public static bool CloseNextVideoEarly;

        // The SDK starts with the first call from the Unity side and has an ad loaded for each
        // strategy id from the first call that names it; a shown ad is replaced a frame later.
        static readonly HashSet<string> known = new HashSet<string>(), loaded = new HashSet<string>();

        static AdUtils() {
            Host.OnReset += () => { CloseNextVideoEarly = false; known.Clear(); loaded.Clear(); };
        }

        // As the native plugin's UnitySendMessage: delivered after the call returns, dropped if the object is gone.
        internal static void Send(string method, string arg) {
            Host.RunNextFrame(() => { GameObject go = GameObject.Find("NativeController"); if (go != null) go.SendMessage(method, arg); });
        }

        static void Learn(string strategyId, bool video) {
            if (known.Add(strategyId)) Load(strategyId, video);
        }

        // Only rewarded videos have a did-receive message.
        static void Load(string strategyId, bool video) {
            loaded.Add(strategyId);
            if (video) Send("RewardVideoDidReceive", strategyId);
        }

        public static bool isRewardedVideoAvailable(string strategyId) {
            Learn(strategyId, true);
            return loaded.Contains(strategyId);
        }

        public static void showRewardedVideoAd(string strategyId) {
            Learn(strategyId, true);
            if (!loaded.Remove(strategyId)) { Send("RewardVideoDidFail", strategyId); return; }
            Console.WriteLine("[SDK] rewarded video shown: " + strategyId + (CloseNextVideoEarly ? " (closed before its reward)" : ""));
            Send("RewardVideoDidShow", strategyId);
            if (!CloseNextVideoEarly) Send("RewardVideoDidReward", strategyId);
            CloseNextVideoEarly = false;
            Send("RewardVideoDidHide", strategyId);
            Host.RunNextFrame(() => Load(strategyId, true));
        }

        public static void showInterstitialAd(string strategyId) {
            Learn(strategyId, false);
            if (!loaded.Remove(strategyId)) { Send("InterstitialDidFail", strategyId); return; }
            Console.WriteLine("[SDK] interstitial shown: " + strategyId);
            Send("InterstitialDidShow", strategyId);
            Send("InterstitialDidHide", strategyId);
            Host.RunNextFrame(() => Load(strategyId, false));
        }

        public static void checkPreloadAd(string strategyId) {
            known.Add(strategyId);
            Load(strategyId, false);
        }

        public static void showPauseAd(string strategyId) {
            Console.WriteLine("[SDK] pause ad shown: " + strategyId);
        }

        public static void hidePauseAd() {
            Console.WriteLine("[SDK] pause ad hidden");
        }
    }
}
