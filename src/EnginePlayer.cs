using System;
using System.Collections.Generic;
using PokerBot;
using Global;
using PokerBot.Game;

/// <summary>
/// A player whose moves are queued from outside in actionStack and popped one per bet request.
/// </summary>
public class EnginePlayer : PokerBot.PlayerInfo
{
  public double last_bet;
  public Global.Enums.Action action_type;


  public Stack<XPlayer_action> actionStack = new Stack<XPlayer_action>();

  public EnginePlayer(int id, PokerBot.Dealer dealerPtr, bool user)
    : base(id, dealerPtr)
  {
    this.user = user;
  }

  /// <summary>
  /// @see Player#getBet(double, double, double) :
  /// @param toCall the price u have to call.
  /// @param minRaise the min amount of money u should raise if u wish to,
  /// regardless if you have it.
  /// @param max the max amount of money u can raise.
  /// @return
  /// 1. PokerBot.Actions.FOLD if you fold.
  /// 2. PokerBot.Actions.Check if you check.
  /// 3. PokerBot.Actions.Call if you call.
  /// 4. XBet_score.Invalid if you did so.
  /// 5. PokerBot.Actions.Call if you wish to raise however the toCall is more then your money.
  ///  5'. If you overbet. i.e if you ask to bet more then u have.
  /// 6. PokerBot.Actions.minRaise if you tried to raise Illegal amount of money.
  /// just to make sure you won't throw exceptions that will affect the game.
  /// 7. X the ammount yout tried to bet if all conditions are satisfied.
  /// </summary>
  public override double getBet(double toCall, double minRaise, double max)
  {
    // Pop throws when the stack is empty, so an action must be pushed before every bet request.
    XPlayer_action action = actionStack.Pop();

    double bet = 0;
    if (action.action_type == Global.Enums.Action.Fold)
    {
      bet = 0;
      this.action_type = Global.Enums.Action.Fold;
    }
    else if (action.action_type == Global.Enums.Action.Check)
    {
      bet = 0;
      this.action_type = Global.Enums.Action.Check;
    }
    else if (action.action_type == Global.Enums.Action.Call)
    {
      bet = toCall;
      this.action_type = Global.Enums.Action.Call;
      // A call of all the money left is an all-in call.
      if (bet >= this.money)
      {
        this.action_type = Global.Enums.Action.AllInCall;
      }
    }
    else if (action.action_type == Global.Enums.Action.Raise)
    {
      bet = action.bet;
      if (bet > max)
      {
        bet = max;
      }
      // The bet is lifted to the minimum raise only if the player can pay it; otherwise a smaller
      // raise goes through.
      if (bet < minRaise && this.money >= minRaise)
      {
        bet = minRaise;
      }
      this.action_type = Global.Enums.Action.Raise;
      if (bet >= this.money)
      {
        this.action_type = Global.Enums.Action.AllInRaise;
      }
    }
    this.last_bet = bet;
    return bet;
  }
}
