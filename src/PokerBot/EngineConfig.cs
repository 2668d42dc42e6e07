/*
 * Holds static settings and shared random sources for the engine. Setting Big recomputes Small and
 * the StartMoney table, so Big must be assigned before either is read; until then StartMoney is
 * null and Small is 0. random() hands out either one lazily created GlobalRandom or, when
 * multyThread is on, pool instances in turn. statRuns picks the simulation sample size from
 * shortSim.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace PokerBot
{
    class EngineConfig
    {
        public static bool RandomSeed       = true;
        /// <summary>
        /// Copied from RandomSeed once, during static initialization, so later changes to
        /// RandomSeed do not reach it.
        /// </summary>
        public static bool prvRseed         = RandomSeed;

        public static bool multyThread      = false;
        public static int SEED              = 0;
        public static int dlrStart          = 7;

        private static double big;
        public static double Big {
            get {
                return big; 
            }
            set {
                big = value;
                // Builds eight stacks: the first comes from GMscript.loadMoney and the rest are
                // fixed multiples of big. For example, big = 10 gives 1500, 700, 1200, 1470, 3420,
                // 1960 and 550 for those seven.
                StartMoney = new double[] {
                    GMscript.loadMoney(),
                    big * 150,
                    big * 70,
                    big * 120,
                    big * 147,
                    big * 342,
                    big * 196,
                    big * 55};
                Small = big / 2.0;
                
            }
        }

        public static double Small;

        public static double[] StartMoney; 

        public static System.Random oneTimeRandom               = new System.Random(SEED);
        public static bool AgrDetectEn                          = false;

        public static int statStartCounting = 0;

        public static bool cheatEn = true;
        public static double flopMonster = 0.0;
        public static double goodHandsForUser = 0.0;
        public static int goodHandDefinition = 5;       

        public static bool reomveFoldSubscribers = true;

        public EngineConfig()
        {
        }

        static int statistcRuns = 200;
        public static int potOddsRuns = 5000;

        public static double optionPbVal = 0.0;

        static int shortStatistcRuns = 20;
        public static bool shortSim = false;

        public static bool showAllCardsOnRiver = true;

        public static bool sutedTest = false;

        public static bool cardsTest = false;

        public static bool destroyed = false;


        public static int[] nitArray = new int[2] { 2, 7 };

        public static bool measurAgr = true;

        static public List<System.Random> randomPool = new List<Random> { new Random(), new Random(), new Random(), new Random(), new Random() };
        static int randomPoolIndex = 0;
        static Semaphore randomPoolLock = new Semaphore(1, 1);
        public static System.Random random()
        {
            
            if (multyThread)
            {
                // The semaphore guards only the index step. With the initial five-entry pool,
                // successive calls return entries 1, 2, 3, 4, 0, 1 and so on.
                randomPoolLock.WaitOne();
                randomPoolIndex = (randomPoolIndex + 1) % randomPool.Count;
                var r = randomPool[randomPoolIndex];
                randomPoolLock.Release();
                return r;
            }
            else
            {
                // Created on first use only, so changing RandomSeed or SEED afterwards has no
                // effect here unless GlobalRandom is set back to null.
                if (GlobalRandom == null)
                    GlobalRandom = (RandomSeed) ? new Random() : new Random(SEED);
                return GlobalRandom;
            }

           
        }

        public static int statRuns()
        {
            if (shortSim)
                return EngineConfig.shortStatistcRuns;
            else
                return EngineConfig.statistcRuns;
        }

        public static System.Random GlobalRandom;
        public static System.Random DealRandom;

        public static void initOneTimeRandom()
        {
            if (!RandomSeed)
                oneTimeRandom = new System.Random(EngineConfig.SEED);
            else
                oneTimeRandom = new System.Random();
        }
    }
 
}
