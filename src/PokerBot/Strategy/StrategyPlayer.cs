using PokerBot.Game;

namespace PokerBot.Strategy
{
  public class StrategyPlayer : PlayerInfo, IdealerEventsSubscriber
  {
    PreFlopStrategy preFS;
    PostFlopStrategy postFS;

    public StrategyPlayer(int id, Dealer dealerPtr)
        : base(id, dealerPtr)
    {

      this.dealerPtr = dealerPtr;
      this.preFS = new PreFlopStrategy(dealerPtr, this);
      this.postFS = new PostFlopStrategy(dealerPtr, this);

    }

    /// <summary>
    /// Gets the strategy's bet and fits it to the table limits; 0 means fold.
    /// </summary>
    public override double getBet(double toCall, double minRaise, double max)
    {

      double bet;
      bool nit = false;
      // Players whose id is in the nit list play their post-flop decisions as nits.
      foreach (int i in EngineConfig.nitArray)
      {
        if (this.id == i)
          nit = true;
      }
      if (dealerPtr.getStreet() == Global.Enums.Street.PREFLOP)
      {
        bet = preFS.decision(toCall, minRaise);
      }
      else
      {
        bet = postFS.decision(toCall, minRaise, this.all7, this.id == dealerPtr.lastRaiser, nit);
      }

      if (bet == 0)
      {//fold
        return 0;
      }

      //if the player wants to bet more than the max ammount he
      //can all-in in this case
      //if he wants to call but he has too little money he can all-in too
      //he must bet minRaise if he wants to raise and the minRaise is not too big
      if (bet > max)
      {
        bet = max;
      }
      else if (bet < toCall)
      {
        if (bet < this.money)
        {
          bet = 0;
        }
        else if ((toCall) > this.money)
        {
          bet = this.money;
        }
      }
      else if (bet > toCall && bet < minRaise)
      {
        if (minRaise > this.money)
        {
          bet = this.money;
        }
        else
        {
          bet = minRaise;
        }
      }

      // Clamped again because the adjustments above can go over max.
      if (bet > max)
      {
        bet = max;
      }

      return bet;
    }
  }
}
