// Stand-in for the mobile-services plug-in's in-app store (SA.CrossPlatform.InApp): registered products, answers unpaid.
using System;
using System.Collections.Generic;
using SA.Foundation.Templates;
using UnityEngine;
using S = SA.CrossPlatform.UM_StandIn;

namespace SA.CrossPlatform.InApp
{
    public enum UM_ProductType { Consumable, NonConsumable }
    public enum UM_TransactionState { COMPLETE, RESTORED, FAILED, DEFERRED }

    public class UM_iProduct
    {
        public string Id { get; internal set; }
        public string Price { get; internal set; }
        public long PriceInMicros { get; internal set; }
        public string Title { get; internal set; }
        public string Description { get; internal set; }
        public string PriceCurrencyCode { get; internal set; }
        public Texture2D Icon { get; internal set; }
        public UM_ProductType Type { get; internal set; }
        public bool IsActive { get; internal set; }
    }

    public class UM_iTransaction
    {
        public string Id { get; internal set; }
        public UM_TransactionState State { get; internal set; }
        public string ProductId { get; internal set; }
        public DateTime Timestamp { get; internal set; }
    }

    public interface UM_iTransactionObserver
    {
        void OnTransactionUpdated(UM_iTransaction transaction);
        void OnRestoreTransactionsComplete(SA_Result result);
    }

    public class UM_InAppClient
    {
        public List<UM_iProduct> Products => S.Products;

        public void SetTransactionObserver(UM_iTransactionObserver observer) { S.Observer = observer; }

        public void Connect(Action<SA_Result> callback)
        {
            S.Later(() => { Debug.Log("UM store: connected, " + S.Products.Count + " products"); callback(new SA_Result()); });
        }

        /// <summary>
        /// No purchase dialog opens as it does with the plug-in: the payment is reported FAILED
        /// next frame unless UM_StandIn.PayNextPayment was called before it.
        /// </summary>
        public void AddPayment(string productId)
        {
            bool paid = S.Pay;
            S.Pay = false;
            S.Later(() =>
            {
                if (paid) S.Owned.Add(productId);
                Send(productId, paid ? UM_TransactionState.COMPLETE : UM_TransactionState.FAILED);
            });
        }

        public void FinishTransaction(UM_iTransaction transaction)
        {
            UM_iProduct product = S.Products.Find(p => p.Id == transaction.ProductId);
            if (product != null && product.Type == UM_ProductType.Consumable && S.Owned.Remove(product.Id))
                Debug.Log("UM store: " + product.Id + " consumed");
        }

        public void RestoreCompletedTransactions()
        {
            bool paid = S.Restore;
            S.Restore = false;
            S.Later(() =>
            {
                if (paid) foreach (string id in new List<string>(S.Owned)) Send(id, UM_TransactionState.RESTORED);
                Debug.Log("UM store: restore " + (paid ? "finished" : "failed"));
                S.Observer.OnRestoreTransactionsComplete(paid ? new SA_Result() : new SA_Result("Restore failed: no purchases"));
            });
        }

        static void Send(string productId, UM_TransactionState state)
        {
            var t = new UM_iTransaction { Id = "UM-" + ++S.Transactions, ProductId = productId, State = state, Timestamp = DateTime.Now };
            Debug.Log("UM store: transaction " + t.Id + " " + productId + " " + state);
            S.Observer.OnTransactionUpdated(t);
        }
    }

    public static class UM_InAppService
    {
        public static UM_InAppClient Client { get; } = new UM_InAppClient();
    }
}
