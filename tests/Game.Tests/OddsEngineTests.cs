using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PokerBot;
using PokerBot.Game;
using Xunit;
using E = Global.Enums;

/// <summary>
/// The rules the quizzes rest on: the right answer OddsCoachingEngine gives each request on a fixed
/// deal (the generators deal at random, so the deal is set and the engine's own answer step is run).
/// </summary>
public class OddsEngineTests
{
    readonly OddsCoachingEngine engine = new OddsCoachingEngine();

    public OddsEngineTests()
    {
        Setting("destroyed", false);   // as a table's start sets it; a closed table stops the simulations
    }

    static void Setting(string name, object value)
    {
        typeof(OddsCoachingEngine).Assembly.GetType("PokerBot.EngineConfig").GetField(name).SetValue(null, value);
    }

    void Run(string step, OdssINfo oi)
    {
        typeof(OddsCoachingEngine).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(engine, new object[] { oi });
    }

    static Card C(int value, int series) { return new Card(value, series); }
    static OdssINfo.Options.Option RightOption(OdssINfo oi) { return oi.options.optionsL.Single(o => o.correct); }

    [Theory]
    [InlineData(14, 14, 13, 13, 82)]   // AA against KK
    [InlineData(13, 13, 14, 14, 18)]   // KK against AA
    public void ShowdownEquityIsTheRightPercentAndTheDecoysSayIt(int u0, int u1, int v0, int v1, int equity)
    {
        OdssINfo oi = new OdssINfo(2, E.PotOddType.PreFlop2SD, new OddsCoachingEngine.OddsPF2SDreq());
        oi.p1.setCards(C(u0, 0), C(u1, 1));
        oi.p2.setCards(C(v0, 2), C(v1, 3));
        Run("setPreFlopOptions", oi);

        double right = RightOption(oi).val;
        Assert.InRange(right, equity - 3, equity + 3);
        Assert.Equal(3, oi.options.optionsL.Select(o => Math.Round(o.val)).Distinct().Count());
        Assert.Equal(oi.options.optionsL.Select(o => o.val).OrderBy(v => v), oi.options.optionsL.Select(o => o.val));
        foreach (var o in oi.options.optionsL.Where(o => !o.correct))
            Assert.Equal("The right answer is " + (int)Math.Round(right) + "%.", o.coach);
    }

    [Fact]
    public void FlopAPlayableHandCountsAnOverpairEveryTime()
    {
        var req = new OddsCoachingEngine.OddsPF2FlopReq { handRank = new List<E.PotOddsHoleType> { E.PotOddsHoleType.HighPair }, num_of_op = 1 };
        OdssINfo oi = new OdssINfo(1, E.PotOddType.PreFlop2flop, req);
        oi.p1.setCards(C(14, 0), C(14, 1));
        Setting("potOddsRuns", 500);
        try { Run("setPreFlopOptions", oi); }
        finally { Setting("potOddsRuns", 5000); }

        Assert.Equal(100, RightOption(oi).val);
        engine.addMessage(oi);
        Assert.Equal("Correct!", RightOption(oi).coach);
        Assert.All(oi.options.optionsL.Where(o => !o.correct), o => Assert.Equal("The right answer is 100%.", o.coach));
    }

    [Theory]
    [InlineData(7, 2, 100, 100, "Fold")]   // ~20% against QQ+/AK, pot odds 0.5
    [InlineData(12, 12, 100, 300, "Call")] // ~38% against QQ+/AK, pot odds 0.25
    [InlineData(14, 14, 100, 100, "Call")] // above 50%: call whatever the odds
    public void RangeShoveIsCalledWhenTheEquityBeatsThePotOdds(int c0, int c1, double toCall, double pot, string play)
    {
        var req = new OddsCoachingEngine.PreFlopRangeReq { handRank = E.PotOddsHoleType.HighPair, opRange = E.RangeType.Narrow, p1Bet = 50, p2Bet = 50 + toCall, pot = pot, toCall = toCall };
        OdssINfo oi = new OdssINfo(2, E.PotOddType.PreFlopRange, req);
        oi.p1.setCards(C(c0, 0), C(c1, 1));
        Run("setRangeOptions", oi);

        Assert.Equal(new[] { "Call " + toCall, "Fold" }, oi.options.optionsToString(false));
        Assert.Equal(play, RightOption(oi).valStr.Split(' ')[0]);
        // Whichever button is pressed, the explanation names the right play.
        foreach (var o in oi.options.optionsL)
            Assert.Matches(play == "Call" ? "^(Calling is the correct play|Here your wining chances .* You should call)" : "^(Correct Fold|Folding is the correct play)", o.coach);
    }

