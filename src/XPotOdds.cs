/*
 * Pot-odds prompt built from a question text and a list of option texts to show.
 */
using System.Collections.Generic;

public class XPotOdds : XElement {
    public string text;
    public List<string> optionsText;
    public XPotOdds(string text, List<string> optionsText)
    {
        type = XElement.Xtype.PotOdds;
        this.text           = text;
        this.optionsText    = optionsText;
    }
}
