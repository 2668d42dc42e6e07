/*
 * Checks the lesson menu through TableRun's login and tab helpers. Rows reads the chapter names
 * shown in the scroller. The tests cover each tab's list, a locked chapter played as a trial, each
 * row's game type and lock, a saved menu read before the shipped one, and a new chapter replacing
 * the table.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using GameType = Global.Enums.GameType;

public class MenuTests : TableRun
{
    static string[] Rows()
    {
        // GetComponentsInChildren is called without true, so only active rows count, in hierarchy
        // order.
        return GameObject.Find("Scroller").GetComponentsInChildren<ChapterButton>().Select(c => c.itemNameText.text).ToArray();
    }

    [Fact]
    public void EachTabListsItsSubjectsChapters()
    {
        OpenTab(0);
        Assert.Equal(new[] { "Starting hands", "Position", "Continuation bets", "Drawing hands" }, Rows());
        Assert.True(File.Exists(Config.MenuPath));                 // the shipped menu, kept as m.dat

        Do("call Button1 BtnScript.OnClick");
        Assert.Equal(new[] { "HandCombinations", "PreFlopOddsSD", "PreFlopOddsFlop", "PreFlopRange", "FlopPotOdds", "TurnPotOdds" }, Rows());
        Do("call Button2 BtnScript.OnClick");
        Assert.Equal(new[] { "Seassion", "RecordGame", "HeadsUp" }, Rows());
        Do("call Button0 BtnScript.OnClick");
        // Returning to the first tab shows its four rows again rather than adding to them.
        Assert.Equal(4, Rows().Length);
    }

    [Fact]
    public void PlayingALockedChapterLoadsTheTableOverTheMenuAsATrial()
    {
        OpenTab(0);
        Play("Position");
        // The locked Unit2 row still plays, with TryGame set, under the subject's name.
        Assert.Equal(("Unit2", GameType.XML, true, "Position"), (Config.file, Config.gameType, Config.TryGame, Config.SubjectName));
        // The table scene loads alongside the menu scene, and the menu is hidden.
        Assert.True(SceneLoaded("menu") && SceneLoaded("main"));
        Assert.False(MenuShown);
        Assert.Equal("Position: 1", Label("ChaptertTxt"));
        Assert.StartsWith("Folded to you in the cutoff", NextCoach());
    }

    [Fact]
    public void TabsGiveEachRowItsGameTypeAndLock()
    {
        OpenTab(0);
        BtnScript[] tabs = Enumerable.Range(0, 3).Select(i => GameObject.Find("Button" + i).GetComponent<BtnScript>()).ToArray();
        // Both other tabs are opened so each tab has been shown before its _data is read.
        Do("call Button1 BtnScript.OnClick", "call Button2 BtnScript.OnClick");

        Assert.All(tabs[0]._data, d => Assert.Equal(GameType.XML, d.gameType));
        // Only the second row, Unit2, is locked.
        Assert.Equal(new[] { false, true, false, false }, tabs[0]._data.Select(d => d.locked));
        Assert.Equal(new[] { "Unit1", "Unit2", "Unit3", "Unit4" }, tabs[0]._data.Select(d => d.fileName));
        Assert.Equal(new[] { GameType.HandCombinations, GameType.PreFlopOddsSD, GameType.PreFlopOddsFlop, GameType.PreFlopRange, GameType.FlopPotOdds, GameType.TurnPotOdds },
            tabs[1]._data.Select(d => d.gameType));
        Assert.True(tabs[1]._data.Last().locked);
        Assert.Equal(new[] { GameType.Seassion, GameType.RecordGame, GameType.HeadsUp }, tabs[2]._data.Select(d => d.gameType));
    }

    [Fact]
    public void TheSavedMenuIsReadBeforeTheShippedOne()
    {
        Start();
        string pass = File.ReadAllText(Path.Combine(Resources.Root, "Text", "pass.txt"));
        // Written after Start and before login, encrypted with the same key as the shipped data,
        // with four subjects of which only the first has a chapter.
        File.WriteAllText(Config.MenuPath, new Security().encrypt("<?xml version=\"1.0\"?><menu><version>2</version>"
            + "<subject><name>Basics</name><chapters><chapter><name>Only one</name><file>Unit4</file><locked>false</locked></chapter></chapters></subject>"
            + "<subject><name>C</name><chapters></chapters></subject><subject><name>T</name><chapters></chapters></subject>"
            + "<subject><name>S</name><chapters></chapters></subject></menu>", pass));
        LoginAs("Alice");
        Do("call Button0 BtnScript.OnClick");
        Assert.Equal(new[] { "Only one" }, Rows());

        Play("Only one");
        Assert.Equal("Unit4", Config.file);
        // The saved row is unlocked, so it plays without TryGame.
        Assert.False(Config.TryGame);
    }

    [Fact]
    public void PlayingAnotherChapterReplacesTheTable()
    {
        OpenTab(0);
        Play("Starting hands");
        GMscript first = Gm;
        // Option, then Menu, returns to the menu while the first table is still referenced.
        Do("call Option BtnClick.OnClick", "call Menu BtnClick.OnClick");
        Assert.True(MenuShown);

        Play("Drawing hands");
        Assert.NotSame(first, Gm);
        // Exactly one GMscript remains after the second chapter loads.
        Assert.Single(Object.FindObjectsOfType<GMscript>());
        Assert.Equal("Drawing hands: 1", Label("ChaptertTxt"));
    }
}
