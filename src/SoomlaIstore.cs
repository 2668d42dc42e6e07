/*
 * Describes the store catalog to Soomla: no currencies, currency packs or categories, and fourteen
 * lifetime goods, each bound to a market product id and a price. GetGoods returns the goods in a
 * fixed order, and SoomlaStoreWrap.GetGoods hands out their ids in that same order, lowercased.
 */
using Soomla.Store;

public class SoomlaIstore : IStoreAssets
{
    public int GetVersion()
    {
        // Version number of this asset description, reported to the store.
        return 2;
    }

    public VirtualCurrency[] GetCurrencies()
    {
        return new VirtualCurrency[0];
    }

    public VirtualGood[] GetGoods()
    {
        // Order matters to callers that index the list: index 0 is FULL_PKG1, indices 1 to 4 are
        // the four menu unlocks, and indices 5 to 13 are CH1 to CH9.
        return new VirtualGood[] { FULL_PKG1, BASICS, CONCEPTS, TRAINING, SESSION, CH1, CH2, CH3, CH4, CH5, CH6, CH7, CH8, CH9 };
    }

    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        return new VirtualCurrencyPack[0];
    }

    public VirtualCategory[] GetCategories()
    {
        return new VirtualCategory[0];
    }

    /// <summary>
    /// Name and item id are the same uppercase string, while the market product id is a separate
    /// lowercase string; for FULL_PKG1 it is not simply the lowercased item id. These static fields
    /// are initialized when the type loads, before GetGoods can return them.
    /// </summary>
    public static VirtualGood FULL_PKG1 = new LifetimeVG("FULL_PKG1", "full package, unlock all featuers", "FULL_PKG1", new PurchaseWithMarket("full.package1", 35d));
    public static VirtualGood BASICS = new LifetimeVG("BASICS", "Unlock all lessons in this menu", "BASICS", new PurchaseWithMarket("basics", 15d));
    public static VirtualGood CONCEPTS = new LifetimeVG("CONCEPTS", "Unlock all lessons in this menu", "CONCEPTS", new PurchaseWithMarket("concepts", 5d));
    public static VirtualGood TRAINING = new LifetimeVG("TRAINING", "Unlock all options in this menu", "TRAINING", new PurchaseWithMarket("training", 15d));
    public static VirtualGood SESSION = new LifetimeVG("SESSION", "Unlock all options in this menu", "SESSION", new PurchaseWithMarket("session", 15d));
    public static VirtualGood CH1 = new LifetimeVG("CH1", "Unlock Chapter 1", "CH1", new PurchaseWithMarket("ch1", 3d));
    public static VirtualGood CH2 = new LifetimeVG("CH2", "Unlock Chapter 2", "CH2", new PurchaseWithMarket("ch2", 3d));
    public static VirtualGood CH3 = new LifetimeVG("CH3", "Unlock Chapter 3", "CH3", new PurchaseWithMarket("ch3", 3d));
    public static VirtualGood CH4 = new LifetimeVG("CH4", "Unlock Chapter 4", "CH4", new PurchaseWithMarket("ch4", 3d));
    public static VirtualGood CH5 = new LifetimeVG("CH5", "Unlock Chapter 5", "CH5", new PurchaseWithMarket("ch5", 3d));
    public static VirtualGood CH6 = new LifetimeVG("CH6", "Unlock Chapter 6", "CH6", new PurchaseWithMarket("ch6", 3d));
    public static VirtualGood CH7 = new LifetimeVG("CH7", "Unlock Chapter 7", "CH7", new PurchaseWithMarket("ch7", 3d));
    public static VirtualGood CH8 = new LifetimeVG("CH8", "Unlock Chapter 8", "CH8", new PurchaseWithMarket("ch8", 3d));
    public static VirtualGood CH9 = new LifetimeVG("CH9", "Unlock Chapter 9", "CH9", new PurchaseWithMarket("ch9", 3d));
}
