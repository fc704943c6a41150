/*
 * Wraps the platform game services (sign-in, leaderboards and achievements) in a scene singleton
 * built on Singleton_Normal that lives across scene loads. OpenServer either detects a player who
 * is already signed in or starts a sign-in. On success OnPlayerConnected sets IsWorking, calls the
 * one-shot init callback and loads the achievements into curAchievements. Every other public
 * method returns without doing anything while IsWorking is false. GetAchievementProgress reads
 * only this cached list, which is reloaded asynchronously after each successful unlock or
 * increment, so for a short time it can show the previous state.
 */
using SA.CrossPlatform.GameServices;
using SA.Foundation.Templates;
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 
/// 注意！！！！！
/// 这个是游戏中心类，每次游戏启动时候都要调用一次
/// GameServerManager.Instance.OpenServer();
/// 进行接入游戏中心
/// 因为这个是动态获取游戏中心的
/// 用户是否接入是不确定的
/// 进行接入和启动后进行查询
/// 无论是否接入这个功能
/// 判断这个属性IsWorking判断是否接入成功
/// </summary>
public class GameServerManager : Singleton_Normal<GameServerManager>
{


    /// <summary>
    /// Keeps the object alive across scene loads so the sign-in state and the achievement cache
    /// survive.
    /// </summary>
    private void Awake()
    {
        //当成全局单例
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Cache that GetAchievementProgress reads. It is replaced only when a load succeeds.
    /// </summary>
    private List<UM_iAchievement> curAchievements = new List<UM_iAchievement>();
    private bool _isWorking = false;


    public delegate void CustomFunction_InitGCResult(bool Result);
    public delegate void CustomFunction_LoadScoreResult(UM_iScore Result);
    /// <summary>
    /// One-shot callback: the connect and disconnect paths each call it once and then set it to
    /// null.
    /// </summary>
    CustomFunction_InitGCResult _InitR;
    void OnPlayerConnected()
    {
        _isWorking = true;
        if (_InitR != null)
        {
            _InitR(true);
            _InitR = null;
        }
        LoadAchievements();
    }
    /// <summary>
    /// Also called after each successful UnlockAchievement or IncrementAchievement.
    /// </summary>
    void LoadAchievements()
    {
        UM_GameService.AchievementsClient.Load((result) =>
        {
            if (result.IsSucceeded)
            {
                // A failed load leaves the previous list in place.
                curAchievements = result.Achievements;
            }
        });
    }
    void OnPlayerDisconnected()
    {
        _isWorking = false;
        if (_InitR != null)
        {
            _InitR(false);
            _InitR = null;
        }
    }

    public bool IsWorking
    {
        get
        {
            return _isWorking;
        }
    }

    /// <summary>
    /// 打开游戏中心服务
    /// </summary>
    public void OpenServer(CustomFunction_InitGCResult initR=null)
    {
        // When already connected this returns at once, and initR is never called.
        if (_isWorking) return;
        _InitR = initR;
        Debug.Log("quaralix: 游戏中心开始初始化...");
        UM_iSignInClient client = UM_GameService.SignInClient;
        // For a player who is already signed in, the connect path runs synchronously, so initR can
        // be called before OpenServer returns.
        if (client.PlayerInfo.State == UM_PlayerState.SIGNED)
        {
            OnPlayerConnected();
            Debug.Log("quaralix: Player is signed");
            return;
        }
        else
        {
            client.SingIn((result) => {
                if (result.IsSucceeded)
                {
                    OnPlayerConnected();
                    Debug.Log("quaralix: Player is signed");
                }
                else
                {
                    // A failed sign-in calls initR with false.
                    OnPlayerDisconnected();
                    Debug.Log("quaralix: Sing in failed: " + result.Error.FullMessage);
                }
            });
        }

    }

    /// <summary>
    /// 关闭游戏中心服务
    /// </summary>
    public void CloseServer()
    {
        // Does nothing when not connected. A failed sign-out is only logged, and IsWorking stays
        // true.
        if (!_isWorking) return;
        UM_iSignInClient client = UM_GameService.SignInClient;
        // A successful sign-out clears IsWorking through OnPlayerDisconnected.
        client.SingOut((result) => {
            if (result.IsSucceeded)
            {
                OnPlayerDisconnected();
                Debug.Log("Player is just out");
            }
            else
            {
                Debug.Log("Sing out failed: " + result.Error.FullMessage);
            }
        });
    }



    /// <summary>
    /// 显示指定排行榜，参数为排行榜ID
    /// </summary>
    public void ShowLeaderBoard(string leaderBoardId)
    {
        if (!_isWorking) return;
        UM_GameService.LeaderboardsClient.ShowUI(leaderBoardId, (result) => {
        });
    }




    /// <summary>
    /// 显示所有排行榜
    /// </summary>
    public void ShowAllLeaderBoards()
    {
        if (!_isWorking) return;

        UM_GameService.LeaderboardsClient.ShowUI((result) => {
        });
    }


    /// <summary>
    /// 获取指定排行榜分数，参数为排行榜ID,获取回调
    /// </summary>
    public void GetLeaderBoardScore(string leaderBoardId, CustomFunction_LoadScoreResult R_LoadScore)
    {
        if (!_isWorking) return;
        // Loads the player's all-time global score. R_LoadScore is called only on success, so a
        // failed load gives the caller no callback.
        UM_GameService.LeaderboardsClient.LoadCurrentPlayerScore(leaderBoardId, UM_LeaderboardTimeSpan.ALL_TIME, UM_LeaderboardCollection.GLOBAL, (result) => {
            if (result.IsSucceeded)
            {

                UM_iScore newScore = result.Score;
                R_LoadScore(newScore);
            }
        });
    }



    /// <summary>
    /// 排行榜上传
    /// </summary>
    /// <param name="leaderBoardId"></param>
    /// <param name="score"></param>
    public void SubmitScore(string leaderBoardId, long score)
    {
        if (!_isWorking) return;
        // The result is only logged and is never passed back to the caller.
        UM_GameService.LeaderboardsClient.SubmitScore(leaderBoardId, score, 0, (result) => {
            if (result.IsSucceeded)
            {
                Debug.Log("Score submitted successfully");
            }
            else
            {
                Debug.Log("Failed to submit score: " + result.Error.FullMessage);
            }

        });
    }

    /// <summary>
    /// 显示游戏中心成就界面
    /// </summary>
    public void ShowAchievements()
    {
        if (!_isWorking) return;
        UM_GameService.AchievementsClient.ShowUI();
    }

    /// <summary>
    /// 解锁成就
    /// </summary>
    public void UnlockAchievement(string AchievementId)
    {
        if (!_isWorking) return;
        // Failures are not reported to the caller.
        UM_GameService.AchievementsClient.Unlock(AchievementId, (result) => {
            if (result.IsSucceeded)
            {
                LoadAchievements();
            }
        });
    }

    /// <summary>
    /// 刷新成就步数
    /// </summary>
    /// <param name="AchievementId"></param>
    public void IncrementAchievement(string AchievementId, int numSteps)
    {
        if (!_isWorking) return;
        // numSteps is passed to the client as given, and a successful call refreshes the
        // achievement cache.
        UM_GameService.AchievementsClient.Increment(AchievementId, numSteps, (result) => {
            if (result.IsSucceeded)
            {
                LoadAchievements();
            }
        });
    }


    /// <summary>
    /// 查询游戏中心成就解锁情况
    /// -1	没有查询到
    /// 0	还没有解锁
    /// 1	已解锁
    /// </summary>
    /// <param name="AchievementId">成就id</param>
    /// <returns></returns>
    public int GetAchievementProgress(string AchievementId)
    {
        // Also returns -1 before the first achievement load has finished, because the cache is
        // still empty then.
        if (!_isWorking) return -1;
        if (curAchievements.Count <= 0) return -1;
        foreach (UM_iAchievement achievement in curAchievements)
        {
            if (achievement.Identifier == AchievementId)
            {
                // An UNLOCKED state gives 1. Any other state of a matching achievement gives 0.
                return achievement.State == UM_AchievementState.UNLOCKED ? 1 : 0;
            }
        }
        return -1;
    }
}
