/*
 * Produces flop coaching for one player action by classifying the situation and looking it up in
 * an advice table. The constructor parses each table line into a FlopRow and strips numbering from
 * the coach lines. coach then builds the acting player's hand and derives ten values: hand
 * strength, action, player count, lead, raise-and-call count, position, board texture, board
 * height, outs and all-in state. It asks Table.find for every matching row, picks one match at
 * random and turns it into a CoachingRslt, after which correction may replace it. The equity
 * estimate in sr is cached per game number across calls, and flopHasAce is written by coach for
 * correction to read.
 */
namespace Coaching
{
    using System.Collections.Generic;
    using UnityEngine;
    using System;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Built on TxtReader, whose constructor receives both text assets before this constructor body
    /// runs.
    /// </summary>
    public class FlopCoach: TxtReader, ICoacing
    {

        /// <summary>
        /// Builds the advice table from tableList, then strips the leading numbering from every
        /// coachList line so coach can return those lines as plain advice text.
        /// </summary>
        public FlopCoach(TextAsset coachFile, TextAsset tableFile) : base(coachFile, tableFile)
        {
            table = new Table(tableList);
            parseCoachLines();
        }

        /// <summary>
        /// Parsed advice rows, built once in the constructor and searched on every coach call.
        /// </summary>
        private Table table;
        private PokerBot.Game.Hand hand;
        /// <summary>
        /// Game number seen on the latest coach call; compared with prvGameNUm to decide when sr
        /// must be recomputed.
        /// </summary>
        private int gameNum;
        /// <summary>
        /// Game number for which sr was computed; starting at -1 forces the estimate on the first
        /// flop call.
        /// </summary>
        private int prvGameNUm = -1 ;
        /// <summary>
        /// Cached equity estimate for the current game; its win value can override the rule-based
        /// hand strength.
        /// </summary>
        private PokerBot.Strategy.PFEStatisticResult sr;
        /// <summary>
        /// Written by coach on every call and read inside correction, so correction relies on coach
        /// having set it first.
        /// </summary>
        private bool flopHasAce;
        /// <summary>
        /// Categories coach assigns to the acting hand; Any is never produced by coach and only
        /// appears in table rows as a wildcard.
        /// </summary>
        private enum HandStrength
        {
            Nothing, Drawing, StrongDraw, MiddlePair, TopPairBadKicker, AceBadKicker, TopPairGoodKicker, MiddleOver, Monster, Any
        }
        private enum PlayerAction
        {
            Check, Call, Raise, Fold, Any
        }
        private enum Lead
        {
            Yes, No, Any
        }
        private enum Position
        {
            First, Last, Any
        }
        private enum BoardTexture
        {
            Dry, Wet, Any
        }
        /// <summary>
        /// How a numeric table field compares with the live value: Exact needs equality, Plus
        /// accepts equal or greater, Minus accepts equal or smaller, Any accepts everything.
        /// </summary>
        private enum IntType
        {
            Plus, Minus, Exact, Any
        }
        /// <summary>
        /// Three-way flag for the all-in field; coach always passes True or False, while rows may
        /// hold Any.
        /// </summary>
        private enum BoolType
        {
            True, False, Any
        }
        /// <summary>
        /// Fixed messages that correction returns in place of table advice; they do not come from
        /// the coach file.
        /// </summary>
        private string correction1 = "He put in all of his chips. No reason to call him with nothing when you can't bluff later.";
        private string correction2 = "Your overly aggressive style has probably been noticed already, this can be exploited by some opponents. time to slow down.";
        private string correction3 = "His c-bet seems very solid, calling with only a draw may cost you too much.";
        private string correction4 = "This ace is definitely in your opponent’s range. Here, your hand has enough value to check and call if he bets the turn.";
        private string correction5 = "Betting here would certainly be a bluff. Unfortunately, folding out two players will require betting multiple streets, given that the board is quite wet and connected (not to mention connects fairly well with their flat-calling ranges pre-flop). You should likely just give up here.";
        private string correction6 = "Betting here basically turns a value hand into a bluff. With this ace on the board, I would suggest being more careful by checking with a plan to call any turn.";
        private string correction7 = "Betting here against assumed mediocre or worse opponents will usually just kill your action. It’s better to check to induce action now or on later streets.";
        private string correction8 = "Bluffing with a small effective stack size is not recommended.";
        private string correction9 = "Min bets are not giving you any advantage";
        private string correction10 = "Your ace seems solid, calling is definitely a valid option here.";
        private string correction11 = "You are too short to call.";
        private string correction12 = "This is far too much.";
        private string correction13 = "Betting would be the best option here.";
        private string correction14 = "This bet seems too ambitious here.";
        private string correction15 = "I'll be more careful when there is an Ace on the table.";

