/*
 * Plays bet-panel scenes at the table set up by TableRun. Each test opens tab 0, plays a lesson up
 * to the user's options and presses the panel's buttons by name. It then checks the labels, the
 * slider canvas, the coach lines and the user's bet and stack. The first press of Bet opens the
 * slider at the minimum raise, and a second press sends the slider's sum as the move for the
 * lesson's coach to judge.
 */
using Xunit;

public class BetControlTests : TableRun
{
    string BetSum { get { return Label("BetSum"); } }
    bool SliderShown { get { return Gm.sliderCanvas.enabled; } }

    [Fact]
    public void TheSliderStepsFromTheMinimumRaiseAndTheBetReachesTheLesson()
    {
        OpenTab(0);
        Play("Starting hands");
        ToOptions();                                               // on the button, 2 to call
        Assert.Equal(("2", "Call"), (Label("BetCanvas/Call/Text"), Label("CallCheckTxt")));
        Assert.False(SliderShown);

        Do("call Bet BtnClick.OnClick");                           // the first press opens the slider
        Assert.True(SliderShown);
        Assert.Equal("4", BetSum);                                 // the minimum raise
        Do("call Plus BtnClick.OnClick", "call Plus BtnClick.OnClick");
        Assert.Equal("6", BetSum);
        Do("call Minus BtnClick.OnClick", "call Minus BtnClick.OnClick", "call Minus BtnClick.OnClick");
        Assert.Equal("4", BetSum);                                 // not below the minimum
        // From 4, one Plus makes 5, so this Bet sends a raise of 5: the user's bet shows 5$ with
        // 195$ behind.
        Do("call Plus BtnClick.OnClick", "call Bet BtnClick.OnClick");

        Assert.StartsWith("Right.", NextCoach());                  // 5 chips: the 4..8 option
        CloseCoach();
        Until(() => Label("Players/p0/Action") == "Raise");
        Assert.Equal(("5$", "195$"), (Label("Players/p0/BetB/BetText"), Label("Players/p0/MoneyLeft")));
    }

    [Fact]
    public void HalfPotPotAndAllInSetTheirAmountsAndAllInReachesTheAllInOption()
    {
        OpenTab(0);
        Play("Drawing hands");
        ToOptions();                                               // flop: pot 19, 8 to call, 195 behind
        Do("call Bet BtnClick.OnClick");
        Assert.Equal("16", BetSum);                                // minimum raise: twice the bet
        Do("call HalfPot BtnClick.OnClick");
        Assert.Equal("16", BetSum);                                // half the pot is below the minimum
        Do("call OnePot BtnClick.OnClick");
        Assert.Equal("19", BetSum);
        Do("call AllIn BtnClick.OnClick");
        Assert.Equal("195", BetSum);
        // The sum is now the whole 195 behind, so this second press of Bet sends an all-in, and
        // the lesson answers with its all-in option's coach line.
        Do("call Bet BtnClick.OnClick");
        Assert.StartsWith("All in with a draw risks 100 big blinds", NextCoach());
    }

    [Fact]
    public void AStackShortOfAMinimumRaiseGoesAllInWithOnePress()
    {
        // Seat 3 raises to 12 before the user's options. The answer is the third option, the
        // all-in, worth 1 point, and seat 0's scripted raise to 20 follows it.
        WithLesson(Lesson("<player_action><p_index>3</p_index><action_type>Raise</action_type><bet>12</bet></player_action>"
            + "<options><p_index>0</p_index><theAnswer>2</theAnswer>"
            + "<option><type>Fall</type><coach>Fold.</coach></option><option><type>Check_Call</type><coach>Call.</coach></option>"
            + "<option><allIn/><points>1</points><coach>All in.</coach></option></options>"
            + "<player_action><p_index>0</p_index><action_type>Raise</action_type><bet>20</bet></player_action>"
            + "<coach><text>Done.</text></coach>", 20));
        OpenTab(0);
        Play("Starting hands");
        ToOptions();
        Assert.Equal("12", Label("BetCanvas/Call/Text"));
        // 12 to call makes the minimum raise 24, which a stack short of it cannot reach, so one
        // press of Bet goes all in without opening the slider.
        Do("call Bet BtnClick.OnClick");
        Assert.False(SliderShown);
        Assert.Equal("All in.", NextCoach());
        // The 1 is the points of the all-in option the press chose.
        Assert.Equal("Score: 1", Score);
        CloseCoach();
        Assert.Equal("Done.", NextCoach());
        Assert.Equal("20$", Label("Players/p0/BetB/BetText"));
    }
}
