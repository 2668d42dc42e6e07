/*
 * Classification enums used by strategy code, each taking implicit values from 0 in declaration
 * order. Every enum except Kicker ends with a None member, which gives callers a value to use when
 * that category does not apply to a hand.
 */
using Global;
using Coaching;

namespace PokerBot.Strategy
{
    public enum TowPairsType
    {
        high,
        low,
        topPairGoodKicker,
        topPairBadKicker,
        bad,
        None,
    }
    public enum FullType 
    {
        Good,
        ThreeOnTableTopPair,
        ThreeOnTableMidPair,
        OnTable,
        None,
    }
    public enum ThreeType
    {
        Set,
        Trips,
        OnTable,
        None,
    }
    public enum FlashType
    {
        TwoForFlash,
        OneForFlash,
        FlashOnTable,
        Canceled,
        None,
    }
    public enum StightType
    {
        Good,
        Beneth,
        Canceled,
        OneCard,
        None, 
    }
    public enum PairType
    {
        over, 
        high, 
        middle,
        low,
        OnTable,
        None,
   }
    public enum OverType
    {
        two,
        one,
        zero,
        None,
    }
    /// <summary>
    /// This is the only enum without a None member, so its default zero value is table.
    /// </summary>
    public enum Kicker
    {
        table,
        high,
        med,
        low,
    }
    

}
