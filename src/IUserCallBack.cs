/// <summary>
/// Callback that reports a user's bet amount, decision and replay/all-in flags.
/// </summary>
public interface IUserCallBack
{
    void OptionCallBack(double bet, Global.Enums.Action decision, bool replay, bool allIn);
}
