/*
 * Receives transaction updates from the in-app client and turns them into one-shot purchase and
 * restore callbacks that BillingServerManager sets. Complete and restored transactions report true
 * and are then finished with the client. Failed and deferred purchases report false, and only the
 * deferred ones are finished. Each callback is cleared after its first call, so later updates
 * reach no callback until a new one is set.
 */
using UnityEngine;
using SA.CrossPlatform.InApp;
using SA.Foundation.Templates;

public class MyTransactionObserver : UM_iTransactionObserver
{
    public delegate void CustomFunction_PurchaseResult(string productID, bool Result);
    public delegate void CustomFunction_RestoreResult(string productID, bool Result);

    public CustomFunction_PurchaseResult _BuyR;
    public CustomFunction_RestoreResult _RestoreR;
    //交易状态监听
    public void OnTransactionUpdated(UM_iTransaction transaction)
    {
        Debug.Log("商品:" + transaction.ProductId + " 购买情况:" + transaction.State);
        // States not handled by any case here are only logged, and no callback is called for them.
        switch (transaction.State)
        {
            case UM_TransactionState.COMPLETE:
                OnPurchaseFlowFinishedAction(transaction, true);
                UM_InAppService.Client.FinishTransaction(transaction);
                break;
            case UM_TransactionState.RESTORED:
                OnRestoreTransactionsComplete(transaction, true);
                UM_InAppService.Client.FinishTransaction(transaction);
                break;
            case UM_TransactionState.FAILED:
                OnPurchaseFlowFinishedAction(transaction, false);
                break;
            case UM_TransactionState.DEFERRED:
                OnPurchaseFlowFinishedAction(transaction, false);
                UM_InAppService.Client.FinishTransaction(transaction);
                break;
        }
    }
    //打印当前内容
    private void PrintTransactionInfo(UM_iTransaction transaction)
    {
        Debug.Log("transaction.Id: " + transaction.Id);
        Debug.Log("transaction.State: " + transaction.State);
        Debug.Log("transaction.ProductId: " + transaction.ProductId);
        Debug.Log("transaction.Timestamp: " + transaction.Timestamp);
    }

    private void OnPurchaseFlowFinishedAction(UM_iTransaction transaction, bool result)
    {

        if (_BuyR != null)
        {
            // Falls back on the last product id requested through BillingServerManager when the
            // transaction has no product id.
            _BuyR(transaction.ProductId != null ? transaction.ProductId : BillingServerManager.Instance._InnerTempID, result);
            _BuyR = null;
        }
    }
    public void OnRestoreTransactionsComplete(UM_iTransaction transaction,  bool result)
    {
        if (_RestoreR != null)
        {
            _RestoreR(transaction.ProductId != null ? transaction.ProductId : BillingServerManager.Instance._InnerTempID, result);
            _RestoreR = null;
        }
    }
    /// <summary>
    /// This overload reports failure every time, using the stored product id. The result argument
    /// is not read.
    /// </summary>
    public void OnRestoreTransactionsComplete(SA_Result result) 
    {
        if (_RestoreR != null)
        {
            _RestoreR(BillingServerManager.Instance._InnerTempID, false);
            _RestoreR = null;
        }
    }
}
