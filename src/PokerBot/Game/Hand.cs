/*
 * Holds the cards of one hand and the helpers that order and describe them. add_card clones each
 * card into Cards and into either the hole or the common list, keeping card0 as the lower hole
 * card. Nothing in this class adds to best_five or sets kind_val. Hand2NiceString expects
 * best_five ordered with the deciding card at index 4, which is the layout the sort_* helpers
 * produce. Most helpers work on clones and leave their input alone, but sort_four and sort_full
 * reorder the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace PokerBot.Game
{
    public class Hand
    {
        public Hand()
        {
        }
        /// <summary>
        /// Holds every card added, hole and common together, as clones independent of the caller's
        /// objects.
        /// </summary>
        public List<Card> Cards = new List<Card>();

        public Card card0;
        public Card card1;

        public List<Card> best_five = new List<Card>();
        public string kind;
        public int kind_val;
        public int player_id;

        public List<Card> hole_cards = new List<Card>();
        public List<Card> commons_crds = new List<Card>();

        public void set_hole_cards(Card card0, Card card1)
        {
            this.card0 = card0;
            this.card1 = card1;
        }

       
        public string Hand2NiceString()
        {

            string retStr = string.Empty;

            // With more than two cards, the text comes from kind_val and best_five; with two or
            // fewer, only the hole cards are described. A kind_val outside 0..8 leaves the string
            // empty.
            if (this.Cards.Count > 2)
                switch (this.kind_val)
                {
                    case 0:
                        // cards2Str(list, 3) lists indices 3 down to 0, so the kickers print
                        // highest first after the index 4 card.
                        retStr = this.val2fullStr(this.best_five[4].value) + " high + " + this.cards2Str(this.best_five, 3);
                        break;
                    case 1:
                        retStr = "Pair of " + this.val2fullStr(this.best_five[4].value) + "'s" + " + " + this.cards2Str(this.best_five, 2);
                        break;
                    case 2:
                        // Expects the high pair at index 4, the low pair at index 2 and the kicker
                        // at index 0; for example, 7,2,2,9,9 prints nines and twos plus 7.
                        retStr = "two pairs, " + this.val2fullStr(this.best_five[4].value) + "'s"
                            + " and " + this.val2fullStr(this.best_five[2].value) + "'s" + " + " + this.cards2Str(this.best_five, 0);
                        break;
                    case 3:
                        retStr = "three of a kind, " + this.val2fullStr(this.best_five[4].value) + " + " + this.cards2Str(this.best_five, 1);
                        break;
                    case 4:
                        retStr = "Straight " + this.val2str(this.best_five[4].value)
                              + " to " + this.cards2Str(this.best_five, 0);
                        break;
                    case 5:
                        retStr = "Flash " + this.val2fullStr(this.best_five[4].value) + " High" + " + " + this.cards2Str(this.best_five, 3);
                        break;
                    case 6:
                        // The trips sit at index 4 and the pair at index 0, which is the layout
                        // sort_full produces.
                        retStr = "FullHouse " + this.val2fullStr(this.best_five[4].value) + "'s" + "  and " + this.val2fullStr(this.best_five[0].value) + "'s";
                        break;
                    case 7:
                        retStr = "four of a kind " + this.val2fullStr(this.best_five[4].value) + "'s" + " + " + this.val2str(this.best_five[0].value);
                        break;
                    case 8:
                        retStr = "Straight Flash " + this.val2str(this.best_five[4].value) + " to " + this.cards2Str(this.best_five, 0);
                        break;
                }
            else
            {

                if (card0.value == card1.value)
                    retStr = "Pair of " + val2fullStr(card0.value) + "'s";
                else
                {

                    int highVal = (card0.value > card1.value) ? card0.value : card1.value;
                    retStr = this.val2fullStr(highVal) + " High";
                }
            }

            return retStr;
        }

        string cards2Str(List<Card> list, int start)
        {
            string retStr = string.Empty;
            // Counts down from start to 0 and joins short value names without separators; for
            // example, indices 2..0 holding Q, 9 and 4 give "Q94".
            for (int i = start; i >= 0; i--)
                retStr += val2str(list[i].value);

            return retStr;
        }

        string val2fullStr(int val)
        {
            // Treats both 1 and 14 as the ace; any other value outside 2..14 falls through to its
            // number.
            if (val == 1 || val == 14)
                return "Ace";
            if (val == 13)
                return "King";
            if (val == 12)
                return "Queen";
            if (val == 11)
                return "Jack";
            if (val == 10)
                return "Ten";
            if (val == 9)
                return "Nine";
            if (val == 8)
                return "Eight";
            if (val == 7)
                return "Seven";
            if (val == 6)
                return "Six";
            if (val == 5)
                return "Five";
            if (val == 4)
                return "Four";
            if (val == 3)
                return "Three";
            if (val == 2)
                return "Two";

            return val.ToString();
        }

        string val2str(int val)
        {
            if (val == 1 || val == 14)
                return "A";
            if (val == 13)
                return "K";
            if (val == 12)
                return "Q";
            if (val == 11)
                return "J";
            if (val == 10)
                return "T";
            return val.ToString();
        }

        public List<Card> clone_cards(List<Card> source)
        { 
            List<Card> dest = new List<Card>();
            foreach(Card c in source)
                dest.Add(c.clone());
            return dest;
        }

        public void add_cards(List<Card> cards, bool add_to_common)
        {
            foreach (Card c in cards)
                add_card(c, add_to_common);
        }

        

        public void add_card(Card the_card, bool add_to_common)
        {
            
            // Each list gets its own clone, so Cards, hole_cards and commons_crds never share a
            // Card object. card0 and card1 below point at the hole_cards clones.
            Cards.Add(the_card.clone());
            if (add_to_common)
                this.commons_crds.Add(the_card.clone());
            else
            {
                
                this.hole_cards.Add(the_card.clone());
                // Reassigned on every hole card and swapped so that card0 holds the lower value;
                // for example, adding K then 5 leaves card0 = 5 and card1 = K.
                this.card0 = this.hole_cards[0];
                if (this.hole_cards.Count > 1)
                {
                    this.card1 = this.hole_cards[1];
                    if (this.card0.value > this.card1.value)
                    {
                        Card swap = this.card0;
                        this.card0 = this.card1;
                        this.card1 = swap;
                    }
                }
            }
        }

        public void remove_card(Card the_card)
        {
            // Removes matches by value and series from all three lists; hole_cards, card0 and
            // card1 are left as they are.
            for (int i = this.commons_crds.Count - 1; i >= 0; i--)
                if (this.commons_crds[i].value == the_card.value && this.commons_crds[i].series == the_card.series)
                    this.commons_crds.RemoveAt(i);
            for (int i = this.best_five.Count - 1; i >= 0; i--)
                if (this.best_five[i].value == the_card.value && this.best_five[i].series == the_card.series)
                    this.best_five.RemoveAt(i);
            for (int i = this.Cards.Count - 1; i >= 0; i--)
                if (this.Cards[i].value == the_card.value && this.Cards[i].series == the_card.series)
                    this.Cards.RemoveAt(i);
                
        }

        public bool is_contain_an_as(List<Card> Cards)
        {
            foreach (Card c in Cards)
                if (c.value == 14 || c.value == 1)
                    return true;
            return false;
        }

        public List<Card> set_ace_to_14(List<Card> Cards)
        {
            List<Card> new_cards = this.clone_cards(Cards);

            foreach (Card c in new_cards)
                if (c.value == 1)
                    c.value = 14;
            return new_cards;
        }

        public void set_hand_to_14(Hand hand)
        {
            // Replaces Cards with converted clones but changes card0, card1 and best_five in
            // place, so hole_cards, which shares those objects via add_card, sees the change.
            // commons_crds is not touched.
            hand.Cards = hand.set_ace_to_14(hand.Cards);
            if (hand.card0 != null && hand.card0.value == 1)
                hand.card0.value = 14;
            if (hand.card1 != null && hand.card1.value == 1)
                hand.card1.value = 14;
            foreach (Card c in hand.best_five)
                if (c.value == 1)
                    c.value = 14;
        }

        public List<Card> set_ace_to_1(List<Card> Cards)
        {
            List<Card> new_cards = this.clone_cards(Cards);

            foreach (Card c in new_cards)
                if (c.value == 14)
                    c.value = 1;
            return new_cards;
        }

        public List<Card> sort_by_val(List<Card> Cards)
        {
            List<Card> c = this.clone_cards(Cards);
            c.Sort(new ValComparable());
            return c;
        }

        public List<Card> sort_four(List<Card> Cards)
        {
            // ret is the same list as Cards, so this sorts and reorders the caller's list; at
            // least five cards are needed.
            List<Card> ret = Cards;
            ret.Sort(new ValComparable());
            // After an ascending sort, the odd card is either first or last. If it is last, it
            // moves to the front so the four matching cards sit at 1..4; for example, 5,5,5,5,K
            // becomes K,5,5,5,5.
            if (Cards[4].value != Cards[3].value)
            {
                Card tmp = Cards[4];
                Cards.Remove(tmp);
                Cards.Insert(0, tmp);
            }
            return ret;
        }

        public List<Card> sort_full(List<Card> Cards)
        {
            List<Card> ret = Cards;
            ret.Sort(new ValComparable());
            // Moves a lower three below the pair so the pair ends at 0..1 and the three at 2..4.
            // For example, 3,3,3,9,9 becomes 9,9,3,3,3, while 3,3,9,9,9 stays as it is.
            if (ret[0].value == ret[2].value)
            {
                Card t1 = ret[0];
                Card t2 = ret[1];
                ret[0] = ret[3];
                ret[1] = ret[4];
                ret[3] = t1;
                ret[4] = t2;
            }
            return ret;
        }

        public List<Card> sort_three(List<Card> Cards)
        {

            // Places the singletons first, ascending, then the repeated values. For example,
            // 2,5,5,9,K yields 2,9,K,5,5, so the pair lands at indices 3 and 4; sort_two and
            // sort_one build the same result.
            List<Card> identicals = this.sort_by_val_and_remove_identical_completly(Cards);
            List<Card> noneIdenticals = this.sort_by_val_and_remove_none_identical(Cards);
            identicals.AddRange(noneIdenticals);
            return identicals;
            
          }

        public List<Card> sort_two(List<Card> Cards)
        {

            List<Card> identicals = this.sort_by_val_and_remove_identical_completly(Cards);
            List<Card> noneIdenticals = this.sort_by_val_and_remove_none_identical(Cards);
            identicals.AddRange(noneIdenticals);
            return identicals;

        }

        public List<Card> sort_one(List<Card> Cards)
        { 

            List<Card> identicals = this.sort_by_val_and_remove_identical_completly(Cards);      
            List<Card> noneIdenticals = this.sort_by_val_and_remove_none_identical(Cards);
                identicals.AddRange(noneIdenticals); 
            return identicals;
        }

        public List<Card> sort_by_val_and_remove_identical_completly(List<Card> Cards)
        {
            List<Card> new_cards = this.clone_cards(Cards);
            new_cards.Sort(new ValComparable());

            int len = Enumerable.Count(new_cards);

            // On a repeat, j walks back to the first card of the run and the whole run is removed;
            // for example, 2,5,5,9,K drops both 5s and leaves 2,9,K.
            for (int i = len - 1; i >= 1; i--)
                if (new_cards[i].value == new_cards[i - 1].value)
                {
                    int j = i - 1;
                    for (;( j > 0) && (new_cards[j].value == new_cards[j - 1].value); j--);
                    new_cards.RemoveRange(j, i - j + 1);
                    i = j;
                }
            return new_cards;
        }

        public List<Card> sort_by_val_and_remove_identical(List<Card> Cards)
        {
            List<Card> new_cards = this.clone_cards(Cards);
            new_cards.Sort(new ValComparable());

            int len = Enumerable.Count(new_cards);

            // Keeps one card per value; for example, 5,5,9 gives 5,9.
            for (int i = len - 1; i >= 1; i--)
                if (new_cards[i].value == new_cards[i - 1].value)
                    new_cards.RemoveAt(i);
            return new_cards;
        }

        public List<Card> sort_by_val_and_remove_none_identical(List<Card> Cards)
        {
            List<Card> new_cards = this.clone_cards(Cards);
            new_cards.Sort(new ValComparable());

            int len = Enumerable.Count(new_cards);

            // Removes lone cards met from the top and skips each run of equal values by stepping i
            // back to the run's first card.
            for (int i = len - 1; i >= 1; i--)
                if (new_cards[i].value != new_cards[i - 1].value)
                    new_cards.RemoveAt(i);
                else
                    for (; i > 0 && new_cards[i].value == new_cards[i - 1].value; i--);

            // Strips lone cards left below the lowest run; a single remaining card means there are
            // no repeats, so the list is emptied. For example, 2,5,5,9,K becomes 2,5,5 and then
            // 5,5, and 2,2,7,9,9 becomes 2,2,9,9.
            while (new_cards.Count > 1 && new_cards[0].value != new_cards[1].value)
                new_cards.RemoveAt(0);
            
            if (new_cards.Count == 1)
                new_cards.Clear();
            return new_cards;
        }


        public List<Card> sort_by_series(List<Card> Cards)
        {
            List<Card> c = this.clone_cards(Cards);
            c.Sort(new SeriesComparable());
            return c;
        }

       

        public  class ValComparable : IComparer<Card>
        {

            public int Compare(Card c1, Card c2)
            {
                // Orders ascending by value only, so cards of equal value compare equal regardless
                // of series, and List.Sort leaves their relative order unfixed.
                return (c1.value > c2.value) ? 1 : (c1.value == c2.value) ? 0 : -1;
            }
        }

        public class SeriesComparable : IComparer<Card>
        {
            public int Compare(Card c1, Card c2)
            {
                return (c1.series > c2.series) ? 1 : (c1.series == c2.series) ? 0 : -1;
            }
        }



    }
}
