/*
 * Picks bet-sizing advice for a pre-flop raise. It classes the hole cards into a HandStrength,
 * measures the bet as a fraction of the pot, and adds the raise count, relative position, an
 * all-in flag and the number of active players. Each line of the table asset becomes a
 * BetSizingRow, and Table keeps the valid rows and returns the coach-line numbers of rows that
 * pass all five tests. coach picks one match at random and returns its line from coachList,
 * reading the user's seat and cards through get_user_index.
 */
using System;
using System.Collections.Generic;
using Global;
using PokerBot;
using PokerBot.Strategy;
using PokerBot.Game;

namespace Coaching
{
    class PreFlopBetSizing : TxtReader, ICoacing
    {
        private enum Position { First, Last, Any }

        private enum IntType { Plus, Minus, Exact, Any }

        /// <summary>
        /// holeVal assigns these classes, and table lines must name them exactly, with the same
        /// case.
        /// </summary>
        private enum HandStrength { Nothing, SmallPair, Medium, BigCards, MedPair, Monster }

        /// <summary>
        /// One table line: a hand strength, a size condition, a raise count, a position, an
        /// active-player count and a coach-line number; unlike the pre-flop rows it has no action
        /// or calls column.
        /// </summary>
        private class BetSizingRow
        {
            private HandStrength _handStrangth;

            private double _size;

            private IntType _sizeT;

            /// <summary>
            /// Set by the "AllIn" size word; such a row leaves _size and _sizeT at their default
            /// values.
            /// </summary>
            private bool _allIn;

            private int _raises;

            private IntType _raisesT;

            private Position _pos;

            private int _activePlayers;

            private IntType _activePlayersT;

            /// <summary>
            /// Zero-based coach-line index, taken from the sixth column minus one.
            /// </summary>
            public int _row { get; private set; }

            public bool _parsed { get; private set; }

            public BetSizingRow(string str, int indx)
            {
                _parsed = parse(str, indx);
            }

            /// <summary>
            /// Matches only when all five tests pass; the all-in flag is part of the size test
            /// rather than a test of its own.
            /// </summary>
            public bool match(HandStrength handStrangth,
                              double size,
                              bool allIn,
                              int raises,
                              Position pos,
                              int activePlayers)
            {

                // Size is the bet as a fraction of the pot. A row passes on an exact double match,
                // on "@", or when both the row and the action are all-in; "0.75+" accepts 0.75 or
                // more and "0.5-" accepts 0.5 or less, and the Plus and Minus branches never
                // accept an AllIn row.
                int counter = 0;
                if (handStrangth == this._handStrangth)
                {
                    counter++;
                }

                // check size
                if (this._size == size || this._sizeT == IntType.Any || (allIn && _allIn))
                {
                    counter++;
                }
                else if (size > this._size && this._sizeT == IntType.Plus && !_allIn)
                {
                    counter++;
                }
                else if (size < this._size && this._sizeT == IntType.Minus && !_allIn)
                {
                    counter++;
                }

                // Raise and active-player counts follow the pre-flop rule of equality first, so
                // "1+" means one or more.
                if (this._raises == raises || this._raisesT == IntType.Any)
                {
                    counter++;
                }
                else if (raises > this._raises && this._raisesT == IntType.Plus)
                {
                    counter++;
                }
                else if (raises < this._raises && this._raisesT == IntType.Minus)
                {
                    counter++;
                }

                if (this._pos == Position.Any || this._pos == pos)
                {
                    counter++;
                }

                if (this._activePlayers == activePlayers || this._activePlayersT == IntType.Any)
                {
                    counter++;
                }
                else if (activePlayers > this._activePlayers && this._activePlayersT == IntType.Plus)
                {
                    counter++;
                }
                else if (activePlayers < this._activePlayers && this._activePlayersT == IntType.Minus)
                {
                    counter++;
                }

                return counter == 5;
            }

