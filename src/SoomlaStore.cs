/*
 * Puts two purchase backends behind one abstract Store: a Soomla wrapper and a Unity IAP wrapper
 * around a Purchaser. Both report a completed purchase by calling the delegate set through
 * setCallBack with the purchased id, so setCallBack must run before any purchase event arrives.
 * Initialize must also come first: the Soomla wrapper creates its catalog there, and the Unity
 * wrapper needs setPrc before Initialize.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;



public abstract class Store : System.Object, Iholdem_shark_sotre
{
    public delegate void OnOnMarketPurchaseDel(string id);
    public OnOnMarketPurchaseDel callback;

    public abstract void setCallBack(OnOnMarketPurchaseDel callback);

    public abstract void BuyItem(string id);

    public abstract int GetItemBalance(string id);

    public abstract string GetItemPrice(string id);

    public abstract void Initialize();
    public abstract void restorePurch();

    public abstract string[] GetGoods();
}

/// <summary>
/// Soomla backend. Catalog item ids are uppercase, while the ids it hands out through GetGoods are
/// lowercase.
/// </summary>
public class SoomlaStoreWrap : Store
{
    private SoomlaIstore sia;

    public override void Initialize()
    {
        this.sia = new SoomlaIstore();
        // Registers the catalog with Soomla, then subscribes to purchase events.
        SoomlaStore.Initialize(this.sia);
        StoreEvents.OnMarketPurchase += onMarketPurchase;
    }

    public override void BuyItem(string id)
    {
        // Callers may pass the lowercase ids from GetGoods, so the id is uppercased to match the
        // catalog.
        StoreInventory.BuyItem(id.ToUpper());
    }

    public override int GetItemBalance(string id)
    {
        return StoreInventory.GetItemBalance(id.ToUpper());
    }

    private void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
        // Forwards the catalog item id, which is in uppercase form.
        callback(pvi.ItemId);
    }

    public override void setCallBack(OnOnMarketPurchaseDel callback)
    {
        this.callback = callback;
    }

    public override string[] GetGoods()
    {
        // Each call to the catalog's GetGoods builds a new array in the same order, so counting
        // first and then filling stays aligned.
        string[] _goods = new string[this.sia.GetGoods().Count()];
        int i = 0;
        foreach (var g in this.sia.GetGoods())
        {
            _goods[i] = g.ItemId.ToLower(); ++i;
        }
        return _goods;
    }

    public override void restorePurch()
    {
        SoomlaStore.RestoreTransactions();
    }

    public override string GetItemPrice(string id)
    {
        return string.Empty;
    }
}

/// <summary>
/// Unity IAP backend. The Purchaser must be given through setPrc before Initialize.
/// </summary>
public class UnityStoreWrap : Store
{
    public Purchaser prc;

    public void setPrc(Purchaser prc)
    {
        this.prc = prc;
    }

    public override void Initialize()
    {
        // Subscribes before initializing purchasing, so purchase events raised during
        // initialization still reach the callback.
        this.prc.Purchase_ev += onMarketPurchase;
        this.prc.InitializePurchasing();
    }

    public override void BuyItem(string id)
    {
        this.prc.BuyNonConsumable(id);
    }

    public override string[] GetGoods()
    {
        return Purchaser.kProductIDNonConsumable.ToArray();
    }

    public override int GetItemBalance(string id)
    {

        // Balance is reported as 1 or 0 from the Purchaser's consumed check.
        return this.prc.isConsumed(id) ? 1 : 0;
    }

    public override void setCallBack(OnOnMarketPurchaseDel callback)
    {

        this.callback = callback;
    }

    private void onMarketPurchase(string id)
    {
        this.callback(id);
    }

    public override void restorePurch()
    {
        this.prc.RestorePurchases();
    }

    public override string GetItemPrice(string id)
    {
        // Looks the product up by lowercased id among the store controller's products and returns
        // the localized price text from its metadata.
        Product p = Purchaser.m_StoreController.products.WithID(id.ToLower());
        return p.metadata.localizedPrice.ToString();
    }
}

/// <summary>
/// Narrower contract implemented by Store, covering initialization, balance lookup, buying and the
/// goods list.
/// </summary>
public interface Iholdem_shark_sotre
{
    void Initialize();

    int GetItemBalance(string id);

    void BuyItem(string id);

    string[] GetGoods();
}
