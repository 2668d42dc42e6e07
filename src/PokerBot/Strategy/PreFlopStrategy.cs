using Coaching;
using System;

namespace PokerBot.Strategy
{
  /// <summary>
  /// Pre-flop betting for a computer player: returns 0 to fold, toCall to call, or a raise amount,
  /// drawing random numbers against raise and call chances.
  /// </summary>
  class PreFlopStrategy
  {
    private Dealer dlrPtr;
    private PreFlopEstimation pfEst;
    private Player playerPtr;
    /// <summary>
    /// Multiplier applied to the pot-relative raise size in raiseAmount; 1.5 turns a 1x to 2x pot
    /// draw into 1.5x to 3x.
    /// </summary>
    double agreasive = 1.5;
    PreFlop preFlopCoach;
    bool pfsByTheBook = false;
    private double loose;

    public PreFlopStrategy(Dealer dlrPtr, Player playerPtr)
    {
      this.dlrPtr = dlrPtr;
      this.pfEst = new PreFlopEstimation(dlrPtr, playerPtr.id);
      this.playerPtr = playerPtr;
      if (pfsByTheBook)
      {
        preFlopCoach = new PreFlop(dlrPtr.gm.preFlopCoach, dlrPtr.gm.preFlopTable);
      }
      // loose is never assigned before this point, so it stays 0 and the looseness terms below add
      // nothing.
      loose = loose / 100.00;
    }

    /// <summary>
    /// A set of rules to replicate beginners preflop behavior
    /// </summary>
    public double decision(double toCall, double minRaise)
    {
      // In short simulations every decision is a plain call.
      if (EngineConfig.shortSim)
      {
        return toCall;
      }
      // All three moves stay allowed unless the book coach is enabled and rejects them.
      bool raiseMove = true;
      bool callMove = true;
      bool foldMove = true;
      if (pfsByTheBook)
      {
        XPlayer_action action = new XPlayer_action(playerPtr.id, toCall * 2, dlrPtr.getPot(), 0,
            dlrPtr.getPlayerById(playerPtr.id).money - toCall * 2,
                          false, Global.Enums.Action.Raise, pfEst.agrresion);
        // A move counts as allowed when the coach returns an empty text for it.
        raiseMove = preFlopCoach.coach(dlrPtr, action, toCall, false).text == String.Empty;

        action = new XPlayer_action(playerPtr.id, toCall, dlrPtr.getPot(), 0,
            dlrPtr.getPlayerById(playerPtr.id).money - toCall,
                          false, Global.Enums.Action.Call, pfEst.agrresion);
        callMove = preFlopCoach.coach(dlrPtr, action, toCall, false).text == String.Empty;

        action = new XPlayer_action(playerPtr.id, 0, dlrPtr.getPot(), 0,
            dlrPtr.getPlayerById(playerPtr.id).money,
                          false, Global.Enums.Action.Fold, pfEst.agrresion);
        foldMove = preFlopCoach.coach(dlrPtr, action, toCall, false).text == String.Empty;
      }

      double risk = 0;

      if (raiseMove)
      {
        risk = raiseFactor() + loose;

        double r = EngineConfig.random().NextDouble();
        r = r - loose / 100.00;
        // Raise when the random draw falls at or below the raise chance, so a risk of 0.95 raises
        // about 95% of the time.
        if (risk >= r)
        {
          return raiseAmount(minRaise);
        }
        else if (pfsByTheBook)
        {
          // Under the book, a permitted raise that loses the draw becomes a call instead of a
          // chance to fold.
          return toCall;
        }
      }

      if (callMove)
      {
        double cr = EngineConfig.random().NextDouble();
        // The call chance is given the pot ratio of the call and the raise chance computed above,
        // which is 0 when raising was not allowed.
        double callRisk = callFactor(toCall / dlrPtr.getPot(), risk);
        callRisk = callRisk + loose / 100.0;
        if (callRisk >= cr)
        {
          return toCall;
        }
      }

      // Reached only when the call draw failed or calling was not allowed.
      if (foldMove)
      {
        return 0;
      }

      if (callMove)
      {
        return toCall;
      }

      raiseAmount(minRaise);
      return 0;
    }

