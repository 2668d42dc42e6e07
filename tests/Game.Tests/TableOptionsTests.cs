/*
 * Exercises the table's option, hand-chart and stats buttons during a chapter. The first test
 * switches sound and coach off and checks that both reach data.gm. It then opens the hand chart,
 * which blocks Fold until the chart is clicked away, leaves for the menu and resumes, and checks
 * that a lesson still gives coach text. The second checks that the stats panel stays closed in a
 * lesson but opens in RecordGame with percentages taken from the saved counts.
 */
using UnityEngine;
using Xunit;

public class TableOptionsTests : TableRun
{
    /// <summary>
    /// MainRoot is a sibling of the GM object; it is hidden while the menu shows and shown again on
    /// resume.
    /// </summary>
    bool MainRootShown { get { return Gm.transform.parent.Find("MainRoot").gameObject.activeSelf; } }

    [Fact]
    public void OptionsSwitchSoundAndCoachShowTheHandChartAndGoToTheMenuAndBack()
    {
        OpenTab(0);
        Play("Starting hands");
        ToOptions();
        Do("call Option BtnClick.OnClick");
        Assert.True(Gm.optionCanvas.enabled);
        Assert.Equal(("Sound On", "Coach On"), (Label("SoundText"), Label("OptionCanvas/CoachText")));
        Do("call Sound BtnClick.OnClick", "call CoachOnOff BtnClick.OnClick");
        Assert.Equal(("Sound Off", "Coach Off"), (Label("SoundText"), Label("OptionCanvas/CoachText")));
        Assert.False(Gm.GetComponent<AudioSource>().enabled);
        Config.serial.load();                                      // as saved in data.gm
        Assert.False(Config.serial.get_settings().soundOn);
        Assert.False(Config.serial.get_settings().couchOn);
        Do("call Option BtnClick.OnClick");
        Assert.False(Gm.optionCanvas.enabled);

        Do("call Hand BtnClick.OnClick", "frames 2");
        // The chart is its own scene, and the bet panel hides while it is loaded.
        Assert.True(SceneLoaded("hands"));
        Assert.False(BetPanelShown);
        Do("call Fold BtnClick.OnClick");                          // ignored while the chart shows
        Do("click HandChart");
        Assert.False(Gm.handVisbile);
        Assert.True(BetPanelShown);

        Do("call Option BtnClick.OnClick", "call Menu BtnClick.OnClick");
        Assert.True(MenuShown);
        Assert.False(MainRootShown);
        Do("call Resume IMSmenuScript.resume");
        Assert.False(MenuShown);
        Assert.True(MainRootShown);
        // Closes the option canvas again so that the raise reaches the table.
        Do("call Option BtnClick.OnClick");

        Raise(6);
        Assert.StartsWith("Right.", NextCoach());                  // lessons keep their coach with the coach off
    }

    [Fact]
    public void TheStatsPanelShowsTheSavedStatsInEngineGamesOnly()
    {
        OpenTab(0);
        Play("Starting hands");
        Do("call Stat BtnClick.OnClick");
        Assert.False(Gm.statCanvas.enabled);                       // no stats in a lesson

        // The stats are set before RecordGame starts, so the hand it deals is counted on top of
        // them.
        Config.serial.get_statistic().HANDS = 39;          // and the hand dealt makes 40
        Config.serial.get_statistic().VPIP = 10;           // counts of the 40 hands
        Config.serial.get_statistic().PFR = 4;
        Do("call Option BtnClick.OnClick", "call Menu BtnClick.OnClick", "call Button2 BtnScript.OnClick");
        Play("RecordGame");
        Do("call Stat BtnClick.OnClick");
        Assert.True(Gm.statCanvas.enabled);
        Assert.Equal("NUMBER OF HANDS       40", Label("StatCanvas/HANDS"));
        // Put-money and raise percentages are the counts divided by 40 hands: 10 of 40 gives 25%
        // and 4 of 40 gives 10%.
        Assert.Equal("Put money pre-Flop      25%", Label("StatCanvas/VPIP"));
        Assert.Equal("RAISE PRE FLOP     10%", Label("StatCanvas/PFR"));
        Do("call statExit BtnClick.OnClick");
        Assert.False(Gm.statCanvas.enabled);
    }
}