        /// <summary>
        /// Rates one action and returns advice. Any street other than the flop, or an action by
        /// someone other than the user when userOnly is set, yields empty text with point 0.
        /// Otherwise the result comes from the table lookup unless correction returns a
        /// replacement.
        /// </summary>
        public CoachingRslt coach(PokerBot.Dealer dlrPtr, XPlayer_action userAction, double toCall,bool userOnly)
        {
            var draw = new PokerBot.Strategy.PostFlopRec();
            // Updated before the street check, so the equity cache below notices a new game even
            // when this call returns early.
            if (dlrPtr.gameNum != gameNum)
            {
                gameNum = dlrPtr.gameNum;
            }
            if (dlrPtr.getStreet() != Global.Enums.Street.FLOP ||
                userOnly && userAction.p_index != dlrPtr.get_user_index())
            {
                return new CoachingRslt(string.Empty, 0);
            }

            var rslt = new CoachingRslt(string.Empty, 0);
            // Holds the acting player's two hole cards plus every common card; HandRec.rec then
            // returns the analysed hand that the rest of the method reads.
            var hand = new PokerBot.Game.Hand();
            hand.add_card(dlrPtr.getPlayerById(userAction.p_index).holeCards[0], false);
            hand.add_card(dlrPtr.getPlayerById(userAction.p_index).holeCards[1], false);
            // Reset on each call because the flag is a field shared with correction; a common card
            // valued 14 or 1 counts as an ace here.
            flopHasAce = false;
            foreach (var c in dlrPtr.common)
            {
                hand.add_card(c, true);
                if (c.value == 14 || c.value == 1)
                    flopHasAce = true;
            }

            hand = new PokerBot.Game.HandRec().rec(hand);
           
            var commonData = draw.rec(hand.hole_cards, hand.commons_crds);
            // Raisers in this street plus calls after the last raise; a non-zero value makes
            // position be judged against the last raiser.
            var numOfRaises = dlrPtr.numOfRaisersInStreert + dlrPtr.NumOfCallsAfterLastRaise;
            // True when the acting player made the last raise on the previous street, which this
            // method treats as leading the hand.
            var lastRaiserLead = dlrPtr.lastRaiserPrvStreet == userAction.p_index;
            var commonType = draw.recCommon(hand.commons_crds);
            var position = dlrPtr.getPosition(userAction.p_index);
            var leaderChecked = false; 

            // Looks for a check this street by the previous street's last raiser; such a check
            // lets the acting player count as acting last.
            foreach (var l in dlrPtr.allActionsInStreet)
            {
                if (l.action == Global.Enums.Action.Check &
                    l.id == dlrPtr.lastRaiserPrvStreet)
                    leaderChecked = true;
            }

            // The first matching condition wins, so the order of tests matters. Example: handVal
            // 0, niceHand false and 9 outs fail the Nothing test, since outs are not below 8, and
            // match Drawing. A pair marked OnTable lands in Nothing at the first test whatever
            // else holds.
            var strength = commonData.handVal == 0 && !commonData.niceHand && commonData.outs < 8 || commonData.pairType == PokerBot.Strategy.PairType.OnTable ? HandStrength.Nothing
                      : (commonData.handVal == 0 || commonData.pairType == PokerBot.Strategy.PairType.OnTable) &&
                        commonData.outs <= 10 && commonData.outs >= 8 ? HandStrength.Drawing
                            : commonData.handVal <= 1 && commonData.pairType != PokerBot.Strategy.PairType.high && commonData.pairType != PokerBot.Strategy.PairType.low && commonData.outs >= 12 ? HandStrength.StrongDraw
                                : commonData.handVal == 1 && commonData.pairType == PokerBot.Strategy.PairType.middle ||
                                  commonData.towPairsType == PokerBot.Strategy.TowPairsType.bad ? HandStrength.MiddlePair
                                    : commonData.handVal == 1 && commonData.pairType == PokerBot.Strategy.PairType.high && commonData.kicker != PokerBot.Strategy.Kicker.high ||
                                      commonData.towPairsType == PokerBot.Strategy.TowPairsType.topPairBadKicker ? HandStrength.TopPairBadKicker
                                        : commonData.handVal == 1 && commonData.pairType == PokerBot.Strategy.PairType.high && commonData.kicker == PokerBot.Strategy.Kicker.high ||
                                          commonData.towPairsType == PokerBot.Strategy.TowPairsType.topPairGoodKicker ? HandStrength.TopPairGoodKicker
                                            : commonData.handVal == 1 && commonData.pairType == PokerBot.Strategy.PairType.low && commonData.kicker != PokerBot.Strategy.Kicker.high ? HandStrength.MiddleOver
                                                : commonData.handVal == 1 && commonData.pairType == PokerBot.Strategy.PairType.low && commonData.kicker == PokerBot.Strategy.Kicker.high ||
                                                  commonData.handVal >= 2 && commonData.towPairsType != PokerBot.Strategy.TowPairsType.bad ? HandStrength.Monster
                                                    : HandStrength.Nothing;
            // Top pair with a weak kicker becomes AceBadKicker when either hole card has value 14.
            if (strength == HandStrength.TopPairBadKicker)
            {
                if (hand.hole_cards[0].value == 14 || hand.hole_cards[1].value == 14)
                {
                    strength = HandStrength.AceBadKicker;
                }
            }
            // Recovers draws the chain left at Nothing: handVal 0 with 11 outs misses both the
            // Drawing band (8 to 10) and the StrongDraw test (12 or more), can fall through to
            // Nothing, and is raised to Drawing here.
            if (strength == HandStrength.Nothing)
            {
                if (commonData.outs >= 12)
                {
                    strength = HandStrength.StrongDraw;
                }
                else if (commonData.outs >= 8)
                {
                    strength = HandStrength.Drawing;
                }
            }

            // Computed once per game number and reused by every later call with the same game
            // number, whichever player is acting.
            if (prvGameNUm != gameNum || sr == null)
            {
                sr = PokerBot.Strategy.PostFlopEstimation.calc(hand.Cards, 2, 0, true);
                prvGameNUm = gameNum;
            }

            // Equity overrides the category: a win value above 0.8 forces Monster and below 0.1
            // forces Nothing, even for a hand the rules called a draw.
            if (sr.win > 0.8)
                strength = HandStrength.Monster;
            if (sr.win < 0.1)
                strength = HandStrength.Nothing;

            // All-in variants fold into Call and Raise; any other action type is treated as Check.
            var action = userAction.action_type == Global.Enums.Action.Call ? PlayerAction.Call
                          : userAction.action_type == Global.Enums.Action.Check ? PlayerAction.Check
                              : userAction.action_type == Global.Enums.Action.Fold ? PlayerAction.Fold
                                  : userAction.action_type == Global.Enums.Action.Raise ? PlayerAction.Raise
                                      : userAction.action_type == Global.Enums.Action.AllInCall ? PlayerAction.Call
                                          : userAction.action_type == Global.Enums.Action.AllInRaise ? PlayerAction.Raise
                                              : PlayerAction.Check;
            var numOfPlayer = dlrPtr.activePlayersCount();
            var lead = lastRaiserLead ? Lead.Yes : Lead.No;

            var raisesAndCalls = dlrPtr.numOfRaisersInStreert + dlrPtr.NumOfCallsAfterLastRaise;
            // With raises or calls in the street, the player is Last when the last raiser sits
            // earlier in game order; e.g. last raiser at game index 1 and actor at 3 gives Last.
            // With none, Last comes from the seat position or from a check by the previous leader.
            var pos = numOfRaises > 0 ? (dlrPtr.playerIndexInGame(dlrPtr.lastRaiser) <
                                         dlrPtr.playerIndexInGame(userAction.p_index) ? Position.Last
                                             : Position.First) : position == Global.Enums.Position.LAST || leaderChecked ? Position.Last : Position.First;
            var texture = commonType.wet ? BoardTexture.Wet : BoardTexture.Dry;
            // Board height: how many flop cards are ten or higher, from 0 to 3; an ace counts only
            // when its value is 14.
            var board = 0;
            foreach (var c in hand.commons_crds)
            {
                if (c.value >= 10)
                    board++;
            }
            var outs = commonData.outs;
            // Whether this action leaves the player all-in, passed to the table as True or False.
            var allIn = dlrPtr.allInAfterBet(userAction);
            // Returns the coach line index of every row whose ten fields all match, in file order;
            // an empty list leaves rslt as empty text with point 0.
            var row = table.find(strength, action, numOfPlayer, lead, raisesAndCalls, pos, texture, board, outs, allIn ? BoolType.True : BoolType.False);
            var rndRow = 0;
            if (row.Count > 0)
            {
                // With several matches one is drawn at random, so the same situation can yield
                // different advice on repeated calls.
                if (row.Count > 1)
                {
                    rndRow = PokerBot.EngineConfig.random().Next(row.Count);
                }
                // A row whose last field is 1 maps to index 0, which means approval: no text and
                // point 1. Any other index returns that coach line with point -1.
                if (row[rndRow] != 0)
                {
                    rslt = new CoachingRslt(coachList[row[rndRow]], -1);
                    // rndRow is reused here: from now on it holds the coach line index, not the
                    // list position, and correction receives it as rIndx.
                    rndRow = row[rndRow];
                }
                else
                {
                    rslt = new CoachingRslt(string.Empty, 1);
                    // Approval and no match both leave rIndx at 0 for correction.
                    rndRow = 0;
                }
            }
            // True for a heads-up spot with the only raise of this street made by the opponent,
            // where the acting player did not lead, holds Nothing on a dry flop with highCards
            // below 13, and holds an ace; correction uses it only to flag a fold.
            var cBetCorrection = dlrPtr.NumOfRaisesPerStreet[0] <= 1 &&
                                 dlrPtr.numOfRaisersInStreert == 1 && dlrPtr.activePlayersCount() == 2 && !lastRaiserLead &&
                                 strength == HandStrength.Nothing && !commonType.wet && commonType.highCards < 13 &&
                                 (hand.card0.value == 14 || hand.card1.value == 14);

            // True while the previous leader is someone else and has not checked this street;
            // correction only urges a bet after a check on a paired flop when this is false.
            var waitsForLeader = !lastRaiserLead && !leaderChecked;
            // A non-null correction replaces the table result entirely, including its point.
            var correctionRslt = correction(dlrPtr, rndRow, action, strength, hand, commonData, allIn, userAction, cBetCorrection, commonType, waitsForLeader, rslt);
            if (correctionRslt != null)
            {
                rslt = correctionRslt;
            }
            return rslt;
        }

