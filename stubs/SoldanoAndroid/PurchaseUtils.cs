// Stand-in for the ad SDK's native (Android) side: its store class com.soldano.sdk.PurchaseUtils, which answers unpaid.
namespace com.soldano.sdk {
    public static class PurchaseUtils {
        public static void Init() {
        }

        public static void fetchProducts(string strategyId) {
            AdUtils.Send("DidFetchProducts", "[]");
        }

        public static void buy(string productId, string productType) {
            AdUtils.Send("DidError", "purchase failed: store not available");
        }

        public static void restorePurchased() {
            AdUtils.Send("DidRestorePurchased", "[]");
        }

        public static void getRenewInfos(string strategyIdsJson) {
            AdUtils.Send("DidGetRenewInfos", "[]");
        }
    }
}
