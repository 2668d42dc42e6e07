/*
 * Builds poker odds-training questions. Each request class randomizes a scenario, the matching
 * OddsCoachingEngine method deals cards for it into an OdssINfo, and a private option builder adds
 * answer choices, marks the correct ones and writes the coaching text. Hand-comparison questions
 * deal whole boards until both hands land in the requested strength buckets. Range and post-flop
 * questions compare an estimated winning chance with pot odds and answer Call or Fold, while
 * pre-flop questions turn one estimated win percentage into three numeric choices. A request needs
 * randomize to have run before it is passed in, because OdssINfo's constructor copies its bet
 * sizes and the engine methods read its hand types.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace PokerBot
{
    public class OddsCoachingEngine
	{
		/// <summary>
		/// Pair of card values returned by handsVal: val1 for the first card drawn and val2 for the
		/// second.
		/// </summary>
		private class Vals
		{
			public int val1;
			public int val2;

			public Vals(int val1,int val2)
			{
				this.val1 = val1;
				this.val2 = val2;
			}
		}

		/// <summary>
		/// Request for a heads-up pre-flop showdown question, holding a hole-hand type and a
		/// suitedness flag for the user and for the villain.
		/// </summary>
		public class OddsPF2SDreq:OddsReqIF
		{
			public Global.Enums.PotOddsHoleType userHand;
			public Global.Enums.PotOddsHoleType vilHand;
			public bool userSueted;
			public bool vilainSuted;
			private int num_of_op;

			public OddsPF2SDreq()
			{
			}

			public void randomize(int num_of_op)
			{
				this.num_of_op = num_of_op;
				var random = EngineConfig.random();

                int val;

				// Draws from 76 to 99 out of 1 to 99, about a quarter, raise the lower bound by 3,
				// which makes values 1 to 3 less frequent.
				var lowShift = random.Next(1,100);
				
				if(lowShift > 75)lowShift = 3;
				else lowShift = 0;

				// Next excludes 12, so val is 1..11, or 4..11 when shifted. Values 10 and 11 fold
				// into 9, which makes 9 the most frequent value; for example, a draw of 11 becomes
				// 9.
				val = random.Next(1+lowShift,12);
				if (val > 9)val = 9;
				userHand = (Global.Enums.PotOddsHoleType)val;
				int randval2;
				// Redraw the villain's type while it equals the user's, except that both may get
				// 9.
				do
				{
					var lowShift2 = random.Next(1,100);

					if(lowShift2 > 75)lowShift2 = 3;
					else lowShift2 = 0;

					randval2 = random.Next(1+lowShift2,12);
					if (randval2 > 9)
						randval2 = 9;
				}while(randval2 == val && ((val != 9) && randval2 != 9));
				vilHand = (Global.Enums.PotOddsHoleType)randval2;

				// Next(0,2) yields 0 or 1, so each hand is suited with even odds, independently of
				// the other.
				userSueted = Convert.ToBoolean(random.Next(0,2));
				vilainSuted = Convert.ToBoolean(random.Next(0,2));

			}
		}

		/// <summary>
		/// Request for a pre-flop-to-flop question, holding one random hole-hand type per opponent
		/// slot.
		/// </summary>
		public class OddsPF2FlopReq:OddsReqIF
		{
			public List<Global.Enums.PotOddsHoleType> handRank;
			public int num_of_op;

			public OddsPF2FlopReq()
			{
			}
			public void randomize(int num_of_op)
			{
				this.num_of_op = num_of_op;

				handRank = new List<Global.Enums.PotOddsHoleType>();
				var random = EngineConfig.random();

				// Each entry is 1..13 with every value from 9 up folded into 9, so 9 comes up 5
				// times in 13 and each of 1..8 once.
				for(int i = 0;i<num_of_op;i++)
				{
					var val = random.Next(1,14);
					if(val >= 9)val = 9;
					handRank.Add((Global.Enums.PotOddsHoleType)val);
				}
			}
		}

		public class PreFlopRangeReq:OddsReqIF
		{
			public Global.Enums.PotOddsHoleType handRank;
			public Global.Enums.RangeType opRange;
			public double p1Bet;
			public double p2Bet;
			public double pot;
			public double toCall;

			public PreFlopRangeReq()
			{
			}

			public void randomize(int num_of_op)
			{
				System.Random random = EngineConfig.random();

				int val;
				// Gives 1..8, so this request never uses type value 9.
				val = random.Next(1,9);

				handRank = (Global.Enums.PotOddsHoleType)val;


				// Gives 1..3, cast to RangeType.
				val = random.Next(1,4);
				opRange = (Global.Enums.RangeType)val;
				// p2Bet is 50..300 in steps of 10, and the user's p1Bet is drawn below half of it.
				val = random.Next(5,31);
				p2Bet = val*10;

				// Next(2, val/2) gives 2 up to val/2 - 1; when val is 5 both bounds are 2 and Next
				// returns 2. Example: val 20 gives p2Bet 200 and p1Bet 20..90, and with p1Bet 50
				// the pot is 250 and toCall is 150.
				val = random.Next(2,val/2);

				p1Bet = val*10;

				pot = p1Bet + p2Bet;
				toCall = p2Bet - p1Bet;
			}
		}

		public class PostFlopReq : OddsReqIF
		{
			public Global.Enums.Street street;
			public int num_of_op;
			public int minStrength;
			public int handVal;
			public double p1Bet;
			public double p2Bet;
			public double pot;
			public double toCall;

			public PostFlopReq(Global.Enums.Street street)
			{
				this.street = street;
			}

			public void randomize(int num_of_op)
			{
				this.num_of_op = num_of_op;
				System.Random random = EngineConfig.random();

				// Fixed strength that postRange copies into OdssINfo.minStrangth; handVal is 0 or
				// 1.
				minStrength = 6;
				handVal = random.Next(0,2);

				int val;

				// p2Bet is 140..390, and p1Bet runs from 20 up to just under half of it.
				val = random.Next(14,40);

				p2Bet = val*10;

				val = random.Next(2,val/2);

				p1Bet = val*10;

				pot = p1Bet + p2Bet;

				// Only the pot is scaled, by 1.1..2.9, and then rounded; toCall stays the bet
				// difference. Example: p2Bet 200, p1Bet 50 and val 5 give pot 250 * 1.5 = 375 and
				// toCall 150.
				val = random.Next(1,20);

				pot *= (1 + val/10.0);
				pot = Math.Round(pot);

				toCall = p2Bet - p1Bet;
			}
		}

		/// <summary>
		/// Request for a 'who has the better hand' question: the strength bucket both hands must
		/// reach, whether the deal must end in a tie, and the street, all derived from the round
		/// number.
		/// </summary>
		public class HandCombintion:OddsReqIF
		{
			public int hand0;
			public int hand1;
			public bool tie;
			public Global.Enums.Street street;
			public int round;

			public HandCombintion()
			{
			}

			public void randomize(int round)
			{
				this.round = round;
				// round % 20 maps 0 to mult 1, 1..7 to 2, 8..14 to 3 and 15..19 to 4, and each
				// block of 20 rounds raises the street value by one, starting at 1. Example: round
				// 25 gives mult 2 and street value 2.
				int mult = 1 + (int)Math.Ceiling((round%20)/7.0);
				street = (Global.Enums.Street)(1+round/20);





				System.Random random = EngineConfig.random();
				int tiechance = random.Next(1,100);
				// Next's upper bound is exclusive, so hand0 is always mult-1 (0..3), and hand1
				// gets that same value on both branches.
				hand0 =random.Next(mult-1,mult);

				if(tiechance< 50)
				{
					hand1 = hand0;
				}else
				{
					hand1 =random.Next(mult-1,mult);
				}

				// On the flop a tie is requested only when both buckets are below 2 and tiechance
				// is 1..5 (about 5 in 99). On other streets any tiechance up to 20 requests one
				// (about 20 in 99).
				if(street == Global.Enums.Street.FLOP)
				{
					if(hand0 < 2 && hand1 < 2)
					{
						if(tiechance <=5)
						{
							tie = true;
						}
						else
						{
							tie = false;
						}
					}
					else
					{
						tie = false;
					}
				}
				else
				{
					if(tiechance<=20)
					{
						tie = true;
					}
					else
					{
						tie = false;
					}
				}
			}
		}

		string showdownOddsQuestion = "What is the probability to win a showdown with this hand?";
		string flopOddsQuestion = "What is the probability to flop a playabel hand (Top pair+ or 12+ outs) with these two?";
		string rangeQuestion = "You putting your opponent on a @. He is All In. Do you call or fold? ";
		string goodCallCoach = "Good Call! Giving this range your wining chances are @ and the pot odds are @. When the wining chances are bigger than the pot odds calling has positive expectation.";
		string correctFoldCoach = "Correct Fold! Giving this range your wining chances are @, but the pot odds are @. When the wining chances are smaller than the pot odds calling has negative expectation.";
		string shouldFoldCoach = "Folding is the correct play here. Your wining chances (@) are smaller than the pot odds  (@)";
		string shouldCallCoach = "Calling is the correct play here. Your wining chances (@) are bigger than the pot odds  (@)";
		string closeCallCoach = "This is very close, Your wining chances (@) are almost equal to the pot odds  (@)";
		string overHalfCoach = "Here your wining chances (@) are more than 50%,  You should call regardless to the pot odds";
		string shoveQuestion = "Your opponent shoves All-In, what will be the correct play?";
		string rightAnswerCoach = "The right answer is @.";
		string correctCoach = "Correct!";
		string betterHandQuestion = "Who has the better hand?";
		string heroStrongerCoach = "@0 You have @1 which is stronger than his @2.";
		string villainStrongerCoach = "@0 He has @1 which is stronger than yours @2.";
		string tieCoach = "@0 You both tie with @1 ";

		public OddsCoachingEngine ()
		{
		}

		/// <summary>
		/// Deals random heads-up boards until both hand kinds fall in req's buckets, in either
		/// order, and the outcome matches req.tie. It then stores the players and the winner and
		/// builds the Hero/Villain/Tie options. The loop has no attempt cap and exits only through
		/// its break statements.
		/// </summary>
		public OdssINfo handCombination(HandCombintion req)
		{
            OdssINfo poi = new OdssINfo(2,Global.Enums.PotOddType.HandsComb,req);

            PlayerInfo p0;
            PlayerInfo p1;

            int cycle = 0;
            while(true)
            {
            cycle++;
            // Writes the progress fraction 0..1 of the current 2000-deal cycle to shared
            // EngineConfig state. After every 2000 unsuccessful deals, the target is replaced by a
            // freshly randomized request.
            EngineConfig.optionPbVal = (cycle%2000)/(double)2000;
            if(cycle%2000 == 0)
                {
                req = new HandCombintion();
                req.randomize(req.round);
            }

            List<Game.Card> cards = new List<Game.Card>();

            Game.Deck deck = new Game.Deck(EngineConfig.random());

            // Two hole cards for each player plus the shared board: 7 cards on the flop, 8 on the
            // turn and 9 otherwise.
            int cardToGenerate;
            if(req.street == Global.Enums.Street.FLOP)
            {
                cardToGenerate = 7;
            }
            else if(req.street == Global.Enums.Street.TURN)
            {
                cardToGenerate = 8;
            }
            else{
                cardToGenerate = 9;
            }

            // For flop targets of bucket 3 or more, the board cards (index 4 on) are drawn with
            // random_card_by_series, using one shared series value picked from 0..2.
            if(req.street == Global.Enums.Street.FLOP && (req.hand0 >= 3 || req.hand1 >= 3))
            {
                int ser = EngineConfig.random().Next(0,3);
                for(int i = 0;i<cardToGenerate;i++)
                {
                    Game.Card card;

                    if(i>3)
                        {
                        card = deck.random_card_by_series(ser, true);
                    }else
                    {
                        card = deck.random_card(true);
                    }

                    cards.Add(card);
                }
            }else
            {
                for(int i = 0;i<cardToGenerate;i++)
                {
                    Game.Card card = deck.random_card(true);
                    cards.Add(card);
                }
            }

            // Flop boards with three cards of the same value are rejected and redealt.
            if(req.street == Global.Enums.Street.FLOP)
            {
                if(cards[4].value == cards[5].value && cards[5].value == cards[6].value)continue;
            }

                p0 = new PlayerInfo(0, null);
                p1 = new PlayerInfo(0, null);

                // Cards 0-1 are p0's hole cards and 2-3 are p1's; every later card is board and is
                // added to both players.
                p0.all7.Add(cards[0]);
                p0.all7.Add(cards[1]);

                p1.all7.Add(cards[2]);
                p1.all7.Add(cards[3]);

                for(int i = 4;i<cards.Count;i++)
                {
                    p0.all7.Add(cards[i]);
                    p1.all7.Add(cards[i]);
                }

				Game.Hand hand0 = new Game.Hand();
				Game.Hand hand1 = new Game.Hand();


				for(int  i = 0; i < p0.all7.Count;i++)
				{
					// The second argument is false for the two hole cards and true for board
					// cards.
					hand0.add_card(p0.all7[i],i>1);
				}
					
				for(int i = 0; i < p1.all7.Count;i++)
				{
					hand1.add_card(p1.all7[i],i>1);
				}

				int hi0 = new Game.HandRec().rec(hand0).kind_val;
				int hi1 = new Game.HandRec().rec(hand1).kind_val;

                // After the flop, a deal where both players hold the same two values (in either
                // order) and reach the same kind is rejected.
                if(req.street != Global.Enums.Street.FLOP)
                {
                    if(cards[0].value == cards[2].value && cards[1].value == cards[3].value && hi0 == hi1)continue;
                    if(cards[0].value == cards[3].value && cards[1].value == cards[2].value && hi0 == hi1)continue;
                }

                // Kinds are bucketed as ceil(kind/2), with 4 merged into 3: kind 0 gives 0, kinds
                // 1-2 give 1, 3-4 give 2 and 5-8 give 3. Example: kind 7 gives 4, which becomes 3.
                int res0 = (int)Math.Ceiling(hi0/2.0);
                int res1 = (int)Math.Ceiling(hi1/2.0);

                if(res0 == 4)res0--;
                if(res1 == 4)res1--;


                if((res0 == req.hand0 && res1 == req.hand1) || (res1 == req.hand0 &&  res0 == req.hand1))
                {
                    // A result of 0 means a tie; any non-zero result satisfies a non-tie request.
                    int res = Game.Compare.strongest(p0.all7,p1.all7);
                    if(req.tie == false && res !=0)
                        {
                        break;
                    }

                    if(req.tie == true && res ==0)
                        {
                        break;
                    }
                }
            }

            // p1 and p2 are replaced by the dealt players while playersL keeps the constructor's
            // players, which is why setRangeOptionsHandComb reads p1 and p2.
            poi.p1 = p0;
            poi.p2 = p1;

            poi.winner = Game.Compare.strongest(p0.all7,p1.all7);

            setRangeOptionsHandComb(poi);

			return poi;
		}

		/// <summary>
		/// Builds a flop or turn shove question: Flop when req.street is FLOP and Turn for any
		/// other street. No cards are dealt here, and the coach text is set only after
		/// setRangeOptions has built the call/fold options.
		/// </summary>
		public OdssINfo postRange (PostFlopReq req)
		{
			OdssINfo poi = new OdssINfo(2,req.street == Global.Enums.Street.FLOP? Global.Enums.PotOddType.Flop:Global.Enums.PotOddType.Turn,req);

			poi.minStrangth = req.minStrength;

			setRangeOptions(poi);
			poi.coach = shoveQuestion;
			return poi;
		}

		/// <summary>
		/// Deals the user two cards with the values handsVal picks for req.handRank, names the
		/// opponent's range in the question and builds call/fold options against that range.
		/// </summary>
		public OdssINfo preFlopRange (PreFlopRangeReq req)
		{
			Game.Deck deck = new Game.Deck(EngineConfig.random());
			OdssINfo poi = new OdssINfo (2,Global.Enums.PotOddType.PreFlopRange,req);

			System.Random random = EngineConfig.random();

			Game.Card first_card;
			Game.Card second_card;

			Vals newVal = handsVal(req.handRank);
			first_card = deck.random_card_by_val(newVal.val1, true);
			second_card = deck.random_card_by_val(newVal.val2, true);
			
			// The second value is passed first, so card0 holds val2 and card1 holds val1.
			poi.p1.setCards(second_card,first_card);
			
			poi.coach = rangeQuestion.Replace("@",range2str(req.opRange));
			setRangeOptions(poi);
			return poi;
		}

		/// <summary>
		/// Returns the text shown for a range; any value outside the four cases yields an empty
		/// string.
		/// </summary>
		string range2str(Global.Enums.RangeType range)
		{
			string restr = string.Empty;
			switch(range)
			{
			case Global.Enums.RangeType.Narrow:
				restr = "narrow range QQ+, AK";
				break;
			case Global.Enums.RangeType.Wide:
				restr = "wide range 88+, AJ+, KQ";
				break;
			case Global.Enums.RangeType.VeryWide:
				restr = "very wide range 22+, AXs+,KQ, A9+,78s+";
				break;
			case Global.Enums.RangeType.Any:
				restr = "any random hand";
				break;
			}

			return restr;
				
		}

		/// <summary>
		/// Deals user and villain hole cards matching their requested types and suitedness,
		/// retrying with a new deck whenever a draw throws, then asks for showdown odds with three
		/// numeric choices.
		/// </summary>
		public OdssINfo preFlop2SD (OddsPF2SDreq req)
		{
			Game.Deck deck;
			OdssINfo poi;
			System.Random random;
			Game.Card card0=null;
			Game.Card card1=null;
			Game.Card card2=null;
			Game.Card card3=null;
			
			Vals v0;
			Vals v1;

			bool dealt = false;

			do
			{
				deck = new Game.Deck(EngineConfig.random());
				poi = new OdssINfo(2,Global.Enums.PotOddType.PreFlop2SD,req);
				
				random = EngineConfig.random();
				
				card0 = null;
				card1= null;
				card2= null;
				card3= null;
				
				// handsVal runs again on each attempt, so a retry may pick different card values.
				v0 = handsVal(req.userHand);
				v1 = handsVal(req.vilHand);

				dealt = false;

				try
				{
					card0 = deck.random_card_by_val(v0.val1, true);
					// A suited, non-paired hand takes its second card from card0's series; pairs
					// and offsuit hands draw the second card by value.
					if(req.userSueted && v0.val1!=v0.val2)
						card1= deck.get_card(v0.val2,card0.series, true);
					else
						card1= deck.random_card_by_val(v0.val2, true);
					// Redraw the villain until his two values differ from the user's both in the
					// same order (inner loop) and in swapped order (outer loop); both checks hold
					// on exit. Example: user values 12 and 11 against villain 11 and 12 is
					// redrawn.
					do
					{
						do
						{
							card2= deck.random_card_by_val(v1.val1, true);
							if(req.vilainSuted && v1.val1 != v1.val2)
								card3= deck.get_card(v1.val2,card2.series, true);
							else
								card3= deck.random_card_by_val(v1.val2, true);
						}while(card0.value == card2.value && card1.value == card3.value);
					}while(card0.value == card3.value && card1.value == card2.value);

					// Reached only when no draw threw; an exception skips this line and the outer
					// do loop starts over.
					dealt = true;
				}
				catch
				{

				}
			}
            while (dealt == false);
			// The user's cards are stored in reverse draw order, while the villain's keep draw
			// order.
			poi.p1.setCards(card1,card0);
			poi.p2.setCards(card2,card3);
            
			poi.coach = showdownOddsQuestion;
			setPreFlopOptions(poi);
			return poi;
		}

		/// <summary>
		/// Deals one hand per opponent slot following req.handRank, making the second card suited
		/// to the first with even odds, then asks for the chance to flop a playable hand.
		/// </summary>
		public OdssINfo preFlop2Flop (OddsPF2FlopReq req)
		{
			Game.Deck deck = new Game.Deck(EngineConfig.random());
			OdssINfo poi = new OdssINfo(req.num_of_op,Global.Enums.PotOddType.PreFlop2flop,req);

			System.Random random = EngineConfig.random();
			int val0 =0;
			int val1 = 0;

			for(int i = 0;i<req.handRank.Count;i++)
			{
				Global.Enums.PotOddsHoleType pt = req.handRank[i];
				Vals val = handsVal(pt);

				val0 = val.val1;
				val1 = val.val2;

				bool drawn = false;

				Game.Card first_card=null;
				Game.Card second_card=null;

				while(!drawn)
				{
					first_card = deck.random_card_by_val(val0, true);
					second_card= null;

					bool suited = Convert.ToBoolean(random.Next(2));
					if(suited)
					{
						second_card = deck.get_card(val1,first_card.series, true);
					}

					// When get_card gives null, the second card is drawn by value instead.
					if(second_card == null)
						second_card = deck.random_card_by_val(val1, true);

					// If either card is missing, any drawn card goes back into the deck, the
					// request is re-randomized and the draw repeats.
					if(first_card != null && second_card !=null)
					{
						drawn = true;
					}else
					{
						if(first_card != null)deck.insertCard(first_card);
						if(second_card != null)deck.insertCard(second_card);
						req.randomize(req.num_of_op);
						first_card = null;
						second_card = null;
					}

				}

				// setPreFlopOptions later uses only p1, which is playersL[0].
				poi.playersL[i].setCards(first_card,second_card);
			}

			poi.coach = flopOddsQuestion;
			setPreFlopOptions(poi);

			return poi;
		}

        /// <summary>
        /// Picks two card values for a hole-hand type. Because Next's upper bound is exclusive,
        /// HighPair gives a pair of 11..13, MidPair 7..10 and SmallPair 2..5, while AceLow gives 14
        /// with 2..6 and AceMid 14 with 7..10. Any unlisted type gives 0 and 0.
        /// </summary>
        private Vals handsVal(Global.Enums.PotOddsHoleType handType)
		{
			int val0 = 0;
			int val1 = 0;
            System.Random random = EngineConfig.random();
			switch(handType)
			{
			case Global.Enums.PotOddsHoleType.AceLow:
				val0 = 14;
				val1 = random.Next(2,7);
				break;
			case Global.Enums.PotOddsHoleType.AceMid:
				val0 = 14;
				val1 = random.Next(7,11);
				break;
			// Two consecutive values, from 6-7 up to 10-11.
			case Global.Enums.PotOddsHoleType.C:
				val0 = random.Next(6,11);
				val1 = val0 + 1;
				break;
			case Global.Enums.PotOddsHoleType.HighCards:
				// val1 is always above val0: val0 is 11..13 and val1 runs from val0+1 to 14.
				// Example: val0 13 forces val1 to be 14.
				val0 = random.Next(11,14);
				val1 = random.Next(val0 + 1,15);
				break;
			case Global.Enums.PotOddsHoleType.HighPair:
				val0 = random.Next(11,14);
				val1 = val0;
				break;
			case Global.Enums.PotOddsHoleType.MidCards:
				// Independent draws from 7..12, so the two values can match.
				val0 = random.Next(7,13);
				val1 = random.Next(7,13);
				break;
			case Global.Enums.PotOddsHoleType.MidPair:
				val0 = random.Next(7,11);
				val1 = val0;
				break;
			case Global.Enums.PotOddsHoleType.Random:
				// val0 may reach 14, but val1 only 13.
				val0 = random.Next(2,15);
				val1 = random.Next(2,14);
				break;
			case Global.Enums.PotOddsHoleType.SmallPair:
				val0 = random.Next(2,6);
				val1 = val0;
				break;
			}

			return new Vals(val0,val1);
		}

		/// <summary>
		/// Builds the Hero, Villain and Tie options for a hand-comparison question. The correct one
		/// follows oi.winner (1 for Hero, -1 for Villain, anything else Tie), and each option's
		/// coach text names both hands after a verdict prefix.
		/// </summary>
		private void setRangeOptionsHandComb(OdssINfo oi)
		{
			oi.coach = betterHandQuestion;
			oi.options = new OdssINfo.Options();

			for(int i = 0; i<3;i++)
			{
				oi.options.optionsL.Add(new OdssINfo.Options.Option());
			}

			oi.options.optionsL[0].valStr = "Hero";
			oi.options.optionsL[1].valStr = "Villain";

			oi.options.optionsL[2].valStr = "Tie";

			if(oi.winner == 1)
				oi.options.optionsL[0].correct = true;
			else if(oi.winner == -1)
				oi.options.optionsL[1].correct = true;
			else 
				oi.options.optionsL[2].correct = true;

			Game.Hand hand0 = new Game.Hand();
			Game.Hand hand1 = new Game.Hand();


			for(int i = 0; i < oi.p1.all7.Count;i++)
			{
				hand0.add_card(oi.p1.all7[i],i>1);
			}

			for(int i = 0; i < oi.p2.all7.Count;i++)
			{
				hand1.add_card(oi.p2.all7[i],i>1);
			}

			Game.HandRec hr = new Game.HandRec();

			hr.rec(hand0);
			hr.rec(hand1);

			var cPat = new System.Text.RegularExpressions.Regex("@0");
			var hPat = new System.Text.RegularExpressions.Regex("@1");
			var vPat = new System.Text.RegularExpressions.Regex("@2");

			var message1 = heroStrongerCoach;
			var message2 = villainStrongerCoach;
			var message3 = tieCoach;

			string h1 = hand0.Hand2NiceString();
			string h2 = hand1.Hand2NiceString();

			// In the hero-stronger text @1 is the hero's hand and @2 the villain's; the
			// villain-stronger text swaps them, and the tie text shows the villain's hand.
			message1 = hPat.Replace(message1,h1);
			message1 = vPat.Replace(message1,h2);

			message2 = hPat.Replace(message2,h2);
			message2 = vPat.Replace(message2,h1);

			message3 = hPat.Replace(message3,h2);



			foreach(var v in oi.options.optionsL)
			{
				string message;
				if(oi.winner == -1)message = message2;
				else if(oi.winner == 1)message = message1;
				else message = message3;
				// @0 becomes 'Correct!. ' on the right option and 'No. ' on the others. Example:
				// when the hero wins, every option explains the hero's hand, but only Hero starts
				// with Correct!.
				if(!v.correct)
				{
					message = cPat.Replace(message,"No. ");
				}else{
					message = cPat.Replace(message,"Correct!. ");
				}
				v.coach = message;
			}
		}

		/// <summary>
		/// Estimates the user's winning percentage, moves the pot odds away from it when the two
		/// are too close to teach from, then builds Call and Fold options with coaching text.
		/// </summary>
		private void setRangeOptions(OdssINfo oi)
		{
			// Stays 0 for question types other than PreFlopRange, Flop and Turn.
			double handStrength = 0;

			if(oi.potOddsT == Global.Enums.PotOddType.PreFlopRange)
			{
				PokerBot.Strategy.PostFlopEstimation pfe = new Strategy.PostFlopEstimation(0);

				List<PokerBot.Strategy.PFEStatisticResult> retVal = null;
				retVal = pfe.rangeCalc2SD(oi);
				handStrength = retVal[0].win*100;
				handStrength = Math.Round(handStrength);
			}else if(oi.potOddsT == Global.Enums.PotOddType.Flop || oi.potOddsT == Global.Enums.PotOddType.Turn)
			{
				PokerBot.Strategy.PostFlopEstimation pfe = new Strategy.PostFlopEstimation(0);
				handStrength = pfe.post2sd(oi);
				handStrength = Math.Round(handStrength*100);
			}
			// Pot odds as a fraction rounded to two places. Example: toCall 150 and pot 250 give
			// 150/400 = 0.375, rounded to 0.38.
			double potOddsD = oi.toCall/(oi.toCall+oi.pot);

			potOddsD = Math.Round(potOddsD*100)/100;

			int num = 0;
			// While the strength is within 3 points of the pot odds, up to five times raise the
			// villain's bet and the call by Big*5 through increase. If all five ran, up to five
			// more times add Big*5 to the pot only through increaseSum. The strength is not
			// recomputed.
			while(Math.Abs(handStrength - (potOddsD*100))<=3 && num<5)
			{
				oi.increase (EngineConfig.Big*5);
				potOddsD = oi.toCall/(oi.toCall+oi.pot);
				potOddsD = Math.Round(potOddsD*100)/100;
				num++;
			}

			if(num >=5)
			{
				num = 0;
				while(Math.Abs(handStrength - (potOddsD*100))<=3 && num<5)
				{
						oi.increaseSum(EngineConfig.Big*5);
					potOddsD = oi.toCall/(oi.toCall+oi.pot);
					potOddsD = Math.Round(potOddsD*100)/100;
					num++;
				}
			}

			oi.options = new OdssINfo.Options();




			oi.options.optionsL.Add(new OdssINfo.Options.Option());
			oi.options.optionsL.Add(new OdssINfo.Options.Option());

				// Option 0 is Call with the amount and option 1 is Fold.
				oi.options.optionsL[0].valStr = "Call "+oi.toCall;
				 oi.options.optionsL[1].valStr = "Fold";

			var placeholder = new System.Text.RegularExpressions.Regex("@");

			// The first '@' takes the strength as a percentage and the remaining '@' the pot odds
			// as a fraction. Example: strength 30 and pot odds 0.38 give 'chances are 30% and the
			// pot odds are 0.38'.
			string message1 = placeholder.Replace(goodCallCoach,handStrength + "%",1);
				message1 = message1.Replace("@",potOddsD.ToString());
			
			string message2 = placeholder.Replace(correctFoldCoach,handStrength + "%",1);
				message2 = message2.Replace("@",potOddsD.ToString());

			string message4 = placeholder.Replace(shouldFoldCoach,handStrength + "%",1);
				message4 = message4.Replace("@",potOddsD.ToString());

			string message3 = placeholder.Replace(shouldCallCoach,handStrength + "%",1);
				message3 = message3.Replace("@",potOddsD.ToString());

			string message5 = placeholder.Replace(closeCallCoach,handStrength + "%",1);
				message5 = message5.Replace("@",potOddsD.ToString());
			string message6 = placeholder.Replace(overHalfCoach,handStrength + "%",1);
			// A strength of 50 or more makes Call correct whatever the pot odds. Below that,
			// within 1 point makes both options correct, and otherwise Call is correct when the
			// strength reaches the pot odds and Fold when it doesn't. Example: strength 30 against
			// pot odds 38 marks Fold correct.
			if(handStrength>=50)
			{
					oi.options.optionsL[0].correct = true;
					oi.options.optionsL[0].coach = message6;
					oi.options.optionsL[1].coach = message6;

			}else
			{
				if(Math.Abs(handStrength - (potOddsD*100))<=1)
				{
					oi.options.optionsL[0].correct = true;
					oi.options.optionsL[1].correct = true;
					oi.options.optionsL[0].coach = message5;
					oi.options.optionsL[1].coach = message5;
				}else if(handStrength >=(potOddsD*100))
				{
					oi.options.optionsL[0].correct = true;
					oi.options.optionsL[0].coach = message3;
					oi.options.optionsL[1].coach = message3;
				}else
				{
					oi.options.optionsL[1].correct = true;

					oi.options.optionsL[1].coach = message2;
					oi.options.optionsL[0].coach = message4;
				}
			}
		}

		/// <summary>
		/// Turns the estimated win percentage into three numeric choices. One keeps the true value
		/// and is marked correct, those listed before it are lowered and those after it raised, and
		/// the list is then sorted by value.
		/// </summary>
		private void setPreFlopOptions(OdssINfo oi)
		{
			List<PokerBot.Strategy.PFEStatisticResult> retVal = null;

			if(oi.potOddsT == Global.Enums.PotOddType.PreFlop2SD)
			{
				retVal = PokerBot.Strategy.PostFlopEstimation.oddsCalc2SD(oi.playersL,EngineConfig.potOddsRuns);
			}else if(oi.potOddsT == Global.Enums.PotOddType.PreFlop2flop)
			{
				PokerBot.Strategy.PostFlopEstimation pfe = new Strategy.PostFlopEstimation(0);
				retVal = pfe.oddsCalc2flop(oi.p1);
			}
			oi.options = new OdssINfo.Options();
			
			for(int i = 0; i<3;i++)
			{
				oi.options.optionsL.Add(new OdssINfo.Options.Option());
			}
			
			foreach(var o in oi.options.optionsL)
			{
				o.val = retVal[0].win*100;
			}
			
			// Index 0..2 of the correct option. When the win is under 12 it is forced to 0, so
			// both wrong answers are higher and none is lowered.
			int correct_rand = EngineConfig.random().Next(0,oi.options.optionsL.Count);
			
			if(oi.options.optionsL[correct_rand].val < 12)
				correct_rand = 0;
			
			double randm = 0;
			double prevRandm;
			
			string valStr = string.Empty;
			
			for(int i = 0;i<oi.options.optionsL.Count;i++)
			{
				if(i<correct_rand)
				{
					
					// Each offset is 5..15 and differs from the previous offset by at least 5; the
					// first is compared with 0, so any value passes. Example: win 40, correct_rand
					// 1 and first offset 7 make option 0 33, while option 2 gets an offset of
					// 12..15, for example 52.
					prevRandm = randm;
					do
					{
						randm = EngineConfig.random().Next(5,16);
					}while(Math.Abs(prevRandm - randm)<5);
					oi.options.optionsL[i].val -= randm;
					if(oi.options.optionsL[i].val < 0)oi.options.optionsL[i].val = 0;
				}
				else if(i>correct_rand)
				{
					prevRandm = randm;
					do
					{
						randm = EngineConfig.random().Next(5,16);
					}while(Math.Abs(prevRandm - randm)<5);
					
					oi.options.optionsL[i].val += randm;
					if(oi.options.optionsL[i].val > 100)oi.options.optionsL[i].val = 100;
				}else
				{
					oi.options.optionsL[i].correct = true;
					// The rounded true percentage goes into the right-answer text given to each
					// wrong option; the correct option's coach is left unset here.
					valStr =  ((int)Math.Round(oi.options.optionsL[i].val))+"%";
				}
			}
			
			var placeholder = new System.Text.RegularExpressions.Regex("@");
			
			string message = placeholder.Replace(rightAnswerCoach,valStr,1);
			foreach(var v in oi.options.optionsL)
			{
				if(!v.correct)
					v.coach = message;
			}

			// Sorting ascending by val lists the answers from lowest to highest.
			oi.options.sort();
		}

		/// <summary>
		/// Rewrites the coach texts of an existing option set: the correct option gets 'Correct!'
		/// and each wrong one the right-answer text. A wrong option at 0 is rerolled to 3..15 until
		/// no two options are within 3 points, and with several correct options the last one's
		/// value goes into the text.
		/// </summary>
		public void addMessage(OdssINfo oi)
		{
			var placeholder = new System.Text.RegularExpressions.Regex("@");

			string valStrX = string.Empty;
			foreach(var o in  oi.options.optionsL)
			{
				if(o.correct)
				{
					valStrX =  ((int)Math.Round(o.val))+"%";
				}
			}

			string message = placeholder.Replace(rightAnswerCoach,valStrX,1);
			foreach(var o in  oi.options.optionsL)
			{
				if(!o.correct)
				{
					o.coach = message;

					if(o.val == 0)
					{
						do
						{
							o.val = EngineConfig.random().Next(3,16);

						}while(countIdent(oi));
					}
				}else
				{
					o.coach = correctCoach;
				}
			}
		}

		/// <summary>
		/// Returns true when any two options' values differ by less than 3, comparing every pair
		/// once.
		/// </summary>
		private bool countIdent(OdssINfo oi)
		{
			for(int i = 0;i<oi.options.optionsL.Count-1;i++)
			{
				for(int j = i+1;j<oi.options.optionsL.Count;j++)
				{
					if(Math.Abs(oi.options.optionsL[i].val - oi.options.optionsL[j].val) < 3)
					{
						return true;
					}
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Serializable question state handed from the engine to its caller: the players and their
	/// cards, pot and call amount, range, winner and answer options.
	/// </summary>
	[Serializable]
	public class OdssINfo
	{
		[Serializable]
		public class Options
		{
			/// <summary>
			/// One answer choice: val is a percentage for numeric questions, valStr the label for
			/// Call/Fold or Hero/Villain/Tie, and coach the feedback shown for it.
			/// </summary>
			[Serializable]
			public class Option
			{
				public bool correct = false;
				public double val = 0;
				public string valStr;
				public string coach;
			}

			public List<Option> optionsL = new List<Option>();

			public Options()
			{
			}

			/// <summary>
			/// use_val selects rounded percentages such as '38%'; otherwise the method returns the
			/// labels.
			/// </summary>
			public List<string> optionsToString(bool use_val)
			{
				List<string> retStr = new List<string>();
				foreach(var o in optionsL)
				{
					if(use_val)
						retStr.Add(Math.Round(o.val)+"%");
					else
						retStr.Add(o.valStr);
				}

				return retStr;
			}

			public void sort()
			{
				// OrderBy is stable and builds a new list, so options with equal val keep their
				// relative order.
				optionsL = optionsL.OrderBy(o=>o.val).ToList();
			}
		}

		private Global.Enums.PotOddType PotOddType;

		public List<PlayerInfo> playersL;
		public string coach;
		public Options options;
		public PlayerInfo p1;
		public PlayerInfo p2;
        public int winner;
		public Global.Enums.PotOddType potOddsT;
		public Global.Enums.RangeType range;
		public double pot;
		public double toCall;
		public int minStrangth;

		/// <summary>
		/// Creates the players for the question type. req must be the request class matching that
		/// type because its fields are read through casts: PreFlopRangeReq for PreFlopRange and
		/// PostFlopReq for Flop and Turn. p2 is set only when there are at least two players.
		/// </summary>
		public OdssINfo(int num_op_players,Global.Enums.PotOddType PotOddType,OddsReqIF req)
		{
			playersL = new List<PlayerInfo>();

            this.PotOddType = PotOddType;

			if(PotOddType == Global.Enums.PotOddType.HandsComb)
            {
                for(int i = 0;i<num_op_players;i++)
                {
                    playersL.Add(new PlayerInfo(0, null));
                    // The first player is the user, and each player starts with 200 big blinds.
                    playersL[i].user = i == 0?true:false;
                    playersL[i].money = EngineConfig.Big*200;
                }
            }else if(PotOddType == Global.Enums.PotOddType.PreFlop2SD || PotOddType == Global.Enums.PotOddType.PreFlop2flop)
			{
				for(int i = 0;i<num_op_players;i++)
				{
					playersL.Add(new PlayerInfo(0, null));
					playersL[i].user = i == 0?true:false;
					playersL[i].money = EngineConfig.Big*200;
				}
			}else if(PotOddType == Global.Enums.PotOddType.PreFlopRange)
			{
				playersL.Add(new PlayerInfo(0, null));
				playersL[0].user = true;
				// The user gets exactly the call plus 50, and the villain's money equals his bet.
				playersL[0].money = ((OddsCoachingEngine.PreFlopRangeReq)req).toCall + 50;
				playersL[0].totalBet = ((OddsCoachingEngine.PreFlopRangeReq)req).p1Bet;
				
				playersL.Add(new PlayerInfo(0, null));
				playersL[1].totalBet = ((OddsCoachingEngine.PreFlopRangeReq)req).p2Bet;
				playersL[1].money = ((OddsCoachingEngine.PreFlopRangeReq)req).p2Bet;
				
				pot = ((OddsCoachingEngine.PreFlopRangeReq)req).pot;
				toCall = ((OddsCoachingEngine.PreFlopRangeReq)req).toCall;
				range = ((OddsCoachingEngine.PreFlopRangeReq)req).opRange;
			}else if(PotOddType == Global.Enums.PotOddType.Flop || PotOddType == Global.Enums.PotOddType.Turn)
			{
				playersL.Add(new PlayerInfo(0, null));
				playersL[0].user = true;
				playersL[0].money = ((OddsCoachingEngine.PostFlopReq)req).toCall+50;
				playersL[0].totalBet = ((OddsCoachingEngine.PostFlopReq)req).p1Bet;
				
				

				// A villain is added only when there is exactly one opponent.
				if(((OddsCoachingEngine.PostFlopReq)req).num_of_op == 1)
				{
					playersL.Add(new PlayerInfo(0, null));
					playersL[1].totalBet = ((OddsCoachingEngine.PostFlopReq)req).p2Bet;
					playersL[1].money = ((OddsCoachingEngine.PostFlopReq)req).p2Bet;
				}


				pot = ((OddsCoachingEngine.PostFlopReq)req).pot;
				toCall = ((OddsCoachingEngine.PostFlopReq)req).toCall;
			}

            p1 = playersL[0];
            if(playersL.Count > 1)
                p2 = playersL[1];



			potOddsT = PotOddType;
		}

		/// <summary>
		/// Raises the villain's bet by sum, adds the same amount to his money, the call and the
		/// pot, and resets the user's money to the new call plus 50. Example: toCall 150, pot 250
		/// and sum 50 give toCall 200, pot 300 and pot odds 200/500 = 0.4.
		/// </summary>
		public void increase(double sum)
		{
			playersL[1].totalBet+=sum;
			playersL[1].money+=sum;
			toCall += sum;
			pot += sum;
			playersL[0].money = toCall + 50;
		}

		/// <summary>
		/// Grows the pot and the user's money but not the call, which lowers the pot odds. Example:
		/// toCall 150 with a pot going from 250 to 300 gives 150/450, about 0.33.
		/// </summary>
		public void increaseSum(double sum)
		{
			pot += sum;
			playersL[0].money += sum;
		}
	}
}
