/*
 * Callback signatures for ad events, each taking the strategy id string of the ad involved.
 * RewardVideoAd stores several of them on NativeController.Instance.
 */
using System;

namespace SOLDANO.Unity {
    public class ADDelegate {
        public delegate void DidReward(String strategyId);

        public delegate void DidShow(String strategyId);

        public delegate void DidFail(String strategyId);

        public delegate void DidHide(String strategyId);

        public delegate void DidClick(String strategyId);

        public delegate void DidExit(String strategyId);

        public delegate void DidReceive(String strategyId);
    }
}