        /// <summary>
        /// Walks an ordered else-if chain and returns the first override that applies, or null so
        /// coach keeps source; earlier branches shadow later ones. Empty text with point 1 approves
        /// the action, empty text with point 0 removes advice, and a fixed message replaces it.
        /// rIndx is a coach line index, so the literal indices compared with it (4, 18, 53, 78)
        /// depend on the order of lines in the coach file. canCall carries the heads-up ace
        /// condition from coach and only takes effect on a fold.
        /// </summary>
        private CoachingRslt correction(PokerBot.Dealer dlrPtr, int rIndx, PlayerAction playerAction, HandStrength handStrangth, PokerBot.Game.Hand hand, PokerBot.Strategy.DrawType draw, bool allIN, XPlayer_action xAction, bool canCall, PokerBot.Strategy.CommonType flopType, bool waitsForLeader, CoachingRslt source)
        {
            // Three later branches share coach line index 4 and differ by hand and board: exactly
            // three players on a high, suit-sharing flop (inRange) with a weak hand; at most three
            // players with one flop ace and a middle pair; or at most three with a strong hand on
            // a dryBoard. Text checks work by substring: "cbet", "c-bet" and "Bluffing too many"
            // ignore case, while "defend" is case-sensitive.
            CoachingRslt rslt = null;
            // Used as a ratio: below 10 times dlrPtr.big, or below 0.3 of the pot, any non-fold
            // action is approved; e.g. maxBet 80 with big 10 gives 8.
            var maxBet = dlrPtr.getPlayerById(xAction.p_index).betInfo.maxBet;
            // Compares only the first three common cards, so this detects a single-suit flop.
            var monotone = hand.commons_crds[0].series == hand.commons_crds[1].series &&
                          hand.commons_crds[0].series == hand.commons_crds[2].series;
            // The monotone check comes first, so on a single-suit flop any non-fold action that
            // drew advice loses it before other branches are tried. Later sizing rules: a call is
            // flagged too short when the user's own stack, not the actor's, is under a quarter of
            // the pot, e.g. 20 against 100; a raise with chips left is flagged below a third of
            // the pot, e.g. 20 into 90; a raise above 1.5 pots with fewer than 9 outs is flagged
            // while fewer than two raisers acted this street.
            if (monotone && source.text != string.Empty && xAction.action_type != Global.Enums.Action.Fold)
                rslt = new CoachingRslt(string.Empty, 0);
            else if (dlrPtr.RaisesPerStreet[0] == 0 && xAction.action_type == Global.Enums.Action.Raise && rIndx > 0)
                rslt = new CoachingRslt(correction14, 0);
            else if (dlrPtr.RaisesPerStreet[0] == 0 && (source.text.IndexOf("cbet", StringComparison.OrdinalIgnoreCase) >= 0 || source.text.IndexOf("c-bet", StringComparison.OrdinalIgnoreCase) >= 0))
                rslt = new CoachingRslt(string.Empty, 0);
            else if ((maxBet / dlrPtr.big < 10 || maxBet / dlrPtr.getPot() < 0.3) && xAction.action_type != Global.Enums.Action.Fold)
                rslt = new CoachingRslt(string.Empty, 1);
            else if (dlrPtr.getPlayerById(dlrPtr.get_user_index()).money / dlrPtr.getPot() < 0.25 && xAction.action_type == Global.Enums.Action.Call && !allIN)
                rslt = new CoachingRslt(correction11, -1);
            else if (dlrPtr.shortStack() && draw.handVal == 0 && !draw.niceHand && playerAction == PlayerAction.Raise )
                rslt = new CoachingRslt(correction8, -1);
            else if (playerAction == PlayerAction.Raise && xAction.money_left > 0 && xAction.bet < xAction.pot / 3.0)
                rslt = new CoachingRslt(correction9, -1);
            else if (playerAction == PlayerAction.Raise && dlrPtr.numOfRaisersInStreert < 2 && xAction.bet > xAction.pot * 1.5 && draw.outs < 9 )
                rslt = new CoachingRslt(correction12, -1);
            else if (rIndx > 1 && allIN && playerAction == PlayerAction.Call)
                rslt = new CoachingRslt(string.Empty, 1);
            else if (rIndx == 53 && dlrPtr.NumOfRaisesPerStreet[0] > 2)
                rslt = new CoachingRslt(string.Empty, 1);
            else if ((playerAction == PlayerAction.Call || playerAction == PlayerAction.Raise) && rIndx == 0 && dlrPtr.numOfRaisersInStreert > 0 && dlrPtr.getPlayerById(dlrPtr.lastRaiserInStreet).money < 10 && handStrangth == HandStrength.Nothing)
                rslt = new CoachingRslt(correction1, -1);
            else if ((GMscript.agrBarVal > 0.3f || PokerBot.EngineConfig.AgrDetectEn) && playerAction == PlayerAction.Raise && handStrangth == HandStrength.Nothing)
                rslt = new CoachingRslt(correction2, -1);
            else if (rIndx == 18 && dlrPtr.getPot() > 50* dlrPtr.big && xAction.action_type != Global.Enums.Action.Fold)
                rslt = new CoachingRslt(correction3, -1);
            else if (handStrangth == HandStrength.MiddlePair && flopHasAce && playerAction == PlayerAction.Raise && dlrPtr.numOfRaisersInStreert == 0)
                rslt = new CoachingRslt(correction4, 0);
            else if (source.text.IndexOf("Bluffing too many", StringComparison.OrdinalIgnoreCase) >=0 && flopHasAce)
                rslt = new CoachingRslt(correction15, 0);
            else if (rIndx == 4 && dlrPtr.activePlayersCount() == 3  && inRange(hand) && !draw.niceHand && draw.outs < 8 && draw.pairType != PokerBot.Strategy.PairType.middle)
                rslt = new CoachingRslt(correction5, 0);
            else if (rIndx == 4 && dlrPtr.activePlayersCount() <= 3 && hasAce(hand) && draw.pairType == PokerBot.Strategy.PairType.middle && hand.best_five[4].value >= 9)
                rslt = new CoachingRslt(correction6, 0);
            else if (rIndx == 4 && dlrPtr.activePlayersCount() <= 3 && (draw.monster || (draw.niceHand && draw.pairType == PokerBot.Strategy.PairType.high && hasAce(hand) && hand.card0.value >= 12)) && dryBoard(hand))
                rslt = new CoachingRslt(correction7, 0);
            else if (rIndx == 78 && ( hand.card0.value == 14  || hand.card1.value == 14))
                rslt = new CoachingRslt(string.Empty, 1);
            else if (canCall && playerAction == PlayerAction.Fold)
                rslt = new CoachingRslt(correction10, 0);
            else if (source.text.Contains("defend") && draw.outs >= 8)
                rslt = new CoachingRslt(string.Empty, 1);
            else if (playerAction == PlayerAction.Check && flopType.pairsOnTable == 1 && !waitsForLeader && draw.handVal > 1)
                rslt = new CoachingRslt(correction13, -1);


            // Null when no branch matched, which tells coach to keep the table result.
            return rslt;
        }

