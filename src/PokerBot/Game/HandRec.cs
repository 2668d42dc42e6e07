/*
 * Ranks a hand of cards into a category and picks the five cards that make it. rec sorts the hand
 * once into the sorted_hand_by_val field, then tries each category from strongest to weakest. It
 * stops at the first helper that returns a non-null list and writes kind, kind_val and best_five
 * onto the same Hand it returns. The four, full-house, flush, three, pair and high-card helpers
 * read that shared field, so they only give meaningful results after rec has set it. The straight
 * and straight-flush helpers work from the Hand passed in, and hands of two or fewer cards skip
 * the helpers entirely.
 */
using System.Collections.Generic;


using UnityEngine;                    

namespace PokerBot.Game {
    public class HandRec {

        /// <summary>
        /// Copy of the hand's cards in ascending value order, so index Count-1 is the highest card.
        /// It is written by rec and read by four, full_house, flash, three, tow_pairs, one_pair and
        /// high_cards, and it keeps the previous hand's cards between calls.
        /// </summary>
        List<Card> sorted_hand_by_val;

        public HandRec() {

        }

        /// <summary>
        /// Changes and returns the same Hand. The categories are tried strongest first and the
        /// first non-null result returns, so kind_val is the rank of the best category found, from
        /// 8 down to 0. For example, a hand holding a triple and a separate pair reaches full_house
        /// before three and scores 6.
        /// </summary>
        public Hand rec(Hand my_hand) {

            // Runs before the sort, so every check below sees the hand as this call leaves it.
            my_hand.set_hand_to_14(my_hand);
            List<Card> tmp_list;

            //Stright-flash=
            if (my_hand.Cards.Count > 2) {
                // Must be assigned before four and the later helpers run, because they read this
                // field rather than my_hand.
                sorted_hand_by_val = my_hand.sort_by_val(my_hand.Cards);
                tmp_list = stright_flash(my_hand);
                if (tmp_list != null) {
                    my_hand.kind = "sf";
                    my_hand.kind_val = 8;

                    tmp_list = my_hand.sort_by_val(tmp_list);
                    my_hand.best_five = tmp_list;
                    return my_hand;
                }


                //4
                tmp_list = four();
                if (tmp_list != null) {
                    my_hand.kind = "4";
                    my_hand.kind_val = 7;

                    // The helpers return cards in their own pick order, and best_five is reordered
                    // by a category-specific Hand method before it is stored.
                    tmp_list = my_hand.sort_four(tmp_list);
                    my_hand.best_five = tmp_list;
                    return my_hand;
                }

                //Full house=
                tmp_list = full_house();
                if (tmp_list != null) {
                    my_hand.kind = "fh";
                    my_hand.kind_val = 6;

                    tmp_list = my_hand.sort_full(tmp_list);
                    my_hand.best_five = tmp_list;
                    return my_hand;
                }

                //Flash=
                tmp_list = flash();
                if (tmp_list != null) {
                    my_hand.kind = "flash";
                    my_hand.kind_val = 5;

                    tmp_list = my_hand.sort_by_val(tmp_list);
                    my_hand.best_five = tmp_list;
                    return my_hand;
                }

                //Stright=
                tmp_list = stright(my_hand);
                if (tmp_list != null) {
                    my_hand.kind = "stright";
                    my_hand.kind_val = 4;

                    tmp_list = my_hand.sort_by_val(tmp_list);
                    my_hand.best_five = tmp_list;
                    return my_hand;
                }

                //Three=
                tmp_list = three();
                if (tmp_list != null) {
                    my_hand.kind = "3";
                    my_hand.kind_val = 3;

                    tmp_list = my_hand.sort_three(tmp_list);
                    my_hand.best_five = tmp_list;
                    return my_hand;
                }

                //two=
                tmp_list = tow_pairs();
                if (tmp_list != null) {
                    my_hand.kind = "2";
                    my_hand.kind_val = 2;

                    tmp_list = my_hand.sort_two(tmp_list);
                    my_hand.best_five = tmp_list;
                    return my_hand;
                }

                //one=
                tmp_list = one_pair();
                if (tmp_list != null) {
                    my_hand.kind = "1";
                    my_hand.kind_val = 1;

                    tmp_list = my_hand.sort_one(tmp_list);
                    my_hand.best_five = tmp_list;
                    return my_hand;
                }

                //0=
                tmp_list = high_cards();
                // Reached only when every stronger helper returned null; high_cards supplies the
                // five highest entries of the sorted field.
                my_hand.kind = "0";
                my_hand.kind_val = 0;

                tmp_list = my_hand.sort_by_val(tmp_list);
                my_hand.best_five = tmp_list;
                return my_hand;
            }

            ////NOT 5 CARDS
            if (my_hand.card0.value == my_hand.card1.value) {
                my_hand.kind = "1";
                my_hand.kind_val = 1;

                tmp_list = my_hand.sort_by_val(my_hand.Cards);
                my_hand.best_five = tmp_list;
                return my_hand;
            } else {
                my_hand.kind = "0";
                my_hand.kind_val = 0;
                tmp_list = my_hand.sort_by_val(my_hand.Cards);
                my_hand.best_five = tmp_list;
                return my_hand;
            }
        }