    /// <summary>
    /// Returns factor (in [0,1]) of raise.
    /// </summary>
    private double raiseFactor()
    {
      int handVal = PreFlopEstimation.cardsVal(playerPtr.card0, playerPtr.card1);
      int agr = pfEst.agrresion;
      int numOfRaisers = dlrPtr.numOfRaisersInStreert;
      int position = (int)dlrPtr.getPosition(playerPtr.id);
      // With aggression below 5, several raisers are treated as one, so the second-raise table is
      // used instead of the third.
      if (agr < 5 && numOfRaisers > 1)
      {
        numOfRaisers = 1;
      }

      /*** here is the solid part ***/
      double res = 0;
      if (numOfRaisers >= 2 || agr >= 9)
      {
        res = ThirdRaise(position, handVal);
      }
      else if (numOfRaisers >= 1 || agr >= 7)
      {
        res = SecRaise(position, handVal);
      }
      else
      {// aggression is low and the user didnt raise yet
        res = FirstRaise(position, handVal);
      }

      /*cehat - adjust value to the opponent , 
       * so that if he a bloffer or agressive player we will bloff him more */
      if (res >= 0.3 && dlrPtr.lastRaiserInStreet == dlrPtr.get_user_index() &&
      EngineConfig.cheatEn && dlrPtr.NumOfCallsAfterLastRaise == 0 &&
      dlrPtr.lastRaiserInStreet == dlrPtr.get_user_index())
      {//"check" that our opponent capable of bloffing
        PlayerInfo p = dlrPtr.getPlayerById(dlrPtr.get_user_index());
        int opponentVal = PreFlopEstimation.cardsVal(p.card0, p.card1);
        if (numOfRaisers == 1 || dlrPtr.allRaisersInStreet.Contains(playerPtr.id))
        {
          if (handVal > opponentVal)
          {//if we have  a good hand
            if ((numOfRaisers == 1 && p.statistic.preFlopRaiseBloffer())
                || (numOfRaisers > 1 && p.statistic.preFlop3BetBloffer()))
            {//if we're vs bloffer - increase the risk to be more aggresive vs him
              // Moves the chance halfway toward 1, for example 0.4 becomes 0.7.
              res = res + (1 - res) / 2;
            }
          }
        }
      }
      return res;
    }

    /// <summary>
    /// Returns the chance in [0,1] of calling; potRatio is toCall divided by the pot.
    /// </summary>
    private double callFactor(double potRatio, double raiseFactor)
    {
      int handVal = PreFlopEstimation.cardsVal(playerPtr.card0, playerPtr.card1);
      int numOfRaisers = dlrPtr.numOfRaisersInStreert;
      // One raise is not counted once the pot holds at least 1.5 minimum raises.
      if (numOfRaisers > 0 && dlrPtr.getPot() - 1.5 * dlrPtr.minRaise >= 0)
      {
        numOfRaisers--;
      }

      // Pocket pairs call unconditionally unless aggression is 7 or higher.
      if (playerPtr.card0.value == playerPtr.card1.value && pfEst.agrresion < 7)
      {//pocket pairs always call
        return 1;
      }

      double pot = dlrPtr.getPot();
      int agr = pfEst.agrresion;
      int position = (int)dlrPtr.getPosition(playerPtr.id);

      /*cehat - adjust value to the opponent , 
       * so that if he a bloffer or agressive player we will bloff him more */
      if (dlrPtr.lastRaiserInStreet == dlrPtr.get_user_index() &&
      EngineConfig.cheatEn && dlrPtr.NumOfCallsAfterLastRaise == 0 &&
      dlrPtr.lastRaiserInStreet == dlrPtr.get_user_index())
      {//"check" that our opponent capable of bloffing
        PlayerInfo p = dlrPtr.getPlayerById(dlrPtr.get_user_index());
        int opponentVal = PreFlopEstimation.cardsVal(p.card0, p.card1);
        if (numOfRaisers == 1 || dlrPtr.allRaisersInStreet.Contains(playerPtr.id))
        {
          if (handVal > opponentVal && handVal > 8)
          {//if we have  a good hand
            if ((numOfRaisers == 1 && p.statistic.preFlopRaiseBloffer())
                || (numOfRaisers > 1 && p.statistic.preFlop3BetBloffer()))
            {//if we're vs bloffer - increase the risk to be more aggresive vs him
              return 1;
            }
          }
        }
      }
      // A cheap call, under a quarter of the pot, is always made by a player who raised earlier in
      // this street.
      if (potRatio < .25 && numOfRaisers > 0 && dlrPtr.allRaisersInStreet.Contains(playerPtr.id))
      {//in case that he has a strong hand he should realy had raise the pool
        return 1;
      }

      bool hasPosition = false;
      if (dlrPtr.numOfRaisersInStreert > 0)
      {
        // Has position when the last raiser sits later in the game order than this player.
        hasPosition = dlrPtr.playerIndexInGame(dlrPtr.lastRaiser) > dlrPtr.playerIndexInGame(playerPtr.id);
      }

      /*** here is the solid part ***/
      double res;
      if (numOfRaisers >= 3 || agr >= 9)
      {
        res = ThreeRaiseCall(position, handVal);
      }
      else if (numOfRaisers >= 2 || agr >= 7)
      {
        res = TwoRaiseCall(position, handVal);
      }
      else if (numOfRaisers >= 1 || agr >= 4)
      {
        res = oneRaiseCall(hasPosition, handVal);
      }
      else
      {// aggression is low and the user didnt raise yet
        res = limp(position, handVal);
      }

      return res;
    }


