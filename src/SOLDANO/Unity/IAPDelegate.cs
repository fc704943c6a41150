/*
 * Callback signatures for purchase results: product lists, a parameterless purchase success, error
 * text, restored product ids and subscription renewal details.
 */
using System;
using System.Collections.Generic;

namespace SOLDANO.Unity {
    public class IAPDelegate {
        public delegate void DidFetchProducts(List<LFProduct> products);

        public delegate void DidBuy();

        public delegate void DidError(String errorMsg);

        public delegate void DidRestorePurchased(List<String> productIds);

        public delegate void DidGetRenewInfos(List<LFRenewInfo> renewInfos);
    }
}
