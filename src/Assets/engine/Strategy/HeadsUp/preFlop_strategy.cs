using System;
using System.Collections.Generic;

namespace Assets.engine.Strategy.HeadsUp
{
    /// <summary>
    /// Preflop decisions from the two-card strength score cardsVal, position, stack depth in big
    /// blinds and raise count.
    /// </summary>
    class HeadsUpPreFlopStrategy
    {

        private PokerBot.Dealer dealerPtr;
        private HeadsUP_StrategyPlayer strategyPlayer;



        public HeadsUpPreFlopStrategy(PokerBot.Dealer dealerPtr, HeadsUP_StrategyPlayer strategyPlayer)
        {
            this.dealerPtr = dealerPtr;
            this.strategyPlayer = strategyPlayer;
        }

        internal double decision(double toCall, double minRaise) //according to percentage determine which function to play
        {
            double raiseFact = 0;
            System.Random rand = PokerBot.EngineConfig.random();
            double random = rand.NextDouble();
            raiseFact = raiseFactor(toCall, minRaise);
            // Uses >=, so a factor of 1 always raises.
            if (raiseFact >= random)
            {
                return this.raiseAmount(minRaise);
            }


            random = rand.NextDouble();
            double callFact = callFactor(minRaise, toCall);

            if (callFact >= random)
            {
                return toCall;
            }
            //check fold
            return 0;
        }

        private double raiseAmount(double minRaise) //use this function to specify raise amount
        {
            // Stack under six times minRaise goes all in. Example: minRaise 10, money 55 gives 45
            // < 50.
            if (this.strategyPlayer.money - minRaise < 5.0 * minRaise)
            {
                return this.strategyPlayer.money;
            }
            if (this.strategyPlayer.money / this.dealerPtr.big < 11)
            {
                return strategyPlayer.money;
            }
            System.Random rand = PokerBot.EngineConfig.random();
            // Next's upper bound is exclusive, so the raise is 1 to 5 times minRaise.
            int multiple = rand.Next(1, 6);
            double retVal = minRaise * multiple;
            // If what would remain is smaller than the pot after this bet, shove instead.
            if (this.strategyPlayer.money - retVal < this.dealerPtr.getPot() + retVal)
            {
                return strategyPlayer.money;//all in
            }
            return retVal;
        }



        private double raiseFactor(double toCall, double minRaise) //use this function to judge on raise actions by the law
        {
            int cards_val = PokerBot.Strategy.PreFlopEstimation.cardsVal(this.strategyPlayer.card0, this.strategyPlayer.card1);//get player's cards strength

            int raises = this.dealerPtr.numOfRaisersInStreert;//number of raised in the round
            bool pos = false;
            if (this.dealerPtr.getPosition(this.strategyPlayer.id) == Global.Enums.Position.LAST)
            {
                pos = true;
            }
            double returnValue = 0;
            bool play = true;//play flag used when money of player is even below 16 BB - not play only great hands
            bool hand_action_limit = false;//this flag used when hand action far behind big is used for 
            // With cheatEn, against 1 to 4 raises with a middling score (1..10), a random roll
            // (+0.3 in last position) may run a full simulation. It raises when win plus tie
            // exceeds 0.55.
            if (PokerBot.EngineConfig.cheatEn == true && raises > 0 && raises < 5 && cards_val > 0 && cards_val < 11)
            {
                double cheat_prob = PokerBot.EngineConfig.random().NextDouble();
                if (this.dealerPtr.getPosition(this.strategyPlayer.id) == Global.Enums.Position.LAST)
                {
                    cheat_prob += 0.3;
                }
                if (cheat_prob > 0.7)
                {
                    List<PokerBot.Strategy.PFEStatisticResult> odds = PokerBot.Strategy.PostFlopEstimation.oddsCalc2SD(this.dealerPtr.playingPlayers, PokerBot.EngineConfig.statRuns());
                    int me = 0;
                    if (this.dealerPtr.playingPlayers[0].id == this.dealerPtr.get_user_index())
                        me = 1;//if the player is the second to speak
                    if (odds[me].win + odds[me].even > 0.55)//there is an 55% chance to win at less
                    {//we should raise 
                        return 1;
                    }
                }
            }
            // Below 16 big blinds the low-score branches below are skipped. Any score of 1 or more
            // always raises and anything else never does.
            if (this.strategyPlayer.money / this.dealerPtr.big < 16)//bank < 16BB than play only aggressive
            {
                play = false;
            }
            // One raise of 7 or more big blinds is handled like a re-raised pot.
            if (raises == 1 && toCall / this.dealerPtr.big >= 7)//hand action is according to big of 2BB so if raise is above 7BB - not play
            {
                hand_action_limit = true;
            }
            if (hand_action_limit == true)//if the action is high than set the raise to 2
            {
                raises = 2;
            }
            if (play == true)//better card but the bank is not < 16BB
            {
                if (raises == 0)//first raiser in level
                {
                    if (cards_val >= 7)//high cards 
                    {
                        returnValue = 0.85;
                    }
                    else if (cards_val >= 1)//could be paq hand
                    {
                        if (pos == true)
                        {
                            returnValue = 0.6;
                        }
                        else
                            returnValue = 0.333;
                    }
                    else//there is no paq at the cards
                    {
                        if (pos == true)
                            returnValue = 0.5;//incrase chance to raise if player has button
                        else
                            returnValue = 0.2;
                    }
                }
                else if (raises == 1)
                {//someone raised this pot
                    if (cards_val >= 12)//jack plus which are the great hands
                    {
                        returnValue = 1;
                    }
                    else if (cards_val >= 7)//10 and 9 are next group of hands
                    {
                        returnValue = 0.5;
                    }

                    else if (cards_val >= 1)
                    {
                        returnValue = 0.2;
                    }
                    else
                    {
                        returnValue = 0.15;
                    }
                }
                else//raises + cold calls >= 2 - 3 
                {
                    if (cards_val >= 12)//only when we have great hand
                    {
                        returnValue = 1;
                    }
                    else if (cards_val >= 7)
                    {
                        returnValue = 0.2;
                    }
                    else
                    {
                        returnValue = 0.04;
                    }
                }
            }
            else//aggressive play since less then 16BB
            {
                if (cards_val >= 1)
                {
                    returnValue = 1;
                }
                else
                {
                    returnValue = 0;//no way
                }
            }
            return returnValue;
        }

