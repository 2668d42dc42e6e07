/*
 * Holds one seat's betting totals, state and the cards used to rank its hand, on top of Player and
 * a reference to the dealer. update7 fills all7 from the hole cards, and all7 is what
 * hand-strength comparison reads. clone builds a copy with cloned cards but shares the dealer and
 * statistic objects. Players can be ordered by hand strength through IComparable, or by total bet
 * through the comparer that totalBetCompare returns.
 */
using UnityEngine;
using System.Collections;
using PokerBot.Strategy;
using PokerBot.Game;
using System;
using System.Collections.Generic;

namespace PokerBot
{
	[System.Serializable]
	public class PlayerInfo : Player,IComparable
	{
		public double totalBetInStreet;
		public double totalBet;
		public double reserve;
		public Dealer dealerPtr;
		public Global.Enums.PlayerState state;
		public bool Out;
		public double money;
		public bool user;
		public Statistic statistic;
		public BetInfo betInfo;
		public List<Card> all7 = new List<Card>();


		public PlayerInfo (int id,Dealer dealerPtr) : base(id)
		{
			this.dealerPtr = dealerPtr;
		}

		/// <summary>
		/// Creates the statistic object lazily; once it exists, later calls keep it.
		/// </summary>
		public void addStatistics(){
			if (statistic == null) {
				statistic = new Statistic (dealerPtr, this, this.id);
			}
		}

		/// <summary>
		/// Adds cards only while all7 is empty, so calling it again does not add the hole cards
		/// twice.
		/// </summary>
		public void update7(){
			if (all7.Count == 0) {
				foreach (Card card in holeCards) {
					all7.Add (card);
				}
			}
			if (all7.Count == 0 && this.card0 != null) {
				all7.Add (this.card0);
			}
			if (all7.Count == 0 && this.card1 != null) {
				all7.Add (this.card1);
			}
		}

		public PlayerInfo clone(){
			PlayerInfo ret = new PlayerInfo (this.id, this.dealerPtr);
			ret.id = id;
			ret.totalBetInStreet = this.totalBetInStreet;
			ret.totalBet = this.totalBet;
			ret.reserve = this.reserve;
			if (this.card0 != null) {
				ret.card0 = this.card0.clone ();
			}
			if (this.card1 != null) {
				ret.card1 = this.card1.clone ();
			}
			ret.dealerPtr = this.dealerPtr;
			ret.state = this.state;
			ret.Out = this.Out;
			List<Card> all7Copy = new List<Card> ();	
			if (this.all7 != null) {
				foreach (Card c in this.all7) {
					all7Copy.Add (c.clone ());
				}
			} else {
				this.all7 = new List<Card> ();
			}

			ret.all7 = all7Copy;
			ret.user = this.user;
			// statistic is assigned, not cloned, so the original and the copy share one Statistic
			// object.
			ret.statistic = this.statistic;
			return ret;
		}
		#region IComparable implementation
		int IComparable.CompareTo (object obj)
		{
			// The cast is unchecked, so comparing against anything that is not a PlayerInfo throws
			// InvalidCastException.
			PlayerInfo other = (PlayerInfo)obj;
			return Compare.strongest (other.all7, this.all7);
		}		

		#endregion

		public static IComparer<PlayerInfo> totalBetCompare(){
			return new TotalBetCompare ();
		}

		class TotalBetCompare : IComparer<PlayerInfo>
		{
			#region IComparer implementation
			/// <summary>
			/// Orders players by totalBet in ascending order; equal totals compare as 0.
			/// </summary>
			int IComparer<PlayerInfo>.Compare (PlayerInfo a, PlayerInfo b)
			{
				if (a.totalBet < b.totalBet) {
					return -1;
				} else if (a.totalBet > b.totalBet) {
					return 1;
				}

				return 0;
			}
			#endregion

		}
	}
}
