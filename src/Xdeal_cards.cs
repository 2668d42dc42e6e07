/*
 * Deal message giving the small-blind index and, optionally, each seat's two cards and the user's
 * seat and hand text.
 */
using System.Collections.Generic;

public class Xdeal_cards : XElement 
{
    public int small_index { get; set; }
    public List<Cards> cards { get; set; }
    public int userIndex { get; set; }
    public string userHandStr { get; set; }
    public bool showAll { get; set; }

    /// <summary>
    /// Leaves cards null, userIndex 0 and userHandStr null.
    /// </summary>
    public Xdeal_cards(int small_index) : base()
    {
        type = XElement.Xtype.deal_cards;
        this.small_index = small_index;
    }

    public Xdeal_cards(int small_index, List<Cards> cards, int userIndex, string userHand) : base()
    {
        type = XElement.Xtype.deal_cards;
        this.small_index = small_index;
        this.cards = cards;
        this.userIndex = userIndex;
        userHandStr = userHand;
    }

    /// <summary>
    /// One seat's hole pair, paired with that seat's index.
    /// </summary>
    public class Cards
    {
        public XCard card0, card1;
        public int pIndex;
        public Cards(int pIndex, XCard card0, XCard card1)
        {
            this.card0 = card0;
            this.card1 = card1;
            this.pIndex = pIndex;
        }
    }
}
