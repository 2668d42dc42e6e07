/*
 * Result record of post-flop hand classification: handVal is the rank code, the enum fields say
 * how the hand is made from hole and board cards, and outs, realOuts and the flags sum up draw
 * strength.
 */
using UnityEngine;

namespace PokerBot.Strategy{
	public class DrawType
	{
		public int handVal;
		public bool monster;
		public bool sfOnTable;
		public bool fourOnTable;
		public FullType fullType=FullType.None;
		public FlashType flashType=FlashType.None;
		public StightType strightType=StightType.None;
		public ThreeType threeType=ThreeType.None;
		public TowPairsType towPairsType=TowPairsType.None;
		public PairType pairType= PairType.None;
		public Kicker kicker;

		public bool fragileFlush=false;
		public bool fragileStirght=false;
		public OverType overType=OverType.None;
		public int outs=0;
		public int realOuts = 0;
		public bool niceHand=false;
		public bool flashDraw=false;
		public bool nothing=false;
		public DrawType (){
		}
	}
}
