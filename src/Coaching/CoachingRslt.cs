/*
 * Holds one coaching verdict: advice text, a point rating, and a betSizingCoach flag the
 * constructor leaves false.
 */
namespace Coaching
{
    public class CoachingRslt
    {
        public CoachingRslt(string text, int point)
        {
            this.text = text;
            this.point = point;
        }

        public string text { get; set; }
        public int point { get; set; } // 1=high, 0=middle, -1=low
        public bool betSizingCoach { get; set; }
    }
}
