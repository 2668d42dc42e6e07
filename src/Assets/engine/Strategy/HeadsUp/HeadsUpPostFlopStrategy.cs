/*
 * Chooses this bot's action after the flop in a heads-up hand: decision returns a raise amount,
 * the amount to call, or 0 for check or fold. At the first call of each new street or new game,
 * init recomputes hand features and caches them in fields: outs, draw type, board wetness, who
 * raised last on the previous street, position and a win estimate. Street-specific raise and call
 * factor methods then read those features. Each factor acts as a probability and is compared
 * against a fresh uniform random draw, so a factor of 1 or more always acts and a factor of 0 or
 * less never does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Global.Enums;
using PokerBot;
using PokerBot.Game;
using PokerBot.Strategy;


namespace Assets.engine.Strategy.HeadsUp
{
    /// <summary>
    /// The constructor only stores the dealer and the player. The other fields stay unset until the
    /// first decision call, and they hold cached per-street state for that single player.
    /// </summary>
    class HeadsUpPostFlopStrategy
    {

        private Dealer dealerPtr;
        private HeadsUP_StrategyPlayer strategyPlayer;
        /// <summary>
        /// Draw classification of the current hand. It is filled by drawCnt and read by
        /// flop_raiseFactor through its niceHand and monster flags.
        /// </summary>
        private DrawType draw;
        /// <summary>
        /// Hand rebuilt from the seven-card list on every init. init reads its commons_crds to
        /// classify the board.
        /// </summary>
        Hand hand;
        int realOuts = 0;
        private bool cbet; //are we the last raiser
        private bool hisCbet; //is the last raiser on the other player
        private bool position; //do we act last
        private PostFlopRec pfr;
        private CommonType flopType;
        private bool wet;
        private PFEStatisticResult sr;
        private double winChancesVsRandom;
        /// <summary>
        /// This is assigned only when EngineConfig.cheatEn is on at the start of a street.
        /// Otherwise it stays at its default of false.
        /// </summary>
        private bool youBetter;
        /// <summary>
        /// The starting values of -1 and RIVER make the first decision call always run init. A new
        /// game on the same street also triggers init, because gameNum changes.
        /// </summary>
        private int gameNum = -1;
        private Street prvStreet = Street.RIVER;



        public HeadsUpPostFlopStrategy(Dealer dealerPtr, HeadsUP_StrategyPlayer strategyPlayer)
        {
            this.dealerPtr = dealerPtr;
            this.strategyPlayer = strategyPlayer;

        }

        private void init(List<Card> cards)
        {
            realOuts =  drawCnt(cards);
            cbet = dealerPtr.lastRaiserPrvStreet == strategyPlayer.id;
            // First throws if there is no playing player with a different id. This means the
            // method needs an opponent still in the hand.
            hisCbet = dealerPtr.lastRaiserPrvStreet == dealerPtr.playingPlayers.First(p => p.id != strategyPlayer.id).id;

            position = dealerPtr.getPosition(strategyPlayer.id) == Position.LAST;

            pfr = new PostFlopRec();
            flopType = pfr.recCommon(hand.commons_crds);
            wet = flopType.wet;
            // Only the win field of this estimate is kept. That value drives every factor method
            // below.
            sr = PostFlopEstimation.calc(cards, 2, 0, true);
            winChancesVsRandom = sr.win;
        }



        /// <summary>
        /// Raise and call are decided with two separate random draws. A hand that fails the raise
        /// roll can still call. The method returns raiseAmount's value, toCall, or 0.
        /// </summary>
        internal double decision(double toCall, double minRaise, List<Card> all7, bool prevStreetRaiser, bool nit) //according to percentage determine which function to play
        {

            double raiseFact = 0;

            // The cached features are refreshed only once per street per game. Later decisions on
            // the same street, such as after a re-raise, reuse them.
            if (dealerPtr.getStreet() != prvStreet || dealerPtr.gameNum != gameNum)
            {
                gameNum = dealerPtr.gameNum;
                prvStreet = dealerPtr.getStreet();
                this.init(all7);
                if (EngineConfig.cheatEn)
                {
                    // The odds are computed over all playing players. If the first player in the
                    // list is the user, this player is index 1; otherwise it is index 0. youBetter
                    // is true when this player's win share is strictly higher.
                    List<PFEStatisticResult> odds = PostFlopEstimation.oddsCalc2SD(dealerPtr.playingPlayers, EngineConfig.statRuns());
                    int me = dealerPtr.playingPlayers[0].id == dealerPtr.get_user_index() ? 1 : 0;
                    int other = me == 0 ? 1 : 0;
                    youBetter = odds[me].win > odds[other].win;
                }
            }

            // A raise counts as big when the lastRaiser amount is more than the rest of the pot
            // and more than 10 big blinds. Example: pot 100, lastRaiser 60, big blind 5 gives 60 >
            // 40 and 12 > 10, so it is big. The flop and turn factors then treat the street as
            // doubly raised.
            bool bigRaise = dealerPtr.lastRaiser > dealerPtr.getPot() - dealerPtr.lastRaiser && dealerPtr.lastRaiser / dealerPtr.big > 10;

            if (dealerPtr.getStreet() == Street.FLOP)
            {
                raiseFact = flop_raiseFactor(cbet, hisCbet, position, wet, winChancesVsRandom, realOuts, bigRaise);
            }
            else if (dealerPtr.getStreet() == Street.TURN)
            {
                raiseFact = turn_raiseFactor(cbet, hisCbet, position, winChancesVsRandom, realOuts, bigRaise, wet);
            }
            else
            {
                raiseFact = river_raiseFactor(dealerPtr.numOfRaisersInStreert, position, winChancesVsRandom, dealerPtr.NumOfRaisesPerStreet[2] > 0);
            }
            // The raise factor is compared against a uniform draw in [0, 1). For example, a factor
            // of 0.6 raises about 60% of the time.
            double random = EngineConfig.random().NextDouble();
            if (raiseFact > random)
            {
                return this.raiseAmount(minRaise);
            }


            double callFact;

            double rand = EngineConfig.random().NextDouble();

            if (dealerPtr.getStreet() == Street.FLOP)
            {
                callFact = flop_CallFactor(cbet, hisCbet, position, winChancesVsRandom, realOuts, bigRaise, toCall);
            }
            else if (dealerPtr.getStreet() == Street.TURN)
            {
                callFact = turn_CallFactor(dealerPtr.numOfRaisersInStreert, winChancesVsRandom, hisCbet, toCall);
            }
            else
            {
                callFact = river_CallFactor(winChancesVsRandom, toCall);
            }

            if (callFact > rand)
            {
                return toCall;
            }
            //check fold
            return 0;
        }

        /// <summary>
        /// A raise is all in when the stack is below twice minRaise or below half the pot.
        /// Otherwise the amount is picked at random, in small-blind steps, from max(minRaise,
        /// pot/3) up to just below the pot. It is then clamped to at least minRaise and at most the
        /// stack.
        /// </summary>
        private double raiseAmount(double minRaise) //use this function to specify raise amount
        {
            if (this.strategyPlayer.money - 2 * minRaise < 0)
            {
                return this.strategyPlayer.money;
            }
            //all in
            if (this.strategyPlayer.money / this.dealerPtr.getPot() < 0.5)
                return this.strategyPlayer.money;
            // This sets the lower bound of the random range. The next lines cap that bound at the
            // pot.
            double MAX = Math.Max(minRaise, this.dealerPtr.getPot() / 3);
            if (MAX < minRaise)
            {
                MAX = minRaise;
            }
            double pot = this.dealerPtr.getPot();
            if (MAX > pot)
                MAX = pot;
            // Amounts are converted to a count of small blinds so Random.Next can pick a whole
            // number of steps. Example: pot 90, minRaise 20, small blind 5 gives lowIndex 6 and
            // highIndex 18. Next returns 6 to 17, so the raise is 30 to 85.
            int lowIndex = (int)Math.Round(MAX / this.dealerPtr.small);
            int highIndex = (int)Math.Round(pot / this.dealerPtr.small);
            System.Random rand = EngineConfig.random();
            // Random.Next excludes its upper bound. If lowIndex equals highIndex, for example when
            // the lower bound was capped at the pot, it returns lowIndex, so the raise is about
            // the pot.
            double retVal = rand.Next(lowIndex, highIndex);
            retVal *= this.dealerPtr.small;
            // Rounding to small-blind steps can fall below minRaise, so the amount is lifted back
            // to minRaise but never above the stack.
            if (retVal < minRaise)
            {
                retVal = Math.Min(minRaise, this.strategyPlayer.money);
            }
            if (retVal > this.strategyPlayer.money)
            {
                retVal = this.strategyPlayer.money;
            }
            return retVal;
        }


                /// <summary>
                /// Branches first on the number of raisers on this street (0, 1, or 2 and more),
                /// then on position, who raised last street, board wetness and win estimate.
                /// </summary>
                private double flop_raiseFactor(bool cbet, bool hisCbet, bool position, bool wet, double winChancesVsRandom, int drawCnt, bool bigRaise) //use this function to judge on raise actions by the law

                {
                    double raiseFactor;

            // A big raise is counted as two raisers, so it always reaches the last branch.
            int raises = dealerPtr.numOfRaisersInStreert;
            if (bigRaise)
            {
                raises = 2;
            }

            if (raises == 0) // no raise at current street
                {

                     if( position)
                        { if (cbet)
                        {
                            if (wet)
                            {
                                // On a wet board, when this player raised last street and acts
                                // last, it raises for sure with a nice hand or a win estimate
                                // above 0.8. Otherwise it raises only 10% of the time.
                                if (draw.niceHand || winChancesVsRandom > 0.8)
                                {  raiseFactor = 1;   }
                                else
                                {
                                    raiseFactor = 0.1;
                                }
                            }
                            else
                            {
                                if (winChancesVsRandom > 0.6)
                                {    raiseFactor = 0.85;  }
                                else                                {   raiseFactor = 0.6;}
                            }
                        }
                        else  // last raiser prerflop isn't this player
                        {
                            if ( hisCbet)
                            {
                                if (wet)
                                {
                                    if (winChancesVsRandom > 0.8)
                                    {
                                        raiseFactor = 1;
                                    }
                                    else if (winChancesVsRandom > 0.6)
                                    {
                                        raiseFactor = 0.7;
                                    }
                                    else
                                    {
                                        raiseFactor = 0.5;
                                    }
                                }
                                else
                                {
                                    raiseFactor = winChancesVsRandom;
                                }
                                
                            }
                            else
                            {
                                // This product reaches 1 once the win estimate passes 2/3.
                                // Example: win 0.5 gives a raise chance of 0.75.
                                raiseFactor = 1.5 * winChancesVsRandom;
                            }

                        }

                    }
                    else  //there is no position
                    {
                        if (cbet)
                        {
                            if (winChancesVsRandom < 0.35)
                            {
                                if (wet)
                                {  raiseFactor = 0.25;   }
                                else
                                {   raiseFactor = 0.6;}
                            }
                            else
                            {  raiseFactor = 1;}
                        }
                        else  // last raiser prerflop isn't this player
                        {
                            if ( hisCbet)
                            {
                                if (winChancesVsRandom < 0.35)
                                {
                                    raiseFactor = 0.1;
                                }
                                else if (wet)
                                {
                                    raiseFactor = 0.3;
                                }
                                else
                                {
                                    raiseFactor = 0.2;
                                }
                            }
                            else
                            {
                                if (wet)
                                {
                                    if (winChancesVsRandom > 0.35)
                                    {
                                        raiseFactor = 1;
                                    }
                                    else
                                    {
                                        raiseFactor = winChancesVsRandom;
                                    }
                                }
                                else
                                {  raiseFactor = winChancesVsRandom;  }
                            }

                        }


                    }

                }


                else if (raises == 1)  // there is one raise at current street
                    {

                    // NextDouble above 0.666 is true about a third of the time. So when youBetter
                    // is set, the method re-raises for sure in roughly one case in three before
                    // the usual rules apply.
                    if (youBetter && EngineConfig.random().NextDouble() > 0.666)
                    {
                        return 1;
                    }

                    if (draw.monster)
                    {
                        raiseFactor = 0.5;
                    }
                    else
                    {
                        // This re-raises only with both a win estimate above 0.35 and at least 8
                        // real outs.
                        if (winChancesVsRandom > 0.35 && drawCnt >= 8)
                        {
                            raiseFactor = 1;
                        }
                        else
                        {
                            raiseFactor = 0.1;
                        }
                    }

                }

                else //(raises == 2)
                {
                    // Facing two or more raisers, it raises for sure with 8 or more outs or a win
                    // above 0.8. With a win above 0.6 it raises 30% of the time, and otherwise it
                    // never raises.
                    if (drawCnt >= 8 || winChancesVsRandom > 0.8)
                    {
                        raiseFactor = 1;
                    }
                    else if (winChancesVsRandom > 0.6)
                    {
                        raiseFactor = 0.3;
                    }
                    else
                    {
                        raiseFactor = 0;
                    }
                }

                return raiseFactor;
            


        }

        /// <summary>
        /// This check runs before the big-raise adjustment. If toCall is a smaller share of the pot
        /// than the win estimate, the call is made no matter how many raisers there are.
        /// </summary>
        private double flop_CallFactor(bool cbet, bool hisCbet, bool position, double winChancesVsRandom, int drawCnt, bool bigRaise, double toCall)
        {
            double callFactor;
            int raises = dealerPtr.numOfRaisersInStreert;

            // Example: toCall 20, pot 100 and win 0.3 give 0.2 < 0.3, so it always calls. When
            // toCall is 0 this succeeds whenever the win estimate is positive, and the method
            // returns toCall, which is a check.
            if (toCall / dealerPtr.getPot() < winChancesVsRandom)
            {
                return 1;
            }
            if (bigRaise)
            {
                raises = 2;
            }

            // A win above 0.7 always calls. With no raisers the method also returns 1, so on an
            // unraised street the call roll always passes.
            if (winChancesVsRandom > 0.7)
            {
                callFactor = 1;
            }
            else if (raises == 0)
            {
                return 1;
            }
            else if (raises == 1)
            {
                if (winChancesVsRandom > 0.35 || drawCnt >= 8)
                {
                    callFactor = 1;
                }
                else if (position)
                {
                    callFactor = winChancesVsRandom;
                }
                else if (drawCnt >= 6)
                {
                    callFactor = 0.5;
                }
                else
                {
                    callFactor = 0.05;
                }
            }
            else if (position)
            {
                callFactor = winChancesVsRandom;
            }
            else
            {
                callFactor = winChancesVsRandom / 2;
            }

            return callFactor;
        }

        /// <summary>
        /// Has the same shape as flop_raiseFactor, but does not use the draw flags or the out count
        /// passed in. The decision depends on position, who raised last street, wetness and the win
        /// estimate.
        /// </summary>
        private double turn_raiseFactor(bool cbet, bool hisCbet, bool position, double winChancesVsRandom, int drawCnt, bool bigRaise, bool wet)
        {
            double raiseFactor;
            int raises = dealerPtr.numOfRaisersInStreert;
            if (bigRaise)
            {
                raises = 2;
            }

            if (raises == 0)
            {
                if (position)
                {
                    if (cbet)
                    {
                        if (winChancesVsRandom > 0.8)
                        {
                            raiseFactor = 1;
                        }
                        else if (winChancesVsRandom > 0.5)
                        {
                            raiseFactor = winChancesVsRandom;
                        }
                        else if (wet)
                        {
                            raiseFactor = 0.15;
                        }
                        else
                        {
                            raiseFactor = 0.3;
                        }
                    }
                    else if (hisCbet)
                    {
                        raiseFactor = 1.5 * winChancesVsRandom;
                    }
                    else
                    {
                        // Acting last after an unraised previous street, it raises for sure from a
                        // win estimate of 0.5 up.
                        raiseFactor = 2 * winChancesVsRandom;
                    }
                }
                else  //there is no position
                {
                    if (cbet)
                    {
                        if (winChancesVsRandom > 0.7)
                        {
                            raiseFactor = 1;
                        }
                        else
                        {
                            raiseFactor = winChancesVsRandom;
                        }
                    }
                    else if (hisCbet)
                    {
                        raiseFactor = 0.1;
                    }
                    else
                    {
                        raiseFactor = winChancesVsRandom;
                    }
                }
            }
            else if (raises == 1)  // there is one raise at current street
            {
                // Uses the same one-in-three shortcut as on the flop when youBetter is set.
                if (youBetter && EngineConfig.random().NextDouble() > 0.666)
                {
                    return 1;
                }

                if (winChancesVsRandom > 0.8)
                {
                    raiseFactor = 1;
                }
                else if (hisCbet)
                {
                    if (winChancesVsRandom > 0.6)
                    {
                        raiseFactor = 0.4;
                    }
                    else
                    {
                        raiseFactor = 0;
                    }
                }
                else
                {
                    raiseFactor = winChancesVsRandom / 2;
                }
            }
            else
            {
                if (winChancesVsRandom > 0.8)
                {
                    raiseFactor = 1;
                }
                else
                {
                    raiseFactor = winChancesVsRandom / 2;
                }
            }

            return raiseFactor;
        }

        /// <summary>
        /// The raises argument is the raw raiser count without the big-raise override. A big raise
        /// therefore counts here only through toCall.
        /// </summary>
        private double turn_CallFactor(int raises, double winChancesVsRandom, bool hisCbet, double toCall)
        {
            // Uses the same pot-share shortcut as flop_CallFactor: it calls when toCall/pot is
            // below the win estimate.
            if (toCall / dealerPtr.getPot() < winChancesVsRandom)
            {
                return 1;
            }

            double callFactor;
            if (winChancesVsRandom > 0.85)
            {
                callFactor = 1;
            }
            else if (raises == 1)
            {
                if (hisCbet)
                {
                    // When the opponent raised last street, calls are looser. Above a win of 2/3
                    // this value is at least 1.
                    callFactor = 1.5 * winChancesVsRandom;
                }
                else if (winChancesVsRandom > 0.35)
                {
                    callFactor = winChancesVsRandom;
                }
                else
                {
                    callFactor = 0;
                }
            }
            else
            {
                callFactor = winChancesVsRandom / 2;
            }

            return callFactor;
        }

        /// <summary>
        /// The one-in-three youBetter shortcut applies only with fewer than two raisers on the
        /// river.
        /// </summary>
        private double river_raiseFactor(int raises, bool position, double winChancesVsRandom, bool turnRaised)
        {
            if (youBetter && raises < 2 && EngineConfig.random().NextDouble() > 0.666)
            {
                return 1;
            }

            double raiseFactor;
            // Thresholds rise with the number of raisers. With no raisers, it raises for sure
            // above 0.85 in position or above 0.9 out of position. Facing raises it needs above
            // 0.97 for a sure raise; above 0.9 it raises half the time.
            if (winChancesVsRandom > 0.95)
            {
                raiseFactor = 1;
            }
            else if (raises == 0)
            {
                if (position)
                {
                    if (winChancesVsRandom > 0.85)
                    {
                        raiseFactor = 1;
                    }
                    else
                    {
                        raiseFactor = winChancesVsRandom;
                    }
                }
                else if (winChancesVsRandom > 0.9)
                {
                    raiseFactor = 1;
                }
                else
                {
                    raiseFactor = winChancesVsRandom * 0.8;
                }
            }
            else if (winChancesVsRandom > 0.97)
            {
                raiseFactor = 1;
            }
            else if (winChancesVsRandom > 0.9)
            {
                raiseFactor = 0.5;
            }
            else if (raises == 1)
            {
                raiseFactor = winChancesVsRandom * 0.5;
            }
            else
            {
                raiseFactor = 0;
            }

            return raiseFactor;
        }

        /// <summary>
        /// This shortcut is stricter than on earlier streets. toCall/pot must be below half the win
        /// estimate.
        /// </summary>
        private double river_CallFactor(double winChancesVsRandom, double toCall)
        {
            if (toCall / dealerPtr.getPot() < winChancesVsRandom / 2)
            {
                return 1;
            }

            // potOdds is the share of the final pot that this call would put in.
            double potOdds = toCall / (dealerPtr.getPot() + toCall);
            double callFactor;
            if (winChancesVsRandom > 0.9)
            {
                callFactor = 1;
            }
            else if (winChancesVsRandom < 0.6)
            {
                callFactor = 0;
            }
            else if (potOdds < 0.15)
            {
                callFactor = 1;
            }
            else
            {
                // Example: pot 100, toCall 50, win 0.75. The shortcut fails because 0.5 is not
                // below 0.375. potOdds is 50/150 ≈ 0.333, so the call chance is 0.667 × 0.75 ≈
                // 0.5.
                callFactor = (1 - potOdds) * winChancesVsRandom;
            }

            return callFactor;
        }

        /// <summary>
        /// Rebuilds hand and draw from the card list as side effects, then returns the draw's real
        /// out count.
        /// </summary>
        private int drawCnt(List<Card> cards)
        {
            PostFlopRec post = new PostFlopRec();
            hand = new Hand();
            int cardsNum = 0;
            foreach (Card c in cards)
            {
                // The first two cards are added with the flag false and every later card with
                // true, so the order of the list matters. hand.hole_cards and hand.commons_crds
                // are read right after.
                hand.add_card(c, cardsNum > 1);
                cardsNum++;
            }
            // This classification feeds realOuts, which this method returns, and the niceHand and
            // monster flags used by flop_raiseFactor.
            draw = post.rec(hand.hole_cards, hand.commons_crds);

            return draw.realOuts;
        }
    }

}
