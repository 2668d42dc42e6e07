/// <summary>
/// Message that sets one player's money, keyed by player index, to a whole-number amount.
/// </summary>
public class Xset_money : XElement
{
    public int player_index { get; set; }
    public int money { get; set; }

    public Xset_money(int player_index, int money) : base()
    {
        this.type = XElement.Xtype.set_money;
        this.player_index = player_index;
        this.money = money;
    }
}
