/*
 * Subscription renewal state for each product identifier, passed as a list to DidGetRenewInfos
 * handlers.
 */
namespace SOLDANO.Unity {
    public class LFRenewInfo {
        public string identifier { get; set; }
        public bool expired { get; set; }
        public int expirationIntent { get; set; }
        public int autoRenewStatus { get; set; }
        public bool isInIntroPeriod { get; set; }
    }
}
