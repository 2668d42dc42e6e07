/*
 * Runs a pot-odds quiz. Each round asks the odds coaching engine for a training hand, queues table
 * setup and a question onto gm.actionS for the game script to play, and scores the answer.
 * startRun must be called first: it sets the quiz type and, for the preflop-to-flop type, loads a
 * stored list of hands, then deals the first round off the calling thread. Each dealt round sets
 * oi, and OptionCallBack reads that same oi to judge the chosen option, show follow-up coaching
 * and deal the next round until the quiz length is reached. The fields points, handsCnt, firstTry,
 * nextOk, coach2Flag and done carry the quiz state between calls.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Global;
using PokerBot;

using Coaching;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class PotOdds2GUI
{
    public GMscript gm;

    private EnginePlayer user;
    private int round;
    private List<ICoacing> coachL;

    private Xuser_bet ub;
    private int _finishCounter = 0;

    private int _roundCnt = 0;

    private Coaching.CoachingRslt cr;

    private Global.Enums.PotOddType potType;

    private PokerBot.OdssINfo oi;

    /// <summary>
    /// Set on each deal and cleared by a wrong answer, so only a correct first pick on a hand adds
    /// a point.
    /// </summary>
    private bool firstTry;
    private bool firstTime = true;
    /// <summary>
    /// Starts at 1 and grows by one per dealt round, so handsCnt - 1 is the number of rounds dealt
    /// and is the divisor of every score shown.
    /// </summary>
    private int handsCnt = 1;
    private int points;

    List<PokerBot.PlayerInfo> playersL = new List<PokerBot.PlayerInfo>();

    /// <summary>
    /// Pool of prepared hands; the preflop-to-flop mode draws from it and removes each hand it
    /// uses, so a hand is not repeated within a run.
    /// </summary>
    private List<PokerBot.OdssINfo> oil = new List<PokerBot.OdssINfo>();

    private TextAsset asset;
    /// <summary>
    /// Makes fillOptionsThread write the pool to disk at most once per instance.
    /// </summary>
    bool unsaved = true;

    public Global.Enums.Street endStreet { get; set; }

    /// <summary>
    /// Set once the last round is answered; the next OptionCallBack then records the score and
    /// leaves to the menu.
    /// </summary>
    bool done;

    public PotOdds2GUI(GMscript gm)
    {
        this.gm = gm;
        // The resource is loaded once here and only read later by derilize when a preflop-to-flop
        // run starts.
        asset = Resources.Load(Config.Odds2FlopPath) as TextAsset;
    }

    void serilize()
    {
        // Writes the whole pool with BinaryFormatter to the save path, replacing any file already
        // there.
        IFormatter formatter = new BinaryFormatter();
        Stream stream = new FileStream(Config.Odds2FlopSavePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
        formatter.Serialize(stream, oil);
        stream.Close();
    }

    void derilize()
    {
        // Restores the pool from the loaded resource bytes; if reading fails the exception is
        // printed and oil keeps the empty list startRun has just set.
        try
        {
            IFormatter formatter = new BinaryFormatter();
            Stream stream = new MemoryStream(asset.bytes);
            oil = (List<OdssINfo>)formatter.Deserialize(stream);
            stream.Close();
        }
        catch (Exception e)
        { GMscript.print(e.ToString()); }
    }

    public void startRun(Global.Enums.PotOddType potType)
    {
        this.potType = potType;

        // Resets the score display before any hand is dealt.
        gm.updateLocalPoints("0:0    0%");
        oil = new List<OdssINfo>();
        if (potType == Global.Enums.PotOddType.PreFlop2flop)
        {
            derilize();
        }

        // Dealing runs off the calling thread, and oneRound in turn starts roundThread, so
        // startRun returns at once.
        Thread t = new Thread(oneRound);
        t.Start();
    }

    public void fillOptionsThread()
    {
        OddsCoachingEngine oe = new OddsCoachingEngine();
        // Generates hands until the pool holds at least one, so normally a single hand is added;
        // the loop also stops once the engine is marked destroyed.
        while (oil.Count < 1 && !EngineConfig.destroyed)
        {
            GMscript.printList.Add("fillOptionsThread "+oil.Count);
            OddsReqIF oddsReq;
            // The showdown type builds its request with randomize(2), every other type a
            // preflop-to-flop request with randomize(1), and the engine call below follows the
            // same choice.
            if (potType == Global.Enums.PotOddType.PreFlop2SD)
            {
                oddsReq = new OddsCoachingEngine.OddsPF2SDreq();
                oddsReq.randomize(2);
            }
            else
            {
                oddsReq = new OddsCoachingEngine.OddsPF2FlopReq();
                oddsReq.randomize(1);
            }

            if (potType == Global.Enums.PotOddType.PreFlop2SD)
            {
                oil.Add(oe.preFlop2SD((OddsCoachingEngine.OddsPF2SDreq)oddsReq));
            }
            else
            {
                oil.Add(oe.preFlop2Flop((OddsCoachingEngine.OddsPF2FlopReq)oddsReq));
            }
            GMscript.printList.Add("fillOptionsThread " + oil.Count);
        }

        // The first completed fill saves the pool; later calls skip saving even if the pool has
        // changed since.
        if (unsaved)
        {
            unsaved = false;
            serilize();
        }
    }

    void oneRound()
    {
        Thread t = new Thread(roundThread);
        t.Start();
    }

    private void roundThread()
    {
        // The progress bar stays on while the hand is built and is stopped at the end whatever the
        // type, including a type no branch handles.
        gm.runProgressBar();
        OddsCoachingEngine oe = new OddsCoachingEngine();
        if (potType == Global.Enums.PotOddType.PreFlop2SD || potType == Global.Enums.PotOddType.PreFlop2flop)
        {
            if (potType == Global.Enums.PotOddType.PreFlop2flop)
            {
                // Picks a random stored hand and removes it from the pool.
                int rnd = EngineConfig.random().Next(0, oil.Count);
                oi = oil[rnd];
                oe.addMessage(oi);
                oil.RemoveAt(rnd);
            }
            else
            {
                OddsReqIF oddsReq;
                oddsReq = new OddsCoachingEngine.OddsPF2SDreq();
                oddsReq.randomize(2);

                oi = oe.preFlop2SD((OddsCoachingEngine.OddsPF2SDreq)oddsReq);
            }
            
            
            // Each branch queues its actions in play order: table setup, card deal, any board
            // cards and bets, and the question with its options last.
            XInitTable it = new XInitTable(0, 0, EngineConfig.Small, EngineConfig.Big);
            it.chileds = new List<XElement>();
            // Seat 0 is the user; seat 4 is the opponent, added here only for the showdown type,
            // so preflop-to-flop shows the user alone.
            it.chileds.Add(new XPlayer(0, oi.p1.money,0,string.Empty,true, oi.p1.card0.toXcards(), oi.p1.card1.toXcards()));
            if (potType == Global.Enums.PotOddType.PreFlop2SD)
            {
                it.chileds.Add(new XPlayer(4, oi.p2.money, 0, string.Empty, true, oi.p2.card0.toXcards(), oi.p2.card1.toXcards()));
            }

            it.initMode = true;

            Xdeal_cards dc = new Xdeal_cards(0);
            dc.showAll = true;
            gm.actionS.Add(it);
            gm.actionS.Add(dc);

            XPotOdds pot = new XPotOdds(oi.coach, oi.options.optionsToString(true));
            gm.actionS.Add(pot);
            // Every new hand restores first-try scoring and advances the hand count.
            firstTry = true;
            handsCnt++;
        }
        else if(potType == Global.Enums.PotOddType.PreFlopRange)
        {
            OddsReqIF oddsReq;
            oddsReq = new OddsCoachingEngine.PreFlopRangeReq();
            oddsReq.randomize(2);

            oi = oe.preFlopRange((OddsCoachingEngine.PreFlopRangeReq)oddsReq );

            XInitTable it = new XInitTable(0, 0, EngineConfig.Small, EngineConfig.Big);
            // startPot is the pot before the two shown bets, which are replayed as actions below;
            // e.g. pot 100 with bets 20 and 30 starts the table at 50.
            it.startPot = oi.pot - oi.p1.totalBet - oi.p2.totalBet;
            it.chileds = new List<XElement>();
            it.chileds.Add(new XPlayer(0, oi.p1.money, 0, string.Empty, true, oi.p1.card0.toXcards(), oi.p1.card1.toXcards()));
            // In the range mode the opponent's cards are kept hidden.
            it.chileds.Add(new XPlayer(4, oi.p2.money, 0, string.Empty, false, null, null));

            Xdeal_cards dc = new Xdeal_cards(0);
            dc.showAll = true;
            gm.actionS.Add(it);
            gm.actionS.Add(dc);

            // Both bets are shown as raises, the user's first and the opponent's second, built
            // from the total bets and pot in oi.
            XPlayer_action userAction = new XPlayer_action(0, oi.p1.totalBet, oi.p1.totalBet, oi.pot - oi.p2.totalBet, oi.p1.money, false, Global.Enums.Action.Raise, -1);
            gm.actionS.Add(userAction);

            XPlayer_action opponentAction = new XPlayer_action(4, oi.p2.totalBet, oi.pot, oi.p2.totalBet, 0, false, Global.Enums.Action.Raise, -1);
            gm.actionS.Add(opponentAction);

            XPotOdds pot = new XPotOdds(oi.coach, oi.options.optionsToString(false));
            gm.actionS.Add(pot);
            firstTry = true;
            handsCnt++;
        }
        else if(potType == Global.Enums.PotOddType.Flop || potType == Global.Enums.PotOddType.Turn)
        {
            OddsReqIF oddsReq;
            // Flop and turn share this branch; only the street given to the request and the extra
            // turn card below differ.
            oddsReq = potType == Global.Enums.PotOddType.Flop ? new OddsCoachingEngine.PostFlopReq(Global.Enums.Street.FLOP) : new OddsCoachingEngine.PostFlopReq(Global.Enums.Street.TURN);
            oddsReq.randomize(1);

            oi = oe.postRange((OddsCoachingEngine.PostFlopReq)oddsReq);

            XInitTable it = new XInitTable(0, 0, EngineConfig.Small, EngineConfig.Big);
            it.startPot = oi.pot - oi.p1.totalBet - oi.p2.totalBet;
            it.chileds = new List<XElement>();
            // all7 holds the two hole cards at 0 and 1, then the board: flop at 2 to 4, turn at 5
            // and river at 6.
            it.chileds.Add(new XPlayer(0, oi.p1.money, 0, string.Empty, true, oi.p1.all7[0].toXcards(), oi.p1.all7[1].toXcards()));
            it.chileds.Add(new XPlayer(4, oi.p2.money, 0, string.Empty, true, oi.p2.all7[0].toXcards(), oi.p2.all7[1].toXcards()));

            Xdeal_cards dc = new Xdeal_cards(0);
            dc.showAll = true;
            it.initMode = true;
            dc.initMode = true;


            XCommon com = new XCommon(null);
            com.card0 = oi.p1.all7[2].toXcards();
            com.card1 = oi.p1.all7[3].toXcards();
            com.card2 = oi.p1.all7[4].toXcards();
            com.initMode = true;

            gm.actionS.Add(it);
            gm.actionS.Add(dc);
            gm.actionS.Add(com);

            // In turn mode the fourth board card is added as a separate turn action after the
            // flop.
            if(potType == Global.Enums.PotOddType.Turn)
            {
                com = new XCommon(null);
                com.kind = XElement.Street.turn;
                com.card0 = (oi.p1.all7[5].toXcards());
                gm.actionS.Add(com);
            }

            XPlayer_action userAction = new XPlayer_action(0, oi.p1.totalBet, oi.pot - oi.p2.totalBet, oi.p1.totalBet, oi.p1.money, false, Global.Enums.Action.Raise, -1);
            gm.actionS.Add(userAction);

            XPlayer_action opponentAction = new XPlayer_action(4, oi.p2.totalBet, oi.pot, oi.p2.totalBet, 0, false, Global.Enums.Action.Raise, -1);
            gm.actionS.Add(opponentAction);

            XPotOdds pot = new XPotOdds(oi.coach, oi.options.optionsToString(false));
            gm.actionS.Add(pot);
            firstTry = true;
            handsCnt++;
        }
        else if(potType == Global.Enums.PotOddType.HandsComb)
        {
            OddsReqIF oddsReq;
            oddsReq = new OddsCoachingEngine.HandCombintion();
            // The running hand count is passed to randomize, so later hands get a larger argument
            // than earlier ones.
            oddsReq.randomize(handsCnt);

            oi = oe.handCombination((OddsCoachingEngine.HandCombintion)oddsReq);

            XInitTable it = new XInitTable(0, 0, EngineConfig.Small, EngineConfig.Big);
            it.startPot = oi.pot - oi.p1.totalBet - oi.p2.totalBet;
            it.chileds = new List<XElement>();
            it.chileds.Add(new XPlayer(0, oi.p1.money, 0, string.Empty, true, oi.p1.all7[0].toXcards(), oi.p1.all7[1].toXcards()));
            it.chileds.Add(new XPlayer(4, oi.p2.money, 0, string.Empty, true, oi.p2.all7[0].toXcards(), oi.p2.all7[1].toXcards()));

            Xdeal_cards dc = new Xdeal_cards(0);
            dc.showAll = true;
            it.initMode = true;
            dc.initMode = true;


            XCommon com = new XCommon(null);
            com.card0 = oi.p1.all7[2].toXcards();
            com.card1 = oi.p1.all7[3].toXcards();
            com.card2 = oi.p1.all7[4].toXcards();
            com.initMode = true;

            gm.actionS.Add(it);
            gm.actionS.Add(dc);
            gm.actionS.Add(com);

            // Turn and river are shown only when the generated hand has that many cards; e.g. six
            // cards give flop and turn, seven add the river.
            if (oi.p1.all7.Count > 5)
            {
                com = new XCommon(null);
                com.kind = XElement.Street.turn;
                com.card0 = (oi.p1.all7[5].toXcards());
                com.initMode = true;
                gm.actionS.Add(com);
            }

            if (oi.p1.all7.Count > 6)
            {
                com = new XCommon(null);
                com.kind = XElement.Street.river;
                com.card0 = (oi.p1.all7[6].toXcards());
                com.initMode = true;
                gm.actionS.Add(com);
            }

            XPotOdds pot = new XPotOdds(oi.coach, oi.options.optionsToString(false));
            gm.actionS.Add(pot);
            firstTry = true;
            handsCnt++;
        }

        gm.stopProgressBar();
    }

    bool coach2Flag = true;
    bool nextOk;
    /// <summary>
    /// Handles a click on option indx of the question on screen. After the quiz has ended it
    /// records the score. If the chosen option carries its own coaching text, it shows that text
    /// with a single Ok and waits. Otherwise a correct pick, or the Ok after coaching, moves on,
    /// and a wrong pick lets the user try again.
    /// </summary>
    public void OptionCallBack(int indx)
    {

        if (done)
        {
            // Final percentage, e.g. 7 points over 10 hands (handsCnt 11) gives 70; it replaces
            // the stored record for this game type only when higher.
            double pr = Math.Round(((double)points / (double)(handsCnt - 1)) * 100);
            int gt = (int)Config.gameType;
            if (pr > Config.serial.get_level().record[gt].record)
            {
                Config.serial.get_level().record[gt].record = pr;
                Config.serial.save();
            }
            gm.goodAnswer();
            gm.GoToMenu();

            return;
        }


        //if the second coach is open and the reason is comming from da action
        if(coach2Flag && oi.options.optionsL[indx].coach != string.Empty &&oi.options.optionsL[indx].coach != null )
        {
            // Shows the option's own coaching text with a single Ok choice; this pick is scored
            // now, and the Ok click, which finds nextOk set, advances to the next hand.
            List<string> opL = new List<string>();
            opL.Add("Ok");
            XPotOdds pot = new XPotOdds(oi.options.optionsL[indx].coach, opL);
            gm.actionS.Add(pot);

            if (indx < oi.options.optionsL.Count && oi.options.optionsL[indx].correct)
            {
                gm.goodAnswer();
            }

            // With coach2Flag false the Ok click skips this block; it is set back to true at the
            // end of that next call.
            coach2Flag = false;
            nextOk = true;
            if (indx < oi.options.optionsL.Count && oi.options.optionsL[indx].correct)
            {
                gm.goodAnswer();
                if (firstTry)
                {
                    points++;
                }
            }
            double pr = ((double)points / (double)(handsCnt - 1))*100;
            gm.updateLocalPoints(points + ":" + (handsCnt - 1) + "    " + Math.Round(pr) + " %");
            return;

        }
        // nextOk lets the Ok click through whatever index it sends.
        if (indx < oi.options.optionsL.Count && oi.options.optionsL[indx].correct || nextOk)
        {
            if (!nextOk)
            {
                gm.goodAnswer();

                if (firstTry)
                {
                    points++;
                }
                double pr = ((double)points / (double)(handsCnt - 1)) * 100;
                gm.updateLocalPoints(points + ":" + (handsCnt - 1) + "    " + Math.Round(pr) + " %");
            }
            else
            {
                // After coaching the table is reset here without scoring again, since the point
                // was counted when the coaching was shown.
                gm.actionS.Add(new XReset());
                nextOk = false;
            }

            // Rounds continue while handsCnt, already advanced for the hand just played, is within
            // Config.QuizCnt, or three times that for the hand-combinations game type; e.g.
            // QuizCnt 10 ends the quiz after 10 hands, with handsCnt at 11.
            if(handsCnt <= Config.QuizCnt || (Config.gameType == Global.Enums.GameType.HandCombinations && handsCnt <=Config.QuizCnt*3))
            {
                oneRound();
            }
            else
            {
                double pr = ((double)points / (double)(handsCnt - 1)) * 100;
                string op = "Quize ended. Your final score is " + Math.Round(pr) + ".";
                List<string> opL = new List<string>();
                opL.Add("Ok");
                XPotOdds pot = new XPotOdds(op, opL);
                gm.actionS.Add(pot);   
                // The end message's Ok comes back through OptionCallBack with done set.
                done = true;         
            }
        }
        else
        {
            gm.worngAnswer();
            // A miss keeps the same hand on screen, and a later correct pick on it scores no
            // point.
            firstTry = false;
        }
        coach2Flag = true;

    }
}
