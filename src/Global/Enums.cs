/*
 * Shared enums for actions, streets, coaching stages, dealer report kinds, game and pot-odds
 * types, positions and ranges. Members without explicit values are numbered from 0 in declaration
 * order, so reordering them changes any stored or cast numeric value.
 */
namespace Global
{
    public static class Enums
    {
        /// <summary>
        /// Betting decisions. The all-in variants are separate members from Call and Raise, and SB
        /// and BB are posted blinds.
        /// </summary>
        public enum Action
        {
            Fold,
            AllInCall,
            AllInRaise,
            Call,
            Check,
            Raise,
            SB,
            BB,
        }

        /// <summary>
        /// NO comes first, so each street member here sits one above the Street member of the same
        /// street (PreFlop is 1 where PREFLOP is 0).
        /// </summary>
        public enum Coach
        {
            NO,
            PreFlop,
            Flop,
            Turn,
            River,
        }

        public enum DealerReportKind
        {
            INIT,
            Blinds,
            HoleCards,
            Action,
            StreetDone,
            Flop,
            Turn,
            River,
            FinishRound,
            Winner,
            ShowDown,
            WinAtShowDown,
            LoseAtShowDown,
            UpdateMoney,
        }

        public enum GameSize
        {
            Micro,
            Small,
            Medium,
            High,
        }

        public enum GameType
        {
            HandCombinations,
            PreFlopOddsSD,
            PreFlopOddsFlop,
            PreFlopRange,
            FlopPotOdds,
            TurnPotOdds,
            Seassion,
            RecordGame,
            XML,
            HeadsUp,
        }

        public enum PlayerState
        {
            Active,
            Passive,
            AllIn,
        }

        /// <summary>
        /// Explicit values, with OUT as 0, the default for an unset field.
        /// </summary>
        public enum Position
        {
            FIRST  = 1,
            MIDDLE = 2,
            LAST   = 3,
            OUT    = 0,
        }

        public enum PotOddType
        {
            HandsComb,
            PreFlop2SD,
            PreFlop2flop,
            PreFlopRange,
            Flop,
            Turn,
        }

        /// <summary>
        /// Starts at 1, so 0 is not a named member.
        /// </summary>
        public enum PotOddsHoleType
        {
            HighPair = 1,
            MidPair = 2,
            SmallPair = 3,
            HighCards = 4,
            C = 5,
            MidCards = 6,
            AceMid = 7,
            AceLow = 8,
            Random = 9,
        }

        /// <summary>
        /// Starts at 1, so 0 is not a named member.
        /// </summary>
        public enum RangeType
        {
            Narrow = 1,
            Wide = 2,
            VeryWide = 3,
            Any = 4,
        }

        /// <summary>
        /// Streets in dealing order, from 0 for PREFLOP to 3 for RIVER.
        /// </summary>
        public enum Street
        {
            PREFLOP,
            FLOP,
            TURN,
            RIVER,
        }
    }
}
