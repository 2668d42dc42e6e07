/*
 * Contract for producing a coaching result from a dealer and a user action.
 */
using Global;

namespace Coaching
{
    public interface ICoacing
    {
        CoachingRslt coach(PokerBot.Dealer dlrPtr, XPlayer_action userAction, double toCall, bool userOnly);
    }
}
