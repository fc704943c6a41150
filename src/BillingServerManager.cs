/*
 * Wraps the in-app purchase client as a lazily created singleton. Init creates a transaction
 * observer holding the purchase callback, registers it with the client and starts the connection.
 * OnConnectFinished sets the working flag only when the connection succeeds, so Buy and
 * RestorePurchases return without doing anything until then. Buy and RestorePurchases record the
 * requested product id in _InnerTempID, which the observer falls back on when a transaction
 * carries no product id. Purchase and restore results arrive later through the observer, which
 * calls each stored callback once and then clears it.
 */
using SA.CrossPlatform.GameServices;
using SA.CrossPlatform.InApp;
using SA.Foundation.Templates;
using System;
using UnityEngine;

public class BillingServerManager {
    private static BillingServerManager _instance;
    public static BillingServerManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BillingServerManager();
            }
            return _instance;
        }
    }
    private bool _isWorking = false;

    /// <summary>
    /// Created in Init, so AddPurchaseResulCalFun, AddRestoreResulCalFun and RestorePurchases all
    /// need Init to have run first.
    /// </summary>
    private MyTransactionObserver observer;
    void OnConnectFinished(SA_Result result)
    {
        if (result.IsSucceeded)
        {
            Debug.Log("quaralix: 支付系统初始化完成");
            foreach (UM_iProduct product in UM_InAppService.Client.Products)
            {
                Debug.Log("product.Id: " + product.Id);
                Debug.Log("product.Price: " + product.Price);
                Debug.Log("product.PriceInMicros: " + product.PriceInMicros);
                Debug.Log("product.Title: " + product.Title);
                Debug.Log("product.Description: " + product.Description);
                Debug.Log("product.PriceCurrencyCode: " + product.PriceCurrencyCode);
                Debug.Log("product.Icon: " + product.Icon);
                Debug.Log("product.Type: " + product.Type);
                Debug.Log("product.IsActive: " + product.IsActive);
            }
            _isWorking = true;
        }
        else
        {
            Debug.Log("quaralix: 支付系统初始化失败");
            _isWorking = false;

        }
    }

    /// <summary>
    /// Public because MyTransactionObserver reads it as a fallback product id. Each Buy or
    /// RestorePurchases call overwrites it, so only the latest request is kept, and a
    /// RestorePurchases call with no argument sets it to null.
    /// </summary>
    public string _InnerTempID;
    public void Init(MyTransactionObserver.CustomFunction_PurchaseResult calfun=null)
    {
        Debug.Log("quaralix: 支付系统开始初始化...");
        observer = new MyTransactionObserver();
        observer._BuyR = calfun;
        UM_InAppService.Client.SetTransactionObserver(observer);
        UM_InAppService.Client.Connect(OnConnectFinished);
    }
    /// <summary>
    /// Replaces any purchase callback still waiting, because the observer holds only one at a time.
    /// </summary>
    public void AddPurchaseResulCalFun(MyTransactionObserver.CustomFunction_PurchaseResult calfun)
    {
        observer._BuyR= calfun;
    }
    public void AddRestoreResulCalFun(MyTransactionObserver.CustomFunction_RestoreResult calfun)
    {
        observer._RestoreR= calfun;
    }


    public bool IsWorking
    {
        get
        {
            return _isWorking;
        }
    }
    /// <summary>
    /// Scans the whole product list, so if an id appears twice the last match decides. An id that
    /// is not in the list gives false.
    /// </summary>
    public bool IsProductActive(string productID)
    {
        var result = false;
        foreach (UM_iProduct product in UM_InAppService.Client.Products)
        {
            if (product.Id == productID)
            {
                result = product.IsActive;
            }
        }
        Debug.Log("商品:" + productID + " 是否可以购买情况:" + result);
        return result;
    }
    /// <summary>
    /// When the client is not connected or the product is inactive, nothing is bought and no
    /// callback is called.
    /// </summary>
    public void Buy(string productID)
    {
        if (!_isWorking)
            return;
        if (IsProductActive(productID))
        {
            _InnerTempID = productID;
            UM_InAppService.Client.AddPayment(productID);
        }
    }
    /// <summary>
    /// 恢复购买
    /// </summary>
    /// <param name="productID"></param>
    public void RestorePurchases(string productID=null)
    {
        if (!_isWorking)
            return;
        Debug.Log("quaralix:开始恢复");
        _InnerTempID = productID;
        // With no products loaded, the restore callback is called at once with false and then
        // cleared. Otherwise the result arrives later through the observer.
        if (UM_InAppService.Client.Products == null || UM_InAppService.Client.Products.Count <= 0)
        {
            Debug.Log("quaralix:不能恢复");
            if (observer._RestoreR != null)
            {
                observer._RestoreR(_InnerTempID, false);
                observer._RestoreR = null;
            }
        }
        else
        {
            Debug.Log("quaralix:可以恢复。商品列表总数" + UM_InAppService.Client.Products.Count);
            UM_InAppService.Client.RestoreCompletedTransactions();

        }
    }
   
}
