/*
 * Lists the players whose cards are shown, either given as a list or read from "player" children
 * in XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Global;

public class XShowCards : XElement {
    public List<XPlayer> players { get; set; }

    public XShowCards(List<XPlayer> players) : base ()
    {
        type = XElement.Xtype.show_cards;
        this.players = players;
    }

    public XShowCards(XmlNode node) : base (node)
    {
        type = XElement.Xtype.show_cards;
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
                        case "player":
                            XPlayer player = new XPlayer(child);
                            player.parse();
                            // The list is created on the first player child, so XML without player
                            // children leaves players null. A player whose construction or parse
                            // throws is logged and not added.
                            if (players == null) players = new List<XPlayer>();
                            players.Add(player);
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
