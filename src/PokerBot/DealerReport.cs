/*
 * Defines the messages that describe table events. DealerReport stores the kind, plus the same
 * kind cast to int, and each subclass passes its own fixed kind to the base constructor. Each
 * subclass then adds the data for that event, such as players, board cards, amounts or a single
 * player. A consumer can switch on reportKind or reportKindInt and downcast to the matching
 * subclass. All fields are public and mutable, and the lists passed in are stored by reference
 * rather than copied.
 */
using System;
using System.Collections.Generic;
using Global;
using PokerBot.Game;

namespace PokerBot
{
    public class DealerReport
    {


        public DealerReport(Enums.DealerReportKind reportKind)
        {
            this.reportKind = reportKind;
            // reportKindInt is computed once here, so assigning reportKind later does not update
            // it and the two fields can then disagree.
            reportKindInt = (int)reportKind;
        }

        public Enums.DealerReportKind reportKind;
        public int reportKindInt;
    }

    class InitReport : DealerReport
    {
        /// <summary>
        /// numOfPlayers is passed separately and is not derived from allPlayers.Count, so the two
        /// values can differ.
        /// </summary>
        public InitReport(List<PlayerInfo> allPlayers, int dealerId, double small, double big, int numOfPlayers) 
        : base(Enums.DealerReportKind.INIT) 
        {
            this.allPlayers = allPlayers;
            this.dealerId = dealerId;
            this.small = small;
            this.big = big;
            this.numOfPlayers = numOfPlayers; 
        }

        public List<PlayerInfo> allPlayers;
        public int dealerId;
        public double small;
        public double big;
        public int numOfPlayers;
    }

    class HoleCardsReport : DealerReport
    {
        public HoleCardsReport(List<PlayerInfo> allPlayers)
        : base(Enums.DealerReportKind.HoleCards)
        {
            this.allPlayers = allPlayers;
        }

        public List<PlayerInfo> allPlayers;
    }

    class ActionReport : DealerReport
    {
        /// <summary>
        /// Only four values are taken here; agrBarVal is not set by the constructor and stays 0
        /// until some caller assigns it.
        /// </summary>
        public ActionReport(PlayerInfo player, Enums.Action actionType, double LastSum, double betPotRatio) :
            base(Enums.DealerReportKind.Action)
        {
            this.player = player;
            this.actionType = actionType;
            this.LastSum = LastSum;
            this.betPotRatio = betPotRatio;
        }

        public PlayerInfo player;
        public double LastSum;
        public Enums.Action actionType;
        public float agrBarVal;
        public double betPotRatio;
    }

    class FlopReport : DealerReport
    {
        /// <summary>
        /// Stores the caller's list itself, so later changes to that list show up in the report.
        /// </summary>
        public FlopReport(List<Card> cards) : base(Enums.DealerReportKind.Flop)
        {
            this.cards = cards;     
        }

        public List<Card> cards;
    }


    class TurnReport : DealerReport
    {
        public TurnReport(Card card) : base(Enums.DealerReportKind.Turn)
        {
            this.card = card;
        }

        public Card card;
    }

    class RiverReport : DealerReport
    {
        public RiverReport(Card card)
            : base(Enums.DealerReportKind.River)
        {
            this.card = card;
        }

        public Card card;
    }

    class ShowDownReport : DealerReport
    {
        public ShowDownReport(PlayerInfo player) : base(Enums.DealerReportKind.ShowDown) 
        {
            this.player = player;
        }

        public PlayerInfo player;
        
    }

    class WinAtShowDownReport : DealerReport
    {
        public WinAtShowDownReport(PlayerInfo player) : base(Enums.DealerReportKind.WinAtShowDown)
        {
            this.player = player;
        }

        public PlayerInfo player;
        
    }

    class LoseAtShowDownReport : DealerReport
    {
        public LoseAtShowDownReport(PlayerInfo player)
            : base(Enums.DealerReportKind.LoseAtShowDown)
        {
            this.player = player;
        }

        public PlayerInfo player;

    }

    class UpdateMoneyReport : DealerReport  
    {
        public UpdateMoneyReport(PlayerInfo player, double sum)
            : base(Enums.DealerReportKind.UpdateMoney)
        {
            this.player = player;
            this.sum = sum;
        }

        public PlayerInfo player;
        public double sum;

    }

    class WinnerReport : DealerReport
    {
        public WinnerReport(PlayerInfo player, double sum, bool alone)
            : base(Enums.DealerReportKind.Winner)
        {
            this.player = player;
            this.sum = sum;
            this.alone = alone;
        }

        public PlayerInfo player;
        public double sum;
        public bool alone;

    }
}
