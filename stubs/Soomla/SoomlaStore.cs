// Stands in for the Soomla store runtime (Soomla.Store): SoomlaStore, StoreInventory and StoreEvents,
// used by src/SoomlaStore.cs when Config.useSoomla. Billing stand-in: it initialises with the store
// assets the code gives, owns nothing, answers every purchase unpaid (OnMarketPurchaseCancelled) and
// restores nothing but what a test has paid for. Only a test's own call to SoomlaTestHook.DeliverPurchase
// makes a purchase succeed; nothing in the game or player calls it.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class SoomlaStore
    {
        internal static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
        internal static readonly Dictionary<string, int> balances = new Dictionary<string, int>();
        internal static readonly List<VirtualCategory> categories = new List<VirtualCategory>();

        public static bool Initialize(IStoreAssets storeAssets)
        {
            items.Clear();
            categories.Clear();
            foreach (VirtualCurrency c in storeAssets.GetCurrencies()) items[c.ItemId] = c;
            foreach (VirtualCurrencyPack p in storeAssets.GetCurrencyPacks()) items[p.ItemId] = p;
            foreach (VirtualGood g in storeAssets.GetGoods()) items[g.ItemId] = g;
            categories.AddRange(storeAssets.GetCategories());
            foreach (string id in items.Keys)
                if (!balances.ContainsKey(id))
                    balances[id] = 0;
            return true;
        }

        // The market holds only what a test has paid for; those are handed back, otherwise nothing.
        public static void RestoreTransactions()
        {
            foreach (VirtualItem item in items.Values)
                if (balances[item.ItemId] > 0 && item is PurchasableVirtualItem pvi && pvi.PurchaseType is PurchaseWithMarket)
                    StoreEvents.OnMarketPurchase(pvi, "", new Dictionary<string, string>());
        }
    }

    public static class StoreInventory
    {
        // An unknown item id throws, as the store does for an item it does not know.
        public static void BuyItem(string itemId)
        {
            PurchasableVirtualItem pvi = (PurchasableVirtualItem)SoomlaStore.items[itemId];
            StoreEvents.OnMarketPurchaseCancelled(pvi);
        }

        public static int GetItemBalance(string itemId)
        {
            VirtualItem item = SoomlaStore.items[itemId];
            return SoomlaStore.balances[item.ItemId];
        }
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
    }

    /// <summary>
    /// Test-only: pays for an item of the initialised store (lifetime goods get balance 1) and raises
    /// StoreEvents.OnMarketPurchase. Returns false when the id is not a purchasable item of the store.
    /// Nothing in the game or the player calls this.
    /// </summary>
    public static class SoomlaTestHook
    {
        public static bool DeliverPurchase(string itemId)
        {
            VirtualItem item;
            if (!SoomlaStore.items.TryGetValue(itemId, out item) || !(item is PurchasableVirtualItem pvi))
                return false;
            SoomlaStore.balances[itemId] = item is LifetimeVG ? 1 : SoomlaStore.balances[itemId] + 1;
            StoreEvents.OnMarketPurchase(pvi, "", new Dictionary<string, string>());
            return true;
        }
    }
}
