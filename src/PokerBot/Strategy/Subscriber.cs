using System;

namespace PokerBot.Strategy
{
  [Serializable()]
  public abstract class Subscriber : IdealerEventsSubscriber
  {
    /// <summary>
    /// The dealer suspend all event or dealer report while this value is true
    /// implemented in the extended Dealer class.
    /// </summary>
    public bool suspend { get; set; }

    /// <summary>
    /// Subscriber id given by the constructor.
    /// </summary>
    public int sid { get; private set; }


    public Subscriber(int sid)
    {
      this.sid = sid;
    }

    public abstract void dealerEvent(DealerReport report);
  }
}
