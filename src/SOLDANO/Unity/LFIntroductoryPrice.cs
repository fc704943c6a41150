/*
 * Introductory offer details of an LFProduct, held as integer codes.
 */
namespace SOLDANO.Unity {
    public class LFIntroductoryPrice {
        public int paymentMode { get; set; }
        public int subscriptionPeriod { get; set; }
    }
}
