using System.Collections.Generic;
using System.Linq;
using PokerBot;
using PokerBot.Game;
using PokerBot.Strategy;
using Xunit;
using Action = Global.Enums.Action;

/// <summary>
/// A hand run by the engine's Dealer as Engine2Gui runs it, with every seat an EnginePlayer whose
/// moves the test gives; cards are set by the test after the deal.
/// </summary>
sealed class EngineHand
{
    public readonly Dealer Dealer = new Dealer(null);
    public readonly List<PlayerInfo> Seats = new List<PlayerInfo>();

    public EngineHand(double small, double big, int button, params double[] money)
    {
        for (int i = 0; i < money.Length; i++)
            Seats.Add(new EnginePlayer(i, Dealer, i == 0) { money = money[i] });
        Dealer.init(Seats, button, small, big);
    }

    /// <summary>"Ah" is the ace of hearts; T is ten.</summary>
    public static Card C(string s)
    {
        return new Card("23456789TJQKA".IndexOf(s[0]) + 2, "hdcs".IndexOf(s[1]));
    }

    public static List<Card> Cards(string s) { return s.Split(' ').Select(C).ToList(); }

    public void Hole(int seat, string c0, string c1) { Seats[seat].setCards(C(c0), C(c1)); }

    /// <summary>The seat makes its move when the dealer asks it (the wrong seat would find no move).</summary>
    public XPlayer_action Act(int seat, Action action, double bet = 0)
    {
        ((EnginePlayer)Seats[seat]).actionStack.Push(new XPlayer_action(seat, bet, 0, 0, 0, seat == 0, action, -1));
        XElement x;
        do x = Dealer.next(); while (!(x is XPlayer_action));
        Assert.Equal(seat, ((XPlayer_action)x).p_index);
        return (XPlayer_action)x;
    }

    /// <summary>Runs the hand out with no more moves; the board is set before the showdown.</summary>
    public List<WinningInfo> Showdown(params string[] board)
    {
        while (Dealer.common.Count < 5)
            Dealer.next();
        Dealer.common.Clear();
        Dealer.common.AddRange(board.Select(C));
        XElement x;
        do x = Dealer.next(); while (!(x is XWin));
        return ((XWin)x).winInfoL;
    }
}

public class DealerTests
{
    [Fact]
    public void TheTwoSeatsAfterTheButtonPostTheBlindsAndTheNextSeatActsFirst()
    {
        EngineHand h = new EngineHand(0.5, 1, 3, 100, 100, 100, 100);
        Assert.IsType<Xdeal_cards>(h.Dealer.next());
        h.Dealer.next();
        Assert.Equal(new[] { 99.5, 99, 100, 100 }, h.Seats.Select(p => p.money));
        Assert.Equal(1.5, h.Dealer.getPot());
        BetInfo bi = h.Dealer.getBetInfo(2);
        Assert.Equal((1.0, 2.0), (bi.toCall, bi.minBet));
        h.Act(2, Action.Raise, 3);
        h.Act(3, Action.Fold);
        Assert.Equal(2.5, h.Dealer.getBetInfo(0).toCall);         // the small blind owes the rest of the raise
        Assert.Equal(Action.Call, h.Act(0, Action.Call).action_type);
        Assert.Equal(Action.Call, h.Act(1, Action.Call).action_type);
        Assert.IsType<XCommon>(h.Dealer.next());                    // the flop: every raise is matched
        Assert.Equal(9, h.Dealer.getPot());
    }

    [Fact]
    public void ASeatLeftWithoutABigBlindSitsOutAndTheNextSeatsPostTheBlinds()
    {
        EngineHand h = new EngineHand(0.5, 1, 0, 100, 0, 100, 100);
        h.Dealer.next();
        h.Dealer.next();
        Assert.Equal(new[] { 100, 0, 99.5, 99 }, h.Seats.Select(p => p.money));
    }

    /// <summary>A seat that bets more than the table allows.</summary>
    sealed class Overbettor : PlayerInfo
    {
        public Overbettor(int id, Dealer dealer) : base(id, dealer) { money = 100; }
        public override double getBet(double toCall, double minRaise, double max) { return max + 1; }
    }

    [Fact]
    public void ABetOverTheMaximumIsRefusedAndTheSeatThatOwesFolds()
    {
        Dealer d = new Dealer(null);
        EnginePlayer user = new EnginePlayer(1, d, true) { money = 100 };
        List<PlayerInfo> seats = new List<PlayerInfo> { new Overbettor(0, d), user };
        d.init(seats, 0, 0.5, 1);
        d.next();
        d.next();                                                   // seat 1 posts the small blind, seat 0 the big
        user.actionStack.Push(new XPlayer_action(1, 2.5, 0, 0, 0, true, Action.Raise, -1));
        d.next();
        Assert.Equal(Action.Fold, ((XPlayer_action)d.next()).action_type);
        Assert.IsType<XWin>(d.next());
        Assert.Equal((99.0, 101.0), (seats[0].money, seats[1].money));
    }

    [Fact]
    public void AnExactCallCompletesTheBetWithFractionalChips()
    {
        EngineHand h = new EngineHand(0.1, 0.2, 0, 10, 10, 10);
        h.Act(0, Action.Raise, 0.9);
        h.Act(1, Action.Fold);
        XPlayer_action call = h.Act(2, Action.Call);                // 0.2 + (0.9 - 0.2) is not 0.9 in doubles
        Assert.Equal(Action.Call, call.action_type);
        Assert.Equal(9.1, h.Seats[2].money, 9);
        Assert.IsType<XCommon>(h.Dealer.next());
    }

