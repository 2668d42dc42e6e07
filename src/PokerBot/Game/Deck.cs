/*
 * Models a deck of cards drawn through one injected Random. initDeck fills it with the 52 value
 * and series pairs, and each draw either removes the chosen card or leaves it in place. Removal,
 * by reference or by value and series, keeps dealt cards out of later draws. cardsVal scores a
 * two-card starting hand on a 0..12 scale, and get_random_hole_cards redraws until that score
 * falls in the requested range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PokerBot;

namespace PokerBot.Game
{
    public class Deck
    {
        public Deck(Random rnd)
        {
            this.rnd = rnd;
            initDeck();
        }

        public List<Card> cards { get; private set; }
        public void initDeck()
        {
            this.cards = new List<Card>();
            int val, series;
            // Values run 2..14 with the ace as 14 and series run 0..3, giving 13 × 4 = 52 cards in
            // value-major order.
            for (val = 2; val <= 14; val++)
            {
                for (series = 0; series < 4; series++)
                {
                    cards.Add(new Card(val, series));
                }
            }
        }

        public Card random_card(bool remove)
        {
            // Next(Count) gives a uniform index over the remaining cards; on an empty deck,
            // Next(0) returns 0 and the index lookup throws.
            int ind = rnd.Next( cards.Count() );
            Card c = cards[ind];
            if (remove)
                cards.Remove(c);
            return c;
        }

        public void insertCard(Card card)
        {
            this.cards.Add(card);
        }

        public Card random_card_by_series(int series, bool remove)
        {
            int ind = rnd.Next(cards.Count());
            // Rejection sampling is capped at 1000 extra draws; if no match is hit, the last drawn
            // card is returned even if its series differs.
            for (int i = 0; cards[ind].series != series && i < 1000; i++)
                ind = rnd.Next(cards.Count());
            Card c = cards[ind];
            if (remove)
                cards.Remove(c);
            return c;
        }

        public Card get_card(int val, int series, bool remove)
        {
            Card retCard = null;
            foreach (Card c in cards)
            {
                if (c.value == val && c.series == series)
                {
                    retCard = c;
                    break;
                }
            }
            if (remove && retCard != null)
                    cards.Remove(retCard);
            return retCard;
        }

        public Card random_card_by_val(int val, bool remove)
        {
            // Nine draws from rnd are discarded first, which advances the shared generator before
            // the search.
            for (int i = 1; i < 10; i++)
                rnd.Next();
            int ind = rnd.Next(cards.Count());
            // Uses the same capped search as random_card_by_series, matching by value instead of
            // series.
            for (int i = 0; cards[ind].value != val && i < 1000; i++)
                ind = rnd.Next(cards.Count());
            Card c = cards[ind];
            if (remove)
                cards.Remove(c);
            return c;
        }

        public void removeCards(List<Card> toRemove)
        {
            // Walks backwards so that removing the current card does not shift cards still to be
            // visited. Matching is by value and series, so copied cards work too.
            for (int i = cards.Count - 1; i >= 0; i--)
            {
                Card thisCard = cards[i];
                foreach (Card rCard in toRemove)
                {
                    
                    if (thisCard.value == rCard.value && thisCard.series == rCard.series)
                    {
                        cards.Remove(thisCard);
                    }
                    
                }
            }
        }

        Random rnd;

        public Hand get_random_hole_cards(int min_val, int max_val)
        {
            Card card0, card1;
            int val;
            do
            {
                // Both cards are drawn without removal and redrawn while they are the same card by
                // id; only the accepted pair is removed, at the end.
                do
                {
                    card0 = this.random_card(false);
                    card1 = this.random_card(false);
                } while (card0.get_id() == card1.get_id());

                val = Deck.cardsVal(card0, card1);
            }
            while (val < min_val || val > max_val);

            cards.Remove(card0);
            cards.Remove(card1);

            Hand ret = new Hand();
            ret.card0 = card0;
            ret.card1 = card1;
            return ret;
        }

        public static int cardsVal(Card c1, Card c2)
        {
            Card highCard; 
            Card lowCard;

            if (c1.value > c2.value)
            {
                highCard = c1;
                lowCard = c2;
            }
            else
            {
                highCard = c2;
                lowCard = c1;
            }
            // Categories are tested from strongest (1) to weakest (13), and the first match wins.
            // Returning 13 − val puts the best at 12 and the fallback at 0; for example, J-J gives
            // 1 → 12, A-K gives 2 → 11, and off-suit 7-2 matches nothing → 0.
            int val = 13;
            if (highCard.value == lowCard.value && highCard.value >= 11)
                val = 1;
            else
                if (highCard.value == 14 && lowCard.value == 13) //AK
                    val = 2;
                else
                    if (highCard.value == 14 && lowCard.value >= 11)
                        val = 3;
                    else
                        if (highCard.value == lowCard.value && highCard.value >= 8)
                            val = 4;
                        else
                            if (highCard.value == 14 && lowCard.value >= 9)
                                val = 5;
                            else
                                if (lowCard.value >= 11)
                                    val = 6;
                                else
                                    if (lowCard.value == highCard.value) //other pairs
                                        val = 7;
                                    else
                                        if (highCard.series == lowCard.series && highCard.value - 1 == lowCard.value && lowCard.value >= 8) //J,T - 9,8
                                            val = 8;
                                        else
                                            if (highCard.series == lowCard.series && highCard.value == 14) //Ax..A,2 same series
                                                val = 9;
                                            else
                                                if (highCard.value == 14) //Ax..A,2 diffrent series
                                                    val = 10;
                                                else
                                                    if (highCard.series == lowCard.series) //2..K,Q.. same series
                                                        val = 11;
                                                    else
                                                        if (lowCard.value >= 8)
                                                            val = 12;

            return 13 - val;
        }
    }
}
