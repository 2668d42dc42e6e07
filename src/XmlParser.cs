/*
 * Turns encrypted scenario text into a tree of typed elements. XmlParser.build decrypts the text,
 * loads it as XML and wraps the root in an XElement, whose constructor calls the virtual parse.
 * The base parse creates a typed subclass for each known child tag, recursively. Each subclass
 * override first lets the base build its children, then reads its own fields from child tags of
 * the same node. Unknown tags are skipped, and a malformed value is mostly logged and leaves that
 * field at its default; Xml2Gui then walks the finished tree.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using System.Text.RegularExpressions;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

public class XmlFile
{

    public XmlFile(string name, string val)
    {
        this.name = name;
        this.val = val;
    }
    public string name { get; set; }
    public string val { get; set; }
}
public class XmlParser
{
    public XmlParser()
    {
 	
    }
    /// <summary>
    /// Root element, replaced on every build. Xml2Gui treats its children as chapters, indexed by
    /// chapter number.
    /// </summary>
    public XElement tree;

    public void build(string text)
    {
		Security security = new Security ();
		// The text is decrypted with Config.hash before parsing. If the result is not well-formed
		// XML, doc.Load throws out of build, since nothing here catches it.
		text=security.decrypt (text, Config.hash);
        StringReader sr = new StringReader(text);
        XmlDocument doc = new XmlDocument();
        doc.Load(sr);
        // The root is the document's second top-level node, so the text must open with one node,
        // such as an XML declaration, before the root element.
        tree = new XElement(doc.FirstChild.NextSibling);
    }
}

/// <summary>
/// Base of every scenario element. The type property tells Xml2Gui which subclass to cast an
/// element to.
/// </summary>
public class XElement
{
    public enum Xtype
    {
        chapter,
        init_table,
        player,
        deal_cards,
        post_blinds,
        options,
        option,
        player_action,
        common,
        coach,
		set_money,
        user_bet,
		win,
        show_cards,
        trainer,
        trainerDone,
        reset,
        moneyBack,
        PotOdds,
        headsUpResult
    }
    public enum Street
    {
        flop,
        turn,
        river
    }
    public bool replayMode;
	/// <summary>
	/// Set from an InitMode child. Xml2Gui copies it onto the actions it builds from this element.
	/// </summary>
	public bool initMode;
    public Xtype type { get; set; }
    public List<XElement> chileds { get; set; }
    public XmlNode node { get; set; }

    /// <summary>
    /// Leaves chileds and node null, for subclasses built in code rather than from XML.
    /// </summary>
    public XElement()
    { }
    /// <summary>
    /// parse is virtual, so this call runs the subclass override before the subclass constructor
    /// body. That is why subclasses assign type after base(node) returns, and why their field
    /// initializers, such as theAnswer = -1, are already in place during parsing.
    /// </summary>
    public XElement(XmlNode node)
    {
        chileds = new List<XElement>();
        this.node = node;
        parse();
    }
    public virtual void parse()
    {
         // A null node, as with XPlayer_action(null), yields an element with an empty child list.
         if (node != null)
        {
            foreach (XmlNode ch_node in node.ChildNodes)
            {
                try
                {
                    // Tag names are case-sensitive: "winner" maps to XWin and "Trainer" to
                    // Trainer. Tags not listed are ignored here but may still be read by a
                    // subclass's own parse.
                    switch (ch_node.Name)
                    {
                        case "chapter":
                            chileds.Add(new Xchapter(ch_node));
                            break;
                        case "init_table":
                            chileds.Add(new XInitTable(ch_node));
                            break;
                        case "player":
                            chileds.Add(new XPlayer(ch_node));
                            break;
                        case "post_blinds":
                            chileds.Add(new XPost_blinds(ch_node));
                            break;
                        case "player_action":
                            chileds.Add(new XPlayer_action(ch_node));
                            break;
                        case "options":
                            chileds.Add(new XOptions(ch_node));
                            break;
                        case "option":
                            chileds.Add(new XOption(ch_node));
                            break;
                        case "common":
                            chileds.Add(new XCommon(ch_node));
                            break;
                        case "coach":
                            chileds.Add(new XCoach(ch_node));
                            break;
                        case "show_cards":
                            chileds.Add(new XShowCards(ch_node));
                            break;
                        case "winner":
                            chileds.Add(new XWin(ch_node));
                            break;
                        case "Trainer":
                            chileds.Add(new Trainer(ch_node));
                            break;
                        case "InitMode":
                            initMode = ch_node.InnerText.Contains("true") ? true : false;
                            break;
                    }
                    // Checks all children for a tag whose name contains "InitMode". The first one
                    // found decides initMode, and its text need only contain "true".
                    foreach (XmlNode nd in node.ChildNodes)
                    {
                        if (nd.Name.Contains("InitMode"))
                        {
                            initMode = nd.InnerText.Contains("true") ? true : false;
                            break;
                        }
                    }

                }
                catch (Exception e)
                {
                    // A child that throws while being built is logged and left out, and parsing
                    // continues with the next child. This is also where an exception rethrown by
                    // XPlayer_action.parse ends up.
                    GMscript.print("syntax error  " + e);
                }
            }
        }
    }

}

public class Xchapter : XElement
{
    public Xchapter(XmlNode node)
        : base(node)
    {
        type = Xtype.chapter;
    }

    /// <summary>
    /// Kept as the raw text of the chap_num tag, not converted to a number.
    /// </summary>
    public string chapNum { get; set; }

    public override void parse()
    {
        // base.parse builds nested elements first; the chapter's own field is then read from the
        // same child nodes.
        base.parse();
        foreach (XmlNode ch_node in node.ChildNodes)
        {
            switch (ch_node.Name)
            {
                case "chap_num":
                    chapNum = ch_node.InnerText;
                    break;
            }
        }
    }
}

/// <summary>
/// Table setup: its XPlayer children are the seats, plus dealer index, user seat and blinds.
/// Xml2Gui builds the engine players and initialises the dealer from it.
/// </summary>
public class XInitTable : XElement
{
    /// <summary>
    /// Code-built table: zero blinds are kept as given, unlike in the XML constructor.
    /// </summary>
    public XInitTable(int dealerIndex, int char_index, double smallBlind, double bigBlind)
    {
        type = Xtype.init_table;
        this.dealerIndex = dealerIndex;
        this.char_index = char_index;
        this.smallBlind = smallBlind;
        this.bigBlind = bigBlind;
    }

    public XInitTable(XmlNode node)
        : base(node)
    {
        type = Xtype.init_table;
        // Runs after parse. If either blind is missing or zero, both are replaced, so a table with
        // only smallBlind 5 ends up with blinds 1 and 2.
        if (smallBlind == 0 || bigBlind == 0)
        {
            smallBlind = 1;
            bigBlind = 2;
        }

    }

    public int dealerIndex { get; set; }
    /// <summary>
    /// Xml2Gui compares this with each XPlayer's position in the child list, not with its p_index.
    /// </summary>
    public int char_index { get; set; }

    public double smallBlind { get; set; }
    public double bigBlind { get; set; }
    public double startPot { get; set; }



    public override void parse()
    {
        base.parse();
        foreach (XmlNode ch_node in node.ChildNodes)
        {
            try
            {
                switch (ch_node.Name)
                {
                    case "dealer_index":
                        // Integers are parsed with the current culture. Doubles use
                        // InvariantCulture, so "0.5" parses the same under every device locale.
                        dealerIndex = Convert.ToInt32(ch_node.InnerText);
                        break;
                    case "char_index":
                        char_index = Convert.ToInt32(ch_node.InnerText);
                        break;
                    case "smallBlind":
                        smallBlind = Convert.ToDouble(ch_node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "bigBlind":
                        bigBlind = Convert.ToDouble(ch_node.InnerText, CultureInfo.InvariantCulture);
                        break;
                }
            }
            catch (Exception e)
            {
                // A bad value is logged and that field keeps its default, after which the
                // constructor's blind defaults may apply.
                GMscript.print("syntax error  " + e);
            }
        }
    }
}

/// <summary>
/// Two ints carried unchanged into PokerBot.Game.Card by toGameCard. clone returns a separate copy.
/// </summary>
public class XCard
{
    public XCard() { }
    public XCard(int val, int seria)
    {
        this.val = val;
        this.seria = seria;
    }
    public int val { get; set; }
    public int seria { get; set; }
    public XCard clone()
    {
        return new XCard(this.val, this.seria);
    }
	public PokerBot.Game.Card toGameCard()
	{
		return new PokerBot.Game.Card(val,seria);
	}
}

/// <summary>
/// One seat, with each field read from a child tag of the same name; the hole cards come from
/// card_0 and card_1.
/// </summary>
public class XPlayer : XElement
{
    public XPlayer(XmlNode node)
        : base(node)
    {
        type = Xtype.player;
    }

	/// <summary>
	/// Code-built seat; chileds and node stay null.
	/// </summary>
	public XPlayer(int p_index, double p_money, int p_level, string p_type, bool cards_visible, XCard card0, XCard card1)
	{
		type = Xtype.player;
		this.p_index=p_index;
		this.p_money=p_money;
		this.p_level=p_level;
		this.p_type=p_type;
		this.cards_visible=cards_visible;
		this.card0=card0;
		this.card1=card1;
	}

    public int p_index { get; set; }
    public double p_money { get; set; }
    public int p_level { get; set; }
    public string p_type { get; set; }
    public bool cards_visible { get; set; }
    public XCard card0 { get; set; }
    public XCard card1 { get; set; }

    public override void parse()
    {
        base.parse();
        foreach (XmlNode ch_node in node.ChildNodes)
        {
            try
            {
                switch (ch_node.Name)
                {
                    case "p_index":
                        p_index = Convert.ToInt32(ch_node.InnerText);
                        break;
                    case "p_money":
                        p_money = Convert.ToDouble(ch_node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "p_level":
                        p_level = Convert.ToInt32(ch_node.InnerText);
                        break;
                    case "p_type":
                        p_type = ch_node.InnerText;
                        break;
                    case "cards_visible":
                        cards_visible = Convert.ToBoolean(ch_node.InnerText);
                        break;
                    case "card_0":
                        {
                            // The card text must be exactly two comma-separated integers, so
                            // "12,3" gives val 12 and seria 3. Any other number of parts leaves
                            // the card null. A non-numeric part throws and is logged.
                            string[] parts = System.Text.RegularExpressions.Regex.Split(ch_node.InnerText, ",");
                            if (parts.Length == 2)
                            {
                                card0 = new XCard();
                                card0.val = Convert.ToInt32(parts[0]);
                                card0.seria = Convert.ToInt32(parts[1]);
                            }
                        }
                        break;
                    case "card_1":
                        {
                            string[] parts = System.Text.RegularExpressions.Regex.Split(ch_node.InnerText, ",");
                            if (parts.Length == 2)
                            {
                                card1 = new XCard();
                                card1.val = Convert.ToInt32(parts[0]);
                                card1.seria = Convert.ToInt32(parts[1]);
                            }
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

/// <summary>
/// Xml2Gui expands this into SB and BB actions for small_index and big_index, using the sizes and
/// money-left values read here.
/// </summary>
class XPost_blinds : XElement
{
    public XPost_blinds(XmlNode node)
        : base(node)
    {
        type = Xtype.post_blinds;
    }

    public XPost_blinds(int small_index, int big_index, double small_size,
                        double big_size, double big_money_left, double small_money_left)
    {
        type = Xtype.post_blinds;
        this.small_index = small_index;
        this.big_index = big_index;
        this.small_size = small_size;
        this.big_size = big_size;
        this.big_money_left = big_money_left;
        this.small_money_left = small_money_left;
    }

    public int small_index { get; set; }
    public int big_index { get; set; }
    public double small_size { get; set; }
    public double big_size { get; set; }
    public double big_money_left { get; set; }
    public double small_money_left { get; set; }

    public override void parse()
    {
        base.parse();
        // Each tag is handled on its own, so one malformed value is logged and leaves only that
        // field at 0.
        foreach (XmlNode ch_node in node.ChildNodes)
        {
            try
            {

                switch (ch_node.Name)
                {
                    case "small_index":
                        small_index = Convert.ToInt32(ch_node.InnerText);
                        break;
                    case "big_index":
                        big_index = Convert.ToInt32(ch_node.InnerText);
                        break;
                    case "small_size":
                        small_size = Convert.ToDouble(ch_node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "big_size":
                        big_size = Convert.ToDouble(ch_node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "big_money_left":
                        big_money_left = Convert.ToDouble(ch_node.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "small_money_left":
                        small_money_left = Convert.ToDouble(ch_node.InnerText, CultureInfo.InvariantCulture);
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

public class XPlayer_action : XElement
{
    public XPlayer_action(XmlNode node)
        : base(node)
    {
        type = Xtype.player_action;
    }
    /// <summary>
    /// Built from values in code. agrBarVal is supplied here, while the XML constructor leaves it
    /// at -1.
    /// </summary>
    public XPlayer_action(int p_index, double bet, double pot, double total_bet, double money_left, bool userBet, Global.Enums.Action action_type,float agrBarVal)
    {
        type = Xtype.player_action;
        this.p_index = p_index;
        this.bet = bet;
        this.pot = pot;
        this.total_bet = total_bet;
        this.money_left = money_left;
        this.userBet = userBet;
        this.action_type = action_type;
        this.agrBarVal = agrBarVal;
    }
    public int p_index { get; set; }
    public double bet { get; set; }

    public double pot { get; set; }
    public double total_bet { get; set; }
    public double money_left { get; set; }
    public double maxBet { get; set; }
    public Global.Enums.Action action_type { get; set; }
    /// <summary>
    /// Set by Xml2Gui when this action replays the user's answered bet.
    /// </summary>
    public bool userBet;
    public float agrBarVal = -1;

    public override void parse()
    {
        base.parse();
        // node is null when Xml2Gui builds log entries with XPlayer_action(null), so reading
        // fields is skipped.
        if (node != null)
        {
            foreach (XmlNode ch_node in node.ChildNodes)
            {
                try
                {

                    switch (ch_node.Name)
                    {
                        case "p_index":
                            p_index = Convert.ToInt32(ch_node.InnerText);
                            break;
                        case "bet":
                            bet = Convert.ToDouble(ch_node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "pot":
                            pot = Convert.ToDouble(ch_node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "action_type":
                            // "Fall" is mapped to Fold to match the option kind spelling. Any
                            // other text is parsed as a case-sensitive Action member name, and
                            // unknown text throws.
                            action_type = (ch_node.InnerText == "Fall") ? Global.Enums.Action.Fold
                                              : (Global.Enums.Action)Enum.Parse(typeof(Global.Enums.Action), ch_node.InnerText);
                            break;
                    }
                }


                catch (Exception e)
                {
                    // Unlike the other parsers, this rethrows, so the whole action fails to
                    // construct. The parent's parse then logs it and leaves it out of the chapter.
                    throw new Exception("syntax error  " + e);
                }
            }

        }
    }
}

/// <summary>
/// The question point: Xml2Gui stops here, prompts for a bet and grades the reply against
/// theAnswer, a zero-based index into this element's option children.
/// </summary>
class XOptions : XElement
{
    /// <summary>
    /// Stays -1 unless the XML gives theAnswer; -1 makes Xml2Gui accept any action.
    /// </summary>
    public int theAnswer=-1;
    public XOptions(XmlNode node)
        : base(node)
    {
        type = Xtype.options;
    }

    /// <summary>
    /// The seat whose dealer bet limits Xml2Gui fetches for the prompt.
    /// </summary>
    public int p_index { get; set; }
    public double min_bet { get; set; }
    public double max_bet { get; set; }
    public double toCall { get; set; }
    public double pot { get; set; }

    public override void parse()
    {
        base.parse();
        if (node != null)
        {
            foreach (XmlNode ch_node in node.ChildNodes)
            {
                try
                {

                    switch (ch_node.Name)
                    {
                        case "p_index":
                            p_index = Convert.ToInt32(ch_node.InnerText);
                            break;
                        case "min_bet":
                            min_bet = Convert.ToDouble(ch_node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "max_bet":
                            max_bet = Convert.ToDouble(ch_node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "toCall":
                            toCall = Convert.ToDouble(ch_node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "theAnswer":
                            theAnswer = Convert.ToInt32(ch_node.InnerText);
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

/// <summary>
/// One possible answer. Xml2Gui matches the user's action against kind, AllIn or the minBet to
/// maxBet range, then awards points and queues the coach text.
/// </summary>
public class XOption : XElement
{
    public XOption(XmlNode node)
        : base(node)
    {
        type = Xtype.option;
    }

    public int points { get; set; }
    public string coach { get; set; }
    public bool AllIn;
    public double minBet { get; set; }
    public double maxBet { get; set; }
    /// <summary>
    /// Read from the type tag. Xml2Gui compares it with "Fall" and "Check_Call".
    /// </summary>
    public string kind { get; set; }

    public override void parse()
    {
        base.parse();
        if (node != null)
        {
            foreach (XmlNode ch_node in node.ChildNodes)
            {
                try
                {

                    switch (ch_node.Name)
                    {
                        case "points":
                            points = Convert.ToInt32(ch_node.InnerText);
                            break;
                        case "bet":
                            coach = ch_node.InnerText;
                            break;
                        // The tag's presence alone sets AllIn; its text is ignored, so
                        // <allIn>false</allIn> still marks the option.
                        case "allIn":
                            AllIn = true;
                            break;
                        // An option with no minBet or maxBet keeps the range 0 to 0, which no
                        // positive bet can match.
                        case "minBet":
                            minBet = Convert.ToDouble(ch_node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "maxBet":
                            maxBet = Convert.ToDouble(ch_node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "coach":
                            coach = ch_node.InnerText;
                            break;
                        case "type":
                            kind = ch_node.InnerText;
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
