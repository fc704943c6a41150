using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using SOLDANO.Unity;

namespace SOLDANO.Native {
    /// <summary>
    /// Lives on the "NativeController" object that SOLDANO.Init creates. The Android classes stay
    /// null off Android. The native plugin calls the methods below by message with one string,
    /// and each passes it on to its slot when one is set.
    /// </summary>
    public class NativeController : BaseController<NativeController> {
        public AndroidJavaClass AndroidAdUtils;
        public AndroidJavaClass AndroidTrackUtils;
        public AndroidJavaClass AndroidGuideUtils;
        public AndroidJavaClass AndroidPurchaseUtils;

        public CommonDelegate.DidAppStatus didAppStatus;
        public CommonDelegate.DidTimingReward didTimingReward;

        public IAPDelegate.DidFetchProducts didFetchProductsDelegate;
        public IAPDelegate.DidBuy didBuyDelegate;
        public IAPDelegate.DidError didErrorDelegate;
        public IAPDelegate.DidRestorePurchased didRestorePurchasedDelegate;
        public IAPDelegate.DidGetRenewInfos didGetRenewInfosDelegate;

        public ADDelegate.DidShow rewardVideoDidShowDelegate;
        public ADDelegate.DidFail rewardVideoDidFailDelegate;
        public ADDelegate.DidHide rewardVideoDidHideDelegate;
        public ADDelegate.DidReward rewardVideoDidRewardDelegate;
        public ADDelegate.DidReceive rewardVideoDidReceiveDelegate;

        public ADDelegate.DidShow interstitialDidShowDelegate;
        public ADDelegate.DidFail interstitialDidFailDelegate;
        public ADDelegate.DidHide interstitialDidHideDelegate;

        void Awake() {
            if (Application.platform == RuntimePlatform.Android) {
                AndroidAdUtils = new AndroidJavaClass("com.soldano.sdk.AdUtils");
                AndroidTrackUtils = new AndroidJavaClass("com.soldano.sdk.TrackUtils");
                AndroidGuideUtils = new AndroidJavaClass("com.soldano.sdk.GuideUtils");
                AndroidPurchaseUtils = new AndroidJavaClass("com.soldano.sdk.PurchaseUtils");
            }
        }

        public void DidAppStatus(string isForegroundCode) {
            didAppStatus?.Invoke(isForegroundCode);
        }

        public void DidTimingReward(string strategyId) {
            didTimingReward?.Invoke(strategyId);
        }

        /// <summary>
        /// productsJson is a JSON array of LFProduct.
        /// </summary>
        public void DidFetchProducts(string productsJson) {
            didFetchProductsDelegate?.Invoke(JsonConvert.DeserializeObject<List<LFProduct>>(productsJson));
        }

        /// <summary>
        /// The product id sent with the message is not passed on: DidBuy takes none.
        /// </summary>
        public void DidBuy(string productId) {
            didBuyDelegate?.Invoke();
        }

        public void DidError(string errorMsg) {
            didErrorDelegate?.Invoke(errorMsg);
        }

        /// <summary>
        /// productIdsJson is a JSON array of product ids.
        /// </summary>
        public void DidRestorePurchased(string productIdsJson) {
            didRestorePurchasedDelegate?.Invoke(JsonConvert.DeserializeObject<List<string>>(productIdsJson));
        }

        /// <summary>
        /// renewInfosJson is a JSON array of LFRenewInfo.
        /// </summary>
        public void DidGetRenewInfos(string renewInfosJson) {
            didGetRenewInfosDelegate?.Invoke(JsonConvert.DeserializeObject<List<LFRenewInfo>>(renewInfosJson));
        }

        public void RewardVideoDidShow(string strategyId) {
            rewardVideoDidShowDelegate?.Invoke(strategyId);
        }

        public void RewardVideoDidFail(string strategyId) {
            rewardVideoDidFailDelegate?.Invoke(strategyId);
        }

        public void RewardVideoDidHide(string strategyId) {
            rewardVideoDidHideDelegate?.Invoke(strategyId);
        }

        public void RewardVideoDidReward(string strategyId) {
            rewardVideoDidRewardDelegate?.Invoke(strategyId);
        }

        public void RewardVideoDidReceive(string strategyId) {
            rewardVideoDidReceiveDelegate?.Invoke(strategyId);
        }

        public void InterstitialDidShow(string strategyId) {
            interstitialDidShowDelegate?.Invoke(strategyId);
        }

        public void InterstitialDidFail(string strategyId) {
            interstitialDidFailDelegate?.Invoke(strategyId);
        }

        public void InterstitialDidHide(string strategyId) {
            interstitialDidHideDelegate?.Invoke(strategyId);
        }
    }
}
