using System.Collections.Generic;
using Global;
using static Global.Enums;
using Coaching;
using PokerBot;

/// <summary>
/// Drives the table from the engine: the Dealer plays hands between the bots and the user, its
/// events go into gm.actionS, and at the user's turn a bet prompt waits for OptionCallBack.
/// Seat ids equal their index in players, the user is seat 0.
/// </summary>
public class Engine2Gui : IUserCallBack
{
	public GMscript gm;
	public Street endStreet;
	GameType gameType;
	Dealer dealer;
	List<PlayerInfo> players = new List<PlayerInfo>();
	EnginePlayer user;
	ICoacing[] coach = new ICoacing[4];
	double[] handStartMoney;
	double small, big;
	int dealerId, hands, handCnt;
	BetInfo bi;

	public Engine2Gui(GMscript gm, GameType gameType)
	{
		this.gm = gm;
		this.gameType = gameType;
		endStreet = Street.RIVER;
		if(EngineConfig.Big == 0)// lessons never set the blinds, they play 1/2
			EngineConfig.Big = 2;
		small = EngineConfig.Small;
		big = EngineConfig.Big;
		dealer = new Dealer(gm);
		int n = gameType == GameType.HeadsUp ? 2 : EngineConfig.StartMoney.Length;
		for(int i = 0; i < n; i++)
		{
			PlayerInfo p = i == 0 ? new EnginePlayer(0, dealer, true)
				: gameType == GameType.HeadsUp ? new Assets.engine.Strategy.HeadsUp.HeadsUP_StrategyPlayer(i, dealer)
				: new PokerBot.Strategy.StrategyPlayer(i, dealer);
			p.money = gameType == GameType.HeadsUp ? Config.HeadsUpsStartMoney : EngineConfig.StartMoney[i];
			players.Add(p);
		}
		user = (EnginePlayer)players[0];
		user.addStatistics();
		handStartMoney = new double[n];
		dealerId = EngineConfig.dlrStart % n;
	}

	/// <summary>
	/// Plays the given number of hands with the coaches listed judging the user, then hands
	/// control back to gm. Stacks and the button carry over to the next call.
	/// </summary>
	public void simpleFullTable(int hands, List<Coach> coaches)
	{
		this.hands = hands;
		handCnt = 0;
		gm.backToMenu = false;// a lesson walked past its <Trainer> has set it
		coach = new ICoacing[4];
		foreach(Coach c in coaches)
			coach[(int)c - 1] = c == Coach.PreFlop ? new PreFlop(gm.preFlopCoach, gm.preFlopTable)
				: c == Coach.Flop ? new FlopCoach(gm.flopCoach, gm.flopTable)
				: c == Coach.Turn ? new TurnCoach(gm.turnCoach, gm.turnTable)
				: (ICoacing)new RiverCoach(gm.riverCoach, gm.riverTable);
		if(nextHand())
			pump();
	}

	public void OptionCallBack(double bet, Action decision, bool replay, bool allIn)
	{
		if(replay || bi == null)// nothing asked
			return;
		gm.engAnswer();
		if(bet < 0)// fold
			bet = 0;
		XPlayer_action ua = new XPlayer_action(user.id, bet, dealer.getPot(), user.totalBetInStreet + bet, user.money - bet, true, decision, -1);
		ICoacing c = coach[(int)dealer.getStreet()];
		if(c != null)
		{
			user.betInfo = bi;// what the dealer sets when it takes the bet; the coaches read it
			CoachingRslt r = c.coach(dealer, ua, bi.toCall, true);
			if(r != null)
			{
				if(r.text != string.Empty)
					gm.actionS.Add(new XCoach(r.text, gm.noramlGame, gm.noramlGame ? 0 : 1));
				gm.updateLevelAndStat(r.point);
			}
		}
		bi = null;
		user.actionStack.Push(ua);
		gm.actionS.Add(dealer.next());
		pump();
	}

	/// <summary>
	/// Moves the dealer on and queues its events until the user has to act or control goes back
	/// to gm.
	/// </summary>
	void pump()
	{
		while(true)
		{
			int state = dealer.dealerState;
			if((state == 2 || state == 4 || state == 6 || state == 8) && dealer.activePlayersCount() > 1 && dealer.nextIsUser())
			{
				bi = dealer.getBetInfo(user.id);
				gm.actionS.Add(new Xuser_bet(this, user.id, bi.minBet, bi.maxBet, bi.toCall, dealer.small));
				return;
			}
			if((state == 3 || state == 5 || state == 7) && dealer.getStreet() >= endStreet)
			{
				// the trainer's hand ends with the street it trains; it counts for nobody
				for(int i = 0; i < players.Count; i++)
					players[i].money = handStartMoney[i];
			}
			else
			{
				XElement x = dealer.next();
				gm.actionS.Add(x);
				if(x.type != XElement.Xtype.win)
					continue;
				dealer.updateStatMoney();
				if(Config.gameType == GameType.Seassion)
					Config.GameRound++;
				if(Config.gameType == GameType.Seassion || Config.gameType == GameType.RecordGame)
					GMscript.saveMoney(user.money);
			}
			handCnt++;
			dealerId = (dealerId + 1) % players.Count;
			if(!nextHand())
				return;
		}
	}

	/// <summary>
	/// Starts the next hand: init table, blinds and deal. False when control goes back to gm.
	/// </summary>
	bool nextHand()
	{
		if(gameType == GameType.HeadsUp)
		{
			if(handCnt > 0 && handCnt % Config.HeadsUpRaiseBlinds == 0)
			{
				small *= 2;
				big *= 2;
			}
			if(user.money < big || players[1].money < big)
			{
				gm.actionS.Add(new XheadsUpResult(user.money >= big));
				return false;
			}
		}
		if(handCnt >= hands)
		{
			if(Config.gameType == GameType.Seassion)
			{
				gm.saveGameRound();
				gm.run_game(true);
			}
			else if(Config.gameType == GameType.XML)
			{
				gm.backToMenu = true;// the menu, unless trainerDone finds a next lesson
				gm.actionS.Add(new XtrainerDone());
			}
			return false;
		}
		XInitTable it = new XInitTable(dealerId, user.id, small, big);
		it.chileds = new List<XElement>();
		for(int i = 0; i < players.Count; i++)
		{
			PlayerInfo p = players[i];
			if(p.money < big)// a busted seat buys in again
				p.money = p == user ? GMscript.loadMoney() : EngineConfig.StartMoney[i];
			handStartMoney[i] = p.money;
			it.chileds.Add(new XPlayer(i, p.money, 0, string.Empty, false, null, null));
		}
		dealer.init(players, dealerId, small, big);
		gm.actionS.Add(it);
		XElement deal = dealer.next();
		XPost_blinds pb = (XPost_blinds)dealer.next();
		gm.actionS.Add(new XPlayer_action(pb.small_index, small, small, small, pb.small_money_left, pb.small_index == user.id, Action.SB, -1));
		gm.actionS.Add(new XPlayer_action(pb.big_index, big, small + big, big, pb.big_money_left, pb.big_index == user.id, Action.BB, -1));
		gm.actionS.Add(deal);
		return true;
	}
}