        /// <summary>
        /// True when at least two flop cards are 9 or higher and at least two share a suit; e.g. 9
        /// and J of one suit with an off-suit 3 qualifies.
        /// </summary>
        private bool inRange(PokerBot.Game.Hand hand)
        {
            var highCards = 0;
            var suited = 0;
            foreach (var c in hand.commons_crds)
            {
                if (c.value >= 9)
                    highCards++;
            }
            // suited never exceeds 1; it only records whether any two flop suits match.
            if (hand.commons_crds[0].series == hand.commons_crds[1].series || hand.commons_crds[0].series == hand.commons_crds[2].series || hand.commons_crds[1].series == hand.commons_crds[2].series)
                suited++;
            return highCards >= 2 && suited > 0;
        }

        /// <summary>
        /// Requires the flop to be sorted by value.
        /// </summary>
        private bool dryBoard(PokerBot.Game.Hand hand)
        {
            // True only when all three flop suits differ.
            var offsuit = hand.commons_crds[0].series != hand.commons_crds[1].series && hand.commons_crds[1].series != hand.commons_crds[2].series && hand.commons_crds[0].series != hand.commons_crds[2].series;
            var commons = hand.sort_by_val(hand.commons_crds);
            // Needs three distinct values and a span above 3 between commons[2] and commons[0];
            // flop values 8, 9 and J fail whichever way they are sorted, since their span is only
            // 3.
            var unpairedAndWide = commons[2].value != commons[1].value &&commons[1].value != commons[0].value && commons[2].value - commons[0].value > 3;
            return offsuit && unpairedAndWide;
        }

