/*
 * Deals hole cards and the board from one Deck driven by the shared EngineConfig.DealRandom, and
 * config flags can steer the user toward strong or suited hands and strong flops. Board cards pile
 * up in common in deal order. So after reset, dealFlop, dealTurn and dealRiver must run in that
 * order, and the getters read fixed positions from the list: 0-2 for the flop, 3 for the turn and
 * 4 for the river. dealFlop reads the user's hole cards back through the Dealer it is given.
 */
using Global;
using PokerBot.Game;
using PokerBot.Strategy;
using System;
using System.Collections.Generic;

namespace PokerBot
{
    class CardsDealing
    {
        private Deck deck;

        public List<Card> common = new List<Card>();
        public CardsDealing()
        {
            deck = new Deck(EngineConfig.DealRandom);
        }


        public List<Card> get2HoleCard(bool user)
        {
            List<Card> res = new List<Card>();
            // Drawn on every call, even when the chosen branch ignores it, so each call moves the
            // shared generator on by at least one value.
            double val = EngineConfig.DealRandom.NextDouble();
            if (EngineConfig.cardsTest && user)
            {
                res.Add(deck.get_card(9, 0, true));
                res.Add(deck.get_card(10, 0, true));
            } else if (val > EngineConfig.goodHandsForUser && !EngineConfig.sutedTest || !user)
            {
                // Every non-user seat ends up here, because the first branch needs user and ||
                // binds looser than &&. A user ends up here only when val exceeds goodHandsForUser
                // with sutedTest off; for example, goodHandsForUser 0.7 gives about 30% plain
                // random user hands.
                res.Add(deck.random_card(true));
                res.Add(deck.random_card(true));
            } else if (EngineConfig.sutedTest && user)
            {
                Card card0;
                Card card1;
                do
                {
                    // Redraws until both cards share a series and differ in value. The accepted
                    // pair is taken out of the deck afterwards by removeCards.
                    card0 = deck.random_card(false);
                    card1 = deck.random_card(false);
                } while (card0.series != card1.series || card0.value == card1.value);
                res.Add(card0);
                res.Add(card1);
                deck.removeCards(res);
            } else
            {
                Card card0, card1;
                do
                {
                    do
                    {
                        // The inner loop redraws until PreFlopEstimation.cardsVal reaches
                        // goodHandDefinition, so some pair must be able to reach it. The outer
                        // loop then rejects two draws that are the same card.
                        card0 = deck.random_card(false);
                        card1 = deck.random_card(false);
                    } while (PreFlopEstimation.cardsVal(card0, card1) < EngineConfig.goodHandDefinition);
                } while (card0.value == card1.value && card0.series == card1.series);
                res.Add(card0);
                res.Add(card1);
                deck.removeCards(res);
            }

            return res;
        }


        /// <summary>
        /// Replaces common with a new list rather than clearing it, so a list reference taken
        /// earlier keeps the old cards.
        /// </summary>
        public void reset()
        {
            deck = new Deck(EngineConfig.DealRandom);
            common = new List<Card>();
        }

        public void dealFlop(Dealer dlrPtr)
        {
            // With sutedTest off, a val above flopMonster gives a plain random flop. For example,
            // flopMonster 0.6 leaves about 40% of flops unweighted and sends the rest to the retry
            // loop.
            double val = EngineConfig.DealRandom.NextDouble();
            if (val > EngineConfig.flopMonster && !EngineConfig.sutedTest)
            {
                for (int i = 0; i < 3; i++)
                    common.Add(deck.random_card(true));
            } else if (EngineConfig.sutedTest)
            {
                Hand hand = new Hand();
                hand.add_card(dlrPtr.getPlayerById(dlrPtr.get_user_index()).card0, false);
                hand.add_card(dlrPtr.getPlayerById(dlrPtr.get_user_index()).card1, false);
                for (int i = 0; i < 3; i++)
                    if (i < 2)
                    {
                        try
                        {
                            // The first two board cards follow the series of the user's first hole
                            // card. If that deck call throws, a random card is used instead.
                            common.Add(deck.random_card_by_series(hand.hole_cards[0].series, true));
                        }
                        catch
                        {
                            common.Add(deck.random_card(true));
                        }
                    }
                    else
                        common.Add(deck.random_card(true));
            } else
            {
                // Retries until the user has a monster or at least 8 outs, and after 1001 attempts
                // keeps whatever the last flop gives. common must be empty on entry, because the
                // loop reads common[i] as the card it just dealt.
                int tries = 0;
                while (true)
                {
                    tries++;
                    Hand hand = new Hand();
                    hand.add_card(dlrPtr.getPlayerById(dlrPtr.get_user_index()).card0, false);
                    hand.add_card(dlrPtr.getPlayerById(dlrPtr.get_user_index()).card1, false);
                    for (int i = 0; i < 3; i++)
                    {
                        // With suited hole cards, the first two board cards are drawn from that
                        // series.
                        if (hand.Cards[0].series == hand.Cards[1].series && i != 2)
                        {
                            common.Add(deck.random_card_by_series(hand.Cards[0].series, true));
                        }
                        else
                            common.Add(deck.random_card(true));
                        hand.add_card(common[i], true);
                    }
                    DrawType drawType = new PostFlopRec().rec(hand.hole_cards, hand.commons_crds);
                    if (tries > 1000 || drawType.monster || drawType.outs >= 8)
                        break;
                    // A rejected flop goes back into the deck, and common is emptied before the
                    // next try.
                    foreach (Card card in common)
                        deck.insertCard(card);
                    common.Clear();
                }
            }
        }

        public void dealTurn()
        {
            common.Add(deck.random_card(true));
        }

        public void dealRiver()
        {
            common.Add(deck.random_card(true));
        }

        public List<Card> getFlop()
        {
            // Returns clones, not the stored cards. Returns null until three board cards exist.
            List<Card> flop = new List<Card>();
            if (common.Count < 3)
                return null;
            for (int i = 0; i < 3; i++)
            {
                flop.Add(common[i].clone());
            }
            return flop;
        }

        public Card getTurn()
        {
            // Position 3 holds the turn only because dealTurn appends after the three flop cards.
            if (common.Count < 4)
                return null;
            return common[3].clone();
        }

        public Card getRiver()
        {
            if (common.Count < 5)
                return null;
            return common[4].clone();
        }
    }
}