            /// <summary>
            /// Follows the pre-flop parser with six columns: hand strength, size, raises, position,
            /// active players and coach-line number. Any exception, such as an unknown enum name or
            /// a non-numeric size, is caught and logged with the column number, and the line is
            /// rejected.
            /// </summary>
            public bool parse(string str, int indx)
            {
                // remove double + white spaces
                str = System.Text.RegularExpressions.Regex.Replace(str, @"\s+", "\t");
                //remove spaces form the end of line
                str = System.Text.RegularExpressions.Regex.Replace(str, @"\s+$", String.Empty);
                string[] words = str.Split('\t');
                // Exactly six words are required; more or fewer rejects the line.
                if (words.Length != 6)
                {
                    GMscript.print("error in line " + indx.ToString() + " " + str);
                    GMscript.print("not enough words");
                    return false;
                }

                int i = 0;
                try
                {
                    for (i = 0; i < words.Length; i++)
                    {
                        switch (i)
                        {
                            case 0: // Hand Strength
                                // Enum.Parse needs the exact member name, for example "BigCards".
                                this._handStrangth =
                                    (HandStrength)Enum.Parse(typeof(HandStrength), words[i]);
                                break;
                            case 1: // Bet Size
                                if (words[i] == "@")
                                {
                                    _sizeT = IntType.Any;
                                }
                                else if (words[i] == "AllIn")
                                {
                                    _allIn = true;
                                }
                                else
                                {
                                    // A trailing sign sets the comparison and is removed before
                                    // the number is read, so "0.75+" becomes 0.75 with Plus; the
                                    // invariant culture keeps '.' as the decimal point whatever
                                    // the device locale.
                                    if (words[i][words[i].Length - 1] == '-')
                                    {
                                        this._sizeT = IntType.Minus;
                                        words[i] = words[i].Remove(words[i].Length - 1, 1);
                                    }
                                    else if (words[i][words[i].Length - 1] == '+')
                                    {
                                        this._sizeT = IntType.Plus;
                                        words[i] = words[i].Remove(words[i].Length - 1, 1);
                                    }
                                    else
                                    {
                                        this._sizeT = IntType.Exact;
                                    }
                                    this._size = Convert.ToDouble(words[i], System.Globalization.CultureInfo.InvariantCulture);
                                }
                                break;
                            case 2: // Num Of Raises
                                if (words[i] == "@")
                                {
                                    this._raisesT = IntType.Any;
                                }
                                else
                                {
                                    // Only the first character is read as the count; a second
                                    // character '+' means Plus and any other second character
                                    // means Minus.
                                    this._raises = (int)Char.GetNumericValue(words[i][0]);
                                    this._raisesT = (words[i].Length == 1) ? IntType.Exact : (words[i][1] == '+') ? IntType.Plus : IntType.Minus;
                                }
                                break;
                            case 3: // position
                                if (words[i] == "@")
                                {
                                    this._pos = Position.Any;
                                }
                                else
                                {
                                    this._pos = (Position)Enum.Parse(typeof(Position), words[i]);
                                }
                                break;
                            case 4: // ActivePlayer
                                if (words[i] == "@")
                                {
                                    this._activePlayersT = IntType.Any;
                                }
                                else
                                {
                                    this._activePlayers = (int)Char.GetNumericValue(words[i][0]);
                                    this._activePlayersT = (words[i].Length == 1) ? IntType.Exact : (words[i][1] == '+') ? IntType.Plus : IntType.Minus;
                                }
                                break;
                            case 5: // row number
                                _row = Convert.ToInt32(words[i]) - 1;
                                break;
                        }
                    }
                }
                catch
                {
                    GMscript.print("error in line " + indx.ToString() + " word number " + i.ToString() + " " + str);
                    return false;
                }

                return true;
            }
        }

        private class Table
        {
            private List<BetSizingRow> rows;

            public Table(List<string> tableList)
            {
                rows = new List<BetSizingRow>();
                // counter is the line's position in tableList, used only for error messages, so it
                // advances past rejected lines too.
                int counter = 0;
                foreach (var tbl in tableList)
                {
                    BetSizingRow tRow = new BetSizingRow(tbl, counter);
                    if (tRow._parsed)
                    {
                        rows.Add(tRow);
                    }
                    counter++;
                }
            }

            /// <summary>
            /// Returns the coach-line index of every matching row in table order.
            /// </summary>
            public List<int> find(HandStrength handStrangth, 
                                  double size,
                                  bool allIn, 
                                  int raises,
                                  Position pos,
                                  int activePlayers)
            {
                List<int> rslt = new List<int>();
                foreach (BetSizingRow row in rows)
                {
                    if (row.match(handStrangth, size, allIn, raises, pos, activePlayers))
                    {
                        rslt.Add(row._row);
                    }
                }

                return rslt;
            }
        } //Table 

        private Table table;

        private Hand hand;

        private int gameNum;

        private PFEStatisticResult sr;

        private int prvGameNUm = -1;

        public PreFlopBetSizing(UnityEngine.TextAsset coachFile, UnityEngine.TextAsset tableFile)
            : base(coachFile, tableFile)
        {
            // The table is built before parseCoachLines strips the coach-line prefixes; both lists
            // come from the TxtReader base.
            this.table = new Table(this.tableList);
            parseCoachLines();
        }

