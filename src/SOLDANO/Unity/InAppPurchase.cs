/*
 * Starts store operations in native code after storing the caller's result handlers on
 * NativeController.Instance. All operations share one error handler slot, so starting a second
 * operation replaces the first one's error handler, and an omitted handler is stored as null. iOS
 * calls imported functions, while Android calls static methods on the purchase class held by
 * NativeController and skips them when that class is null. Other platforms only store the
 * handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using SOLDANO.Native;
using Newtonsoft.Json;

namespace SOLDANO.Unity {
    public class InAppPurchase : MonoBehaviour {
        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void _fetchProducts(string strategyId);

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void _buy(string pruductId);

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void _restorePruchased();

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void _getRenewInfos(string strategyIdsJson);

        /// <summary>
        /// Only Android gets a call here; on iOS and other platforms Init does nothing.
        /// </summary>
        public void Init() {
            if (Application.platform == RuntimePlatform.IPhonePlayer) {

            } else if (Application.platform == RuntimePlatform.Android){
                if( NativeController.Instance.AndroidPurchaseUtils != null) {
                    NativeController.Instance.AndroidPurchaseUtils.CallStatic("Init");
                }
            }
        }

        /// <summary>
        /// Both handlers are assigned before the native call, replacing the handlers from an
        /// earlier fetch, and replacing the error handler set by any other operation in this class.
        /// </summary>
        public void FetchProducts(string strategyId, IAPDelegate.DidFetchProducts didFetchPruducts = null, IAPDelegate.DidError didError = null) {
            NativeController.Instance.didFetchProductsDelegate = didFetchPruducts;
            NativeController.Instance.didErrorDelegate = didError;

            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                _fetchProducts(strategyId);
            } else if (Application.platform == RuntimePlatform.Android){
                if( NativeController.Instance.AndroidPurchaseUtils != null) {
                    NativeController.Instance.AndroidPurchaseUtils.CallStatic("fetchProducts", strategyId);
                }
            }
        }

        /// <summary>
        /// productType reaches only Android; the iOS call sends the product id alone.
        /// </summary>
        public void Buy(string productId, string productType, IAPDelegate.DidBuy didBuy = null, IAPDelegate.DidError didError = null) {
            NativeController.Instance.didBuyDelegate = didBuy;
            NativeController.Instance.didErrorDelegate = didError;

            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                _buy(productId);
            } else if (Application.platform == RuntimePlatform.Android){
                if( NativeController.Instance.AndroidPurchaseUtils != null) {
                    NativeController.Instance.AndroidPurchaseUtils.CallStatic("buy", productId, productType);
                }
            }
        }

        /// <summary>
        /// This also overwrites the shared error handler. The restore handler's signature takes a
        /// list of product id strings.
        /// </summary>
        public void RestorePruchased(IAPDelegate.DidRestorePurchased didRestorePurchased = null, IAPDelegate.DidError didError = null) {
            NativeController.Instance.didRestorePurchasedDelegate = didRestorePurchased;
            NativeController.Instance.didErrorDelegate = didError;

            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                _restorePruchased();
            } else if (Application.platform == RuntimePlatform.Android){
                if( NativeController.Instance.AndroidPurchaseUtils != null) {
                    NativeController.Instance.AndroidPurchaseUtils.CallStatic("restorePurchased");
                }
            }
        }

        public void GetRenewInfos(List<string> strategyIds, IAPDelegate.DidGetRenewInfos didGetRenewInfos = null, IAPDelegate.DidError didError = null) {
            NativeController.Instance.didGetRenewInfosDelegate = didGetRenewInfos;
            NativeController.Instance.didErrorDelegate = didError;

            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                // Both platforms receive the ids as one JSON array, for example ["a","b"]. An
                // empty list becomes [] and a null list becomes the text null.
                _getRenewInfos(JsonConvert.SerializeObject(strategyIds));
            } else if (Application.platform == RuntimePlatform.Android){
                if( NativeController.Instance.AndroidPurchaseUtils != null) {
                    NativeController.Instance.AndroidPurchaseUtils.CallStatic("getRenewInfos", JsonConvert.SerializeObject(strategyIds));
                }
            }
        }
    }
}
