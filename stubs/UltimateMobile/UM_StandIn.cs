// Stand-in-only controls of the mobile-services plug-in stand-in (SA.*), and the state its services share.
// Host: RegisterProduct / RegisterAchievement before the game starts. Tests only: PayNextPayment /
// SucceedNextRestore / FailNextSignIn (nothing in src/ or example/ calls them; without them the store answers unpaid).
// Everything is cleared on UnityEngine.Host.OnReset.
using System;
using System.Collections.Generic;
using System.Globalization;
using SA.CrossPlatform.GameServices;
using SA.CrossPlatform.InApp;
using UnityEngine;

namespace SA.CrossPlatform
{
    public static class UM_StandIn
    {
        internal static List<UM_iProduct> Products;
        internal static HashSet<string> Owned;
        internal static List<UM_iAchievement> Achievements;
        internal static Dictionary<string, long> Scores;
        internal static UM_iTransactionObserver Observer;
        internal static UM_PlayerInfo Player;
        internal static bool Pay, Restore, FailSignIn;
        internal static int Transactions;

        static UM_StandIn() { Clear(); Host.OnReset += Clear; }

        static void Clear()
        {
            Products = new List<UM_iProduct>(); Owned = new HashSet<string>(); Achievements = new List<UM_iAchievement>();
            Scores = new Dictionary<string, long>(); Observer = null; Player = new UM_PlayerInfo(); Pay = Restore = FailSignIn = false; Transactions = 0;
        }

        /// <summary>Adds a product to the store's list, priced in US dollars.</summary>
        public static void RegisterProduct(string id, double price, string title, UM_ProductType type)
        {
            Products.Add(new UM_iProduct { Id = id, Title = title, Type = type, Price = "$" + price.ToString("0.00", CultureInfo.InvariantCulture),
                PriceInMicros = (long)Math.Round(price * 1000000), PriceCurrencyCode = "USD", Description = "", IsActive = true });
        }

        /// <summary>Adds a locked achievement; steps above 1 make it incremental.</summary>
        public static void RegisterAchievement(string id, int steps = 1)
        {
            Achievements.Add(new UM_iAchievement { Identifier = id, State = UM_AchievementState.REVEALED, Steps = steps });
        }

        /// <summary>Test only: the next AddPayment is paid (COMPLETE, product owned).</summary>
        public static void PayNextPayment() { Pay = true; }

        /// <summary>Test only: the next restore succeeds (RESTORED for each owned product).</summary>
        public static void SucceedNextRestore() { Restore = true; }

        /// <summary>Test only: the next sign-in fails and the player stays signed out.</summary>
        public static void FailNextSignIn() { FailSignIn = true; }

        internal static void Later(Action action) { Host.RunNextFrame(action); }
    }
}
