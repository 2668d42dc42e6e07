using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Coaching;
using PokerBot;
using UnityEngine;
using Xunit;
using Action = Global.Enums.Action;

/// <summary>
/// The street coaches with the game's own advice and rule tables (Resources/coach), or rows of the
/// test's own, judging the user's move on a known spot as Engine2Gui asks them: heads-up, the user (seat 0) on the button
/// and in the big blind, the other seat acting first on every street and checking or calling
/// until the street of the spot.
/// </summary>
public class CoachTests : IDisposable
{
    static readonly Type EngineConfig = typeof(Dealer).Assembly.GetType("PokerBot.EngineConfig");
    readonly object randomSeed = EngineConfig.GetField("RandomSeed").GetValue(null);

    public CoachTests()
    {
        Config.hash = File.ReadAllText(Path.Combine(Resources.Root, "Text", "pass.txt"));
        EngineConfig.GetField("RandomSeed").SetValue(null, false);   // the simulations some coaches run repeat
    }

    public void Dispose() { EngineConfig.GetField("RandomSeed").SetValue(null, randomSeed); }

    static ICoacing Coach(int street)
    {
        string[] names = { "preFlop", "flop", "turn", "river" };
        return Coach(street, Resources.Load<TextAsset>("coach/" + names[street] + "Coach"), Resources.Load<TextAsset>("coach/" + names[street] + "Table"));
    }

    /// <summary>A coach with the test's own rule table (spaces for tabs, | for line ends) over the advice lines "Line N.".</summary>
    static ICoacing Coach(int street, string table)
    {
        Security s = new Security();
        string advice = string.Concat(Enumerable.Range(1, 17).Select(i => i + ".\tLine " + i + ".\r\n"));
        return Coach(street, new TextAsset(s.encrypt(advice, Config.hash)), new TextAsset(s.encrypt(table.Replace(' ', '\t').Replace("|", "\r\n"), Config.hash)));
    }

    static ICoacing Coach(int street, TextAsset advice, TextAsset table)
    {
        return street == 0 ? (ICoacing)Activator.CreateInstance(typeof(ICoacing).Assembly.GetType("Coaching.PreFlop"), advice, table)
            : street == 1 ? new FlopCoach(advice, table)
            : street == 2 ? (ICoacing)new TurnCoach(advice, table)
            : street == 3 ? new RiverCoach(advice, table)
            : (ICoacing)Activator.CreateInstance(typeof(ICoacing).Assembly.GetType("Coaching.PreFlopBetSizing"), advice, table);   // 4: the pre-flop raise's size
    }

    [Theory]
    [InlineData(0, "Ks Kd", "", Action.Call, Action.Check, "pocket Kings is a premium hand: raise it, don't just limp or check.")]
    [InlineData(1, "7h 2d", "Ac 9s 4d", Action.Check, Action.Fold, "You can check for free: never fold when nobody has bet.")]
    [InlineData(2, "Ah 3s", "9d 2c 5h Ks", Action.Raise, Action.Fold, "")]           // ace high and a gutshot: folding to a bet is right
    [InlineData(2, "Kh 4c", "4d 9s 9c 2h", Action.Raise, Action.Fold, "Top pair with a top kicker is too strong to fold to one bet.")] // the nines are the board's: fours, king kicker
    [InlineData(2, "Kh Kd", "Jc 7s 6d 2h", Action.Raise, Action.Call, "")]           // an overpair: calling is right
    [InlineData(3, "Kh Kd", "Qc Ts 8d 3h 2c", Action.Raise, Action.Call, "")]     // and on the river
    [InlineData(3, "7h 7s", "7d Kc 2h 9s 4d", Action.Raise, Action.Fold, "Never fold a hand this strong on the river.")]  // a set
    public void EachStreetsCoachFindsItsRowForAKnownSpot(int street, string hole, string board, Action theirs, Action mine, string advice)
    {
        CoachingRslt r = Judge(Coach(street), Spot(street, hole, board, theirs), 0, mine);
        Assert.Equal(advice, r.text);
        Assert.Equal(advice == "" ? 1 : -1, r.point);
    }

