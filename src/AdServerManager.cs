using SOLDANO.Unity;
using SA.Foundation.Templates;
using System.Collections.Generic;
using UnityEngine;

public class AdServerManager
{
    private static AdServerManager _instance;
    public static AdServerManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdServerManager();
            }
            return _instance;
        }
    }

    private bool _isWorking = false;
    /// <summary>
    /// 初始化
    /// </summary>
    public void init()
    {
        // Until init has run, ShowAd_Normal does nothing and isRewardAdReady returns false.
        SOLDANO.Unity.SOLDANO.Init();
        SOLDANO.Unity.SOLDANO.EventTracker.SetAppStatusCallback((isForegroundCode) =>
        {
        });

        /// register video ad events
        SOLDANO.Unity.SOLDANO.RewardVideoAd.registerDidReceive(HandleOnRewardLoaded);
        _isWorking = true;
    }


    private Dictionary<string, bool> placements = new Dictionary<string, bool>();
    private string strategyId_Noraml =  "145";
    private string strategyId_RewAds = "135";

    /// <summary>
    /// 显示普通广告
    /// </summary>
    public void ShowAd_Normal()
    {
        if (!_isWorking) return;
        Debug.Log("尝试显示FL插页广告");
       
        SOLDANO.Unity.SOLDANO.InterstitialAd.Show(strategyId_Noraml, (strategyId) =>
        {
        }, (strategyId) =>
        {
        }, (strategyId) =>
        {
        });
        
    }


    public delegate void CustomFunction_Rewarded(bool isFin);
    CustomFunction_Rewarded _RewardR;
    /// <summary>
    /// 显示奖励广告
    /// </summary>
    public void ShowAd_Reward(CustomFunction_Rewarded calfun)
    {
        // Cleared so that Hide reports only a finish from this show.
        _isRADFinsh = false;
        _RewardR = calfun;
        // When no ad is available nothing is shown and calfun is not called here. A newer call
        // replaces a callback that is still waiting.
        if (isRewardAdReady())
        {
            Debug.Log("尝试显示FL激励式广告");
            SOLDANO.Unity.SOLDANO.RewardVideoAd.Show(strategyId_RewAds, HandleOnReward_Finsh, HandleOnReward_ShowSuccess, HandleOnReward_Fail, HandleOnReward_Hide);
        }
    }

    /// <summary>
    /// 奖励式广告是否已经准备好
    /// </summary>
    /// <returns></returns>
    public bool isRewardAdReady()
    {
        if (!_isWorking) return false;
        return SOLDANO.Unity.SOLDANO.RewardVideoAd.isAvailable(strategyId_RewAds);
    }


    private void HandleOnRewardLoaded(string strategyId)
    {
        placements[strategyId] = true;
    }

    bool _isRADFinsh;
    private void HandleOnReward_Finsh(string strategyId)
    {
        _isRADFinsh = true;
    }
    private void HandleOnReward_ShowSuccess(string strategyId)
    {
       
    }

    private void HandleOnReward_Fail(string strategyId)
    {
        // Fail and Hide each clear _RewardR after calling it, so calfun runs at most once per show.
        if (_RewardR != null)
        {
            _RewardR(false);
            _RewardR = null;
        }
    }

    private void HandleOnReward_Hide(string strategyId)
    {
        if (_RewardR == null) return;
        // True only if HandleOnReward_Finsh ran before the ad closed.
        _RewardR(_isRADFinsh);
        _RewardR = null;
    }


}
