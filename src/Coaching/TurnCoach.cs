/*
 * Judges one seat's action on the turn and returns a coaching text with a score, looked up in a
 * rule table read from a text asset. coach builds the player's hand from hole and common cards,
 * reduces it and the betting state to twelve features, and asks Table.find for every TurnRow whose
 * columns all match. When several match, one is picked at random. The picked row number indexes
 * coachList, whose lines parseCoachLines has stripped of their leading numbers. correction then
 * gets the last word, and any non-null result it returns replaces the table's. The base TxtReader
 * must have filled coachList and tableList before the constructor builds the table.
 */
namespace Coaching
{
    using UnityEngine;
    using System.Collections.Generic;
    using PokerBot;
    using PokerBot.Game;
    using static Global.Enums;
    using PokerBot.Strategy;

    public class TurnCoach : TxtReader, ICoacing
    {
        /// <summary>
        /// Built once in the constructor from tableList and read by every coach call.
        /// </summary>
        private Table table;
        private Hand hand;
        /// <summary>
        /// Fixed texts that correction returns with a score of -1 in place of the table's text.
        /// </summary>
        private string correction8 = "Bluffing the short stack is not an effective move.";
        private string correction9 = "Min bets are not giving you any advantage.";
        private string correction12 = "This is far too much.";
        //------------------------------------
        public TurnCoach(TextAsset coachFile, TextAsset tableFile)
            : base(coachFile, tableFile)
        {
            // Rows that fail to parse are dropped here, so the table may hold fewer rows than
            // tableList has lines.
            table = new Table(tableList);
            // Runs after the table is built; it rewrites only coachList, which the table does not
            // read.
            parseCoachLines();
        }