    private double FirstRaise(int position, int handVal)
    {
      // Position is shifted down by one before the tables use it, so the first position gives a
      // negative step.
      position--;//do not count htk
      if (handVal >= 12 && position < 2)
      {//AQ AJ
        return 0.75;
      }

      if (handVal >= 11)
      {//KQ KJ JJ - KK QQ AA
        return 0.95;
      }

      if (handVal >= 7)
      {//KQs KJs QJs QT - KQ KJ JJ JT QQ SS
        // Each later position adds 0.1, from 0.5 at the shifted position -1 upward.
        return 0.6 + 0.1 * position;
      }

      if (handVal >= 5)
      {//A8s A9s AJo KTo - A8 - AT SS JT
        return 0.45 + 0.05 * position;
      }

      //A5s-A2s KTs QTs JTs T9s T8s 98s 87s 76s A9o-A5o  ATo KJo QJo QTo JTo
      return .01 + 0.05 * position;
    }

    private double SecRaise(int position, int handVal)
    {
      position--;//do not count htk
      if (handVal >= 12)
      {//AQ AJ
        ///TT - AA // AK
        return 0.95;
      }

      if (handVal >= 10)
      {//KQs KJs JJ JT T9s T8s QJ QT   JQs
        //AA AK AQ AJ
        return 0.5 + 0.1 * position;
      }

      if (handVal >= 9)
      {//A8s A9s AJo KTo - A8 - AT SS JT KQ QQ AT KJ
        //JJ - KK AJ AK AA
        return 0.3 + 0.15 * position;
      }

      if (handVal >= 7)
      {//A8s A9s AJo KTo - A8 - AT SS JT KQ QQ AT KJ
        //JJ - KK AJ AK AA
        return 0.07 + 0.07 * position;
      }
      //A5s-A2s KTs QTs JTs T9s T8s 98s 87s 76s A9o-A5o  ATo KJo QJo QTo    JJ - KK AJ AK AA
      return .005;
    }

    private double ThirdRaise(int position, int handVal)
    {
      if (handVal >= 13)
      {// TQ - AK
        return 0.5;
      }
      if (handVal >= 11)
      {
        //AQ AJ 
        return 0.15 * (position - 1);
      }
      return .01;
    }

    private double limp(int position, int handVal)
    {
      if (handVal >= 6)
      {//KQs KJs QJs QT - KQ KJ JJ JT 
        return 1;
      }
      if (handVal >= 4)
      {//A8s A9s AJo KTo 
        return 0.4 + position * 0.2;
      }
      if (handVal > 0)
      {//J2 J3 54
        //A5s-A2s KTs QTs JTs T9s T8s 98s 87s 76s A9o-A5o  ATo KJo QJo QTo
        return .1 + position * 0.05;
      }
      return .01;
    }

    private double oneRaiseCall(bool has_position, int handVal)
    {
      if (has_position)
      {
        if (handVal >= 5)
        {
          return 1;
        }
        // Same test as the line above, so this 0.5 branch is never reached.
        if (handVal >= 5)
        {
          return 0.5;
        }
        return 0.02;
      }
      if (handVal >= 7)
      {
        return 1;
      }
      if (handVal >= 6)
      {
        return 0.5;
      }
      if (handVal > 0)
      {
        return 0.03;
      }
      return .01;
    }

    private double TwoRaiseCall(int position, int handVal)
    {
      if (handVal >= 12)
      {//playServerHand  AK AQ AJ 
        return 1;
      }
      if (handVal >= 10)
      {//TT 99 88 KQ JT T9  KQ 
        return 0.3 * position;
      }
      return 0;
    }

    private double ThreeRaiseCall(int position, int handVal)
    {
      if (handVal >= 13)
      {//AK 
        return 1;
      }
      if (handVal == 12)
      {//AQ
        return 0.3 * position;
      }
      return 0;
    }

    private double raiseAmount(double minRaise)
    {

      // Random.Next excludes the upper bound, so r runs from 100 to 199 and the ratio from 1.00 to
      // 1.99.
      double r = EngineConfig.random().Next(100, 200);
      double ratio = r / 100;
      ratio *= agreasive;
      double raiseAmount = Math.Round(dlrPtr.getPot() * ratio);
      // Too small a raise is lifted to 1.5 times the minimum raise.
      if (raiseAmount <= minRaise)
      {
        raiseAmount = minRaise * 1.5;
      }
      // Rounds down to whole big blinds with at least 4; with a big blind of 10 and a raise of 57
      // this gives 50, and 25 gives 40.
      double numOfBB = Math.Floor(raiseAmount / dlrPtr.big);
      if (numOfBB < 4)
      {
        numOfBB = 4;
      }
      raiseAmount = numOfBB * dlrPtr.big;
      return raiseAmount;
    }
  }
}
