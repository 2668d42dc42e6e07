/*
 * Compares poker hands. strongest builds a Hand from each list, treating the first two cards as
 * hole cards and the rest as common, and ranks both through HandRec. When kind_val is equal, it
 * breaks the tie by best_five values from the top index down. strongestStat repeats strongest on
 * randomly completed seven-card sets to estimate a win rate.
 */
using System;
using System.Collections.Generic;

namespace PokerBot.Game
{
    static class Compare
    {
        public static int strongest(List<Card> cards0, List<Card> cards1)
        {

            Hand h0 = new Hand();
            Hand h1 = new Hand();

            for (int i = 0; i < cards0.Count; i++)
                h0.add_card(cards0[i], (i > 1));
                
            for (int i = 0; i < cards1.Count; i++)
                h1.add_card(cards1[i], (i > 1));


            int h0Val = new HandRec().rec(h0).kind_val;
            int h1Val = new HandRec().rec(h1).kind_val;

            if (h0Val > h1Val)
                return 1;
            else
                if (h0Val < h1Val)
                    return -1;
                else
                    for (int i = h0.best_five.Count - 1; i >= 0; i--)
                    {
                        if (h0.best_five[i].value > h1.best_five[i].value)
                            return 1;
                        else
                            if (h0.best_five[i].value < h1.best_five[i].value)
                                return -1;
                    }

            return 0;
        }


        public static double strongestStat(List<Card> cards0, List<Card> cards1, int runs)
        {
            //sample from statistics

            int wins = 0;
            for (int i = 0; i < runs; i++)
            {

                // Each run uses a fresh full deck with both known card sets removed by value and
                // series, so no card appears on both sides.
                Deck d1 = new Deck(EngineConfig.random());
                d1.removeCards(cards0);
                d1.removeCards(cards1);

                List<Card> newCards0 = new List<Card>();
                List<Card> newCards1 = new List<Card>();

                foreach (Card c in cards0)
                    newCards0.Add(c);
                
                foreach (Card c in cards1)
                    newCards1.Add(c);
                 

                // Each side is topped up separately from the same deck, so the two sides receive
                // different added cards rather than a shared board.
                while (newCards0.Count < 7)
                    newCards0.Add(d1.random_card(true));
 
                while (newCards1.Count < 7)
                    newCards1.Add(d1.random_card(true));


                int ans = Compare.strongest(newCards0, newCards1);
                if (ans > 0)
                    wins++;
            }

            // Ties count as non-wins; for example, 200 runs with 120 wins and 30 ties give 0.6.
            return ((double)wins) / runs;

        }






    }
}
