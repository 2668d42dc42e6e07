using System;
using System.Xml.Serialization;
using Global;
using PokerBot.Game;

namespace PokerBot.Strategy
{
  [Serializable()]
  public class Statistic : Subscriber
  {
    private Dealer dlrPtr;
    private PlayerInfo playerPtr;


    public float agrBarVal { get; private set; }
    //ng fish agressive player complex depneded number added to agrBarVal

    private double HANDS;// 1 how much hands player played
    private double VPIP; //1  //number of hands in player made a preflop action
    private double PFR; //1  //number of hands in which player made a pf raise 
    private double WTSD; //2 //number of  hands with showDown (doesn't have a winner by pot all calls)
    private double WMSD; //2 //number of hands with showdown in which player wins
    private double LMSD; //2
    private double PF3BET; //4
    private double AFq;//3
    private double AttemptToStealLP;//5
    private double BBP100; //--
    private float BALANCE; //unreal - will be set to 0 in each new session
    private double SEE_FLOP;
    private double RAISE_FLOP;
    private double RAISE_TURN;
    private double RAISE_RIVER;
    private double FIGHT_CBET;

    //other
    private double StealOppertunities;//last place to act most do raise or bet every time the opppurtunity is praised
    private double StealOppertunitiesTaken;
    private double raise; //number of raises that the player made
    private double call;//number of calls that the player made


    /////help variables
    private double prvMoney;//helps to calc how much this user won or lost in the hand
    private double prvRaiseFlop, prvRaiseTurn, prvRaiseRiver;//raise counts at the start of the hand
    private double bbWins;

    private bool PFaction;
    bool PlayerRaiseInThisStreet = false;
    bool AGR_PRE = false;
    float lastAgr = 0.0f;
    bool AFqEmitted = false;

    public Statistic(Dealer dlrPtr, PlayerInfo playerPtr, int sid) : base(sid)
    {
      this.dlrPtr = dlrPtr;
      this.playerPtr = playerPtr;
      dlrPtr.AddSubscriber(this);
      // Only the user's statistics are shared through Config and restored from saved state.
      if (playerPtr.user)
      {
        Config.userStat = this;
        loadStateFromFile();
      }



    }

