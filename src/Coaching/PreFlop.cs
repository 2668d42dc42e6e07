/*
 * Gives pre-flop coaching text for the user's action by describing the situation as eight features
 * (hand class, action, raise count, calls since the last raise, active players, position, raiser
 * position, all-in) and looking them up in a rule table. Each table line becomes a PreFlopRow, and
 * Table keeps the lines that parse and returns the coach-line numbers of every row whose
 * conditions all hold. coach picks one match at random and falls back to PreFlopBetSizing for user
 * raises that got no text. It then puts the hand description in place of '@' and lets correction
 * rewrite or clear the message, keeping the final text in prv_note so a repeat within the same
 * game can be replaced.
 */
using System;
using System.Collections.Generic;
using Global;
using PokerBot;
using PokerBot.Game;
using PokerBot.Strategy;

namespace Coaching
{
	/// <summary>
	/// Table rows and coach lines come from the two text assets passed to the TxtReader base, which
	/// exposes them here as tableList and coachList.
	/// </summary>
	class PreFlop : TxtReader, ICoacing
   {
      /// <summary>
      /// Positions are relative, either First or Last; Any stands for the "@" wildcard in a table
      /// line.
      /// </summary>
      private enum Position { First, Last, Any }

      private enum ActionType { Check, Call, CallS, Raise, Fold, Any }

      /// <summary>
      /// Tells match how a count from the table is compared: because equality is tested first, Plus
      /// means at least the value, Minus means at most the value, Exact means equal, and Any always
      /// passes.
      /// </summary>
      private enum IntType { Plus, Minus, Exact, Any }

      /// <summary>
      /// Three-state value for the all-in column: a table "1" becomes True, "@" becomes Any and
      /// anything else becomes False.
      /// </summary>
      private enum BoolType { True, False, Any }

      /// <summary>
      /// Members are numbered from 1 in the order written, and parseHandType relies on that order
      /// to expand ranges, so "AA-TT" yields the five pairs _AA through _TT; inserting or
      /// reordering members changes what every range in the table covers. SC, C and the Grbg
      /// members are classes that handClass assigns to hands with no named member.
      /// </summary>
      private enum HandType
      {
         _AA = 1, _KK, _QQ, _JJ, _TT, _99, _88, _77, _66, _55, _44, _33, _22,
         _AKs, _AQs, _AJs, _ATs, _A9s, _A8s, _A7s, _A6s, _A5s, _A4s, _A3s, _A2s,
         _AKo, _AQo, _AJo, _ATo, _A9o, _A8o, _A7o, _A6o, _A5o, _A4o, _A3o, _A2o,
         _KQs, _KJs, _QJs, _KQo, _KJo, _QJo,
         SC, C, GrbgHL, GrbgMid, Grbg
      }

      /// <summary>
      /// One parsed table line: the eight conditions a situation must meet, plus the coach-line
      /// number it points to.
      /// </summary>
      private class PreFlopRow
      {
         /// <summary>
         /// The set of hand classes this row accepts; a comma list or a range in the table expands
         /// into several members.
         /// </summary>
         private List<HandType> _handStrangth;

         private ActionType _playerAction;
         
         /// <summary>
         /// Each count field holds a single digit read from the table and is compared according to
         /// its IntType field.
         /// </summary>
         private int _numOfRaise;

         private int _numOfCalls;

         private int _numOfActivePlayers;

         private IntType _numOfRaiseType;

         private IntType _numOfCallsType;

         private IntType _numOfActivePlayersType;

         private Position _pos;

         private Position _raiserPos;

         private BoolType _allIn;
         
         /// <summary>
         /// Zero-based index into coachList, taken from the ninth column minus one, so a table
         /// value of 5 selects coachList[4]; a table value of 1 gives 0, which coach treats as "no
         /// text".
         /// </summary>
         public int _row { get; private set; }

         /// <summary>
         /// False when the line had the wrong word count or a word failed to parse; Table leaves
         /// such rows out.
         /// </summary>
         public bool _parsed { get; private set; }

         public PreFlopRow(string str, int indx)
         {
            _parsed = parse(str, indx);
         }