        /// <summary>
        /// Counts flop aces by value 14 only and is true for exactly one, so a flop with two aces
        /// returns false.
        /// </summary>
        private bool hasAce(PokerBot.Game.Hand hand)
        {
            var ace = 0;
            foreach (var c in hand.commons_crds)
            {
                if (c.value == 14)
                    ace++;
            }
            return ace == 1 ;
        }

        /// <summary>
        /// Removes a leading number, its period and any tabs from each coach line, e.g. "12.\tCheck
        /// here." becomes "Check here."; a line without a period after its digits is left
        /// unchanged. Line order is kept, so table indices still point at the same lines.
        /// </summary>
        private void parseCoachLines()
        {
            var regex = new Regex(@"^\d*\.\t*");
            for (int i = 0; i < coachList.Count; i++)
            {
                coachList[i] = regex.Replace(coachList[i], string.Empty);
            }
        }



        /// <summary>
        /// Holds the parsed advice rows in file order. Rows that fail to parse are left out.
        /// </summary>
        private class Table
        {
            private List<FlopRow> rows;
            public Table(List<string> tableList)
            {
                rows = new List<FlopRow>();
                int i = 0;
                // i only feeds parse error messages; _row comes from each row's last field, not
                // from its position in the file.
                foreach (var str in tableList)
                {
                    var row = new FlopRow(str, i);
                    if (row._parsed)
                        rows.Add(row);
                    i++;
                }
            }

