/*
 * Store product details passed to DidFetchProducts handlers: identifier, texts, numeric and
 * localized price, subscription period, introductory offer and type.
 */
namespace SOLDANO.Unity {
    public class LFProduct {
        public string identifier { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public float price { get; set; }
        public string priceLocal { get; set; }
        public int subscriptionPeriod { get; set; }
        public LFIntroductoryPrice introductoryPrice { get; set; }
        public string type { get; set; }
    }
}