        /// <summary>
        /// The first pass looks for a same-series run on a copy of the cards. The set_ace_to_1 pass
        /// runs only when that pass finds nothing and the hand contains an ace, so a run found on
        /// the unchanged values always wins.
        /// </summary>
        List<Card> stright_flash(Hand my_hand) {
            List<Card> res_cards;
            List<Card> cards;

            //Ace high=
            cards = my_hand.clone_cards(my_hand.Cards);
            res_cards = calc_stright_flash(cards);
            if (res_cards != null)
                return res_cards;

            //Ace low=
            if (my_hand.is_contain_an_as(my_hand.Cards)) {
                cards = my_hand.set_ace_to_1(my_hand.Cards);

                res_cards = calc_stright_flash(cards);
                if (res_cards != null)
                    return res_cards;
            }

            return null;
        }

        /// <summary>
        /// For each series 0 to 3, gathers that series' cards. If there are at least five, it drops
        /// repeated values and slides a five-card window down from the top, returning the first
        /// window whose neighbours all differ by exactly one. Example: values 5,6,7,8,9,12 fail at
        /// the 12-to-9 step, then the window topped by 9 passes and 9,8,7,6,5 is returned highest
        /// first.
        /// </summary>
        static List<Card> calc_stright_flash(List<Card> Cards) {
            for (int series = 0; series <= 3; series++) {
                Hand seriesHand = new Hand();
                for (int i = 0; i < Cards.Count; i++) {
                    if (Cards[i].series == series) {
                        seriesHand.add_card(Cards[i], false);
                    }
                }
                // A series with no cards is skipped when the new Hand's Cards list is still null.
                if (seriesHand.Cards == null) continue;

                if (seriesHand.Cards.Count >= 5) {
                    // Dropping repeated values can leave fewer than five entries, in which case
                    // the window loop does not run at all.
                    seriesHand.Cards = seriesHand.sort_by_val_and_remove_identical(seriesHand.Cards);
                    for (int top = seriesHand.Cards.Count - 1; top >= 4; top--) {
                        bool isRun = true;
                        for (int i = top; i >= top - 3; i--) {
                            if (seriesHand.Cards[i].value - seriesHand.Cards[i - 1].value != 1) {
                                isRun = false;
                                break;
                            }
                        }
                        if (isRun == true) {

                            Hand result = new Hand();
                            for (int i = top; i >= top - 4; i--) {
                                result.add_card(seriesHand.Cards[i], false);
                            }
                            return result.Cards;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Because the field is ascending, equal values at i and i-3 mean four equal cards at i-3
        /// through i. Scanning from the top finds the highest such set.
        /// </summary>
        List<Card> four() {
            Hand result = new Hand();
            List<Card> vals;
            vals = this.sorted_hand_by_val;

            for (int i = vals.Count - 1; i >= 3; i--) {
                bool found = false;
                if (vals[i].value == vals[i - 3].value)
                    found = true;
                if (found == true) {
                    for (int j = i; j >= i - 3; j--) {
                        result.add_card(vals[j], false);
                    }

                    // The kicker is the highest card outside the four. If the four sit at the top,
                    // that card is at index Count-5, just below them; otherwise it is the top
                    // card. Example: 2,5,7,K,K,K,K gives kicker 7 at index 2, while 2,5,9,9,9,9,K
                    // gives K.
                    if (result.Cards[0].value == vals[vals.Count - 1].value) {
                        result.add_card(vals[vals.Count - 5], false);

                    } else {
                        result.add_card(vals[vals.Count - 1], false);

                    }
                    return result.Cards;


                }
            }
            return null;
        }

        /// <summary>
        /// Takes the highest triple, then the highest adjacent equal pair whose value differs from
        /// the triple. That pair can be two cards of a lower second triple. Example: 3,3,3,8,8,K,K
        /// picks the threes and then the kings.
        /// </summary>
        List<Card> full_house() {
            Hand result = new Hand();
            List<Card> sorted_h = this.sorted_hand_by_val;

            bool found = false;
            for (int i = sorted_h.Count - 1; i >= 2; i--) {

                if (sorted_h[i].value == sorted_h[i - 1].value && sorted_h[i].value == sorted_h[i - 2].value) {
                    result.add_card(sorted_h[i], false);
                    result.add_card(sorted_h[i - 1], false);
                    result.add_card(sorted_h[i - 2], false);
                    found = true;
                    break;
                }
            }
            if (found == true) {
                for (int i = sorted_h.Count - 1; i >= 1; i--) {

                    if (sorted_h[i].value == sorted_h[i - 1].value && sorted_h[i].value != result.Cards[0].value) {


                        result.add_card(sorted_h[i], false);
                        result.add_card(sorted_h[i - 1], false);

                        return result.Cards;
                    }
                }
            }
            return null;


        }

        /// <summary>
        /// Buckets the cards into four Hands indexed by series 0 to 3, adding them from highest to
        /// lowest. For the first series holding at least five cards, it sorts that bucket and
        /// copies out its five highest cards, highest first.
        /// </summary>
        List<Card> flash() {
            Hand result = new Hand();
            List<Card> vals;
            vals = this.sorted_hand_by_val;

            List<Hand> hands = new List<Hand>();

            for (int i = 0; i <= 3; i++) {
                hands.Add(new Hand());
            }
            for (int i = vals.Count - 1; i >= 0; i--) {
                hands[vals[i].series].add_card(vals[i], false);
            }

            for (int i = 0; i <= 3; i++) {
                if (hands[i].Cards == null)
                    continue;
                if (hands[i].Cards.Count >= 5) {
                    hands[i].Cards = result.sort_by_val(hands[i].Cards);

                    for (int j = hands[i].Cards.Count - 1; j >= hands[i].Cards.Count - 5 ; j--) {
                        result.add_card(hands[i].Cards[j], false);
                    }
                    return result.Cards;

                }
            }


            return null;
        }

        /// <summary>
        /// Same two-pass order as stright_flash, but suits are ignored and the run is searched
        /// across all cards.
        /// </summary>
        public List<Card> stright(Hand my_hand) {
            List<Card> res_cards;
            List<Card> cards;

            //Ace high=
            cards = my_hand.clone_cards(my_hand.Cards);
            res_cards = calc_stright(cards);
            if (res_cards != null)
                return res_cards;

            //Ace low=
            if (my_hand.is_contain_an_as(my_hand.Cards)) {
                cards = my_hand.set_ace_to_1(my_hand.Cards);
                res_cards = calc_stright(cards);
                if (res_cards != null)
                    return res_cards;
            }

            return null;
        }

        /// <summary>
        /// Works on the cards with repeated values removed, so a pair inside a run does not break
        /// the one-step differences. Example: 2,3,4,5,6,9,J fails at J and again at 9, then the
        /// window topped by 6 passes and 6,5,4,3,2 is returned highest first.
        /// </summary>
        List<Card> calc_stright(List<Card> Cards) {
            List<Card> distinct;
            Hand result = new Hand();

            distinct = result.sort_by_val_and_remove_identical(Cards);

            for (int top = distinct.Count - 1; top >= 4; top--) {
                bool isRun = true;


                for (int i = top; i >= top - 3; i--) {
                    
                    if (distinct[i].value - 1 != distinct[i - 1].value) {
                        // Moving top to the card above the gap, and then letting the loop decrement
                        // it, skips every window that would still contain that gap.
                        top = i;
                        isRun = false;
                        break;
                    }
                }
                
                if (isRun == true) {

                    for (int i = top; i >= top - 4; i--) {
                        result.add_card(distinct[i], false);
                    }
                    return result.Cards;
                }
            }


            return null;
        }

        /// <summary>
        /// Records the value of the highest triple, then walks down from the top adding cards of
        /// any other value until five are held. The two kickers are therefore the highest remaining
        /// values, and the method returns null when fewer than two such cards exist.
        /// </summary>
        List<Card> three() {
            Hand result = new Hand();
            List<Card> vals;
            vals = this.sorted_hand_by_val;


            bool found = false;
            int tripleVal = 0;
            for (int i = vals.Count - 1; i >= 2; i--) {

                if (vals[i].value == vals[i - 1].value && vals[i].value == vals[i - 2].value) {
                    result.add_card(vals[i], false);
                    result.add_card(vals[i - 1], false);
                    result.add_card(vals[i - 2], false);
                    found = true;
                    tripleVal = vals[i].value;
                    break;
                }

            }
            
            if (found == true) {
                for (int i = vals.Count - 1; i >= 0; i--) {

                    if (vals[i].value != tripleVal) {
                        result.add_card(vals[i], false);
                    }
                    if (result.Cards.Count == 5) {

                        return result.Cards;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Scans down for adjacent equal values and takes the first two pairs found. Once four
        /// cards are held, Cards[0] and Cards[3] carry the two pair values, and the highest card
        /// matching neither becomes the kicker. Example: 2,5,5,9,J,J,K yields J,J,5,5,K.
        /// </summary>
        List<Card> tow_pairs() {
            Hand result = new Hand();
            List<Card> vals;
            vals = this.sorted_hand_by_val;

            for (int i = vals.Count - 1; i >= 1; i--) {

                if (vals[i].value == vals[i - 1].value) {
                    result.add_card(vals[i], false);
                    result.add_card(vals[i - 1], false);
                    if (result.Cards.Count == 4) {

                        for (int j = vals.Count - 1; j >= 0; j--) {

                            if (vals[j].value != result.Cards[0].value && vals[j].value != result.Cards[3].value) {
                                result.add_card(vals[j], false);
                                


                                return result.Cards;
                            }
                        }

                        i--;
                    }
                }

            }
            return null;
        }

        /// <summary>
        /// Takes the highest pair and fills in with the highest cards of other values, stopping at
        /// five. If the hand cannot supply three such cards, a message is printed and the shorter
        /// list is still returned.
        /// </summary>
        List<Card> one_pair() {
            Hand result = new Hand();
            List<Card> vals;
            vals = this.sorted_hand_by_val;


            for (int i = vals.Count - 1; i >= 1; i--) {

                if (vals[i].value == vals[i - 1].value) {

                    result.add_card(vals[i], false);
                    result.add_card(vals[i - 1], false);
                    for (int j = vals.Count - 1; j >= 0; j--) {

                        if (vals[j].value != result.Cards[0].value) {
                            result.add_card(vals[j], false);

                            if (result.Cards.Count == 5) {
                                break;
                            }

                        }

                    }
                    if (result.Cards.Count != 5) {
                        GMscript.print("!=5");
                        this.three();
                    }
                    return result.Cards;
                }

            }
            return null;
        }

        /// <summary>
        /// GetRange takes the last five entries of the ascending field, which are the five highest.
        /// With fewer than five cards it throws, and the catch prints a message and returns null.
        /// </summary>
        List<Card> high_cards() {
            List<Card> sorted = this.sorted_hand_by_val;
            try {
                return sorted.GetRange(sorted.Count - 5, 5);
            } catch {
                GMscript.print("HandRec.high_cards Error");
                return null;
            }
        }
    }



}
