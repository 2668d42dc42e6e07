/*
 * A coach message holding text, a button-wait flag and an image index. It is built either directly
 * or from XML, and the XML path reads only the text.
 */
using System;
using System.Xml;
using Global;

public class XCoach : XElement
{
    public string text { get; set; }
    public bool waitForBtn { get; set; }
    public bool optionAnswer;
    /// <summary>
    /// Stays 1 on the XML path, because parse sets only text; waitForBtn and optionAnswer likewise
    /// stay false there.
    /// </summary>
    public int imageIndx = 1;

    public XCoach(XmlNode node) : base (node)
    {
        type = XElement.Xtype.coach;
    }

    public XCoach(string text, bool waitForBtn, int imageIndx)
    {
        type = XElement.Xtype.coach;
        this.text = text;
        this.waitForBtn = waitForBtn;
        this.imageIndx = imageIndx;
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
                        case "text":
                            text = child.InnerText;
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