    /// <summary>
    /// see how much the player is 
    /// </summary>
    /// <returns>TRUE is the player is a bloffer</returns>
    public bool preFlopRaiseBloffer()
    {
      if (HANDS < EngineConfig.statStartCounting)
      {
        return true;
      }
      if (agrBarVal > 0.3 || EngineConfig.AgrDetectEn)
      {
        double r = EngineConfig.random().NextDouble();
        // Otherwise a bar above 0.3 reports bluffing with probability equal to the bar; the
        // detection switch forces true.
        if (r < agrBarVal || EngineConfig.AgrDetectEn)
        {
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// see how much the player is 
    /// </summary>
    /// <returns>TRUE is the player is a bloffer</returns>
    public bool preFlop3BetBloffer()
    {
      if (HANDS < EngineConfig.statStartCounting)
      {
      return true;
      }
      if (agrBarVal > 0.3 || EngineConfig.AgrDetectEn)
      {
        double r = EngineConfig.random().NextDouble();
        if (r < agrBarVal || EngineConfig.AgrDetectEn)
        {
          return true;
        }
      }
      return false;
    }

    public bool flopBloffer()
    {
      if (HANDS < EngineConfig.statStartCounting)
      {
      return true;
      }
      if (agrBarVal > .3 || EngineConfig.AgrDetectEn)
      {
        double r = EngineConfig.random().NextDouble();
        if (r < agrBarVal || EngineConfig.AgrDetectEn)
        {
          return true;
        }
      }

      return false;
    }

    public double get_FIGHT_CBET()
    {
      // Under 20 flops seen, -1 signals too little data.
      if (SEE_FLOP < 20)
      {
        return -1;
      }
      return FIGHT_CBET / SEE_FLOP;
    }

    public double get_HANDS()
    {
      return HANDS;
    }

    public double get_VPIP()
    {
      if (HANDS > 0)
      {
        return VPIP / HANDS;
      }
      return 0;
    }

    public double get_PFR()
    {
      if (HANDS == 0)
      {//cannot devide in 0
        return 0;
      }
      return PFR / HANDS;
    }

    public double get_WTSD()
    {
      if (HANDS == 0)
      {//cannot devide in 0
        return 0;
      }
      return WTSD / HANDS;
    }

    public double get_WMSD()
    {
      if (HANDS == 0 || WTSD == 0)
      {//cannot divide in 0
        return 0;
      }
      return WMSD / WTSD;
    }

    public double get_AF()
    {
      if (HANDS == 0)
      {//cannot devide in 0
        return 0;
      }
      // Only hands are checked, so with no calls this divides by zero and gives Infinity or NaN.
      return raise / call;
    }

    public double get_LMSD()
    {
      return LMSD;
    }

    public double get_PF3BET()
    {
      if (HANDS == 0)
      {//cannot devide in 0
        return 0;
      }
      return PF3BET / HANDS;
    }

    public double get_BBP100()
    {

      return BBP100;

    }

    public double get_AFq()
    {
      if (SEE_FLOP == 0)
      {
        return 0;
      }
      return AFq / SEE_FLOP;
    }

    public double get_AttemptToStealLP()
    {
      return AttemptToStealLP;
    }

    public int get_BALANCE()
    {
      return (int)Math.Round(BALANCE);
    }

    public override void dealerEvent(DealerReport report)
    {

      ////////////initialize all helping variables for a new hand
      if (report.reportKind == Global.Enums.DealerReportKind.INIT)
      {
        HANDS++;
        PFaction = false;

        // Money at the start of the hand, so the money update can compute this hand's win or loss.
        prvMoney = playerPtr.money;
        prvRaiseFlop = RAISE_FLOP;
        prvRaiseTurn = RAISE_TURN;
        prvRaiseRiver = RAISE_RIVER;


        lastAgr = 0.0f;
        AGR_PRE = false;
        AFqEmitted = false;
      }

      if(report.reportKind == Enums.DealerReportKind.StreetDone)
      {
        PlayerRaiseInThisStreet = false;
      }

      if (report.reportKind == Enums.DealerReportKind.Flop)
      {
        SEE_FLOP++;
      }

      // --------> WTSD
      if (report.reportKind == Enums.DealerReportKind.ShowDown)
      {
        ShowDownReport sdr = (ShowDownReport)report;
        if ((sdr.player.id) != playerPtr.id)
        {//not for this player
          // Reports about other players end the handler here, so the clamp at the end is skipped
          // too.
          return;
        }

        WTSD++;
        if (EngineConfig.measurAgr)
        {
          if (this.bloffsAtSD())
          {
            // A bluff found at showdown raises the bar by 0.075; otherwise the aggression added
            // this hand is taken back.
            agrBarVal += 0.075f;
          }
          else
          {
            agrBarVal -= lastAgr;
          }
        }
      }

      // --------> WMSD
      if (report.reportKind == Enums.DealerReportKind.WinAtShowDown)
      {
        WinAtShowDownReport wsdr = (WinAtShowDownReport)report;
        if ((wsdr.player.id) != playerPtr.id)
        {//not for this player
          return;
        }
        WMSD++;
      }

      // --------> LMSD
      if (report.reportKind == Enums.DealerReportKind.LoseAtShowDown)
      {
        LoseAtShowDownReport lsdr = (LoseAtShowDownReport)report;
        if ((lsdr.player.id) != playerPtr.id)
        {//not for this player
          return;
        }
        LMSD++;
      }

      ////////////update the real profit in dollars(non virtual) of this player//////////
      if (report.reportKind == Global.Enums.DealerReportKind.UpdateMoney)
      {
        UpdateMoneyReport umr = (UpdateMoneyReport)report;
        if (umr.player.id == playerPtr.id)
        {
          // umr.sum is taken as the player's money after the update, so the difference to prvMoney
          // is the hand's result.
          BALANCE += (float)(umr.sum - prvMoney);
          bbWins = BALANCE / dlrPtr.big;

          // Big blinds per 100 hands is updated only after 100 hands; for example 50 big blinds
          // won over 200 hands gives 25.
          if (HANDS >= 100)
          {
            BBP100 = 100 * (bbWins / HANDS);
          }
        }
        else
        {
          return;
        }
      }


      if (report.reportKind == Global.Enums.DealerReportKind.Action)
      {

        ActionReport ar = (ActionReport)report;
        if (ar.player.id != playerPtr.id)
        {
          return;
        }

        /////agr measurments
        float lastAgrTmp = 0.0f;
        if (EngineConfig.measurAgr)
        {
          if (ar.actionType == Enums.Action.Fold)
          {
            agrBarVal -= .03f;
          }
        }
        // Over twice the pot and over 15 big blinds adds 0.25; the branches are exclusive, so only
        // the first that matches counts.
        if (ar.actionType == Global.Enums.Action.Raise && ar.betPotRatio > 2.00
        && ar.LastSum / dlrPtr.big > 15)
        {
          lastAgrTmp += .25f;
          AGR_PRE = true;
        }
        else if (ar.actionType == Global.Enums.Action.Raise && ar.betPotRatio > 1
          && ar.LastSum / dlrPtr.big > 30)
        {//raise and almost smash all his chips
          lastAgrTmp += .12f;
          AGR_PRE = true;
        }
        else if (dlrPtr.numOfRaisersInStreert > 0 && ar.actionType == Global.Enums.Action.Raise)
        {//raise vs reraise
          lastAgrTmp += 0.04f * dlrPtr.numOfRaisersInStreert;
        }
        else if (ar.actionType == Global.Enums.Action.Raise)
        {//known agr action
          lastAgrTmp += 0.04f;
        }
        if (EngineConfig.measurAgr)
        {
          // Only half of this action's aggression goes into the bar, while all of it is kept in
          // lastAgr for a possible rollback at showdown.
          agrBarVal += (lastAgrTmp / 2);
        }
        lastAgr += lastAgrTmp;

        // Only the first raise in each street is counted toward the per-street statistics.
        if (ar.actionType == Enums.Action.Raise && PlayerRaiseInThisStreet == false)
        {
          PlayerRaiseInThisStreet = true;
          //--------> PFR
          if (dlrPtr.getStreet() == Global.Enums.Street.PREFLOP && dlrPtr.numOfRaisersInStreert == 1)
          {
            PFR++;
          }

          //--------> PF3BET
          if (dlrPtr.getStreet() == Global.Enums.Street.PREFLOP && dlrPtr.numOfRaisersInStreert > 1)
          {
            PF3BET++;
          }

          ///--------> RAISE_FLOP  //how much a player raise in the flop steet
          if (dlrPtr.getStreet() == Enums.Street.FLOP)
          {
            RAISE_FLOP++;
          }

          ///--------> RAISE_TURN //how much a player raise in the turn steet
          if (dlrPtr.getStreet() == Enums.Street.TURN)
          {
            RAISE_TURN++;
          }

          ///--------> RAISE_RIVER //how much a player raise in the river steet
          if (dlrPtr.getStreet() == Enums.Street.RIVER)
          {
            RAISE_RIVER++;
          }
        }

        //--------> AttemptToStealLP
        if (dlrPtr.getStreet() == Enums.Street.PREFLOP && dlrPtr.getPosition(playerPtr.id) == Enums.Position.LAST
              && dlrPtr.numOfRaisersInStreert == 0)
        {
          StealOppertunities++;
          if (ar.actionType == Global.Enums.Action.Raise)
          {
            StealOppertunitiesTaken++;
          }

          if (StealOppertunities > 0)
          {
            AttemptToStealLP = StealOppertunitiesTaken / StealOppertunities;
          }
        }

        //--------> AFq
        if (dlrPtr.getStreet() == Enums.Street.FLOP && ar.actionType == Enums.Action.Raise
            && AFqEmitted == false)
        {
          AFqEmitted = true;
          AFq++;
        }

        //--------> FIGHT_CBET
        int prevRaiserIndex = dlrPtr.allRaisersInStreet.Count - 2;
        if (dlrPtr.getStreet() == Enums.Street.FLOP && ar.actionType == Enums.Action.Raise
            && dlrPtr.numOfRaisersInStreert == 2
            // first in first for flop in previous street
            && dlrPtr.allRaisersInStreet[prevRaiserIndex]
            == dlrPtr.lastRaiserPrvStreet)

        {
          FIGHT_CBET++;
        }

        //--------> AF
        if (ar.actionType == Global.Enums.Action.Raise)
        {
          raise++;
        }
        if (ar.actionType == Global.Enums.Action.Call)
        {
          call++;
        }

        //--------> VPIP
        if (dlrPtr.getStreet() == Global.Enums.Street.PREFLOP)
        {
          if ((ar.actionType == Global.Enums.Action.Raise || ar.actionType == Global.Enums.Action.Call)
               && PFaction == false)
          {
            VPIP++;
          }
          // Marks any preflop action so VPIP counts at most once per hand, including folds and
          // checks.
          PFaction = true;
        }
      }
      // Keeps the bar in [0,1] after every change.
      if (EngineConfig.measurAgr)
      {
        if (agrBarVal > 1.0f)
        {
          agrBarVal = 1.0f;
        }
        else if (agrBarVal < 0.0f)
        {
          agrBarVal = 0.0f;
        }
      }
    }

    private bool bloffsAtSD()
    {
      Hand h = new Hand();
      h.add_card(playerPtr.holeCards[0], false);
      h.add_card(playerPtr.holeCards[1], false);
      foreach (Card c in dlrPtr.common)
      {
        h.add_card(c, true);
      }
      PostFlopRec rec = new PostFlopRec();
      DrawType flopDraw = rec.rec(h.hole_cards, h.commons_crds.GetRange(0, 3));
      DrawType turnDraw = rec.rec(h.hole_cards, h.commons_crds.GetRange(0, 4));
      DrawType riverDraw = rec.rec(h.hole_cards, h.commons_crds);

      // Preflop aggression counts as a bluff only with a hand value under 11.
      bool pre = AGR_PRE && PreFlopEstimation.cardsVal(h.hole_cards[0], h.hole_cards[1]) < 11;
      bool flop = RAISE_FLOP > prvRaiseFlop && !flopDraw.niceHand;
      bool turn = RAISE_TURN > prvRaiseTurn && !turnDraw.niceHand;
      bool river = RAISE_RIVER > prvRaiseRiver && !riverDraw.niceHand;

      return (pre || flop || turn || river);
    }

    /// <summary>
    /// Builds an unattached instance from saved state, with subscriber id 0.
    /// </summary>
    public Statistic() : base(0)
    {
      loadStateFromFile();
    }

    /// <summary>
    /// Only these fields are restored; raise, call, steal and per-street counts start at zero in
    /// each session.
    /// </summary>
    public void loadStateFromFile()
    {
      HANDS = Config.serial.get_statistic().HANDS;
      VPIP = Config.serial.get_statistic().VPIP;
      PFR = Config.serial.get_statistic().PFR;
      WTSD = Config.serial.get_statistic().WTSD;
      WMSD = Config.serial.get_statistic().WMSD;
      LMSD = Config.serial.get_statistic().LMSD;
      PF3BET = Config.serial.get_statistic().PF3BET;
      AFq = Config.serial.get_statistic().AFq;
      AttemptToStealLP = Config.serial.get_statistic().AttemptToStealLP;
      BBP100 = Config.serial.get_statistic().BBP100;
      BALANCE = Config.serial.get_statistic().BALANCE;
      SEE_FLOP = Config.serial.get_statistic().SEE_FLOP;
      agrBarVal = Config.serial.get_statistic().agrBarVal;
    }

    public void SaveStateToFile()
    {

      Config.serial.get_statistic().HANDS = this.HANDS;
      Config.serial.get_statistic().VPIP = this.VPIP;
      Config.serial.get_statistic().PFR = this.PFR;
      Config.serial.get_statistic().WTSD = this.WTSD;
      Config.serial.get_statistic().WMSD = this.WMSD;
      Config.serial.get_statistic().LMSD = this.LMSD;
      Config.serial.get_statistic().PF3BET = this.PF3BET;
      Config.serial.get_statistic().AFq = this.AFq;
      Config.serial.get_statistic().AttemptToStealLP = this.AttemptToStealLP;
      Config.serial.get_statistic().BBP100 = this.BBP100;
      Config.serial.get_statistic().BALANCE = this.BALANCE;
      Config.serial.get_statistic().SEE_FLOP = this.SEE_FLOP;
      Config.serial.get_statistic().agrBarVal = this.agrBarVal;

      // Writes the saved statistics to storage.
      Config.serial.save();
    }
  }
}
