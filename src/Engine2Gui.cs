using System.Collections.Generic;
using Global;
using static Global.Enums;

// Placeholder with the called members only; the real driver is being written.
public class Engine2Gui : IUserCallBack
{
	public GMscript gm;
	public Street endStreet;

	public Engine2Gui(GMscript gm, GameType type)
	{
		this.gm = gm;
	}

	public void simpleFullTable(int hands, List<Coach> coaches)
	{
	}

	public void OptionCallBack(double bet, Action decision, bool replay, bool allIn)
	{
	}
}
