/*
 * Parameterless message marking the trainer as done.
 */
using Global;

public class XtrainerDone : XElement 
{
    public XtrainerDone() : base()
    {
        type = XElement.Xtype.trainerDone;
    }
}
