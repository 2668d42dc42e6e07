/*
 * Reads a trainer step's end level, end street and the next subject and chapter from its XML node.
 * Any child missing from the node leaves its field at the default of zero or the first enum value.
 */
using System;
using System.Xml;
using Global;

public class Trainer : XElement
{
    public int endLevel;
    public Enums.Street street;
    public int nextSubject;
    public int nextChapter;

    public Trainer(XmlNode node) : base(node)
    {
        type = XElement.Xtype.trainer;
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
                    // Each child has its own try, so a bad value is printed and the remaining
                    // children are still read. Enum.Parse throws on a name that is not in
                    // Enums.Street, and that exception is caught here.
                    switch (child.Name)
                    {
                        case "endLevel":
                            endLevel = Convert.ToInt32(child.InnerText);
                            break;
                        case "endStreet":
                            street = ((Enums.Street)Enum.Parse(typeof(Enums.Street), child.InnerText));
                            break;
                        case "nextSubject":
                            nextSubject = Convert.ToInt32(child.InnerText);
                            break;
                        case "nextChapter":
                            nextChapter = Convert.ToInt32(child.InnerText);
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