        public CoachingRslt coach(Dealer dlrPtr, XPlayer_action userAction, double toCall, bool userOnly)
        {
            // This default, an empty text with 0, is what comes back when no row matches. For
            // sizing, a bet of 30 into a pot of 40 measures 0.75 below and so fits a "0.75+" row.
            CoachingRslt rslt = new CoachingRslt(String.Empty, 0);
            // The hand uses the user's hole cards. Position below uses lastRaiser when anyone has
            // raised, giving Last when that raiser's in-game index is below the user's, and
            // otherwise the user's own seat. The all-in flag needs a bet over 70 big blinds with
            // under 10 big blinds behind: with a big blind of 2, a bet of 150 leaving 15
            // qualifies.
            Hand hand = new Hand();
            hand.add_card(dlrPtr.getPlayerById(dlrPtr.get_user_index()).holeCards[0], false);
            hand.add_card(dlrPtr.getPlayerById(dlrPtr.get_user_index()).holeCards[1], false);

            // 1) hand strangth
            HandStrength hs = holeVal(hand.card0, hand.card1);

            // 2) size
            double percentage = (userAction.bet / dlrPtr.getPot());

            // 3) raises
            int raises = dlrPtr.numOfRaisersInStreert;
            // 4) position
            Position position = (raises > 0) 
                                ? ((dlrPtr.playerIndexInGame(dlrPtr.lastRaiser) < dlrPtr.playerIndexInGame(dlrPtr.get_user_index())) ? Position.Last : Position.First)
                                : ((dlrPtr.getPosition(dlrPtr.get_user_index()) ==  Enums.Position.LAST) ? Position.Last : Position.First);
            
            // 5) all in after
            bool allIn = userAction.bet > dlrPtr.big * 70 && userAction.money_left < 10 * dlrPtr.big;

            // 6) active players
            int activePlayers = dlrPtr.activePlayersCount();

            //select all rows that match user conditins
            List<int> rows = table.find(hs, percentage, allIn, raises, position, activePlayers);

            // indx stays 0 when no row matches.
            int indx = 0; //row index 
             
            if (rows.Count > 0)
            {
                // With several matches, one is chosen uniformly at random, so repeated situations
                // can give different advice.
                if (rows.Count > 1)
                {
                    //choose row randomly
                    indx = EngineConfig.random().Next(rows.Count);
                }

                // A row numbered 0, written as 1 in the table, yields an empty text with 1 instead
                // of coachList[0].
                if (rows[indx] != 0)
                {
                    rslt = new CoachingRslt(coachList[rows[indx]], -1);
                }
                else
                {
                    rslt = new CoachingRslt(String.Empty, 1);
                }
            }

            return rslt;
        }

        /// <summary>
        /// Orders the cards high first, then classes them. Pairs of 12 or higher are Monster, 8 to
        /// 11 Medium and lower ones SmallPair. Unpaired hands whose lower card is 12 or more are
        /// BigCards, such as K and Q. The rest are Medium when cardsVal gives at least 5 and
        /// Nothing otherwise, so a pair of nines shares the Medium class with unpaired hands that
        /// score 5 or more.
        /// </summary>
        private HandStrength holeVal(Card c1, Card c2)
        {
            HandStrength rslt = HandStrength.Nothing; // Default

            Card _c1, _c2;
            if (c1.value > c2.value)
            {
                _c1 = c1;
                _c2 = c2;
            }
            else
            {
                _c1 = c2;
                _c2 = c1;
            }

            if (_c1.value == _c2.value)
            {
                if (_c1.value >= 12) //Queens, Kings ,Aces
                {
                    rslt = HandStrength.Monster;
                }
                else if (_c1.value >= 8)
                {
                    rslt = HandStrength.Medium;
                }
                else
                {
                    rslt = HandStrength.SmallPair;
                }
            }
            else if (_c2.value >= 12)
            {
                rslt = HandStrength.BigCards;
            }
            else
            {
                int sum = PreFlopEstimation.cardsVal(_c1, _c2);
                if (sum >= 5)
                {
                    rslt = HandStrength.Medium;
                }
                else
                {
                    rslt = HandStrength.Nothing;
                }
            }

            return rslt;
        }

        /// <summary>
        /// Removes the leading number, period and tabs from each coach line, as the pre-flop coach
        /// does, so that table row numbers index bare text.
        /// </summary>
        private void parseCoachLines()
        {
            System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(@"^\d*\.\t*");
            for (int i = 0; i < this.coachList.Count; i++)
            {
                this.coachList[i] = rgx.Replace(this.coachList[i], String.Empty);
            }
        }
    }
}
