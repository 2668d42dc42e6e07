/// <summary>
/// Message for a money return: the player id, that player's sum after the return, and the pot.
/// </summary>
public class XMoneyBack : XElement {
    public int id;
    public double sumAfter, pot;
    public XMoneyBack(int id, double sumAfter, double pot)
    {
        type = XElement.Xtype.moneyBack;
        this.id = id;
        this.sumAfter = sumAfter;
        this.pot = pot;
    }
}
