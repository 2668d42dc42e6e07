using System;

namespace PokerBot
{
  /// <summary>
  /// An object that contains all of the pot winner information.
  /// </summary>
  public class WinningInfo : IComparable
  {
    /// <summary>
    /// the winner id
    /// </summary>
    public int playerId;

    /// <summary>
    /// The sum of the player wins
    /// </summary>
    public double winSum;

    /// <summary>
    /// How much the user has after his win
    /// </summary>
    public double moneyAfterWin;

    /// <summary>
    /// Indicates if the user has won at a showdown or that the
    /// user won at a non show down situation.
    /// </summary>
    public bool showCards;

    public bool lost;

    /// <summary>
    /// Never set by the constructor.
    /// </summary>
    public float agrBar;

    /// <summary>
    /// The constructor
    /// </summary>
    /// <param name="player">The winner id</param>
    /// <param name="winSum">His win sum</param>
    /// <param name="moneyAfterWin">His money after win</param>
    /// <param name="pot">The pot size</param>
    /// <param name="showCards">An indicator to show down happended</param>
    public WinningInfo(int player, double winSum,
        double moneyAfterWin, double pot, bool showCards, bool lost)
    {
      playerId = player;
      this.winSum = winSum;
      this.moneyAfterWin = moneyAfterWin;
      this.showCards = showCards;
      this.lost = lost;
    }

    /// <summary>
    /// Orders winners by winSum ascending; equal sums compare as 0.
    /// </summary>
    int IComparable.CompareTo(object obj)
    {
      WinningInfo that = (WinningInfo)obj;
      if (winSum > that.winSum)
      {
        return 1;
      }
      else if (winSum < that.winSum)
      {
        return -1;
      }
      return 0;
    }
  }
}