         public bool match(HandType handStrangth,
                           ActionType playerAction,
                           int numOfRaise,
                           int numOfCalls,
                           int numOfAcrivePlayers,
                           Position pos,
                           Position raiserPos,
                           BoolType allIn)
         {
            // Equality is tested before the Plus and Minus branches, so a row written "2+" matches
            // two or more raises and "2-" matches two or fewer; when a count column is "@" the
            // stored number is ignored.
            int counter = 0;
            if (_handStrangth.Contains(handStrangth))
            {
               counter++;
            }
            // The "@" wildcard for the action is stored as ActionType.Any.
            if (this._playerAction == ActionType.Any || this._playerAction == playerAction)
            {
               counter++;
            }

            // check numOfRaise
            if (_numOfRaiseType == IntType.Any || numOfRaise == _numOfRaise)
            {
               counter++;
            }
            else if (numOfRaise > _numOfRaise && _numOfRaiseType == IntType.Plus)
            {
               counter++;
            }
            else if (numOfRaise < _numOfRaise && _numOfRaiseType == IntType.Minus)
            {
               counter++;
            }

            // check numOfCalls
            if (_numOfCallsType == IntType.Any || numOfCalls == _numOfCalls)
            {
               counter++;
            }
            else if (numOfCalls > _numOfCalls && _numOfCallsType == IntType.Plus)
            {
               counter++;
            }
            else if (numOfCalls < _numOfCalls && _numOfCallsType == IntType.Minus)
            {
               counter++;
            }

            // check numOfActivePlayers
            if (_numOfActivePlayersType == IntType.Any || numOfAcrivePlayers == _numOfActivePlayers)
            {
               counter++;
            }
            else if (numOfAcrivePlayers > _numOfActivePlayers && _numOfActivePlayersType == IntType.Plus)
            {
               counter++;
            }
            else if (numOfAcrivePlayers < _numOfActivePlayers && _numOfActivePlayersType == IntType.Minus)
            {
               counter++;
            }

            if (_pos == Position.Any || pos == _pos)
            {
               counter++;
            }
            if (_raiserPos == Position.Any || _raiserPos == raiserPos)
            {
               counter++;
            }
            if (_allIn == BoolType.Any || _allIn == allIn)
            {
               counter++;
            }

            // The row matches only when all eight tests passed: hand, action, the three counts,
            // both positions and the all-in flag.
            return counter == 8;
         }

