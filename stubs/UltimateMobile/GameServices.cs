// Stand-in for the mobile-services plug-in's game services (SA.CrossPlatform.GameServices): local sign-in, achievements, leaderboards.
using System;
using System.Collections.Generic;
using SA.Foundation.Templates;
using UnityEngine;
using S = SA.CrossPlatform.UM_StandIn;

namespace SA.CrossPlatform.GameServices
{
    public enum UM_PlayerState { SIGNED_OUT, SIGNED }
    public enum UM_AchievementState { REVEALED, UNLOCKED }
    public enum UM_LeaderboardTimeSpan { ALL_TIME }
    public enum UM_LeaderboardCollection { GLOBAL }

    public class UM_PlayerInfo
    {
        public UM_PlayerState State { get; internal set; }
    }

    public class UM_iAchievement
    {
        public string Identifier { get; internal set; }
        public UM_AchievementState State { get; internal set; }
        internal int Steps, Done;
        internal UM_iAchievement Copy() => (UM_iAchievement)MemberwiseClone();
    }

    public class UM_iScore
    {
        public long Value { get; internal set; }
    }

    public class UM_AchievementsLoadResult : SA_Result
    {
        public List<UM_iAchievement> Achievements { get; internal set; }
    }

    public class UM_ScoreLoadResult : SA_Result
    {
        public UM_iScore Score { get; internal set; }
        public UM_ScoreLoadResult(string error = null) : base(error) { }
    }

    public class UM_iSignInClient
    {
        public UM_PlayerInfo PlayerInfo => S.Player;

        public void SingIn(Action<SA_Result> callback) { Sign(UM_PlayerState.SIGNED, callback); }
        public void SingOut(Action<SA_Result> callback) { Sign(UM_PlayerState.SIGNED_OUT, callback); }

        static void Sign(UM_PlayerState state, Action<SA_Result> callback)
        {
            if (state == UM_PlayerState.SIGNED && S.FailSignIn)
            {
                S.FailSignIn = false;
                S.Later(() => callback(new SA_Result("Sign-in failed")));
                return;
            }
            S.Later(() => { S.Player.State = state; Debug.Log("UM game service: local player " + state); callback(new SA_Result()); });
        }
    }

    public class UM_AchievementsClient
    {
        public void Load(Action<UM_AchievementsLoadResult> callback)
        {
            S.Later(() => callback(new UM_AchievementsLoadResult { Achievements = S.Achievements.ConvertAll(a => a.Copy()) }));
        }

        public void Unlock(string id, Action<SA_Result> callback) { Step(id, int.MaxValue, callback); }

        public void Increment(string id, int numSteps, Action<SA_Result> callback) { Step(id, numSteps, callback); }

        static void Step(string id, int steps, Action<SA_Result> callback)
        {
            UM_iAchievement a = S.Achievements.Find(x => x.Identifier == id);
            if (a != null && a.State != UM_AchievementState.UNLOCKED)
            {
                a.Done = (int)Math.Min((long)a.Done + steps, a.Steps);
                if (a.Done == a.Steps) { a.State = UM_AchievementState.UNLOCKED; Debug.Log("UM game service: achievement unlocked " + id); }
            }
            S.Later(() => callback(a == null ? new SA_Result("Achievement not found: " + id) : new SA_Result()));
        }

        public void ShowUI()
        {
            Debug.Log("UM achievements UI:");
            foreach (UM_iAchievement a in S.Achievements) Debug.Log("  " + a.Identifier + " " + a.State + " " + a.Done + "/" + a.Steps);
        }
    }

    public class UM_LeaderboardsClient
    {
        public void ShowUI(Action<SA_Result> callback) { Show(null, callback); }
        public void ShowUI(string leaderboardId, Action<SA_Result> callback) { Show(leaderboardId, callback); }

        static void Show(string id, Action<SA_Result> callback)
        {
            Debug.Log("UM leaderboards UI" + (id == null ? ":" : " " + id + ":"));
            foreach (var s in S.Scores) if (id == null || s.Key == id) Debug.Log("  " + s.Key + " best " + s.Value);
            S.Later(() => callback(new SA_Result()));
        }

        /// <summary>
        /// The context argument is ignored, and only a score higher than the stored best replaces
        /// it.
        /// </summary>
        public void SubmitScore(string leaderboardId, long score, long context, Action<SA_Result> callback)
        {
            if (!S.Scores.TryGetValue(leaderboardId, out long best) || score > best) S.Scores[leaderboardId] = score;
            S.Later(() => callback(new SA_Result()));
        }

        /// <summary>
        /// The time span and collection are ignored, and the stored best is returned whatever they
        /// are, whereas the plug-in asks the platform's game service for the score in that span and
        /// collection.
        /// </summary>
        public void LoadCurrentPlayerScore(string leaderboardId, UM_LeaderboardTimeSpan span, UM_LeaderboardCollection collection, Action<UM_ScoreLoadResult> callback)
        {
            S.Later(() => callback(S.Scores.TryGetValue(leaderboardId, out long best)
                ? new UM_ScoreLoadResult { Score = new UM_iScore { Value = best } } : new UM_ScoreLoadResult("No score: " + leaderboardId)));
        }
    }

    public static class UM_GameService
    {
        public static UM_iSignInClient SignInClient { get; } = new UM_iSignInClient();
        public static UM_AchievementsClient AchievementsClient { get; } = new UM_AchievementsClient();
        public static UM_LeaderboardsClient LeaderboardsClient { get; } = new UM_LeaderboardsClient();
    }
}