    [Fact]
    public void TurnEquityCountsTheRiverCardsThatWin()
    {
        // AhKh against QQ on Qh 7h 2c 3s: only the seven hearts that don't pair the board win: 7/44.
        Hand hero = new Hand(), villain = new Hand();
        hero.add_card(C(14, 0), false); hero.add_card(C(13, 0), false);
        villain.add_card(C(12, 1), false); villain.add_card(C(12, 2), false);
        foreach (Card c in new[] { C(12, 0), C(7, 0), C(2, 1), C(3, 3) })
        {
            hero.add_card(c, true);
            villain.add_card(c, true);
        }
        Deck deck = new Deck(new Random(1));
        deck.removeCards(hero.Cards);
        deck.removeCards(villain.hole_cards);

        Type estimation = typeof(OddsCoachingEngine).Assembly.GetType("PokerBot.Strategy.PostFlopEstimation");
        double equity = (double)estimation.GetMethod("postStat").Invoke(null, new object[] { new List<Hand> { hero, villain }, deck, 5000 });
        Assert.InRange(equity, 7 / 44.0 - 0.025, 7 / 44.0 + 0.025);
    }

    [Theory]
    [InlineData(new[] { 14, 0, 2, 0 }, new[] { 13, 1, 12, 2 }, 1, "Hero", "You have Flash")]      // flush beats a straight
    [InlineData(new[] { 14, 1, 3, 2 }, new[] { 14, 3, 13, 2 }, -1, "Villain", "He has Pair of Ace")] // the kicker decides
    [InlineData(new[] { 4, 1, 3, 2 }, new[] { 4, 3, 3, 3 }, 0, "Tie", "You both tie")]          // the board plays
    public void TheBetterHandWinsTheComparison(int[] hero, int[] villain, int winner, string right, string says)
    {
        // Board: Jh Th 9h 8c 6d (the tie case: a straight on the board for both).
        OdssINfo oi = new OdssINfo(2, E.PotOddType.HandsComb, new OddsCoachingEngine.HandCombintion());
        oi.p1.all7.AddRange(new[] { C(hero[0], hero[1]), C(hero[2], hero[3]) });
        oi.p2.all7.AddRange(new[] { C(villain[0], villain[1]), C(villain[2], villain[3]) });
        Card[] board = winner == -1 ? new[] { C(14, 0), C(9, 1), C(7, 2), C(5, 3), C(2, 1) } : new[] { C(11, 0), C(10, 0), C(9, 0), C(8, 1), C(7, 2) };
        oi.p1.all7.AddRange(board);
        oi.p2.all7.AddRange(board);

        Type compare = typeof(OddsCoachingEngine).Assembly.GetType("PokerBot.Game.Compare");
        oi.winner = (int)compare.GetMethod("strongest").Invoke(null, new object[] { oi.p1.all7, oi.p2.all7 });
        Assert.Equal(winner, oi.winner);
        Run("setRangeOptionsHandComb", oi);

        Assert.Equal(right, RightOption(oi).valStr);
        Assert.StartsWith("Correct!. ", RightOption(oi).coach);
        Assert.Contains(says, RightOption(oi).coach);
        Assert.All(oi.options.optionsL.Where(o => !o.correct), o => Assert.StartsWith("No. ", o.coach));
    }
}