        private double callFactor(double minRaise, double toCall) //use this function to judge on call actions
        {
            int cards_val = PokerBot.Strategy.PreFlopEstimation.cardsVal(this.strategyPlayer.card0, this.strategyPlayer.card1);//get player's cards strength
            int raises = this.dealerPtr.numOfRaisersInStreert;
            // Position counts only when minRaise is positive.
            bool pos = this.dealerPtr.getPosition(this.strategyPlayer.id) == Global.Enums.Position.LAST && minRaise > 0;
            double returnValue = 0;
            double potOdds = toCall / this.dealerPtr.getPot();
            // A price over 30 big blinds is handled as raises 3 and uses the tightest branch at
            // the end.
            bool bigBet = toCall / this.dealerPtr.big > 30;
            if (bigBet)
            {
                raises = 3;
            }
            // && binds before ||: call below 0.333 of the pot with position, or below 0.24 of the
            // pot regardless.
            if (potOdds < 0.333 && pos || potOdds < 0.24)
            {
                returnValue = 1;
            }
            else if (raises == 0)
            {
                if (cards_val >= 1)
                {
                    returnValue = 1;
                }
                else if (pos)
                {
                    returnValue = 1;
                }
                else
                {
                    returnValue = 0.333;
                }
            }
            else if (raises == 1)
            {
                if (cards_val >= 6)
                {
                    returnValue = 1;
                }
                else if (cards_val >= 1)
                {
                    // Position helps only while the dealer is not in allInState.
                    if (pos && !this.dealerPtr.allInState)
                    {
                        returnValue = 0.75;
                    }
                    else
                    {
                        returnValue = 0.2;
                    }
                }
                else if (pos && !this.dealerPtr.allInState)
                {
                    returnValue = 0.5;
                }
                else
                {
                    returnValue = 0.05;
                }
            }
            else if (!bigBet)
            {
                // A pair (equal card values) always continues in re-raised pots.
                if (cards_val >= 12 || this.strategyPlayer.card0.value == this.strategyPlayer.card1.value)
                {
                    returnValue = 1;
                }
                else
                {
                    // Example: cards_val 8 gives 0.4, or 0.9 with position.
                    returnValue = 0.05 * cards_val;
                    if (pos && !this.dealerPtr.allInState)
                    {
                        returnValue += 0.5;
                    }
                }
            }
            else if (cards_val >= 13 || this.strategyPlayer.card0.value == this.strategyPlayer.card1.value)
            {
                returnValue = 1;
            }
            else if (this.strategyPlayer.card0.value == 14 || this.strategyPlayer.card1.value == 14)
            {
                returnValue = 0.05 * cards_val;
            }
            else if (cards_val > 7)
            {
                returnValue = 0.11;
            }
            else
            {
                returnValue = 0;
            }
            return returnValue;
        }
    }

    /// <summary>
    /// Bot player that routes each bet request to the preflop or postflop strategy, then fits the
    /// amount to the table limits.
    /// </summary>
    public class HeadsUP_StrategyPlayer : PokerBot.PlayerInfo, PokerBot.IdealerEventsSubscriber
    {
        private HeadsUpPreFlopStrategy preFS;
        private HeadsUpPostFlopStrategy postFS;

        public HeadsUP_StrategyPlayer(int id, PokerBot.Dealer dealerPtr) : base(id, dealerPtr)
        {
            this.dealerPtr = dealerPtr;
            preFS = new HeadsUpPreFlopStrategy(dealerPtr, this);
            postFS = new HeadsUpPostFlopStrategy(dealerPtr, this);
        }

        public override double getBet(double toCall, double minRaise, double max)
        {
            //first of all find out if we are the nit class or not
            bool nit_player = false;
            // nit_player is true if this id appears anywhere in nitArray. It is passed on but the
            // postflop decision does not read it.
            foreach (int id_nit in PokerBot.EngineConfig.nitArray)
            {
                if (id == id_nit)
                    nit_player = true;
            }
            double bet;
            if (dealerPtr.getStreet() == Global.Enums.Street.PREFLOP)//pre flop
            {
                bet = preFS.decision(toCall, minRaise);
            }
            else
            { //the flag lets the decision know if this player is the last raiser
                // all7 must hold the hole cards first and then the board, as drawCnt expects.
                bet = postFS.decision(toCall, minRaise, all7, id == dealerPtr.lastRaiser, nit_player);
            }
            
            if (bet == 0)
            {
                return 0;
            }
            //otherwise check fro min, max amount
            //check if we are not over the max
            if (bet > max)
            {
                bet = max;
            }
            else if (bet < toCall)
            {
                if (bet < money)
                {
                    bet = 0;
                }
                else if (toCall > money)
                {//all in special case
                    bet = money;
                }
            }
            //check if in range of min to call
            else if (bet > toCall && bet < minRaise)
            {
                if (minRaise > money)
                {
                    bet = money;
                }
                else
                {
                    bet = minRaise;
                }
            }
            //check if we are not over the max
            if (bet > max)
            {
                bet = max;
            }
            return bet;
        }
    }
}
