/// <summary>
/// Asks for the user's bet. It carries the bet bounds, the amount to call and the small size,
/// together with the IUserCallBack given at construction, so whoever handles the message can return
/// the user's answer to it.
/// </summary>
public class Xuser_bet : XElement 
{
    public int player_index { get; set; }
    public double min_bet { get; set; }
    public double max_bet { get; set; }
    public IUserCallBack callBack { get; set; }
    public double toCall { get; set; }
    public double smallSize { get; set; }

    public Xuser_bet(IUserCallBack callBack, int player_index, double min_bet, double max_bet, double toCall, double smallSize) : base()
    {
        type = XElement.Xtype.user_bet;
        this.callBack = callBack;
        this.player_index = player_index;
        this.min_bet = min_bet;
        this.max_bet = max_bet;
        this.toCall = toCall;
        this.smallSize = smallSize;
    }
}
