/*
 * A playing card stored as a value and a series index; clone and toXcards each build a new object
 * from those two fields.
 */
using System;

namespace PokerBot.Game
{
    [Serializable]
    public class Card
    {
        public int value;
        public int series;

        public Card(int val, int seria)
        {
            this.value = val;
            this.series = seria;
        }

        public Card clone()
        {
            return new Card(this.value, this.series);
        }

        /// <summary>
        /// Maps values 2..14 and series 0..3 onto 0..51; for example, value 14 in series 3 gives 12
        /// + 39 = 51.
        /// </summary>
        public int get_id()
        {
            return this.value - 2 + this.series * 13;
        }

        public XCard toXcards()
        {
            return new XCard(value, series);
        }

    }
}
