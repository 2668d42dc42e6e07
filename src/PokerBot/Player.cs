/*
 * Base player that stores two hole cards, both as separate properties and as a list; its betting
 * and blind methods do nothing, and getBet returns 0 unless overridden.
 */
using System;
using System.Collections.Generic;
using PokerBot.Game;

namespace PokerBot {
	[Serializable]
	public class Player : PokerBot.Strategy.Subscriber{
		
		public Game.Card card0{get;protected set;}
		public Game.Card card1{get;protected set;}
		public List<Game.Card> holeCards{get;protected set;}
		public int id { get; protected set; }

        public override void dealerEvent(DealerReport report)
		{
			
		}

		/// <summary>
		/// Replaces holeCards with a new list holding the two cards in the given order.
		/// </summary>
		public void setCards(Game.Card card0,Game.Card card1)
		{
			this.card0 = card0;
			this.card1 = card1;

			holeCards = new List<Game.Card>();
			holeCards.Add(card0);
			holeCards.Add(card1);
		}

		public Player(int id):base(id)
		{
			this.id = id;
		}

		public virtual double getBet(double toCall, double minRaise, double max)
		{
			return 0;
		}

		public void bigBlind(double sum)
		{

		}

		public void smallBlind(double sum)
		{

		}
	}
}