         /// <summary>
         /// On failure parse logs and returns false, and the table leaves the line out.
         /// </summary>
         public bool parse(string str, int indx)
         {
            // remove double + white spaces
            str = System.Text.RegularExpressions.Regex.Replace(str, @"\s+", "\t");
            // The first replace turns every whitespace run into one tab, so trailing whitespace
            // leaves a single tab that this removes; without it Split would yield an empty tenth
            // word and the line would be rejected.
            str = System.Text.RegularExpressions.Regex.Replace(str, @"\s+$", String.Empty);
            string[] words = str.Split('\t');
            // A valid line has exactly nine columns: hand, action, raises, calls, position, raiser
            // position, active players, all-in flag and coach-line number.
            if (words.Length != 9)
            {
               GMscript.print("error in line " + indx.ToString() + " " + str);
               GMscript.print("not enough words");
               return false;
            }

            // i is declared outside the loop so the catch block can report which column failed.
            int i = 0;
            try
            {
               for (i = 0; i < words.Length; i++)
               {
                  switch (i)
                  {
                     case 0: // Hand Strength
                        _handStrangth = parseHandType(words[i]);
                        break;
                     case 1: // Action
                        if (words[i] == "@") 
                        {
                           _playerAction = ActionType.Any;
                        }
                        else
                        {
                           // Enum.Parse is case-sensitive here and throws on an unknown name such
                           // as "raise"; the catch below then rejects the whole line.
                           _playerAction = (ActionType)Enum.Parse(typeof(ActionType), words[i]);
                        }                        
                        break;
                     case 2: // Num Of Raises
                        if (words[i] == "@")
                        {
                           _numOfRaiseType = IntType.Any;
                        }
                        else
                        {
                           // Only the first character is read as the count, so "2+" gives 2 with
                           // Plus, "3-" gives 3 with Minus and "1" gives 1 with Exact; any second
                           // character other than '+' means Minus.
                           _numOfRaise = (int)Char.GetNumericValue(words[i][0]);
                           _numOfRaiseType  = (words[i].Length == 1) ? IntType.Exact : (words[i][1] == '+') ? IntType.Plus : IntType.Minus;
                        }
                        break;
                     case 3: // Num Of Call
                        if (words[i] == "@")
                        {
                           _numOfCallsType = IntType.Any;
                        }
                        else
                        {
                           _numOfCalls = (int)Char.GetNumericValue(words[i][0]);
                           _numOfCallsType = (words[i].Length == 1) ? IntType.Exact : (words[i][1] == '+') ? IntType.Plus : IntType.Minus;
                        }
                        break;
                     case 4: // position
                        if (words[i] == "@")
                        {
                           _pos = Position.Any;
                        }
                        else
                        {
                           _pos = (Position)Enum.Parse(typeof(Position), words[i]);
                        }
                        break;
                     case 5: // raiser position
                        if (words[i] == "@")
                        {
                           _raiserPos = Position.Any;
                        }
                        else
                        {
                           _raiserPos = (Position)Enum.Parse(typeof(Position), words[i]);
                        }
                        break;
                     case 6: // ActivePlayer
                        if (words[i] == "@")
                        {
                           _numOfActivePlayersType = IntType.Any;
                        }
                        else
                        {
                           // Same single-digit rule as the raise and call columns.
                           _numOfActivePlayers = (int)Char.GetNumericValue(words[i][0]);
                           _numOfActivePlayersType = (words[i].Length == 1) ? IntType.Exact : (words[i][1] == '+') ? IntType.Plus : IntType.Minus;
                        }
                        break;
                     case 7: // ALL IN AFTER CALL
                        if (words[i] == "@")
                        {
                           _allIn = BoolType.Any;
                        }
                        else if (words[i] == "1")
                        {
                           // Only the exact text "1" means True; any other value except "@",
                           // including "0", is stored as False.
                           _allIn = BoolType.True;
                        }
                        else
                        {
                           _allIn = BoolType.False;
                        }
                        break;
                     case 8: // row number
                        // Convert.ToInt32 throws on non-numeric text, which rejects the line
                        // through the catch.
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

         /// <summary>
         /// Expands the hand column into members. A comma list is split and each item expanded; a
         /// range "X-Y" takes every member between its two ends in enum order; anything else is a
         /// single item. An unqualified non-pair item such as "AK" becomes both "AKs" and "AKo", so
         /// "AK,TT,SC" yields _AKs, _AKo, _TT and SC.
         /// </summary>
         private List<HandType> parseHandType(string str)
         {
            List<HandType> rslt = new List<HandType>();
            string[] words;
            if (str.Contains(","))
            {
               words = str.Split(',');
               foreach (string word in words)
               {
                  // Any token containing 's' or 'o', or a class such as "SC", "C" or "Grbg", is taken
                  // as already qualified.
                  if (word.Contains("s") || word.Contains("o") || word == "SC" || word == "C" || word.Contains("Grbg"))
                  {
                     rslt.Add(str2HandType(word));
                  }
                  else if (word[0] == word[1])
                  {
                     // Two equal characters, as in "TT", name a pair, which has no suited or
                     // offsuit form.
                     rslt.Add(str2HandType(word));
                  }
                  else
                  {
                     string temp = word + 's';
                     string temp1 = word + 'o';
                     rslt.Add(str2HandType(temp));
                     rslt.Add(str2HandType(temp1));
                  }
               }
            }
            else if (str.Contains("-"))
            {
               // Range ends go straight to str2HandType without expansion, so each end must name a
               // member exactly, such as "A5s" or "QQ"; "AK-AT" would throw and the line would be
               // rejected.
               words = str.Split('-');
               int x1 = (int)str2HandType(words[0]);
               int x2 = (int)str2HandType(words[1]);
               // The swap lets a range be written in either direction: "A2s-A5s" and "A5s-A2s"
               // both give A5s, A4s, A3s and A2s.
               if (x1 > x2)
               {
                  int tmp = x2;
                  x2 = x1;
                  x1 = tmp;
               }

               for (int i = x1; i <= x2; i++)
               {
                  rslt.Add((HandType)i);
               }
            }
            else
            {
               // The explicit "SC" and "C" checks are needed because the lowercase 's' and 'o'
               // tests do not see the capital S in "SC"; without them "C" would reach the str[1]
               // test with only one character.
               if (str.Contains("s") || str.Contains("o") || str == "SC" || str == "C" || str.Contains("Grbg"))
               {
                  rslt.Add(str2HandType(str));
               }
               else if (str[0] == str[1])
               {
                  rslt.Add(str2HandType(str));
               }
               else
               {
                  string temp = str + 's';
                  string temp1 = str + 'o';
                  rslt.Add(str2HandType(temp));
                  rslt.Add(str2HandType(temp1));
               }
            }
            
            return rslt;
         }

         /// <summary>
         /// Named hands carry a leading underscore because an enum name cannot start with a digit,
         /// as "_99" shows; SC, C and the Grbg names are used as written. An unknown name makes
         /// Enum.Parse throw, and parse turns that into a rejected line.
         /// </summary>
         private HandType str2HandType(string str)
         {
            if (str != "SC" && str != "C" && !str.Contains("Grbg"))
            {
               str = "_" + str;
            }

            return (HandType)Enum.Parse(typeof(HandType), str);
         }
      }

      /// <summary>
      /// Holds the parsed rows in table order.
      /// </summary>
      private class Table
      {
         private List<PreFlopRow> rows;

         public Table(List<string> tableList)
         {
            rows = new List<PreFlopRow>();
            // counter is the line's position in tableList and is only used in error messages, so
            // it still advances past rejected lines.
            int counter = 0;
            foreach (var tbl in tableList)
            {
               PreFlopRow tRow = new PreFlopRow(tbl, counter);
               if (tRow._parsed)
               {
                  rows.Add(tRow);
               }
               counter++;
            }
         }

         /// <summary>
         /// Returns the coach-line index of every matching row in table order; an empty list means
         /// no rule covers the situation.
         /// </summary>
         public List<int> find(HandType handStrangth,
                               ActionType playerAction,
                               int numOfRaise,
                               int numOfCalls,
                               int nunOfAcrivePlayer,
                               Position pos,
                               Position _raiserPos,
                               BoolType allIn)
         {
            List<int> rslt = new List<int>();
            foreach (PreFlopRow row in rows)
            {
               if (row.match(handStrangth, playerAction, numOfRaise, numOfCalls, nunOfAcrivePlayer, pos, _raiserPos, allIn))
               {
                  rslt.Add(row._row);
               }
            }

            return rslt;
         }
      }
      
		private Table table;
      private Hand hand;
      /// <summary>
      /// Created on the first raise that needs bet-sizing advice and reused for every later call.
      /// </summary>
      private PreFlopBetSizing betSizing;
		
		public PreFlop(UnityEngine.TextAsset coachFile, UnityEngine.TextAsset tableFile) 
			: base(coachFile, tableFile)
		{
         // The table is built from tableList first; parseCoachLines then strips the number
         // prefixes from coachList so indexes from the table land on bare text.
         this.table = new Table(this.tableList);
         parseCoachLines();
		}

      /// <summary>
      /// Game number seen on the previous call; a change clears prv_note, so repeats are only
      /// detected within one game.
      /// </summary>
      private int prvGameNum = -1;

      /// <summary>
      /// This text contains '@', which coach replaces with the hand description after correction
      /// runs.
      /// </summary>
      private string correction1 = "@ is defiantly not an all-in hand.";

      private string correction2 = "Like before, I'm still not a fan of this way of playing.";

      private string correction3 = "You are too short for just making a call";

      private string prv_note = String.Empty; //  contains last coaching string

		/// <summary>
		/// Builds the eight features from the dealer state and the action, looks them up and
		/// returns the chosen text. It returns null for blind posts; otherwise it never returns
		/// null and uses an empty text with 1 when nothing applies.
		/// </summary>
		public CoachingRslt coach(Dealer dlrPtr, XPlayer_action userAction, double toCall, bool userOnly)
		{
         if (dlrPtr.gameNum != prvGameNum)
         {
            prvGameNum = dlrPtr.gameNum;
            prv_note = String.Empty; // reset
         }

         // Blind posts are not decisions, so they get no coaching and leave prv_note unchanged.
         if (userAction.action_type == Global.Enums.Action.SB || userAction.action_type == Global.Enums.Action.BB)
         {
            return null;
         }

			// The hand is built from the acting player's hole cards, found through p_index.
			PokerBot.Game.Hand hand = new Hand();
         hand.add_card(dlrPtr.getPlayerById(userAction.p_index).holeCards[0], false);
         hand.add_card(dlrPtr.getPlayerById(userAction.p_index).holeCards[1], false);
			
         CoachingRslt rslt = null;
         
         HandType handStrangth = hand2HandType(hand.card0, hand.card1);
			
         int numOfRaise = dlrPtr.numOfRaisersInStreert;
         
			int numOfCalls = dlrPtr.NumOfCallsAfterLastRaise;
			
         int numOfactivePlayers = dlrPtr.activePlayersCount();

         // With no raise or with several raises, Position is the user's seat, where LAST gives
         // Last. With exactly one raise it says whether the user acts after the raiser: Last when
         // the raiser's in-game index is lower than the user's, so a raiser at 1 and a user at 3
         // gives Last.
         Position pos = (dlrPtr.numOfRaisersInStreert == 0 || dlrPtr.numOfRaisersInStreert > 1) ? 
                        (dlrPtr.getPosition(dlrPtr.get_user_index()) == Global.Enums.Position.LAST) ? 
                        Position.Last : Position.First
                        : (dlrPtr.playerIndexInGame(dlrPtr.lastRaiserInStreet) < dlrPtr.playerIndexInGame(dlrPtr.get_user_index())) ?
                        Position.Last : Position.First;

         // raiserPos comes from the seat of the last raiser in the street.
         Position raiserPos = (dlrPtr.getPosition(dlrPtr.lastRaiserInStreet) == Global.Enums.Position.LAST) ? 
                               Position.Last : Position.First;

         // AllInCall counts as Call, and any type not tested earlier, such as AllInRaise, falls
         // through to Raise.
         ActionType playerAction = (userAction.action_type == Global.Enums.Action.Raise)    ? ActionType.Raise      : 
                                 (userAction.action_type == Global.Enums.Action.Call)     ? ActionType.Call       : 
                                 (userAction.action_type == Global.Enums.Action.Check)    ? ActionType.Check      :
                                 (userAction.action_type == Global.Enums.Action.Fold)     ? ActionType.Fold       :
                                 (userAction.action_type == Global.Enums.Action.Call && 
                                  userAction.bet == dlrPtr.small)                         ? ActionType.CallS      :
                                 (userAction.action_type == Global.Enums.Action.AllInCall)? ActionType.Call       : 
                                                                                            ActionType.Raise;

         bool allIn = dlrPtr.allInAfterBet(userAction);

         List<int> rows = table.find(handStrangth, playerAction, numOfRaise, numOfCalls, numOfactivePlayers, pos, raiserPos, allIn ? BoolType.True : BoolType.False);

         // indx stays 0 when no row matches and is still passed to correction in that case.
         int indx = 0;

         if (rows.Count > 0)
         {
            // When several rows match, one is chosen uniformly at random from EngineConfig's
            // generator, so the same situation can give different advice.
            if (rows.Count > 1)
            {
            indx = EngineConfig.random().Next(rows.Count);
            }
            // A row whose coach number is 0, written as 1 in the table, gives an empty text with 1
            // instead of coachList[0].
            if (rows[indx] != 0)
            {
               rslt = new CoachingRslt(coachList[rows[indx]], -1);
            }
            else
            {
               rslt = new CoachingRslt(String.Empty, 1);
            }
         }

         // Bet-sizing advice is a fallback: it is used only for user raises, including all-in
         // raises, when userOnly is set and the pre-flop table gave no text. Its rows and lines
         // come from the game's pfBetSizeCoach and pfBetSizeTable assets.
         if (userAction.action_type == Global.Enums.Action.Raise || userAction.action_type == Global.Enums.Action.AllInRaise)
         {
            if (userOnly)
            {
               if (rslt == null || rslt.text == String.Empty)
               {
                  if (betSizing == null)
                  {
                     betSizing = new PreFlopBetSizing(dlrPtr.gm.pfBetSizeCoach, dlrPtr.gm.pfBetSizeTable);
                  }

                  rslt = betSizing.coach(dlrPtr, userAction, toCall, userOnly);

                  if (rslt != null && rslt.text != String.Empty)
                  {
                     // Marks the result so the caller can tell the text came from bet sizing.
                     rslt.betSizingCoach = true;
                  }
               }
            }
         }
         
         if (rslt != null)
         {
            // '@' is replaced both before and after correction(), because correction1 introduces a
            // new '@'. Replacing before also lets the repeated-note check compare the final text.
            rslt.text = rslt.text.Replace(@"@", hand2str(hand));
            correction(rslt, dlrPtr, indx, handStrangth, allIn, userAction);
            rslt.text = rslt.text.Replace(@"@", hand2str(hand));
         }

         // prv_note keeps the final text, which is empty when correction cleared it, so the next
         // action in the same game is compared against what was actually produced.
         if (rslt != null)
         {
            prv_note = rslt.text; // save coaching message for current pre flop action
         }
         else
         {
            prv_note = String.Empty;
         } 

         // From here on callers never receive null; "no advice" is an empty text with 1.
         if (rslt == null)
         {
            rslt = new CoachingRslt(String.Empty, 1);
         }

			return rslt;
		}

		/// <summary>
		/// Describes the hand for the '@' placeholder, high card first: a King and a Jack of one
		/// suit give "K-Js", and offsuit they give "K-Jo". Pairs up to 9 read "pair of 7", and
		/// higher pairs read "pocket Queens".
		/// </summary>
		private string hand2str(Hand hand)
		{
			string rslt;
			int card1, card2;
			if (hand.card0.value < hand.card1.value)
			{
				card1 = hand.card0.value;
				card2 = hand.card1.value;
			}
			else
			{
				card1 = hand.card1.value;
				card2 = hand.card0.value;
			}
			
			if (card1 != card2)
			{
				rslt = val2str(card2) + '-' + val2str(card1);
				if (hand.card0.series == hand.card1.series)
				{
					rslt += 's';
				}
				else
				{
					rslt += 'o';
				}
			}
			else
			{
                rslt = (card1 <= 9) ? "pair of " + val2plural(card1) : "pocket " + val2plural(card1);
			}

			return rslt;
		}

		/// <summary>
		/// Builds the enum name from high card then low card, for example Q and J suited gives
		/// "_QJs". Hands not named in the enum make Enum.Parse throw and fall back to handClass.
		/// </summary>
		private HandType hand2HandType(Card card1, Card card2)
		{
			HandType rslt;

			int _card1, _card2;
			// Sorting puts the high card first whatever order the cards were dealt in; pairs get
			// no suffix, so a pair of sevens builds "_77".
			if (card1.value < card2.value)
			{
				_card1 = card1.value;
				_card2 = card2.value;
			}
			else
			{
				_card1 = card2.value;
				_card2 = card1.value;
			}
			
			string key = @"_" + val2str(_card2) + val2str(_card1);
			if (_card1 != _card2)
			{
				if (card1.series == card2.series)
				{
					key += "s";
				}
				else
				{
					key += "o";
				}
			}

			try
			{
				rslt = (HandType)Enum.Parse(typeof(HandType), key);
			}
			catch
			{
				// Any combination with no member of its own, such as "_KTo", is classified by
				// handClass instead.
				rslt = handClass(card1, card2);
			}

			return rslt;
		}

		/// <summary>
		/// Sorts the values, then tests the classes in order, and the first that fits wins. SC is
		/// suited with a low card above 6 and a gap of at most 2 (9 and 7 suited); C is a gap of
		/// exactly 1 with a low card above 6 (9 and 8 offsuit); GrbgHL is a high card of at least
		/// 12 with a low card of at most 8 (Q and 5); GrbgMid is any other suited hand; Grbg is the
		/// rest, such as Q and 9 offsuit.
		/// </summary>
		private HandType handClass(Card card1, Card card2)
		{
			int min, max;
			if (card1.value < card2.value)
			{
				min = card1.value;
				max = card2.value;
			}
			else
			{
				min = card2.value;
				max = card1.value;
			}

			if (min > 6 && max - min <= 2 && card1.series == card2.series)
			{
				return HandType.SC;
			}
			else if (min > 6 && max - min == 1)
			{
				return HandType.C;
			}
			else if (max >= 12 && min <= 8)
			{
				return HandType.GrbgHL;
			}
			else if (card1.series == card2.series)
			{
				return HandType.GrbgMid;
			}

			return HandType.Grbg;
		}

		/// <summary>
		/// Values 2 to 9 print as digits, 10 to 13 as T, J, Q and K, and any larger value as "A";
		/// these letters must match the HandType names that hand2HandType builds.
		/// </summary>
		private string val2str(int val)
		{
			string rslt = (val <= 9) ? val.ToString() :
				(val == 10) ? "T" :
					(val == 11) ? "J" :
						(val == 12) ? "Q" :
							(val == 13) ? "K" : "A";

			return rslt;
		}

        /// <summary>
        /// Plural names for the pocket-pair text; values up to 9 stay digits, and hand2str uses
        /// them only in the "pair of" form.
        /// </summary>
        private string val2plural(int val)
        {
            string rslt = (val <= 9) ? val.ToString() :
                            (val == 10) ? "Tens" :
                                (val == 11) ? "Jacks" :
                                    (val == 12) ? "Queens" :
                                        (val == 13) ? "Kings" : "Aces";

            return rslt;
        }

        /// <summary>
        /// Applies the first matching override to the text in a fixed order, so earlier rules
        /// shadow later ones. A non-fold action whose largest bet is under 10 big blinds or under
        /// 30% of the pot clears the text; for example a bet of 16 with a big blind of 2 is 8 big
        /// blinds. Next come a call with less than half the pot behind (correction3), a repeat of
        /// prv_note (correction2), and then rules that clear or replace advice for blind players
        /// and all-in moves.
        /// </summary>
        private void correction(CoachingRslt rslt, Dealer dlrPtr, int rIndx, HandType handStrangth, bool allIn, XPlayer_action xAction)
		{
          
         // spr is the stack left divided by the pot; with 15 left and a pot of 40 it is 0.375,
         // under the 0.5 limit for correction3.
         double spr = xAction.money_left / dlrPtr.getPot();
         // The bet as a fraction of the pot; an all-in call under 0.35 of the pot gets no advice.
         double persent = xAction.bet / dlrPtr.getPot();
         double maxBet = dlrPtr.getPlayerById(xAction.p_index).betInfo.maxBet;
         double maxBetInBigs = maxBet / dlrPtr.big;

         if ((maxBetInBigs < 10 || maxBet / dlrPtr.getPot() < 0.3) && xAction.action_type != Global.Enums.Action.Fold)
         {
            rslt.text = String.Empty;
         } 
         else if (spr < 0.5 && xAction.action_type == Global.Enums.Action.Call && !allIn)
			{
				rslt.text = correction3;
         }
         else if (prv_note == rslt.text && prv_note != String.Empty)
         {
            rslt.text = correction2;
         }
         else if (rslt.text.Contains("slow play AK") &&
                  (dlrPtr.bigIndex == dlrPtr.get_user_index() ||
                   dlrPtr.smallIndex == dlrPtr.get_user_index()))
         {
            rslt.text = String.Empty;
         }
         else if (allIn && rslt.text != null &&
                  rslt.text.Contains("position") && 
                  PreFlopEstimation.cardsVal(dlrPtr.getPlayerById(dlrPtr.get_user_index()).card0,
                                             dlrPtr.getPlayerById(dlrPtr.get_user_index()).card1) < 11)
			{
				rslt.text = correction1;
			}
         else if (allIn && rslt.text != null &&
                  rslt.text.Contains("position") &&
                  PreFlopEstimation.cardsVal(dlrPtr.getPlayerById(dlrPtr.get_user_index()).card0,
                                             dlrPtr.getPlayerById(dlrPtr.get_user_index()).card1) >= 11)
			{
				rslt.text = String.Empty;
			}
         else if (allIn && rslt.text != null &&
                  ((xAction.action_type == Global.Enums.Action.AllInCall || xAction.action_type == Global.Enums.Action.Call) && persent < 0.35))
         {
            rslt.text = String.Empty;
         }
			else if (dlrPtr.numOfRaisersInStreert == 0 &&
					 (dlrPtr.get_user_index() == dlrPtr.smallIndex || dlrPtr.get_user_index() == dlrPtr.bigIndex) && 
					rslt.text.Contains("dominat"))
			{
				rslt.text = String.Empty;
			}
		}

		private int numOfMostCommonSeries(List<Card> src)
		{
			int[] seriesCntr = new int[src.Count];
			foreach (var card in src)
			{
				seriesCntr[card.series]++;
			}
			Array.Sort(seriesCntr);
			
			return seriesCntr[seriesCntr.Length-1];
		}

		/// <summary>
		/// Strips a leading number, a period and any tabs from each coach line, so "12.\tFold here"
		/// becomes "Fold here"; a line without a period after its digits stays unchanged.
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
