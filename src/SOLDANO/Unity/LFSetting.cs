/*
 * Setup values: an app key and id, three lists of strategy ids (one general, one for purchases and
 * one for timed rewards), and a debug flag.
 */
namespace SOLDANO.Unity {
    public class LFSetting {
        public string appkey { get; set; }
        public string appid { get; set; }
        public string[] strategyIds { get; set; }
        public string[] iapStrategyIds { get; set; }
        public string[] timingStrategyIds { get; set; }
        public bool adDebug { get; set; }
    }
}
