/*
 * Callback signatures for timed rewards and for app status codes, both passed as strings.
 */
using System;

namespace SOLDANO.Unity {
    public class CommonDelegate {
        public delegate void DidTimingReward(String strategyId);

        public delegate void DidAppStatus(String isForegroundCode);
    }
}