    [Theory]
    [InlineData(0, "Ks Kd", "", Action.Call, Action.Check, "KK @ @ @ @ @ @ @ 2", "Line 2.")]                  // @ for the action
    [InlineData(1, "7h 2d", "Ac 9s 4d", Action.Check, Action.Fold, "@ @ @ @ @ @ @ @ @ @ 2", "Line 2.")]
    [InlineData(2, "Ah 3s", "9d 2c 5h Ks", Action.Raise, Action.Fold, "@ @ @ @ @ @ @ @ @ @ @ @ 2", "Line 2.")]
    [InlineData(0, "Ks Kd", "", Action.Call, Action.Check, "Hand Action|KK Check @ @ @ @ @ @ 2", "Line 2.")]  // a line that is no row
    [InlineData(0, "Ks Kd", "", Action.Call, Action.Check, "C,KK Check @ @ @ @ @ @ 2", "Line 2.")]           // a class in a list
    [InlineData(1, "8h 9h", "Th Jh 2c", Action.Check, Action.Check, "@ Check @ @ @ @ @ @ 12+ @ 2", "Line 2.")]     // flush and straight draw
    [InlineData(2, "Kh Qd", "2c 7s 9d Kc", Action.Check, Action.Check, "@ Check @ @ @ @ @ @ @ @ @ @ 17", "")]  // row 17, the pair the turn made: fine
    [InlineData(3, "7h 2d", "Kc Ts 4c 8d Jc", Action.Check, Action.Fold, "@ @ @ @ @ @ @ @ @ 1 @ @ 2", "Line 2.")] // the river's third club hit the draw
    public void TheCoachesReadTheirTableRowsAsWritten(int street, string hole, string board, Action theirs, Action mine, string table, string advice)
    {
        CoachingRslt r = Judge(Coach(street, table), Spot(street, hole, board, theirs), 0, mine);
        Assert.Equal((advice, advice == "" ? 1 : -1), (r.text, r.point));
    }

    [Theory]
    [InlineData(1, "Ac 9s 4d", "@ Fold @ @ @ @ @ @ @ @ 2")]
    [InlineData(2, "9d 2c 5h Ks", "@ Fold @ @ @ @ @ @ @ @ @ @ 2")]
    [InlineData(3, "Kc Ts 4c 8d Jc", "@ Fold @ @ @ @ @ @ @ @ @ @ 2")]
    public void AskedForTheUserOnlyTheCoachLeavesTheOtherSeatsMoveAlone(int street, string board, string table)
    {
        EngineHand h = Spot(street, "7h 2d", board, Action.Check);
        h.Hole(1, "Qc", "3s");
        Assert.Equal("Line 2.", Judge(Coach(street, table), h, 1, Action.Fold, false).text);   // as a bot asks for its own move
        CoachingRslt r = Judge(Coach(street, table), h, 1, Action.Fold);
        Assert.Equal(("", 0), (r.text, r.point));
    }

    [Fact]
    public void BetSizesReadTheSameUnderACultureWithADecimalComma()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            // Re-raising 3 times the price is more than half the pot.
            CoachingRslt r = Judge(Coach(4, "Monster 0.5+ @ @ @ 2"), Spot(0, "Ks Kd", "", Action.Raise), 0, Action.Raise);
            Assert.Equal("Line 2.", r.text);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    /// <summary>The spot: seat 1 acts first on the street with theirs, the user (seat 0) holds hole.</summary>
    static EngineHand Spot(int street, string hole, string board, Action theirs)
    {
        EngineHand h = new EngineHand(0.5, 1, 0, 100, 100);
        h.Dealer.next();
        string[] cards = hole.Split(' ');
        h.Hole(0, cards[0], cards[1]);
        for (int s = 0; s < street; s++)
        {
            h.Act(1, s == 0 ? Action.Call : Action.Check);
            h.Act(0, Action.Check);
        }
        h.Act(1, theirs, 2);
        if (street > 0)
        {
            h.Dealer.common.Clear();
            h.Dealer.common.AddRange(Array.ConvertAll(board.Split(' '), EngineHand.C));
        }
        return h;
    }

    static CoachingRslt Judge(ICoacing coach, EngineHand h, int seat, Action mine, bool userOnly = true)
    {
        PlayerInfo p = h.Seats[seat];
        BetInfo bi = p.betInfo = h.Dealer.getBetInfo(seat);
        double bet = mine == Action.Raise ? 3 * bi.toCall : mine == Action.Call ? bi.toCall : 0;
        XPlayer_action move = new XPlayer_action(seat, bet, h.Dealer.getPot(), p.totalBetInStreet + bet, p.money - bet, seat == 0, mine, -1);
        return coach.coach(h.Dealer, move, bi.toCall, userOnly);
    }
}