    [Fact]
    public void ASidePotIsSharedOnlyByTheTiedWinnersInIt()
    {
        EngineHand h = new EngineHand(1, 2, 0, 39, 10, 40);
        h.Act(0, Action.Raise, 39);                                 // capped at the biggest other stack: 38
        h.Act(1, Action.Call);                                      // all in for 10
        h.Act(2, Action.Call);
        h.Hole(0, "Ah", "Kd");
        h.Hole(1, "Ac", "Ks");
        h.Hole(2, "7h", "2d");
        List<WinningInfo> wins = h.Showdown("Qs", "Jh", "9c", "4d", "3s");
        // 30 in the pot all three are in, split by seats 0 and 1; the 56 only seats 0 and 2 are in goes to 0.
        Assert.Equal(new[] { 15.0, 15.0, 56.0 }, wins.Where(w => !w.lost).Select(w => w.winSum).OrderBy(s => s));
        Assert.Equal((72.0, 15.0, 2.0), (h.Seats[0].money, h.Seats[1].money, h.Seats[2].money));
    }

    [Fact]
    public void AFoldersChipsGoToThePotsWhenEveryoneLeftIsAllIn()
    {
        EngineHand h = new EngineHand(1, 2, 0, 20, 30, 100);
        h.Act(0, Action.Raise, 20);
        h.Act(1, Action.Raise, 29);
        h.Act(2, Action.Fold);                                      // the big blind's 2 chips stay in
        h.Showdown("Qs", "Jh", "9c", "4d", "3s");
        Assert.Equal(150, h.Seats.Sum(p => p.money));
    }

    [Fact]
    public void AShowdownIsJudgedABluffOnTheSeatsOwnCardsAndThisHandsRaises()
    {
        EngineHand h = new EngineHand(0.5, 1, 0, 100, 100);
        h.Seats[1].addStatistics();
        for (int button = 0; button < 2; button++)
        {
            if (button == 1)
                h.Dealer.init(h.Seats, 1, 0.5, 1);
            h.Dealer.next();
            h.Hole(0, "Ah", "As");
            h.Hole(1, "7c", "2d");
            int first = 1 - button;
            h.Act(first, Action.Call);
            h.Act(button, Action.Check);
            for (int street = 1; street < 4; street++)
            {
                h.Act(first, street == 1 && button == 0 ? Action.Raise : Action.Check, 2);   // seat 1 bets the flop in the first hand only
                h.Act(button, street == 1 && button == 0 ? Action.Call : Action.Check);
            }
            h.Showdown("Kh", "9s", "5d", "4c", "3h");
            // Seat 1's 7-2 bluffed the first flop: half its raise's 0.04 and 0.075 for the bluff; checked down, it adds nothing.
            Assert.Equal(0.095, h.Seats[1].statistic.agrBarVal, 3);
        }
    }

    static DrawType HandRead(string hole, string board)
    {
        object rec = System.Activator.CreateInstance(typeof(Dealer).Assembly.GetType("PokerBot.Strategy.PostFlopRec"));
        return (DrawType)rec.GetType().GetMethod("rec").Invoke(rec, new object[] { EngineHand.Cards(hole), EngineHand.Cards(board) });
    }

    [Theory]
    [InlineData("Ac 2h", "Kh 9h 7h 4h 3h", false)]                 // the flush is the table's; an ace of another suit adds nothing
    [InlineData("7c 2d", "Ks Kd 9c 9h Kc", false)]                 // the full house is the table's
    [InlineData("2d 9h", "9c Ks Kd Kh 5s", true)]                  // the nine pairs the table's second card: kings full of nines
    public void AMadeHandIsAMonsterOnlyWhenTheHoleCardsMakeIt(string hole, string board, bool monster)
    {
        Assert.Equal(monster, HandRead(hole, board).monster);
    }

    [Theory]
    [InlineData("Kh 9s", 4)]                                        // two pairs: the kings and nines for a full house
    [InlineData("Kh 7s", 5)]                                        // top pair: the kings for trips, the sevens for two pairs
    public void OnlyCardsThatImproveTheHandCountAsOuts(string hole, int outs)
    {
        Assert.Equal(outs, HandRead(hole, "Kd 9c 5s").outs);
    }

    [Fact]
    public void HandsRankByKindThenByTheirBestFiveCards()
    {
        string board = "Kh Kd 5h 4s 2h";
        // strongest first: quads, two full houses, a flush, two straights (the lower one ace to five),
        // trips, two pair, then one pair of kings with A-Q (twice: a tie), A-J and 9-8 beside it
        string[] holes = { "Ks Kc", "5d 5s", "2d 2c", "Ah 9h", "6c 3c", "Ac 3d", "Kc Qd", "5c 4d", "Ad Qd", "Ac Qc", "Ad Jd", "9s 8s" };
        List<PlayerInfo> seats = new List<PlayerInfo>();
        foreach (string hole in holes)
        {
            PlayerInfo p = new PlayerInfo(seats.Count, null);
            p.all7.AddRange((hole + " " + board).Split(' ').Select(EngineHand.C));
            seats.Add(p);
        }
        List<PlayerInfo> sorted = seats.AsEnumerable().Reverse().ToList();
        sorted.Sort();                                              // as the showdown sorts the players
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, sorted.Take(8).Select(p => p.id));
        Assert.Equal(new[] { 8, 9 }, sorted.Skip(8).Take(2).Select(p => p.id).OrderBy(i => i));
        Assert.Equal(0, ((System.IComparable)seats[8]).CompareTo(seats[9]));
        Assert.Equal(new[] { 10, 11 }, sorted.Skip(10).Select(p => p.id));
    }
}
