/*
 * Two small interfaces: randomize with a count, and receive dealer reports.
 */
using Global;
using PokerBot.Strategy;

namespace PokerBot
{
    public interface OddsReqIF
    {
        void randomize(int num_of_op);
    }
    public interface IdealerEventsSubscriber
    {
        void dealerEvent(DealerReport report);
    }
}
