/*
 * Drives the menu's dialog scenes with player command lines and checks which scenes are loaded,
 * whether the menu shows, and what the store and data folder hold afterward. Each test opens the
 * menu first. The buy prompt is reached by reloading the menu with a pending sale, and the reset
 * dialog through the menu's reset call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The menu's dialog scenes: buy prompt, reset, exit, and the profile button.</summary>
public class DialogTests : StoreRun
{
    /// <summary>Returns to the menu with a chapter pending for sale, as GMscript does when a trial ends.</summary>
    void BuyPromptFor(int subject, int chapter)
    {
        // The menu scene, once loaded with Config.buyScreen set, brings up buyMsg in place of the
        // menu; three frames let that scene come up.
        Config.buyScreen = new BuyScreen { subject = subject, chapter = chapter };
        SceneManager.LoadScene(Config.menuScreenString);
        Do("frames 3");
        Assert.True(SceneLoaded("buyMsg"));
        Assert.False(MenuShown);
    }

    [Fact]
    public void TheBuyPromptBuysFromTheStoreWhichDeclinesAndLaterCloses()
    {
        OpenMenu();
        BuyPromptFor(2, 5);                                // TurnPotOdds
        Assert.Equal("Get full access! Unlock the training section.", TextOf("BuyRoot/MsgText"));
        // The store declines, so the prompt closes and the menu returns while nothing is owned and
        // the chapter stays locked.
        Do("call BuyRoot buyMsgScript.buyClick", "frames 2");
        Assert.True(MenuShown);
        Assert.Null(GameObject.FindObjectOfType<buyMsgScript>());
        Assert.Empty(Owned);
        Assert.True(Locked(2, 5));

        BuyPromptFor(0, 1);
        Assert.Equal("Unlock Cahpter: Position", TextOf("BuyRoot/MsgText"));
        Do("call BuyRoot buyMsgScript.laterClick", "frames 2");
        Assert.True(MenuShown);
        Assert.Null(GameObject.FindObjectOfType<buyMsgScript>());
        Assert.True(Locked(0, 1));
    }

    [Fact]
    public void ResetNoClosesAndYesWipesAllButTheKeyRestoresPurchasesAndOpensLoginOnce()
    {
        OpenMenu();
        // The key file is read before the reset so its content can be compared after the wipe.
        string key = File.ReadAllText(Path.Combine(Config.FILES_PATH, Config.keyName));
        Do("call Button0 BtnScript.OnClick", "call Reset IMSmenuScript.loadResetScreen");
        Assert.True(SceneLoaded("rstMsg"));
        Assert.False(MenuShown);
        Do("call ROOT rstClicked.clicked no", "frames 2");
        Assert.True(MenuShown);
        Assert.Null(GameObject.FindObjectOfType<rstClicked>());
        Assert.True(File.Exists(Config.MenuPath));

        // Debug.LogLine is swapped for a list so the store's restore call can be seen; the finally
        // puts the old printer back even if a command throws.
        var log = new List<string>();
        Action<string> print = Debug.LogLine;
        Debug.LogLine = log.Add;
        try
        {
            Do("call Reset IMSmenuScript.loadResetScreen", "call ROOT rstClicked.clicked yes", "frames 3");
        }
        finally
        {
            Debug.LogLine = print;
        }
        Assert.True(SceneLoaded("Login"));
        Assert.False(SceneLoaded("menu"));
        Assert.Contains(log, l => l.StartsWith("RestorePurchases"));   // the store was asked to restore
        // Ordinal ordering fixes the expected order of the two remaining file names whatever the
        // culture.
        Assert.Equal(new[] { "data.gm", Config.keyName }, Directory.GetFiles(Config.FILES_PATH).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
        Assert.Equal(key, File.ReadAllText(Path.Combine(Config.FILES_PATH, Config.keyName)));
        Assert.NotEqual("Alice", Config.serial.get_level().userName);

        // Logging in again and restarting from the first scene reaches the menu, which shows that
        // the login opens only once.
        LoginAs("Carol");
        Start();
        Assert.True(SceneLoaded("menu"));
        Assert.Equal("Carol", Config.serial.get_level().userName);
    }

    [Fact]
    public void EscapeOnTheMenuAsksToExitNoClosesYesQuits()
    {
        OpenMenu();
        Do("key Escape", "frames 2");
        Assert.True(SceneLoaded("exitMsg"));
        Assert.False(MenuShown);
        Do("call ExitRoot ExitScript.onClick no", "frames 2");
        Assert.True(MenuShown);
        Assert.Null(GameObject.FindObjectOfType<ExitScript>());
        Assert.False(UnityEngine.Engine.QuitRequested);

        // The second Escape reopens the dialog, and yes sets the engine's quit request.
        Do("key Escape", "frames 2", "call ExitRoot ExitScript.onClick yes");
        Assert.True(UnityEngine.Engine.QuitRequested);
    }

    [Fact]
    public void TheProfileButtonOpensLogin()
    {
        OpenMenu();
        Do("call Student IMSmenuScript.StudentClicked", "frames 2");
        Assert.True(SceneLoaded("Login"));
        Assert.False(SceneLoaded("menu"));
    }
}