        //----------------------------------------
        public CoachingRslt coach(Dealer dlrPtr, XPlayer_action userAction, double toCall, bool userOnly)
        {
            // Anything but the turn street, or another seat's move when userOnly is set, gets an
            // empty, neutral result.
            if (dlrPtr.getStreet() != Global.Enums.Street.TURN || userOnly && userAction.p_index != dlrPtr.get_user_index())
            {
                return new CoachingRslt(string.Empty, 0);
            }

            // Stays an empty text with score 0 when no table row matches.
            CoachingRslt result = new CoachingRslt(string.Empty, 0);

            // Hole cards are added with the flag false and common cards with true; HandRec.rec
            // then returns the hand the rest of the method reads, including best_five and
            // commons_crds.
            Hand hand = new Hand();

            hand.add_card(dlrPtr.getPlayerById(userAction.p_index).holeCards[0],false);
            hand.add_card(dlrPtr.getPlayerById(userAction.p_index).holeCards[1],false);

            foreach (Card c in dlrPtr.common)
            {
                hand.add_card(c, true);
            }

            HandRec hndRec = new HandRec();
            hand = hndRec.rec(hand);

            PostFlopRec pfr = new PostFlopRec();
            // draw carries the hand value, pair and two-pair kinds, kicker, outs and niceHand flag
            // that the strength ladder below reads.
            DrawType draw = pfr.rec(hand.hole_cards, hand.commons_crds);

            // The seat leads when it made the last raise of the previous street.
            bool isLead = dlrPtr.lastRaiserPrvStreet == userAction.p_index;

            // recCommon looks only at the common cards; its forStright and sameColor values feed
            // boardTexture below.
            CommonType commonType = pfr.recCommon(hand.commons_crds);

            Global.Enums.Position position = dlrPtr.getPosition(userAction.p_index);

            // Set when the previous street's last raiser has checked anywhere among this street's
            // actions so far; it pushes the seat into the Last position bucket below.
            bool leaderChecked = false;
            foreach (ActionInfo ai in dlrPtr.allActionsInStreet)
            {
                if (ai.action == Action.Check && ai.id == dlrPtr.lastRaiserPrvStreet)
                    leaderChecked = true;
            }

            // True unless a flop card outranks the turn card at index 3; a tie still counts as
            // higher. The loop runs to 4 but compares only indices 0 to 2, and it needs at least
            // four common cards.
            bool TurnIsHigher = true;

            for (int i = 0; i < 4; i++)
            {
                if (i < 3 && hand.commons_crds[i].value > hand.commons_crds[3].value)
                {
                    TurnIsHigher = false;
                    break;
                }
            }

            // An ordered ladder where the first test that holds wins, so a case fitting two rungs
            // gets the earlier one. With no over, high or middle pair and under 8 outs the hand is
            // Nothing; with 8 or more outs and no over or high pair it is Draw; middle pairs and
            // bad two pairs come before the top-pair tests, which split on the kicker and on
            // whether best_five[4] is below 12; anything unmatched falls to Nothing.
            HandStrength handStrangth = (draw.handVal <= 1 && draw.pairType != PairType.over && draw.pairType != PairType.high
                                        && draw.pairType != PairType.middle && draw.outs < 8) ? HandStrength.Nothing :
                                         (draw.handVal <= 1 && draw.pairType != PairType.over && draw.pairType != PairType.high
                                        && draw.outs >= 8) ? HandStrength.Draw
                                      : ((draw.handVal == 1) && draw.pairType == PairType.middle)
                                      || draw.towPairsType == TowPairsType.bad ? HandStrength.MiddlePair
                                      : (draw.handVal == 1) && draw.pairType == PairType.high
                                      && hand.best_five[4].value < 12 && draw.kicker == Kicker.high ? HandStrength.VulnerableTopPair
                                      : ((draw.handVal == 1) && (draw.pairType == PairType.high)
                                      && draw.kicker != Kicker.high && draw.kicker != Kicker.med && hand.best_five[4].value >= 12)
                                      || draw.towPairsType == TowPairsType.topPairBadKicker ? HandStrength.TopPairBadKicker
                                      : ((draw.handVal == 1) && (draw.pairType == PairType.high)
                                      && hand.best_five[4].value >= 12 && draw.kicker == Kicker.high) || draw.towPairsType == TowPairsType.topPairGoodKicker ? HandStrength.SolidTopPair
                                      : (draw.pairType == PairType.over || (draw.handVal >= 2
                                        && draw.towPairsType != TowPairsType.bad && draw.niceHand)) ? HandStrength.Monster : HandStrength.Nothing;

            // Hands that fell through the ladder to Nothing still count as a Draw when they have 8
            // or more outs.
            if (handStrangth == HandStrength.Nothing && draw.outs >= 8)
                handStrangth = HandStrength.Draw;

            bool hasAce = false;
            // All-in calls and raises fold into Call and Raise, and any other action type is
            // treated as Check.
            PlayerAction playerAction = (userAction.action_type == Global.Enums.Action.Call) ? PlayerAction.Call : (userAction.action_type == Global.Enums.Action.Check) ? PlayerAction.Check :
                                         (userAction.action_type == Global.Enums.Action.Fold) ? PlayerAction.Fold : (userAction.action_type == Global.Enums.Action.Raise) ? PlayerAction.Raise :
                                         (userAction.action_type == Global.Enums.Action.AllInCall) ? PlayerAction.Call : (userAction.action_type == Global.Enums.Action.AllInRaise) ? PlayerAction.Raise : PlayerAction.Check;
            int numOfPlayer = dlrPtr.activePlayersCount();
            BoolType lead = isLead ? BoolType.True : BoolType.False;
            // Only the game's LAST position, or the leader-checked case, maps to Last; every other
            // seat is First.
            Position pos = (position == Global.Enums.Position.LAST || leaderChecked) ? Position.Last : Position.First;
            // Wet when forStright is 1 or at least four common cards share a colour; otherwise
            // Dry.
            BoardTexture boardTexture = (commonType.forStright == 1 || commonType.sameColor >= 4) ? BoardTexture.Wet : BoardTexture.Dry;
            int highCards = 0;

            // Scores the four common cards: the first ace adds 2, later aces add nothing, and each
            // card valued 11 to 13 adds 1. Example: A, A, K, 5 gives 2 + 0 + 1 + 0 = 3.
            for (int i = 0; i < 4; i++)
            {
                if (hand.commons_crds[i].value == 14)
                {
                    if (!hasAce)
                    {
                        highCards += 2;
                        hasAce = true;
                    }
                }
                else if (hand.commons_crds[i].value >= 11)
                {
                    highCards += 1;
                }
            }

            // 1 when the call's share of the final pot is below outs/46. Example: toCall 20 into
            // pot 80 gives 20/100 = 0.2; 9 outs give 9/46 ≈ 0.196, so 0, while 10 outs give ≈
            // 0.217, so 1. If pot and toCall are both 0 the division gives NaN, the test fails and
            // the value is 0.
            int potOdds = ((toCall / (dlrPtr.getPot() + toCall)) < (draw.outs / 46.0)) ? 1 : 0;
            // raisers counts this street's raisers, while the entry at index 1 of
            // NumOfRaisesPerStreet fills the table's flop-raise column.
            int raisers = dlrPtr.numOfRaisersInStreert;
            int raisesInFlop = dlrPtr.NumOfRaisesPerStreet[1];
            bool isAllIn = dlrPtr.allInAfterBet(userAction);

            // Arguments go in the same order as TurnRow.match's columns; the result lists the _row
            // value of every matching row, in table order.
            List<int> findRowNums = table.find(handStrangth, playerAction, numOfPlayer, lead, raisers, raisesInFlop, pos, boardTexture, (TurnIsHigher) ? BoolType.True : BoolType.False, highCards, potOdds, isAllIn ? BoolType.True : BoolType.False);
            if (findRowNums.Count > 0)
            {
                int actualRowIndex = 0;
                // With several matches one index is drawn uniformly from 0 to Count - 1, so the
                // same situation can give different advice on different calls.
                if (findRowNums.Count > 1)
                    actualRowIndex = EngineConfig.random().Next(findRowNums.Count);

                // A row number of 0 comes from a last column of 1; it yields no text and a score
                // of 1 instead of reading coachList[0].
                if (findRowNums[actualRowIndex] != 0)
                {
                    result = new CoachingRslt(coachList[findRowNums[actualRowIndex]], -1);
                }
                else result = new CoachingRslt(string.Empty, 1);

                // correction runs only when some row matched, and a non-null result from it
                // overrides both outcomes above.
                CoachingRslt r = correction(dlrPtr, findRowNums[actualRowIndex], playerAction, handStrangth, hand, userAction,draw);

                if (r != null)
                {
                    result = r;
                }
            }

            return result;
        }
        //---------------------
        private CoachingRslt correction(Dealer dlrPtr, int rIndx, PlayerAction playerAction, HandStrength handStrangth, Hand hand, XPlayer_action xAction,DrawType draw)
        {
            // Stays null when none of the checks apply, leaving coach's table result in place; the
            // checks are tried in order and the first that fires decides.
            CoachingRslt r = null;
            // maxBet is read from the acting player's betInfo rather than from the action itself.
            double maxBet = dlrPtr.getPlayerById(xAction.p_index).betInfo.maxBet;

            // A max bet under 10 big blinds, or under 30% of the pot, ends the method early for
            // every action but a fold, with an empty text and a score of 1. Example: big 2 and
            // maxBet 15 gives 7.5 < 10, so a call or raise returns here; a fold falls through to
            // the checks below.
            if (((maxBet / dlrPtr.big) < 10 || (maxBet / dlrPtr.getPot()) < 0.3))
            {
                if (xAction.action_type != Action.Fold)
                {
                    return new CoachingRslt(string.Empty, 1);
                }
            }
            // Raising with handVal 0 and no niceHand while dlrPtr.shortStack() holds draws
            // correction8.
            if (dlrPtr.shortStack() && draw.handVal == 0 && !draw.niceHand && playerAction == PlayerAction.Raise)
            {
                r = new CoachingRslt(correction8, -1);
            }
            else if (playerAction == PlayerAction.Raise && xAction.money_left > 0 && xAction.bet < (xAction.pot / 3.0))
            {
                // A raise below a third of the action's pot that still leaves chips behind draws
                // correction9; with pot 90, a bet of 25 is under 30 and qualifies.
                r = new CoachingRslt(correction9, -1);
            }
            else if (playerAction == PlayerAction.Raise && dlrPtr.numOfRaisersInStreert < 2 && xAction.bet > (xAction.pot * 1.5))
            {
                // With fewer than two raisers in the street, a raise above 1.5 times the pot draws
                // correction12; pot 40 makes any bet over 60 count.
                r = new CoachingRslt(correction12, -1);
            }
            else if (rIndx == 16 && hand.best_five[4].value == hand.best_five[3].value && (hand.commons_crds[3].value == hand.best_five[4].value))
            {
                // Row 16 is overridden to an empty text with score 1 when the last two best_five
                // cards share a value equal to the turn card's.
                r = new CoachingRslt(string.Empty, 1);
            }

            return r;
        }

