/*
 * Produces coaching feedback on a player's river action by matching the current situation against
 * rules from a tab-separated table. The constructor turns each table line into a RiverRow, keeps
 * only rows that parse, and strips numbering from the coaching text lines. coach reads the
 * dealer's state and derives twelve features: hand strength, action, player count, raises on
 * river, turn and flop, position, lead, board texture, river flush completion, improvement and
 * all-in. It then asks the Table for every row whose criteria all fit and picks one at random to
 * choose a coaching text line. correction may finally replace that result with a fixed message or
 * an empty result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using PokerBot;
using PokerBot.Game;
using Global;
using static Global.Enums;
using PokerBot.Strategy;
using Action = Global.Enums.Action;

namespace Coaching {
    public class RiverCoach : TxtReader, ICoacing {
        /// <summary>
        /// In each of these enums, Any is what a table cell of "@" parses to, and it makes that
        /// criterion accept every value; coach itself never passes Any.
        /// </summary>
        enum HandStrength { Any, Nothing, Middle, TopPair, Over2Pair, Monster, Nuts};
        enum PlayerAction { Check, Call, Raise, Fold, Any };
        /// <summary>
        /// Plus and Minus also accept equality because match tests equality first, so a cell of
        /// "2+" means two or more and "2-" means two or fewer.
        /// </summary>
        enum IntType { Plus, Minus, Exact, Any};
        enum Position {First, Last, Any};
        enum BoolType {True, False, Any};
        enum BoardTexture { Dry, Wet, Any};
        /// <summary>
        /// Holds the parsed rules in file order; several rows may fit the same situation, and find
        /// returns all of them.
        /// </summary>
        class Table {
            List<RiverRow> rows;
            /// <summary>
            /// Rows are added only when parse returns true.
            /// </summary>
            public Table (List<string> tableList) {
                rows = new List<RiverRow>();
                int indx = 0;
                foreach(string str in tableList) {
                    // indx counts every line of tableList, rejected ones included, so error
                    // messages point at the true line; it plays no part in matching.
                    RiverRow row = new RiverRow(str, indx);
                    if(row._parsed) {
                        rows.Add(row);
                    }
                    indx++;
                }
            }

            /// <summary>
            /// Returns the _row of each fitting row in table order; an empty list leaves coach with
            /// its default empty result of value 0.
            /// </summary>
            public List<int> find(HandStrength handStrangth, PlayerAction playerAction, int numOfPlayer, int raisesInStreet, Position position, BoolType lead, int raisesInTurn, int raisesInFlop, BoardTexture boardTexture, bool riverHitDraw, bool improvedNow, BoolType allIn) {
                List<int> lst = new List<int>();
	            foreach(RiverRow ln in rows) {
		            if(ln.match(handStrangth, playerAction, numOfPlayer, raisesInStreet, position, lead, raisesInTurn, raisesInFlop, boardTexture, riverHitDraw, improvedNow, allIn)) {
			            lst.Add(ln._row);
		            }
	            }
	            return lst;
            }
        }

        /// <summary>
        /// One rule: twelve criteria plus _row, the zero-based index of the coaching text it points
        /// to. Integer criteria are stored as a number plus an IntType that says how to compare.
        /// </summary>
        class RiverRow {
            public int _row { get; private set; }
            /// <summary>
            /// False when the cell count is wrong or a cell fails to parse; Table then discards the
            /// row.
            /// </summary>
            public bool _parsed { get; private set; }
            HandStrength _handStrangth;
            PlayerAction _playerAction;
            int _numOfPlayer;
            IntType _numOfPlayerType;
            int _raisesInStreet;
            IntType _raisesInStreetType;
            Position _position;
            BoolType _lead;
            int _raisesInTurn;
            IntType _raisesInTurnType;
            int _raisesInFlop;
            IntType _raisesInFlopType;
            BoardTexture _boardTexture;
            BoolType _riverHitDraw;
            BoolType _improvedNow;
            BoolType _allIn;

            public RiverRow(string str, int indx) {
                _parsed = parse(str, indx);
            }
            /// <summary>
            /// fit counts the criteria that pass, and only all twelve passing gives a match.
            /// Example: a row with players "3+", raises in street "0" and Any elsewhere accepts 3
            /// or 4 players with no river raises, but rejects 2 players or one raise.
            /// </summary>
            public bool match (HandStrength handStrangth, PlayerAction playerAction, int numOfPlayer, int raisesInStreet, Position position, BoolType lead, int raisesInTurn, int raisesInFlop, BoardTexture boardTexture, bool riverHitDraw, bool improvedNow, BoolType allIn) {
                int fit = 0;
                if(_handStrangth == HandStrength.Any || handStrangth == _handStrangth) {
                    fit++;
                }
                if(_playerAction == PlayerAction.Any || playerAction == _playerAction) {
                    fit++;
                }
                // The same three-way test is used for every integer criterion: Any or equal
                // passes, otherwise Plus passes larger inputs and Minus smaller ones.
                if(_numOfPlayerType == IntType.Any || numOfPlayer == _numOfPlayer) {
                    fit++;
                } else if(numOfPlayer > _numOfPlayer && _numOfPlayerType == IntType.Plus) {
                    fit++;
                } else if(numOfPlayer < _numOfPlayer && _numOfPlayerType == IntType.Minus) {
                    fit++;
                }

                if(_lead == BoolType.Any || lead == _lead) {
                    fit++;
                }
                if(_raisesInStreetType == IntType.Any || raisesInStreet == _raisesInStreet) {
                    fit++;
                } else if(raisesInStreet> _raisesInStreet && _raisesInStreetType == IntType.Plus) {
                    fit++;
                } else if(raisesInStreet < _raisesInStreet && _raisesInStreetType == IntType.Minus) {
                    fit++;
                }
                if(_raisesInFlopType == IntType.Any || raisesInFlop == _raisesInFlop) {
                    fit++;
                } else if(raisesInFlop > _raisesInFlop && _raisesInFlopType == IntType.Plus) {
                    fit++;
                } else if(raisesInFlop < _raisesInFlop && _raisesInFlopType == IntType.Minus) {
                    fit++;
                }

                if(_raisesInTurnType == IntType.Any || raisesInTurn == _raisesInTurn) {
                    fit++;
                } else if(raisesInTurn > _raisesInTurn && _raisesInTurnType == IntType.Plus) {
                    fit++;
                } else if(raisesInTurn< _raisesInTurn && _raisesInTurnType == IntType.Minus) {
                    fit++;
                }

                if(_position == Position.Any || position == _position) {
                    fit++;
                }

                if(_boardTexture == BoardTexture.Any || boardTexture == _boardTexture) {
                    fit++;
                }

                // The input is a plain bool here, so True and False are checked against it
                // separately rather than compared as enums.
                if(_riverHitDraw == BoolType.Any || (_riverHitDraw == BoolType.True && riverHitDraw) || (_riverHitDraw == BoolType.False && !riverHitDraw)) {
                    fit++;
                }
                if(_improvedNow == BoolType.Any || (_improvedNow == BoolType.True && improvedNow) || (_improvedNow == BoolType.False && !improvedNow)) {
                    fit++;
                }

                // coach passes only True or False for allIn, so Any is the only wildcard here.
                if(_allIn == BoolType.Any || _allIn == allIn) {
                    fit++;
                }

                return fit == 12;
            }

            /// <summary>
            /// Expects exactly 13 tab-separated cells in the fixed column order below. An unknown
            /// enum name, an empty cell whose first character is read, or a non-number in the last
            /// column throws; the catch logs the line and the word number and returns false.
            /// </summary>
            public bool parse(string str, int indx) {
                string[] words = str.Split('\t');
                if(words.Length != 13) {
                    GMscript.print("error in line " + indx + " " + str);
                    GMscript.print("not enough words");
                    return false;
                }

                int wordNum = 0;
                try {
                    for(wordNum = 0; wordNum < words.Length;wordNum++) {
                        switch(wordNum) {
                            case 0: //Hand strength
                                if(words[wordNum] == "@") {
                                    _handStrangth = HandStrength.Any;
                                } else {
                                    _handStrangth = (HandStrength)Enum.Parse(typeof(HandStrength), words[wordNum]);
                                }
                                break;
                            case 1: //Player's action
                                if(words[wordNum] == "@") {
                                    _playerAction = PlayerAction.Any;
                                } else {
                                    _playerAction = (PlayerAction)Enum.Parse(typeof(PlayerAction), words[wordNum]);
                                }
                                break;
                            case 2: //Number of players
                                if(words[wordNum] == "@") {
                                   _numOfPlayerType = IntType.Any;
                                } else { 
                                    // Only the first character is read as the number, so counts
                                    // are single digits: "3" gives 3 Exact, "3+" gives 3 Plus, and
                                    // any other second character gives Minus. A non-digit first
                                    // character becomes -1 instead of throwing.
                                    _numOfPlayer = (int)char.GetNumericValue(words[wordNum][0]);
                                    _numOfPlayerType = (words[wordNum].Length == 1) ? IntType.Exact : ( words[wordNum][1] == '+') ?  IntType.Plus : IntType.Minus;
                                }
                                break;
                            case 3: //Raises in street
                                if(words[wordNum] == "@") {
                                    _raisesInStreetType = IntType.Any;
                                } else {
                                    _raisesInStreet = (int)char.GetNumericValue(words[wordNum][0]);
                                    _raisesInStreetType = (words[wordNum].Length == 1) ? IntType.Exact : ( words[wordNum][1] == '+') ?  IntType.Plus : IntType.Minus;
                                }
                                break;
                            case 4: //Position
                                if(words[wordNum] == "@") {
                                    _position = Position.Any;
                                } else { 
                                    _position = (Position)Enum.Parse(typeof(Position), words[wordNum]);
                                }
                                break;
                            case 5: //Lead
                                if(words[wordNum] == "@") {
                                    _lead = BoolType.Any;
                                } else { 
                                    // Any cell other than "1" or "@", such as "0" or "yes", counts
                                    // as False.
                                    _lead = (words[wordNum] == "1") ? BoolType.True : BoolType.False;
                                }
                                break;
                            case 6: //Raises in Turn
                                if(words[wordNum] == "@") {
                                    _raisesInTurnType = IntType.Any;
                                } else {
                                    _raisesInTurn = (int)char.GetNumericValue(words[wordNum][0]);
                                    _raisesInTurnType = (words[wordNum].Length == 1) ? IntType.Exact : ( words[wordNum][1] == '+') ?  IntType.Plus : IntType.Minus;
                                }
                                break;
                            case 7: //Raises in Flop
                                if(words[wordNum] == "@") {
                                    _raisesInFlopType = IntType.Any;
                                } else {
                                    _raisesInFlop = (int)char.GetNumericValue(words[wordNum][0]);
                                    _raisesInFlopType = (words[wordNum].Length == 1) ? IntType.Exact : ( words[wordNum][1] == '+') ?  IntType.Plus : IntType.Minus;
                                }
                                break;
                            case 8: //Board texture
                                if(words[wordNum] == "@") {
                                    _boardTexture = BoardTexture.Any;
                                } else { 
                                    _boardTexture = (BoardTexture)Enum.Parse(typeof(BoardTexture), words[wordNum]);
                                }
                                break;
                            case 9: //River hit draw
                                // Only the first character is read: '1' sets True, '0' sets False,
                                // and anything else, "@" included, gives Any.
                                _riverHitDraw = (words[wordNum][0] == '1') ? BoolType.True : (words[wordNum][0] == '0') ? BoolType.False : BoolType.Any;
                                break;
                            case 10: //Improved now
                                _improvedNow = (words[wordNum][0] == '1') ? BoolType.True : (words[wordNum][0] == '0') ? BoolType.False : BoolType.Any;
                                break;
                            case 11: //All-in
                                if(words[wordNum] == "@") {
                                    _allIn = BoolType.Any;
                                } else {
                                    // Same rule as the lead cell: "1" is True and every other
                                    // value except "@" is False.
                                    _allIn = (words[wordNum] == "1") ? BoolType.True : BoolType.False;
                                }
                                break;
                            case 12: //Line number of the coaching text
                                 // The cell holds a one-based line number of the coaching file,
                                 // turned here into a coachList index; a cell of "1" gives 0,
                                 // which coach treats as "no text" with value 1.
                                 _row = Convert.ToInt32(words[wordNum]) -1;
                                break;
                        }
                    }
                } catch {
                    GMscript.print("error in line " + indx + " word number " + wordNum + " " + str);
                    return false;
                }
                return true;
            }
        }
        Table table;
        PokerBot.Game.Hand hand;

        /// <summary>
        /// tableList and coachList are inherited and are read only after base(coachFile, tableFile)
        /// has run, so the table can be built here.
        /// </summary>
        public RiverCoach(TextAsset coachFile, TextAsset tableFile):base(coachFile, tableFile) {
            table = new Table(tableList);
            parseCoachLines();
        }
        public CoachingRslt coach(Dealer dlrPtr, XPlayer_action userAction, double toCall, bool userOnly){
            // Off the river, or when userOnly is set and the action is by another seat, an empty
            // result with value 0 is returned. && binds tighter than ||, so userOnly only affects
            // the seat test.
            if(dlrPtr.getStreet() != Street.RIVER || userOnly && userAction.p_index != dlrPtr.get_user_index()) return new CoachingRslt(String.Empty, 0);
            CoachingRslt rslt = new CoachingRslt(String.Empty, 0);


            PokerBot.Game.Hand hand = new PokerBot.Game.Hand();
            // Hole cards go in first with false and board cards after with true; the index slices
            // further down assume the hole cards take the first two places.
            hand.add_card(dlrPtr.getPlayerById(userAction.p_index).holeCards[0], false);
            hand.add_card(dlrPtr.getPlayerById(userAction.p_index).holeCards[1], false);
            foreach(PokerBot.Game.Card cd in dlrPtr.common) {
		        hand.add_card(cd, true);
	        }
            hand = new HandRec().rec(hand);

            PostFlopRec postFlopRec = new PostFlopRec();
            DrawType draw = postFlopRec.rec(hand.hole_cards, hand.commons_crds);
        
            // True when this player made the last raise of the previous street.
            bool lead = dlrPtr.lastRaiserPrvStreet == userAction.p_index;

            CommonType commonType = postFlopRec.recCommon(hand.commons_crds);
            Global.Enums.Position position = dlrPtr.getPosition(userAction.p_index);

            // Set when the previous street's last raiser has checked on this street, which lets
            // the player be treated as acting last.
            bool leaderChecked = false;
            foreach(ActionInfo info in dlrPtr.allActionsInStreet) {
                if(info.action == Action.Check && info.id == dlrPtr.lastRaiserPrvStreet) {
                    leaderChecked = true;
                }
            }

            // The tests run in order, the first that holds wins, and the fallback is Nothing. A
            // hand value of at most 1 without an over, high or middle pair is Nothing. A middle
            // pair, a high pair with a low kicker or bad two pair is Middle. Top-pair two pair or
            // a nice one-pair hand is TopPair. Low two pair, an overpair or low-kicker trips is
            // Over2Pair. High two pair or a hand value of 3 or more is Monster.
            HandStrength hs = ((draw.handVal <= 1 && draw.pairType != PairType.over && draw.pairType != PairType.high && draw.pairType != PairType.middle)) ? HandStrength.Nothing
                    : (draw.handVal == 1 && draw.pairType == PairType.middle || (draw.pairType == PairType.high && draw.kicker != PokerBot.Strategy.Kicker.high && draw.kicker != PokerBot.Strategy.Kicker.med) || draw.towPairsType == TowPairsType.bad) ? HandStrength.Middle
                    : (draw.niceHand && draw.handVal == 1 || (draw.towPairsType == TowPairsType.topPairGoodKicker || draw.towPairsType == TowPairsType.topPairBadKicker)) ? HandStrength.TopPair
                    : (draw.niceHand && (draw.towPairsType == TowPairsType.low || draw.pairType == PairType.over || (draw.threeType == ThreeType.Trips && draw.kicker == PokerBot.Strategy.Kicker.low))) ? HandStrength.Over2Pair
                    : (draw.niceHand && (draw.towPairsType == TowPairsType.high || draw.handVal >= 3)) ? HandStrength.Monster
                    : HandStrength.Nothing;
            // A Monster is checked by estimating its losing chance against the other active
            // players: below 0.03 gives Nuts, above 0.3 Nothing, above 0.1 Middle, and 0.03 to 0.1
            // keeps Monster. Example: lose 0.2 turns a Monster into Middle.
            if(hs == HandStrength.Monster) {
                PFEStatisticResult result = PostFlopEstimation.calc(hand.Cards, dlrPtr.activePlayersCount() - 1, 0, true);
                if(result.lose < 0.03) {
                    hs = HandStrength.Nuts;
                } else if (result.lose > 0.1) {
                    if(result.lose > 0.3)
                        hs = HandStrength.Nothing;
                    else
                        hs = HandStrength.Middle;
                }
            }
            // All-in calls and raises count as Call and Raise; any other action type falls back to
            // Check.
            PlayerAction pa = (userAction.action_type == Action.Call)? PlayerAction.Call
                    : (userAction.action_type == Action.Check)? PlayerAction.Check
                    : (userAction.action_type == Action.Fold)? PlayerAction.Fold
                    : (userAction.action_type == Action.Raise)? PlayerAction.Raise
                    : (userAction.action_type == Action.AllInCall)? PlayerAction.Call
                    : (userAction.action_type == Action.AllInRaise)? PlayerAction.Raise
                    : PlayerAction.Check;

            int numOfPlayers = dlrPtr.activePlayersCount();
            BoolType isLead = (lead)? BoolType.True : BoolType.False;
            // Last applies to the last seat, and also when the previous aggressor has checked,
            // since the player then acts after that check.
            Position isLast = (position == Global.Enums.Position.LAST || leaderChecked)? Position.Last : Position.First;
            // Wet when at least four board cards share a suit or forStright equals 1; every other
            // board counts as Dry.
            BoardTexture isWet = (commonType.sameColor >= 4 || commonType.forStright == 1)? BoardTexture.Wet : BoardTexture.Dry;
            bool riverHitDraw = false;
            bool improvedNow;
            PokerBot.Game.Hand handBeforeRiver = new PokerBot.Game.Hand();
            // The first six cards are the two hole cards plus flop and turn, so this hand leaves
            // out the river card; improvedNow is true only when the full hand's kind_val is
            // greater.
            for(int i = 0; i < 6; i++){
                handBeforeRiver.add_card(hand.Cards[i], i>1);
            }
            handBeforeRiver = new HandRec().rec(handBeforeRiver);
            improvedNow = (handBeforeRiver.kind_val < hand.kind_val);
        
            // The board's most common suit on the flop, the turn and the river (the hole cards come
            // first in hand.Cards): 2, 2, then 3 means the river completed a flush draw.
            int seriesOnFlop = numOfMostCommonSeries(hand.Cards.GetRange(2, 3));
            // Turn and river counts add one board card each to the flop slice.
            int seriesOnTurn = numOfMostCommonSeries(hand.Cards.GetRange(2, 4));
            int seriesOnRiver = numOfMostCommonSeries(hand.Cards.GetRange(2, 5));
            if(seriesOnFlop == 2 && seriesOnTurn == 2 && seriesOnRiver == 3) {
                riverHitDraw = true;
            }

            // The river count comes from the street counter, while flop and turn are read from
            // slots 1 and 2 of NumOfRaisesPerStreet.
            int raisesOnRiver = dlrPtr.numOfRaisersInStreert;
            int raisesOnFlop = dlrPtr.NumOfRaisesPerStreet[1];
            int raisesOnTurn = dlrPtr.NumOfRaisesPerStreet[2];
            bool isAllIn = dlrPtr.allInAfterBet(userAction);
            BoolType allIn = (isAllIn)? BoolType.True : BoolType.False;
            // The arguments follow find's parameter order, with turn raises before flop raises.
            List<int> lst = table.find(hs, pa, numOfPlayers, raisesOnRiver, isLast, isLead, raisesOnTurn, raisesOnFlop, isWet, riverHitDraw, improvedNow, allIn);
            int lstIndx = 0;
            // With several fitting rows one is chosen at random, so the same spot can yield
            // different advice. Index 0 gives an empty text with value 1; other indexes give that
            // coaching line with value -1.
            if(lst.Count > 0) {
                if(lst.Count > 1) {
                    lstIndx = PokerBot.EngineConfig.random().Next(lst.Count);
                }
                if(lst[lstIndx] != 0) {
                    rslt = new CoachingRslt(coachList[lst[lstIndx]], -1);
                } else {
                    rslt = new CoachingRslt(String.Empty, 1);
                }
            } 
            // correction returns null to keep the table result; any other value replaces it, even
            // when no row fit.
            CoachingRslt correctionRslt = correction(dlrPtr, lstIndx, pa, hs, hand, userAction, draw, rslt);
            if(correctionRslt != null) {
                rslt = correctionRslt;
            }

            return rslt;
        }

        /// <summary>
        /// Tests a fixed sequence of situations, and the first branch that returns decides the
        /// override.
        /// </summary>
        CoachingRslt correction(Dealer dlrPtr, int rIndx, PlayerAction playerAction,
                                         HandStrength handStrangth,
                                         PokerBot.Game.Hand hand, XPlayer_action xAction, DrawType draw, CoachingRslt source) {
            CoachingRslt rslt = null;
            double maxBet = dlrPtr.getPlayerById(xAction.p_index).betInfo.maxBet;
            // The bet is judged small when it is under ten big blinds or under a fifth of the pot.
            // Example: big 2 and maxBet 15 gives 7.5, so any action except a fold yields an empty
            // result with value 1.
            if(maxBet/dlrPtr.big < 10 || maxBet/dlrPtr.getPot() < 0.2) {
                if(xAction.action_type != Action.Fold) {
                    rslt = new CoachingRslt(String.Empty, 1);
                    return rslt;
                }
            }
            // source.text is empty both when no row fit and when the chosen row pointed at index
            // 0.
            if( (handStrangth == HandStrength.Monster) || (handStrangth == HandStrength.Nuts)) {
                if(xAction.action_type == Action.Check && source.text == String.Empty) {
                    rslt = new CoachingRslt(correction10, -1);
                    return rslt;
                }
            }
            // Raising into a short stack without a nice hand is answered with correction8.
            if(dlrPtr.shortStack() ) {
                if(!draw.niceHand) {
                    if(playerAction == PlayerAction.Raise) {
                        rslt = new CoachingRslt(correction8, -1);
                        return rslt;
                    }
                }
            }
            // Example: with pot 90 a raise of 20 is under 30 and gets correction9. A raise that
            // leaves no money behind skips this test and goes to the else branch.
            if( (playerAction == PlayerAction.Raise) && (xAction.money_left > 0) && (xAction.bet < xAction.pot/3) ) {
                rslt = new CoachingRslt(correction9, -1);
            } else {
                if( (handStrangth == HandStrength.Monster) || (handStrangth == HandStrength.Nuts)) {
                    // Monster or Nuts when no raise is possible yields an empty result with value
                    // 1.
                    if(!dlrPtr.userCanRaise) {
                        rslt = new CoachingRslt(String.Empty, 1);
                        return rslt;
                    }
                }
                if(draw.handVal < 4 && !draw.niceHand ) {
		            if(hand.card0.value == 14 || hand.card1.value == 14) {
			            // Ace-high heads-up raises with no raises in slots 2 and 3 of
			            // NumOfRaisesPerStreet get correction7.
			            if(dlrPtr.activePlayersCount() == 2 && playerAction == PlayerAction.Raise && dlrPtr.NumOfRaisesPerStreet[2] == 0 && dlrPtr.NumOfRaisesPerStreet[3] == 0) {
				            rslt = new CoachingRslt(correction7, -1);
				            return rslt;
			            }
		            }
	            }
                // This branch does not return at once, but nothing after it changes rslt, so
                // correction6 is what is returned.
                if(draw.pairType == PairType.low && playerAction == PlayerAction.Raise && dlrPtr.numOfRaisersInStreert == 0) {
		            rslt = new CoachingRslt(correction6,-1);
	            }
            }
            return rslt;
        }

        /// <summary>
        /// Returns how many cards share the most frequent of the four series.
        /// </summary>
        int numOfMostCommonSeries(List<PokerBot.Game.Card> src) {
            // Each card's series is used as an index from 0 to 3. Example: series 0, 0 and 2 give
            // counts [2,0,1,0], sorted [0,0,1,2], and the result is 2.
            int[] series = new int[4];
            foreach(PokerBot.Game.Card card in src) {
                series[card.series]++;
            }
            Array.Sort(series);
            return series[series.Length - 1];
        }

        void parseCoachLines() {
            // Removes leading digits, a period and any tabs, so "12.\tText" becomes "Text"; a line
            // without a period after its digits stays unchanged.
            System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(@"^\d*\.\t*");
            for(int i = 0; i < coachList.Count; i++) {
                coachList[i] = rgx.Replace(coachList[i], string.Empty);
            }
        }
        /// <summary>
        /// Fixed texts that correction returns with value -1 in place of a table line.
        /// </summary>
        string correction6 = "This raise will not going to make you money, you will get calls here only from a better hands.";
        string correction8 = "Bluffing the short stack is not an effective move.";
        string correction9 = "Min bets usually don’t give you any advantage.";
        string correction7 = "A check seems the best choice, you will only get called by better hands, however ace high may be sufficient to win.";
        string correction10 = "Betting for value is the only move here.";
    }
}