            /// <summary>
            /// action is the raises-plus-calls count from coach. Several rows may name the same
            /// coach line, so the returned list can hold duplicates.
            /// </summary>
            public List<int> find(HandStrength handStrangth, PlayerAction playerAction, int numOfPlayer, Lead lead, int action, Position position, BoardTexture boardTexture, int boardHeight, int outs, BoolType allIn)
            {
                var list = new List<int>();
                foreach (var row in rows)
                {
                    if (row.match(handStrangth, playerAction, numOfPlayer, lead, action, position, boardTexture, boardHeight, outs, allIn))
                    {
                        list.Add(row._row);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// One table line: ten match fields plus the coach line index, with _parsed false when the
        /// line was rejected.
        /// </summary>
        private class FlopRow
        {
            public FlopRow(string str, int indx)
            {
                _parsed = parse(str, indx);
            }

            /// <summary>
            /// Zero-based coach line index taken from the row's last field.
            /// </summary>
            public int _row { get; private set; }
            public bool _parsed { get; private set; }
            private HandStrength _handStrangth;
            private PlayerAction _playerAction;
            private int _numOfPlayer;
            private IntType _numOfPlayerType;
            private Lead _lead;
            private int _action;
            private IntType _actionType;
            private Position _position;
            private BoardTexture _boardTexture;
            private int _boardHeight;
            private IntType _boardHeightType;
            private int _outs;
            private IntType _outsType;
            private BoolType _allIn;

            /// <summary>
            /// Counts satisfied fields and needs all ten. Numeric fields accept equality for every
            /// type except Any, so "3+" matches 3 and above and "3-" matches 3 and below.
            /// </summary>
            public bool match(HandStrength handStrangth, PlayerAction playerAction, int numOfPlayer, Lead lead, int action, Position position, BoardTexture boardTexture, int boardHeight, int outs, BoolType allIn)
            {
                var t = 0;
                if (_handStrangth == HandStrength.Any || handStrangth == _handStrangth)
                    t++;
                if (_playerAction == PlayerAction.Any || playerAction == _playerAction)
                    t++;
                if (_numOfPlayerType == IntType.Any || numOfPlayer == _numOfPlayer)
                    t++;
                else if (numOfPlayer > _numOfPlayer && _numOfPlayerType == IntType.Plus)
                    t++;
                else if (numOfPlayer < _numOfPlayer && _numOfPlayerType == IntType.Minus)
                    t++;
                if (_lead == Lead.Any || lead == _lead)
                    t++;
                if (_actionType == IntType.Any || action == _action)
                    t++;
                else if (action > _action && _actionType == IntType.Plus)
                    t++;
                else if (action < _action && _actionType == IntType.Minus)
                    t++;
                if (_position == Position.Any || position == _position)
                    t++;
                if (_boardTexture == BoardTexture.Any || boardTexture == _boardTexture)
                    t++;
                if (_boardHeightType == IntType.Any || boardHeight == _boardHeight)
                    t++;
                else if (boardHeight > _boardHeight && _boardHeightType == IntType.Plus)
                    t++;
                else if (boardHeight < _boardHeight && _boardHeightType == IntType.Minus)
                    t++;
                if (_outsType == IntType.Any || outs == _outs)
                    t++;
                else if (outs > _outs && _outsType == IntType.Plus)
                    t++;
                else if (outs < _outs && _outsType == IntType.Minus)
                    t++;
                // The live all-in value is always True or False, so a row matches it exactly or
                // via Any.
                if (_allIn == BoolType.Any || _allIn == allIn)
                    t++;
                return t == 10;
            }

            /// <summary>
            /// Expects exactly eleven fields: strength, action, players, lead, raises and calls,
            /// position, texture, board height, outs, all-in and the one-based coach line. "@"
            /// makes a field Any.
            /// </summary>
            public bool parse(string str, int indx)
            {
                // Whitespace runs become single tabs, so leading or trailing whitespace adds an
                // empty field and the line is rejected by the count check.
                str = Regex.Replace(str, @"\s+", "\t");
                var words = str.Split('\t');
                if (words.Length != 11)
                {
                    GMscript.print("error in line " + indx + " " + str);
                    GMscript.print("not enough words" );
                    return false;
                }
                int inx = 0;
                // Enum names must match exactly; an unknown name or bad number throws and is
                // caught below, which reports the failing field through inx.
                try
                {
                    for (inx = 0; inx < words.Length; inx++)
                    {
                        switch (inx)
                        {
                            case 0:
                                if (words[inx] == "@")
                                    _handStrangth = HandStrength.Any;
                                else
                                    _handStrangth = (HandStrength)Enum.Parse(typeof(HandStrength), words[inx]);
                                break;
                            case 1:
                                if (words[inx] == "@")
                                    _playerAction = PlayerAction.Any;
                                else
                                    _playerAction = (PlayerAction)Enum.Parse(typeof(PlayerAction), words[inx]);
                                break;
                            case 2:
                                if (words[inx] == "@")
                                    _numOfPlayerType = IntType.Any;
                                else
                                {
                                    // Only the first character is read as a digit. Any second
                                    // character other than '+' means Minus.
                                    _numOfPlayer = (int)char.GetNumericValue(words[inx][0]);
                                    _numOfPlayerType = words[inx].Length == 1 ? IntType.Exact : (words[inx][1] == '+') ?
                                         IntType.Plus : IntType.Minus;
                                }
                                break;
                            case 3:
                                // Only "1" means Yes; any other text means No.
                                if (words[inx] == "@")
                                    _lead = Lead.Any;
                                else
                                    _lead = words[inx] == "1" ? Lead.Yes : Lead.No;
                                break;
                            case 4:
                                if (words[inx] == "@")
                                    _actionType = IntType.Any;
                                else
                                {
                                    // Same one-digit-plus-sign format as the player count; a
                                    // non-digit first character gives -1 rather than an error.
                                    _action = (int)char.GetNumericValue(words[inx][0]);
                                    _actionType = words[inx].Length == 1 ? IntType.Exact : (words[inx][1] == '+') ?
                                  IntType.Plus : IntType.Minus;
                                }
                                break;
                            case 5:
                                if (words[inx] == "@")
                                    _position = Position.Any;
                                else
                                    _position = (Position)Enum.Parse(typeof(Position), words[inx]);
                                break;
                            case 6:
                                if (words[inx] == "@")
                                    _boardTexture = BoardTexture.Any;
                                else
                                    _boardTexture = (BoardTexture)Enum.Parse(typeof(BoardTexture), words[inx]);
                                break;
                            case 7:
                                if (words[inx] == "@")
                                    _boardHeightType = IntType.Any;
                                else
                                {
                                    // Board height uses the same format; the live value only
                                    // ranges from 0 to 3.
                                    _boardHeight = (int)char.GetNumericValue(words[inx][0]);
                                    _boardHeightType = words[inx].Length == 1 ? IntType.Exact : (words[inx][1] == '+') ?
                                        IntType.Plus : IntType.Minus;
                                }
                                break;
                            case 8:
                                if (words[inx] == "@")
                                    _outsType = IntType.Any;
                                else
                                {
                                    // Outs can take two digits, as in "12+".
                                    var digits = Regex.Match(words[inx], @"^\d+").Value;
                                    // A field with no leading digits gives an empty string, which
                                    // Convert.ToInt32 rejects, so the line fails.
                                    _outs = Convert.ToInt32(digits);
                                    // The character after the digits sets the type: "12+" is Plus,
                                    // "10" is Exact, and "7-" or any other suffix is Minus.
                                    _outsType = words[inx].Length == digits.Length ? IntType.Exact : (words[inx][digits.Length] == '+') ?
                                         IntType.Plus : IntType.Minus;
                                }
                                break;
                            case 9:
                                // Like lead, only "1" counts as True; any other text is False.
                                if (words[inx] == "@")
                                    _allIn = BoolType.Any;
                                else if (words[inx] == "1")
                                    _allIn = BoolType.True;
                                else
                                    _allIn = BoolType.False;
                                break;
                            case 10:
                                // The file uses one-based line numbers: "1" becomes index 0, which
                                // coach treats as approval, and "5" selects coachList[4].
                                _row = Convert.ToInt32(words[inx]) - 1;
                                break;


                        }
                    }
                }
                catch
                {
                    GMscript.print("error in line " + indx + " " + "word number " + inx + " " + str);
                    return false;
                }
                return true;
            }
        }
    }
}
