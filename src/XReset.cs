/// <summary>
/// Parameterless message whose only content is the reset type.
/// </summary>
public class XReset : XElement {
    public XReset()
    {
        type = XElement.Xtype.reset;
    }
}
