/*
 * Win message built either from a list of WinningInfo or from XML holding one winner's index and
 * amount.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Global;

using PokerBot;

public class XWin : XElement
{
    public int p_index { get; set; }
    public double money { get; set; }
    public List<WinningInfo> winInfoL { get; set; }
    public float agrBarVal = -1;

    public XWin(List<WinningInfo> winInfoL) : base ()
    {
        this.winInfoL = winInfoL;
        type = XElement.Xtype.win;
    }

    /// <summary>
    /// The XML path fills only p_index and money; winInfoL stays null.
    /// </summary>
    public XWin(XmlNode node) : base (node)
    {
        type = XElement.Xtype.win;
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
                        case "p_index":
                            p_index = Convert.ToInt32(child.InnerText);
                            break;
                        case "money":
                            money = Convert.ToDouble(child.InnerText);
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
