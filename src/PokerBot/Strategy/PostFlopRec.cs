/*
 * Classifies a player's holding after the flop from two hole cards and the board. rec puts hole
 * and common cards into a Hand, ranks it with HandRec, and branches on kind_val (8 straight flush
 * down to 1 one pair, lower values meaning no pair). Each branch fills a DrawType with how much
 * the made hand depends on the hole cards. For two pair or less before the river, rec also counts
 * outs by trying each card left in the deck. The private helpers serve those branches, while
 * recCommon describes the board alone as a CommonType.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerBot.Game;
using System;

namespace PokerBot.Strategy{
	class PostFlopRec
	{

		public PostFlopRec ()
		{
		}

		/// <summary>
		/// hole must hold at least two cards; common cards go in with true and hole cards with
		/// false.
		/// </summary>
		public DrawType rec(List<Card> hole,List<Card> common){
			Hand h = new Hand ();
			h.add_card (hole [0].clone (), false);
			h.add_card (hole [1].clone (), false);
	
			// tableHand holds only the board, so it can be ranked alone to tell whether the board
			// itself makes the straight flush.
			Hand tableHand=new Hand();


			foreach (Card c in common) {
				h.add_card (c.clone (), true);
				tableHand.add_card (c.clone (), true);
			}

			HandRec rec = new HandRec ();

			h=rec.rec (h);



			DrawType ret = new DrawType ();
			ret.handVal = h.kind_val;
			if (h.kind_val == 8) {//sf 
				// Before the river a straight flush is always a monster; on a five-card board it
				// is a monster only if the board alone does not rank 8.
				if (common.Count < 5) {
					ret.monster = true;
				} else {
					if (rec.rec (tableHand).kind_val !=  8){
						ret.monster = true;
					} else {
						ret.sfOnTable = true;
					}
				}
			}else if (h.kind_val ==7) {//fourKind 
				// With four or more board cards, monster needs a hole card equal to best_five[4]'s
				// value; fourOnTable is set either way.
				if (common.Count < 4) {
					ret.monster = true;
				} else {
					foreach(Card c in hole){
						if (c.value == h.best_five [4].value) {
							ret.monster = true;
							break;
						}
					}
					ret.fourOnTable = true;
				}
			} else if ( h.kind_val ==6) {//full 
				ret.fullType = this.fullType(h);
				if (ret.fullType == FullType.ThreeOnTableTopPair || ret.fullType == FullType.Good) {
					ret.monster = true;
				} 
				if (ret.fullType == FullType.ThreeOnTableMidPair) {
					ret.niceHand = true;
				}

			} else if ( h.kind_val ==5) {//flash
				// The board's dominant suit count decides the flush type: 3 means both hole cards
				// complete it, 4 means one does, 5 means the board is already a flush.
				int numOfFlash = numOfMostCommonSeries (common);
				ret.fragileFlush = fragileFlush (common, hole);
				if (numOfFlash == 3) {
					ret.flashType = FlashType.TwoForFlash;
					ret.monster = true;
				}else if (numOfFlash == 4) {
					ret.flashType = FlashType.OneForFlash;
				}else if (numOfFlash ==5) {
					// cutVal is the lowest board value, because sort_by_val sorts ascending; if
					// both hole cards are suited but below every board card, the flush is
					// Canceled.
					int cutVal = h.sort_by_val (common) [0].value;
					int flashSeries = common [0].series;
					if (hole [0].series == flashSeries && hole [0].value < cutVal && hole [1].series == flashSeries && hole [1].value < cutVal ) {
						ret.flashType = FlashType.Canceled;
					} else {
						ret.flashType = FlashType.FlashOnTable;
					}
				}

				int bigHoleVal = hole [0].value >= hole [1].value ? hole [0].value : hole [1].value;


				// Applies only when both hole cards are needed (three suited board cards). A king
				// or ace in hand qualifies; so does a queen when best_five[4] is an ace, a jack
				// when best_five[3] is a king, and so on down to a nine with a jack at
				// best_five[1].
				if ((bigHoleVal == 14
					|| (bigHoleVal >= 13
					|| ((h.best_five [4].value) == 14 && bigHoleVal >= 12
					|| ((h.best_five [3].value) == 13 && bigHoleVal >= 11
					|| ((h.best_five [2].value) == 12 && bigHoleVal >= 10
					|| ((h.best_five [1].value) == 11 && bigHoleVal >= 9))))))
					&& numOfFlash == 3
				) {
					ret.monster = true;
				}


			} else if ( h.kind_val ==4) {//stright 
				// Counts best_five cards that share a hole value: one gives a fragile OneCard
				// straight, zero means the board plays, and two or more is a monster, labelled
				// Beneth when best_five[0] and [1] both exceed hole[0].
				int numOfCradsInStright=0;
				foreach(Card c in h.best_five){
					if (c.value == hole [0].value || c.value == hole [1].value) {
						numOfCradsInStright++;
					}
				}
				if (numOfCradsInStright == 1) {
					ret.fragileStirght = true;
					ret.niceHand = true;
					ret.strightType = StightType.OneCard;
				} else if (numOfCradsInStright == 0) {
					ret.strightType = StightType.Canceled;
				} else {
					ret.monster = true;
					if (h.best_five [0].value > hole [0].value
						&& h.best_five [1].value > hole [0].value) {
						ret.strightType = StightType.Beneth;
					} else {
						ret.strightType = StightType.Good;
					}
				}
			} else if(h.kind_val ==3) { //3of kind
				// Counts hole cards matching best_five[4]'s value: two means a pocket pair made a
				// Set, one means Trips, and zero means the trips are all on the board.
				int numOfSetCards=0;
				foreach (Card c in hole){
					if (c.value == h.best_five [4].value) {
						numOfSetCards++;
					}
				}
				if (numOfSetCards == 2) {
					ret.threeType = ThreeType.Set;
					if (h.best_five [1].value == hole [0].value || h.best_five [1].value == hole [1].value && h.best_five [1].value >= 13) {
						ret.monster = true;
					}
				} else if (numOfSetCards == 1) {
					ret.threeType = ThreeType.Trips;
					ret.monster = true;
				} else {
					ret.threeType = ThreeType.OnTable;
				}

			} else if (h.kind_val == 2) {//towPairs
				ret = this.twoPairs (h, hole);
			} else if (h.kind_val == 1) {//one pair
				ret=this.onePair(h,hole);    
			} else {
				int num = this.numOfovers (common, hole);
				if (num == 2) {
					ret.overType = OverType.two;
				} else if (num == 1) {
					ret.overType = OverType.one;
				}else{
					ret.overType =OverType.None;
				}
			}
			// Out counting runs only for two pair or less with four or fewer board cards. Every
			// card left in a fresh deck, with board and hole cards removed, is added in turn and
			// the hand is re-ranked. The card counts when the improvement uses a hole card, as
			// realOut judges. It is removed again before the next card is tried.
			if (h.kind_val < 3) {//if two pairs or less
				if (common.Count < 5) {
					Deck deck = new Deck (EngineConfig.random());
					List<Card> forRemove = new List<Card> ();
					forRemove.AddRange (common);
					forRemove.AddRange (hole);
					deck.removeCards (forRemove);
					int outCount = 0;
					int prevStrength=h.kind_val;
					foreach (Card c in deck.cards) {
						h.add_card (c, true);
						h = rec.rec (h);
						// A straight or better counts as both an out and a real out; trips count
						// only when a best_five card shares a hole card's value.
						if (h.kind_val > 3) {
							if(this.realOut(h)){
								outCount++;
								ret.realOuts++;
							}
						} else if (h.kind_val == 3) {
							foreach (Card setCards in h.best_five) {
								if (setCards.value == h.hole_cards [0].value || setCards.value == h.hole_cards [1].value) {
									if(this.realOut(h)){
										outCount++;
										ret.realOuts++;
										break;
									}
								}
							}
						} else if (h.kind_val == 2) {
							// Two-pair outs count only when both pairs use hole cards and the hand did
							// not already have them; they raise outs but not realOuts.
							DrawType tmpRec = twoPairs (h, hole);
							if ((tmpRec.towPairsType == TowPairsType.high || tmpRec.towPairsType == TowPairsType.low) && ret.towPairsType != TowPairsType.high && ret.towPairsType != TowPairsType.low) {

								if(this.realOut(h)){
									outCount++;
								}
							}
						} else if (h.kind_val == 1) {
							DrawType tmpRec = this.onePair (h, hole);
							// A new top pair counts only if the hand did not already hold one, and
							// it adds to outs but not to realOuts.
							if (tmpRec.pairType == PairType.high && ret.pairType != PairType.high && this.realOut(h)) {
								outCount++;
							}
						}
						h.remove_card (c);
					}
					ret.outs = outCount;
				}
			}
			//nothing, niceHand, monster
			if (ret.outs >= 15 || ret.pairType == PairType.high || ret.pairType == PairType.over
				|| ret.towPairsType == TowPairsType.topPairGoodKicker 
				|| ret.towPairsType == TowPairsType.low
				|| ret.towPairsType == TowPairsType.high
				|| ret.threeType == ThreeType.Set || ret.threeType == ThreeType.Trips
				|| ret.strightType == StightType.Good ||  ret.strightType == StightType.Beneth
				|| ret.flashType == FlashType.TwoForFlash
				|| (ret.flashType == FlashType.OneForFlash &&(h.card0.value >= 12 || h.card1.value >= 12)
				|| ret.fullType == FullType.Good|| ret.monster)
			) {
				// Set when any listed strong category holds, when there are 15 or more outs, or
				// when there is a one-card flush draw with a queen or better in hand.
				ret.niceHand = true;
			}
			// Fills overType for hands that did not set it and are not a pocket pair. A hole card
			// counts as over when no board card is higher, ties included. Example: K-9 on K-7-2
			// keeps the king, but the 9 is beaten by the king, so the result is one.
			if (ret.overType == OverType.None && h.card0.value != h.card1.value) {
				bool over0 = true;
				bool over1 = true;
				foreach (Card c in common) {
					if (c.value > h.card0.value) {
						over0 = false;
					}
					if (c.value > h.card1.value) {
						over1 = false;
					}
				}
				int val = over0 && over1 ? 2 : (over0 || over1 ? 1 : 0);
				ret.overType = val == 2 ? OverType.two : (val == 1 ? OverType.one : OverType.None);
			}
			// nothing marks weak hands: fewer than 8 outs, not niceHand, and not a middle pair.
			if(ret.outs<8 && !ret.niceHand && ret.pairType!=PairType.middle){
				ret.nothing=true;
			}
			// Runs last, so every monster also reports niceHand.
			if (ret.monster) {
				ret.niceHand = true;
			}
			return ret;

		}




		/// <summary>
		/// Adds matching hole cards to the board's top suit count only when the board has at least
		/// two of that suit; returns true only at exactly four, for example two suited board cards
		/// plus two suited hole cards.
		/// </summary>
		bool flashDraw(Hand hand,List<Card> hole){
			int num = this.numOfMostCommonSeries (hand.commons_crds);
			if(num>=2){
				int com = MostCommonSeries (hand.commons_crds);
				if(hole[0].series ==com){
					num++;
				}
				if(hole[1].series ==com){

					num++;
				}
			}
			return num==4;
		}
		/// <summary>
		/// True when some best_five card equals card0 or card1 in both value and suit, meaning the
		/// best five uses a hole card.
		/// </summary>
		bool realOut(Hand hand){
			foreach(Card c in hand.best_five){
				if((c.value == hand.card0.value && c.series == hand.card0.series)
					|| (c.value == hand.card1.value && c.series == hand.card1.series)){
					return true;
				}	
					
			}
			return false;
		}

		/// <summary>
		/// Pocket pairs skip the scan. Otherwise best_five is scanned from index 1, and the index
		/// is skipped after each hit so a pair is counted once. Two hole pairs give high when
		/// best_five[4] is a hole value and low otherwise. No hole pair with a pocket pair above
		/// best_five[1] gives topPairGoodKicker from a queen up, or topPairBadKicker below that.
		/// </summary>
		DrawType twoPairs(Hand hand,List<Card> hole){
			DrawType ret = new DrawType ();
			int numOfCradsInTow = 0;
			if (hole [0].value != hole [1].value) {//not pp
				for(int i=1;i<hand.best_five.Count;i++){
					Card c =hand.best_five[i];
					if (c.value == hole [0].value || c.value == hole [1].value) {
						numOfCradsInTow++;
						i++;//skip for the next of pa air
					}
				}
			}
			if (numOfCradsInTow == 2) {
				if (hand.best_five [4].value == hole [0].value || hand.best_five [4].value == hole [1].value) {
					ret.towPairsType = TowPairsType.high;
				} else {
					ret.towPairsType = TowPairsType.low;
				}
			} else if (numOfCradsInTow == 0) {
				if (hole [0].value == hole [1].value) {//pair const
					if (hole [0].value > hand.best_five [1].value) {//the pair is bigger then the pair on table
						if (hole [0].value >= 12) {
							ret.towPairsType = TowPairsType.topPairGoodKicker;
						} else {
							ret.towPairsType = TowPairsType.topPairBadKicker;
						}

					} else {//hole[0].value < h.bestFive[1].value  the pair is under the first card on table
						ret.towPairsType = TowPairsType.bad;
					}
				} else {
					ret.towPairsType = TowPairsType.None;
				}

			} else {//numOfCradsInTwo == 1
				// The hole card not sitting at best_five[4] or [2] is graded: below best_five[1]
				// is bad, a queen or better is topPairGoodKicker, and anything else is
				// topPairBadKicker.
				int val = hand.card0.value == hand.best_five [4].value || hand.card0.value == hand.best_five [2].value ? hand.card1.value : hand.card0.value;
				if (val < hand.best_five [1].value) {
					ret.towPairsType = TowPairsType.bad;
				} else if (val >= 12) {
					ret.towPairsType = TowPairsType.topPairGoodKicker;
				} else {
					ret.towPairsType = TowPairsType.topPairBadKicker;
				}
			}

			ret.handVal = 2;
			return ret;
		}

		/// <summary>
		/// Starts as Good, and that value stays when the board has no three of a kind (has3 returns
		/// 0). Otherwise the result depends on board size, and a three-card board always gives
		/// ThreeOnTableTopPair.
		/// </summary>
		FullType fullType(Hand hand){
			FullType ret = FullType.Good;
			int value = has3 (hand.commons_crds);
			if (value > 0) {
				if (hand.commons_crds.Count == 3) {
					ret = FullType.ThreeOnTableTopPair;
				} else if (hand.commons_crds.Count == 4) {
					// otherValue is the fourth board card's value. A pocket pair above it gives
					// TopPair and one below it gives MidPair; a pocket pair equal to it is Good
					// only above the board trips. An unpaired hand gives TopPair when otherValue
					// exceeds the trips.
					int otherValue=0;
					foreach(Card c in hand.commons_crds){
						if(c.value != value){
							otherValue=c.value;
						}
					}

					if (hand.card0.value == hand.card1.value) {
						if (hand.card0.value != otherValue) {
							if(hand.card0.value > otherValue){
								ret=FullType.ThreeOnTableTopPair;
							}else{
								ret=FullType.ThreeOnTableMidPair;
							}
						} else {
							if(hand.card0.value >value){
								ret=FullType.Good;
							}else{
								ret=FullType.ThreeOnTableMidPair;
							}
						}
					} else {
						if(otherValue>value){
							ret=FullType.ThreeOnTableTopPair;
						}else{
							ret=FullType.ThreeOnTableMidPair;
						}
					}
				}else {//5 on table


					// twoPair1 and twoPair2 are the two non-trips board values. Example: board
					// 9-9-9-K-K with hole 7-5 gives 13 and 13, both above the hole cards, so the
					// result is OnTable.
					int twoPair1=0;
					int twoPair2=0;
					foreach(Card c in hand.commons_crds){
						if(c.value!=value){
							if(twoPair1==0){
							 	twoPair1=	c.value;
							}else{
								twoPair2=c.value;
							}
						}
					}
					if(twoPair1 == twoPair2 && twoPair1 > hand.card0.value && twoPair1 > hand.card1.value){
						if (!(hand.card0.value == hand.card1.value && hand.card0.value >= twoPair1)) {
							ret=FullType.OnTable;
						}

					} else if (hand.card0.value == hand.card1.value) {
						if (hand.card0.value == twoPair1 || hand.card0.value == twoPair2) {
							if(hand.card0.value >value){
								ret=FullType.Good;
							}else{
								ret=FullType.ThreeOnTableMidPair;

							}
						} else {
							if (twoPair1 > hand.card0.value || twoPair2 > hand.card0.value) {
								ret=FullType.ThreeOnTableMidPair;
							} else {
								ret=FullType.ThreeOnTableTopPair;
							}
						}
					} else {
						// The higher hole card, when it pairs the table, makes the better full house.
						int num =hand.card1.value==twoPair1 || hand.card1.value==twoPair2? hand.card1.value:hand.card0.value==twoPair1? twoPair1:twoPair2;
						if(num>=twoPair1 && num >= twoPair2){
							ret=FullType.ThreeOnTableTopPair;
						}else{
							ret=FullType.ThreeOnTableMidPair;
						}
					}
				}
			}
			return ret;
		}

		DrawType onePair(Hand hand, List<Card> hole){
			// srcOfCommon is in ascending order, so higher indices mean higher board cards.
			List<Card> srcOfCommon= hand.sort_by_val (hand.commons_crds);
			DrawType ret = new DrawType ();
			int pos = -1;
			//only if one pair in comon
			int i = 0;
			// pos is a 1-based rank of the pair among the board cards. Unpaired hole cards take
			// the first matching board card's position, or OnTable when none match. A pocket pair
			// takes the position of the first board card above it, or Count+2 when it beats them
			// all, then one is subtracted. Example: hole J-5 on 4-8-J gives pos 3 = Count, so
			// high; pocket queens on 4-8-J give 5-1=4 > Count, so over.
			if (hole [0].value != hole [1].value) {
				for (i = 0; i < srcOfCommon.Count; i++) {
					if (hole [0].value == srcOfCommon [i].value || hole [1].value == srcOfCommon [i].value) {
						pos = i + 1;
						break;
					}
				}
				if (pos == -1) {
					ret.pairType = PairType.OnTable;
				}
			} else {
				if (hole [0].value > srcOfCommon [srcOfCommon.Count - 1].value) {
					pos = srcOfCommon.Count + 2;
				} else {
					for (i = 0; i < srcOfCommon.Count; i++) {
						if (hole [0].value < srcOfCommon [i].value) {
							pos = i + 1;
							break;
						}
					}
				}
			}
			if (hole [0].value == hole [1].value) {
				pos--;
			}
				if (ret.pairType != PairType.OnTable) {
					if (pos > srcOfCommon.Count) {
						ret.pairType = PairType.over;
					} else if (pos == srcOfCommon.Count) {
						ret.pairType = PairType.high;
					} else if (pos > 1) {
						ret.pairType = PairType.middle;
					} else {
						ret.pairType = PairType.low;
					}
				}
			ret.handVal = 1;
			//kicker
			if (hand.card0.value != hand.card1.value) {
				if (hand.best_five.Count == 5) {
					int kicker = hand.card0.value == hand.best_five [4].value ? hand.card1.value:hand.card0.value;
					if(kicker>=13){
						ret.kicker =Kicker.high;
					}else if(kicker>=10){
						ret.kicker =Kicker.med;
					}else{
						ret.kicker=Kicker.low;
					}
				} else {
					GMscript.print ("ERROR IN DrawRec.onePair");
				}
			}
			return ret;
		}

		/// <summary>
		/// Counts hole cards strictly above the highest board card, which is the last card after
		/// the ascending sort.
		/// </summary>
		int numOfovers(List<Card> common,List<Card> hole){
			int ret=0;
			
			List<Card> srcOfCommon=new Hand().sort_by_val(common);
			if(hole[0].value> srcOfCommon[srcOfCommon.Count-1].value){
				ret++;
			}
			if(hole[1].value> srcOfCommon[srcOfCommon.Count-1].value){
				ret++;
			}
			return ret;
		}

		/// <summary>
		/// series values must lie in 0–3. Only a strictly larger count replaces the leader, so ties
		/// go to the lowest suit index, and an empty list returns 0.
		/// </summary>
		int MostCommonSeries(List<Card> src){
			int[] series = new int[4];
			foreach (Card c in src) {

				series [c.series]++;
			}
			int maxNum=0;
			int maxSeries=0;
			for (int i=0; i<4;i++){
				if (series [i] > maxNum) {
					maxNum=series[i];
					maxSeries=i;
				}
			}
			return maxSeries;
		}

		/// <summary>
		/// The flush is not fragile when a hole card of the dominant suit reaches the highest value
		/// of that suit still unseen. Example: suited K-Q-9 on board with the ace in hand leaves
		/// the jack as highest unseen, and 14 ≥ 11 returns false.
		/// </summary>
		bool fragileFlush(List<Card> common,List<Card> hole){
			List<Card> all= new List<Card>();
			all.AddRange(common);
			all.AddRange(hole);
			int mostCommon = this.MostCommonSeries (all);
			int max = findMaxNotinFlash (common, hole);
			foreach(Card c in hole){
				if (c.series == mostCommon) {
					if (c.value >= max) {
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Walks values 14 down to 2 and returns the first that no board or hole card of the
		/// dominant suit holds, or -1 if every value is present.
		/// </summary>
		int findMaxNotinFlash(List<Card> common,List<Card> hole){
			List<Card> all= new List<Card>();
			all.AddRange(common);
			all.AddRange(hole);
			int mostCommon = this.MostCommonSeries (all);
			for(int i=14;i>=2;i--){
				bool found=false;
				foreach(Card c in common){
					if (c.series == mostCommon) {
						if (c.value == i) {
							found=true;
							break;
						}
					}
				}
				if (!found) {
					foreach(Card c in hole){
						if (c.series == mostCommon) {
							if (c.value == i) {
								found=true;
								break;
							}
						}
					}
					if(!found){
						return i;
					}
				}
			}
			return -1;

		}

		/// <summary>
		/// Sorting the four suit counts leaves the largest at index 3.
		/// </summary>
		int numOfMostCommonSeries(List<Card> src){
			int[] num = new int[4];
			foreach (Card c in src) {
				num [c.series]++;
			}

			Array.Sort (num);
			return num [3];
		}

		/// <summary>
		/// Works on the value-sorted list and returns the first value found three times in a row,
		/// or 0 when none is; lists shorter than three return 0.
		/// </summary>
		int has3(List<Card> src){
			Hand h = new Hand ();
			List<Card> srcByVal= h.sort_by_val (src);
			for (int i=0; i<srcByVal.Count-2; i++) {
				if (srcByVal [i].value == srcByVal [i + 1].value && srcByVal [i].value == srcByVal [i + 2].value) {
					return srcByVal [i].value;
				}
			}
			return 0;
		}

		/// <summary>
		/// highCards is 2 with exactly one ace, or 2 with at least two cards from jack to king, and
		/// otherwise the count of jacks or higher. Example: A-A-5 has two aces and no jack to king,
		/// so up11 gives 2.
		/// </summary>
		public CommonType recCommon(List<Card> common) {
			CommonType ret=new CommonType();
			ret.sameColor = numOfMostCommonSeries (common);
			int aces = 0;
			int below14up10 = 0;
			int up11 = 0;
			foreach (Card c in common) {
				if (c.value == 14) {
					aces++;
				} else if (c.value > 10) {
					below14up10++;
				}
				if (c.value >= 11) {
					up11++;
				}
			}
			if (aces == 1) {
				ret.highCards=2;
			} else if (below14up10 >= 2) {
				ret.highCards =2;
			} else {
				ret.highCards = up11;
			}
			//calc for stright
			Hand tryStright = new Hand ();	
			foreach (Card c in common) {
				tryStright.add_card (c, true);
			}
			HandRec rec = new HandRec ();
			// On four or more board cards, each value 2–14 is tried alone; if any completes a
			// straight, forStright is 1. Otherwise value pairs i<j are tried, and a pair that
			// completes one sets it to 2.
			if (common.Count > 3) {
				for (int i = 2; i <= 14; i++) {
					Card c = new Card (i, 1);
					tryStright.add_card (c, false);
					List<Card> _cards = rec.stright (tryStright);
					tryStright.remove_card (c);
					if (_cards != null) {
						ret.forStright = 1;//if any card in [1] cards can made stright
						break;
					}
				}
			}
			if (ret.forStright != 1) {
				for (int i = 2; i <= 13; i++) {
					for (int j = i + 1; j <= 14; j++) {
						Card c1 = new Card (i, 1);
						Card c2 = new Card (j, 2);
						tryStright.add_card (c1, false);
						tryStright.add_card (c2, false);
						List<Card> _cards = rec.stright (tryStright);
						tryStright.remove_card (c1);
						tryStright.remove_card (c2);
						if (_cards != null) {
							ret.forStright=2;//if any 2 card in (1,2) cards can made stright
							break;
						}
						
					}
				}
			}
			if (ret.forStright == 2 || ret.sameColor >= 2 || ret.highCards == 3) {
				ret.wet = true;
			}
			int pairs = 0;
			Hand hand = new Hand ();	
			foreach (Card c in common) {
				hand.add_card (c, true);
			}
			List<Card> oSrc = hand.sort_by_val (hand.Cards);
			// Walks the sorted values downward and counts adjacent equal values whose next lower
			// card differs. 5-5-9-9-K counts 2; three of a kind counts once.
			for (int i = oSrc.Count - 1; i >= 1; i--) {
				if (oSrc [i].value == oSrc [i - 1].value) {
					if (i - 2 >= 0) {
						if (oSrc [i - 2].value != oSrc [i - 1].value) {
							pairs++;
						}
					} else if (i - 2 < 0) {
						pairs++;
					}
				}
			}
			ret.pairsOnTable = pairs;
			return ret;
		}
	}

	public class CommonType{
		public bool wet;//forStright==2||sameColor>=2||highCards==3 
		public int pairsOnTable;
		public int highCards;	//2 with an ace or two cards over 10, else num of cards over 10
		public int sameColor;	//num of same color
		public int forStright;	//1-one card can make a stright, 2-two cards can make a stright
		public CommonType(){
		}

	}
}