        //----------------------------------------
        private void parseCoachLines()
        {
            // Strips leading digits, a dot and any tabs, so "12.\tCall here" becomes "Call here";
            // a line whose digits are not followed by a dot is left unchanged.
            System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"^\d*\.\t*");
            for (int i = 0; i < coachList.Count; i++)
            {
                coachList[i] = rg.Replace(coachList[i], string.Empty);
            }
        }
        //-----------------------------------
        class TurnRow
        {
            /// <summary>
            /// Each numeric criterion pairs a value with its IntType; the others use a BoolType or
            /// an enum whose Any member is the wildcard written as "@".
            /// </summary>
            HandStrength _handStrangth;
            PlayerAction _playerAction;
            int _numOfPlayer;
            IntType _numOfPlayerType;
            BoolType _lead;
            int _raisesInStreet;
            IntType _raisesInStreetType;
            int _raisesInFlop;
            IntType _raisesInFlopType;
            Position _position;
            BoardTexture _boardTexture;
            BoolType _TurnIsHigher;
            int _numOfHighCards;
            IntType _numOfHighCardsType;
            int _potOdds;
            IntType _potOddsType;
            BoolType _allIn;

            /// <summary>
            /// _parsed tells whether the row was read whole; the table keeps only such rows.
            /// </summary>
            public TurnRow(string str, int indx)
            {
                _parsed = parse(str, indx);
            }
            /// <summary>
            /// _row is the last column minus 1, the coachList index that find returns.
            /// </summary>
            public int _row { get; private set; }
            public bool _parsed { get; private set; }
            //----------------------
            public bool match(HandStrength handStrangth,
                              PlayerAction playerAction, int numOfPlayer, BoolType lead, int raisesInStreet, int raisesInFlop, Position position,
                              BoardTexture boardTexture, BoolType TurnIsHigher, int numOfHighCards, int potOdds, BoolType allIn)

