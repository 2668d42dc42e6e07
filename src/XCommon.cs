/*
 * Describes board cards for a street, either passed in directly or read from XML children. Each
 * card child is read as "value,series" text and turned into an XCard.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using Global;
using PokerBot;

public class XCommon : XElement
{
    public XElement.Street kind { get; set; }

    public XCard card0;
    public XCard card1;
    public XCard card2;
    public string UserHandNiceStr;
    public XMoneyBack moneyBack;

    /// <summary>
    /// Three-card form; all three card fields are set.
    /// </summary>
    public XCommon(XElement.Street kind, XCard card0, XCard card1, XCard card2, string UserHandNiceStr)
    {
        this.type = XElement.Xtype.common;
        this.kind = kind;
        this.card0 = card0;
        this.card1 = card1;
        this.card2 = card2;
        this.UserHandNiceStr = UserHandNiceStr;
    }
	/// <summary>
	/// Single-card form; card1 and card2 stay null.
	/// </summary>
	public XCommon(XElement.Street kind, XCard card0, string UserHandNiceStr)
    {
        this.kind = kind;
        this.card0 = card0;
        this.type = XElement.Xtype.common;
        this.UserHandNiceStr = UserHandNiceStr;
    }

    public XCommon(XmlNode node) : base (node)
    {
        type = XElement.Xtype.common;
    }

    public override void parse()
    {
        base.parse();
        if (node != null)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                try
                {
                    switch (child.Name)
                    {
                        case "type":
                            // Enum.Parse throws on an unknown name, and the catch below logs it
                            // and goes on to the next child.
                            kind = (XElement.Street)Enum.Parse(typeof(XElement.Street), child.InnerText);
                            break;
                        // "card" and "card_0" both fill card0, so whichever comes later in the
                        // node wins.
                        case "card":
                            string[] parts = Regex.Split(child.InnerText, @",");
                            // Needs exactly two comma-separated parts, otherwise the child is
                            // skipped silently. For example, "12,3" gives val 12 and seria 3,
                            // while a non-numeric part throws and is logged.
                            if (parts.Length == 2)
                            {
                                card0 = new XCard();
                                card0.val = Convert.ToInt32(parts[0]);
                                card0.seria = Convert.ToInt32(parts[1]);
                            }
                            break;
                        case "card_0":
                            parts = Regex.Split(child.InnerText, @",");
                            if (parts.Length == 2)
                            {
                                card0 = new XCard();
                                card0.val = Convert.ToInt32(parts[0]);
                                card0.seria = Convert.ToInt32(parts[1]);
                            }
                            break;
                        case "card_1":
                            parts = Regex.Split(child.InnerText, @",");
                            if (parts.Length == 2)
                            {
                                card1 = new XCard();
                                card1.val = Convert.ToInt32(parts[0]);
                                card1.seria = Convert.ToInt32(parts[1]);
                            }
                            break;
                        case "card_2":
                            parts = Regex.Split(child.InnerText, @",");
                            if (parts.Length == 2)
                            {
                                card2 = new XCard();
                                card2.val = Convert.ToInt32(parts[0]);
                                card2.seria = Convert.ToInt32(parts[1]);
                            }
                            break;
                    }
                }
                catch (Exception e)
                {
                    GMscript.print("syntax error  " + e);
                }
            }
        }
    }
}
