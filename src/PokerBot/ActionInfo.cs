/*
 * Holds two small value carriers. BetInfo groups the maximum bet, the amount to call and the
 * minimum bet. ActionInfo pairs an id with an action, and both are fixed at construction.
 */
using System;
using Global;

namespace PokerBot
{
    [Serializable]
    public class BetInfo{

        public double maxBet;
        public double toCall;
        public double minBet;

        public BetInfo(double maxBet, double toCall, double minBet)
        {
            this.maxBet = maxBet;
            this.toCall = toCall;
            this.minBet = minBet;
        }
    }

    public class ActionInfo
    {
        public ActionInfo(int id, Enums.Action action)
        {
            this.id = id;
            this.action = action;
        }

        public Enums.Action action{ get; private set;}
        public int id{ get; private set;}
    }
}
