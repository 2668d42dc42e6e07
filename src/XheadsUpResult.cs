/// <summary>
/// Heads-up outcome message whose only content is whether the user won.
/// </summary>
public class XheadsUpResult : XElement {

    public bool win;
    public XheadsUpResult(bool win)
    {
        type = XElement.Xtype.headsUpResult;
        this.win = win;
    }
}
