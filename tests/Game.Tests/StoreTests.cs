using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The menu with its store as a new process has it: the billing stand-in answers every purchase
/// unpaid; only PurchasingTestHook.DeliverPurchase, called by a test, pays for one.
/// </summary>
public abstract class StoreRun : TableRun
{
    protected StoreRun()
    {
        // Purchaser keeps its store controller in statics, which a new process starts without.
        foreach (FieldInfo f in typeof(Purchaser).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            if (typeof(IStoreController).IsAssignableFrom(f.FieldType) || typeof(IExtensionProvider).IsAssignableFrom(f.FieldType))
                f.SetValue(null, null);
    }

    protected void OpenMenu()
    {
        Start();
        LoginAs("Alice");
    }

    protected static IMSmenuScript Menu { get { return Config.imsMenuScript; } }

    protected static bool Locked(int subject, int chapter) { return Menu.allLocked(subject)[chapter]; }

    protected static List<string> Owned { get { return Config.serial.get_purchases().itemsIds; } }
}

public class StoreTests : StoreRun
{
    static object EngineSetting(string field)
    {
        return typeof(Config).Assembly.GetType("PokerBot.EngineConfig").GetField(field).GetValue(null);
    }

    [Fact]
    public void ALockedChapterPlaysItsTrialRoundsThenTheMenuOffersItForSale()
    {
        OpenTab(0);
        Play("Position");                                  // locked: product ch1
        Assert.True(Config.TryGame);
        Assert.False((bool)EngineSetting("RandomSeed"));          // a trial deals from the fixed seed
        Assert.Equal(0, (int)EngineSetting("SEED"));

        ToOptions();
        Raise(6);
        TapUntil(() => Label("ChaptertTxt") == "Position: 2");
        Assert.Null(Config.buyScreen);                     // one round is within the limit

        ToOptions();
        Do("call Fold BtnClick.OnClick");
        TapUntil(() => SceneLoaded("buyMsg"));             // Config.LessonTryLimit = 2 rounds played
        Assert.False(SceneLoaded("main"));
        Assert.False(MenuShown);
        Assert.Equal("Unlock Cahpter: Position", TextOf("BuyRoot/MsgText"));
        Assert.True(Locked(0, 1));
    }

    [Fact]
    public void TheBuyMenuListsThePricesAndAnUnpaidPurchaseUnlocksNothing()
    {
        OpenMenu();
        Do("call Buy IMSmenuScript.buyBtnClicked");
        Assert.False(MenuShown);
        string[] products = { "full.package1", "training", "basics", "session" };
        for (int i = 0; i < 4; i++)
            Assert.Equal("BUY  " + Config.storeA.GetItemPrice(products[i]), TextOf("Buy" + i + "BuyButton/Text"));
        Assert.Equal("BUY  2.99", TextOf("Buy1BuyButton/Text"));

        Do("call Buy1BuyButton BuyMenuScript.onBuyClicked 1", "frames 5");   // training: the store declines
        Assert.True(MenuShown);
        Assert.Null(GameObject.FindObjectOfType<BuyMenuScript>());
        Assert.Empty(Owned);
        Assert.False(File.Exists(Config.LockPath));
        Assert.True(Locked(2, 5));                         // TurnPotOdds stays locked

        Assert.True(PurchasingTestHook.DeliverPurchase("basics"));   // a purchase the test pays for
        Do("call Buy IMSmenuScript.buyBtnClicked");
        Assert.Equal("PLAY", TextOf("Buy2BuyButton/Text"));
        Assert.StartsWith("BUY", TextOf("Buy0BuyButton/Text"));
        Do("call BuyRoot BuyMenuScript.exit", "frames 2");
        Assert.True(MenuShown);
        Assert.Null(GameObject.FindObjectOfType<BuyMenuScript>());
    }

    [Fact]
    public void APaidPurchaseIsRecordedAndUnlocksItsChapterInTheSavedMenuAndTheTab()
    {
        OpenMenu();
        Do("call Button0 BtnScript.OnClick");
        ChapterButton position = GameObject.FindObjectsOfType<ChapterButton>().Single(c => c.itemNameText.text == "Position");
        Assert.EndsWith("blueShark", position.itemAvatarImage.sprite.name);

        Assert.True(PurchasingTestHook.DeliverPurchase("ch1"));
        Do("frames 2");
        Assert.EndsWith("greenShark", position.itemAvatarImage.sprite.name);
        Do("call Position ChapterButton.OnClick");
        Assert.False(Config.TryGame);                      // plays in full now

        Start();                                           // a new run reads hs.gm and m.dat
        Assert.Equal(new[] { "ch1" }, Owned);
        Assert.False(Locked(0, 1));
        Assert.True(Locked(2, 5));
    }

    /// <summary>Each product id opens its own chapters (subject:chapter, * for a whole subject).</summary>
    [Theory]
    [InlineData("full.package1", "0:* 1:* 2:* 3:*")]
    [InlineData("ch2", "0:2")]
    [InlineData("basics", "0:*")]
    [InlineData("training", "2:*")]
    [InlineData("session", "3:2")]
    public void EachProductUnlocksItsOwnChapters(string product, string opened)
    {
        OpenMenu();
        var all = new List<string>();
        for (int s = 0; s < 4; s++)
            for (int c = 0; c < Menu.allLocked(s).Count; c++)
            {
                Menu.changeLock(s, c, true);
                all.Add(s + ":" + c);
            }

        Menu.onMarketPurchase(product);

        var expected = all.Where(sc => opened.Split(' ').Any(o => o == sc || o == sc.Split(':')[0] + ":*"));
        var unlocked = all.Where(sc => !Locked(int.Parse(sc.Split(':')[0]), int.Parse(sc.Split(':')[1])));
        Assert.Equal(expected, unlocked);
        Assert.Equal(new[] { product }, Owned);
    }

    /// <summary>The buy prompt's product for a chapter: chN by its row in subject 0, one product each for quizzes and sessions.</summary>
    [Theory]
    [InlineData(0, 0, "ch0")]
    [InlineData(0, 1, "ch1")]
    [InlineData(0, 3, "ch3")]
    [InlineData(2, 5, "training")]
    [InlineData(3, 0, "session")]
    public void TheBuyPromptNamesTheProductOfTheChapter(int subject, int chapter, string product)
    {
        OpenMenu();
        string name = IMSmenuScript.allChapters(subject, Menu.xmp)[chapter];
        buyMsgScript prompt = new GameObject("prompt").AddComponent<buyMsgScript>();
        Assert.Equal(product, prompt.getItemId(name));
    }
}