            {
                // Counts satisfied criteria. A numeric column passes on Any or an exact hit, and
                // otherwise on a larger value for Plus or a smaller one for Minus. Example: a
                // stored 3 with Plus accepts 3 or 4 players but not 2.
                int m = 0;
                if (_handStrangth == HandStrength.Any || handStrangth == _handStrangth)
                    m++;
                if (_playerAction == PlayerAction.Any || playerAction == _playerAction)
                    m++;
                if (_numOfPlayerType == IntType.Any || numOfPlayer == _numOfPlayer)
                    m++;
                else if (numOfPlayer > _numOfPlayer && _numOfPlayerType == IntType.Plus)
                    m++;
                else if (numOfPlayer < _numOfPlayer && _numOfPlayerType == IntType.Minus)
                    m++;
                if (_lead == BoolType.Any || lead == _lead)
                    m++;
                if (_raisesInStreetType == IntType.Any || raisesInStreet == _raisesInStreet)
                    m++;
                else if (raisesInStreet > _raisesInStreet && _raisesInStreetType == IntType.Plus)
                    m++;
                else if (raisesInStreet < _raisesInStreet && _raisesInStreetType == IntType.Minus)
                    m++;
                if (_raisesInFlopType == IntType.Any || raisesInFlop == _raisesInFlop)
                    m++;
                else if (raisesInFlop > _raisesInFlop && _raisesInFlopType == IntType.Plus)
                    m++;
                else if (raisesInFlop < _raisesInFlop && _raisesInFlopType == IntType.Minus)
                    m++;
                if (_position == Position.Any || position == _position)
                    m++;
                if (_boardTexture == BoardTexture.Any || boardTexture == _boardTexture)
                    m++;
                if (TurnIsHigher == _TurnIsHigher || _TurnIsHigher == BoolType.Any)
                    m++;
                if (_numOfHighCardsType == IntType.Any || numOfHighCards == _numOfHighCards)
                    m++;
                else if (numOfHighCards > _numOfHighCards && _numOfHighCardsType == IntType.Plus)
                    m++;
                else if (numOfHighCards < _numOfHighCards && _numOfHighCardsType == IntType.Minus)
                    m++;
                if (_potOddsType == IntType.Any || potOdds == _potOdds)
                    m++;
                else if (potOdds > _potOdds && _potOddsType == IntType.Plus)
                    m++;
                else if (potOdds < _potOdds && _potOddsType == IntType.Minus)
                    m++;
                if (_allIn == BoolType.Any || _allIn == allIn)
                    m++;

                // Each criterion adds at most one, so m reaches 12 only when every one holds.
                return m == 12;

            }
            public bool parse(string str, int indx)
            {
                // Needs exactly 13 tab-separated columns: twelve criteria and the row number.
                string[] v = str.Split('\t');

                if (v.Length != 13)
                {
                    GMscript.print("error in line " + indx + " " + str);
                    GMscript.print("not enough words");
                    return false;
                }
                // Declared outside the try so the catch can report which column failed.
                int wordIndex = 0;


                try
                {
                    for (wordIndex = 0; wordIndex < v.Length; wordIndex++)
                    {
                        switch (wordIndex)
                        {

                            case 0:
                                {
                                    // "@" is the wildcard; other text must be a HandStrength
                                    // member name, or Enum.Parse throws and the row is rejected.
                                    if (v[wordIndex] == "@")
                                    {
                                        _handStrangth = HandStrength.Any;
                                    }
                                    else
                                        _handStrangth = (HandStrength)System.Enum.Parse(typeof(HandStrength), v[wordIndex]);
                                    break;
                                }
                            case 1:
                                {
                                    if (v[wordIndex] == "@")
                                    {
                                        _playerAction = PlayerAction.Any;
                                    }
                                    else
                                        _playerAction = (PlayerAction)System.Enum.Parse(typeof(PlayerAction), v[wordIndex]);
                                    break;
                                }
                            case 2:
                                {
                                    if (v[wordIndex] == "@")
                                    {
                                        _numOfPlayerType = IntType.Any;
                                    }
                                    else
                                    {
                                        // Only the first character is read as a digit, so values
                                        // run 0 to 9; a second character '+' means Plus and any
                                        // other second character means Minus. Example: "3+" gives
                                        // 3 with Plus, "3-" gives 3 with Minus.
                                        _numOfPlayer = (int)char.GetNumericValue(v[wordIndex][0]);
                                        _numOfPlayerType = (v[wordIndex].Length == 1) ? IntType.Exact : (v[wordIndex][1] == '+') ? IntType.Plus : IntType.Minus;
                                    }
                                    break;
                                }
                            case 3:
                                {
                                    // Only "1" means True; any text other than "@" means False.
                                    if (v[wordIndex] == "@")
                                    {
                                        _lead = BoolType.Any;
                                    }
                                    else
                                        _lead = (v[wordIndex] == "1") ? BoolType.True : BoolType.False;
                                    break;
                                }

                            case 4:
                                {
                                    if (v[wordIndex] == "@")
                                    {
                                        _raisesInStreetType = IntType.Any;
                                    }
                                    else
                                    {
                                        _raisesInStreet = (int)char.GetNumericValue(v[wordIndex][0]);

                                        _raisesInStreetType = (v[wordIndex].Length == 1) ? IntType.Exact : (v[wordIndex][1] == '+') ? IntType.Plus : IntType.Minus;
                                    }
                                    break;
                                }
                            case 5:
                                {
                                    if (v[wordIndex] == "@")
                                    {
                                        _raisesInFlopType = IntType.Any;
                                    }
                                    else
                                    {
                                        _raisesInFlop = (int)char.GetNumericValue(v[wordIndex][0]);

                                        _raisesInFlopType = (v[wordIndex].Length == 1) ? IntType.Exact : (v[wordIndex][1] == '+') ? IntType.Plus : IntType.Minus;
                                    }
                                    break;
                                }

                            case 6:
                                {
                                    if (v[wordIndex] == "@")
                                    {
                                        _position = Position.Any;
                                    }
                                    else
                                        _position = (Position)System.Enum.Parse(typeof(Position), v[wordIndex]);
                                    break;
                                }
                            case 7:
                                {
                                    if (v[wordIndex] == "@")
                                    {
                                        _boardTexture = BoardTexture.Any;
                                    }
                                    else
                                        _boardTexture = (BoardTexture)System.Enum.Parse(typeof(BoardTexture), v[wordIndex]);
                                    break;
                                }
                            case 8:
                                {
                                    // No "@" test here: a first digit 1 gives True, 0 gives False,
                                    // and any other first character, including "@" whose numeric
                                    // value is -1, gives Any.
                                    _TurnIsHigher = ((char.GetNumericValue(v[wordIndex][0])) == 1) ? BoolType.True : ((char.GetNumericValue(v[wordIndex][0]) == 0) ? BoolType.False : BoolType.Any);
                                    break;
                                }
                            case 9:
                                {
                                    if (v[wordIndex] == "@")
                                    {
                                        _numOfHighCardsType = IntType.Any;
                                    }
                                    else
                                    {
                                        _numOfHighCards = (int)char.GetNumericValue(v[wordIndex][0]);

                                        _numOfHighCardsType = (v[wordIndex].Length == 1) ? IntType.Exact : (v[wordIndex][1] == '+') ? IntType.Plus : IntType.Minus;
                                    }
                                    break;
                                }
                            case 10:
                                {
                                    if (v[wordIndex] == "@")
                                    {
                                        _potOddsType = IntType.Any;
                                    }
                                    else
                                    {
                                        _potOdds = (int)char.GetNumericValue(v[wordIndex][0]);

                                        _potOddsType = (v[wordIndex].Length == 1) ? IntType.Exact : (v[wordIndex][1] == '+') ? IntType.Plus : IntType.Minus;}
                                    break;
                                }
                            case 11:
                                {
                                    // "1" means True, "@" means Any, and anything else False, as
                                    // in the lead column.
                                    if (v[wordIndex] == "@")
                                    {
                                        _allIn = BoolType.Any;
                                    }
                                    else if (v[wordIndex] == "1")
                                    {
                                        _allIn = BoolType.True;
                                    }
                                    else
                                        _allIn = BoolType.False;
                                    break;
                                }
                            case 12:
                                {
                                    // Convert.ToInt32 throws on non-numeric text, which rejects
                                    // the row; subtracting 1 turns the table's row number into a
                                    // coachList index.
                                    _row = System.Convert.ToInt32(v[wordIndex]) - 1;
                                    break;
                                }

                        }
                    }
                }
                catch
                {
                    // Any exception in a column lands here, logs the line and column, and marks
                    // the row unparsed.
                    GMscript.print("error in line " + indx + " word number " + wordIndex + " " + str);
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Any is the wildcard set by "@" in the table; coach only ever passes concrete strengths.
        /// </summary>
        enum HandStrength
        {
            Nothing,
            Draw,
            Middle,
            MiddlePair,
            VulnerableTopPair,
            SolidTopPair,
            TopPairBadKicker,
            Monster,
            Any
        }

        enum PlayerAction
        {
            Check, Call, Raise, Fold, Any
        }
        /// <summary>
        /// Plus and Minus also accept the exact value, Exact accepts only it, and Any accepts
        /// everything.
        /// </summary>
        enum IntType
        {
            Plus, Minus, Exact, Any
        }
        enum BoolType
        {
            True, False, Any
        }
        /// <summary>
        /// Table-side positions; coach maps the game's own Position onto First or Last.
        /// </summary>
        enum Position
        {
            First, Last, Any
        }
        enum BoardTexture
        {
            Dry, Wet, Any
        }
        class Table
        {
            List<TurnRow> rows;
            /// <summary>
            /// indx counts every input line, rejected ones included, so logged numbers are 0-based
            /// positions in tableList.
            /// </summary>
            public Table(List<string> tableList)
            {
                rows = new List<TurnRow>();
                int indx = 0;
                foreach (string s in tableList)
                {
                    TurnRow turnRow = new TurnRow(s, indx);
                    if (turnRow._parsed)
                        rows.Add(turnRow);
                    indx++;
                }
            }

            public List<int> find(HandStrength handStrangth, PlayerAction playerAction, int numOfPlayer, BoolType lead, int raisesInStreet,int raisesInFlop, Position position,
                                BoardTexture boardTexture, BoolType TurnIsHigher, int numOfHighCards, int potOdds, BoolType allIn)
            {
                var r = new List<int>();
                // Scans every row; several rows may match, and equal _row values may repeat in the
                // list.
                foreach (TurnRow row in rows)
                {
                    if (row.match(handStrangth, playerAction, numOfPlayer, lead, raisesInStreet,raisesInFlop, position,
                                boardTexture, TurnIsHigher, numOfHighCards, potOdds, allIn))
                    {
                        r.Add(row._row);
                    }
                }
                return r;
            }
        }
    }
}
