using System;
using System.IO;
using Coaching;
using PokerBot;
using UnityEngine;
using Xunit;
using Action = Global.Enums.Action;

/// <summary>
/// The street coaches with the game's own advice and rule tables (Resources/coach), judging the
/// user's move on a known spot as Engine2Gui asks them: heads-up, the user (seat 0) on the button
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
        TextAsset advice = Resources.Load<TextAsset>("coach/" + names[street] + "Coach"), table = Resources.Load<TextAsset>("coach/" + names[street] + "Table");
        return street == 0 ? (ICoacing)Activator.CreateInstance(typeof(ICoacing).Assembly.GetType("Coaching.PreFlop"), advice, table)
            : street == 1 ? new FlopCoach(advice, table)
            : street == 2 ? (ICoacing)new TurnCoach(advice, table)
            : new RiverCoach(advice, table);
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

        PlayerInfo user = h.Seats[0];
        BetInfo bi = user.betInfo = h.Dealer.getBetInfo(0);
        double bet = mine == Action.Raise ? 3 * bi.toCall : mine == Action.Call ? bi.toCall : 0;
        XPlayer_action move = new XPlayer_action(0, bet, h.Dealer.getPot(), user.totalBetInStreet + bet, user.money - bet, true, mine, -1);
        CoachingRslt r = Coach(street).coach(h.Dealer, move, bi.toCall, true);
        Assert.Equal(advice, r.text);
        Assert.Equal(advice == "" ? 1 : -1, r.point);
    }
}
