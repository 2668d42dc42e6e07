/// <summary>
/// The chapter the buy prompt offers: subject and chapter index of the menu, set by
/// GMscript.setBuyScreen when a locked chapter runs out of tries.
/// </summary>
public class BuyScreen
{
    public int subject;
    public int chapter;
}
