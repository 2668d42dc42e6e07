/*
 * Drives one training scenario: it walks the parsed chapter tree element by element, mirrors each
 * step into a PokerBot.Dealer and a set of engine players, and queues display actions on
 * gm.actionS. parse_file resets the cursor, builds the tree and creates the dealer, so it must run
 * first. addToStack or oneChap then advance through the elements until they reach an options
 * element, where they queue a user bet prompt and stop. The answer comes back through
 * OptionCallBack, which grades it against the options' answer index and, when it is right, resumes
 * the walk from the next element. iterator_index and chap_num form the cursor shared by all these
 * calls.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using System.Security;
using Global;

public class Xml2Gui : IUserCallBack
{
    /// <summary>
    /// allChapsMode decides how a correct answer resumes: through addToStack, which can run on into
    /// later chapters, or through oneChap, which finishes only the current chapter.
    /// </summary>
    public Xml2Gui(GMscript gm,bool allChapsMode)
    {
        this.gm = gm;
        this.allChapsMode = allChapsMode;
    }

    public void parse_file(string asset, int chap_num)
    {
        // The cursor, the tree and a new Dealer must all be in place before addToStack or
        // OptionCallBack read them.
        iterator_index = 0;
        gm.resetParser();
        XmlParser parser = gm.getParser();
        parser.build(asset);
        dealer = new PokerBot.Dealer(gm);
        this.chap_num = chap_num;
    }

    public void parse_file_and_run(string asset, int chap_num)
    {
        parse_file(asset, chap_num);
        addToStack();
    }

    /// <summary>
    /// Cards known to the user, in deal order: the two hole cards first, then common cards as they
    /// arrive. The list is cleared on each init_table.
    /// </summary>
    List<XCard> userCards = new List<XCard>();

    private int iterator_index;
    private int chap_num;
    /// <summary>
    /// The options element awaiting the user's answer. oneChap sets it and OptionCallBack reads it.
    /// </summary>
    private XOptions options;
    private PokerBot.Dealer dealer;
    GMscript gm;
    List<PokerBot.PlayerInfo> enginePlayers;
    /// <summary>
    /// Cleared after a wrong answer, so later tries at the same question award no points. A correct
    /// answer sets it again.
    /// </summary>
    private bool updatePoints = true;
    bool allChapsMode;

    public void OptionCallBack(double bet, Enums.Action decision, bool replay, bool allIn)
    {
        // Replayed actions are ignored entirely: no grading and no cursor movement.
        if (replay)
            return;
        int optionIndex = 0;
        // True when the user went all-in and some option is marked AllIn. Range matching is then
        // switched off, so only an AllIn option (or a fold or check/call kind) can match.
        bool every_bet_allin = false;
        if (allIn)
        {
            foreach (XOption ch in options.chileds)
            {
                if (ch.AllIn)
                {
                    every_bet_allin = true;
                }
            }
        }
        // A theAnswer of -1, the default when the XML gives none, accepts any action without
        // scanning or scoring.
        if (options.theAnswer != -1)
        {

            // optionIndex ends as the position of the first option matching the user's action, or
            // as the option count if none matched. Example: options Fall, Check_Call and a raise
            // range 6 to 10, with theAnswer 2. A bet of 8 skips the first two, because their kinds
            // differ and their default range 0 to 0 excludes 8, then stops at index 2 and is
            // graded right.
            foreach (XOption ch in options.chileds)
            {
                // Fold is matched to kind "Fall", and call or check to "Check_Call". && binds
                // tighter than ||, so each side pairs one decision with one kind.
                if (decision == Enums.Action.Fold && ch.kind == "Fall" ||
                    (decision == Enums.Action.Call || decision == Enums.Action.Check) && ch.kind == "Check_Call")
                {
                    // The matched option's coach text is queued as an XCoach flagged optionAnswer,
                    // whether or not that option is the answer.
                    if (!string.IsNullOrEmpty(ch.coach))
                    {
                        XCoach xc = new XCoach(string.Empty, false, 1);
                        xc.text = ch.coach;
                        xc.optionAnswer = true;
                        gm.actionS.Add(xc);
                    }

                    // Points go to the matched option even when it is not theAnswer, unless an
                    // earlier wrong try on this question cleared updatePoints.
                    if (updatePoints)
                        gm.updateLevelAndStat(ch.points);

                    break;
                }
                else if (ch.AllIn && allIn || (!every_bet_allin && bet >= ch.minBet && bet <= ch.maxBet && bet > 0))
                {
                    if (!string.IsNullOrEmpty(ch.coach))
                    {
                        XCoach xc = new XCoach(string.Empty, false, 1);
                        xc.text = ch.coach;
                        xc.optionAnswer = true;
                        gm.actionS.Add(xc);
                    }

                    if (updatePoints)
                        gm.updateLevelAndStat(ch.points);

                    break;
                }
                optionIndex++;
            }
        }

        if (optionIndex == options.theAnswer || options.theAnswer == -1)
        {
			gm.rightAnswer();
            updatePoints = true;
            // Steps past the options element, where oneChap left the cursor.
            iterator_index++;
            XmlParser parser = gm.getParser();
            XElement chap = parser.tree.chileds[chap_num];
            // If the next element is a scripted action by an engine player, it is marked as the
            // user's own. For a scripted raise, the user's actual bet replaces the scripted
            // amount.
            if (iterator_index < chap.chileds.Count)
            {
                XElement x = chap.chileds[iterator_index];
                if (x.GetType() == typeof(XPlayer_action))
                {
                    XPlayer_action nextAction = (XPlayer_action)x;
                    foreach (EnginePlayer e in enginePlayers)
                    {
                        if (e.id == nextAction.p_index)
                        {
                            if (nextAction.action_type == Enums.Action.Raise && bet > 0)
                            {
                                nextAction.bet = bet;
                            }
                            nextAction.userBet = true;
                        }
                    }
                }
            }
            gm.goodAnswer();
            // The walk resumes from iterator_index, which now points after the options element.
            if(allChapsMode)
            {
                addToStack();
            }
            else
            {
                oneChap(chap_num, parser);
            }

        }
		else
		{
			// Wrong answer: the cursor is not advanced.
			gm.worngAnswer();
            updatePoints = false;
        }
    }
    /// <summary>
    /// Runs chapters from chap_num onward. Each oneChap that finishes a chapter also increments
    /// chap_num and resets the cursor, so i and chap_num advance together. The loop stops as soon
    /// as a chapter pauses on an options element.
    /// </summary>
    void addToStack()
    {

        XmlParser parser = gm.getParser();
        for (int i = chap_num; i < parser.tree.chileds.Count; i++)
        {
            if (oneChap(i, parser))
                return;
        }
        // Reached only when no chapter paused. Once chap_num has passed the last chapter of a
        // non-empty tree, the chapter number resets to 0 and gm.backToMenu is raised. An empty
        // tree does nothing.
        if (chap_num >= parser.tree.chileds.Count && parser.tree.chileds.Count > 0)
        {
            gm.updateChapNum(0);
            gm.backToMenu = true;
        }
    }

    /// <summary>
    /// Plays chapter chapI from iterator_index, turning each element into dealer calls and queued
    /// display actions. It returns true when it stops at an options element, leaving the cursor on
    /// that element. It returns false after finishing the chapter, having incremented chap_num and
    /// reset the cursor.
    /// </summary>
    public bool oneChap(int chapI, XmlParser parser)
    {
        XElement chap = parser.tree.chileds[chapI];
        for (int z = iterator_index; z < chap.chileds.Count; z++)
        {
            // Only a chapter started from its first element triggers gm.newChap; resuming
            // mid-chapter does not.
            if (z == 0)
            {
                gm.newChap();


            }
            XElement x = chap.chileds[z];

            if (x.type == XElement.Xtype.options)
            {
                XOptions xop = (XOptions)x;
                options = xop;
                // Bet limits come from the live dealer state for that seat, not from the values
                // parsed into the options element.
                PokerBot.BetInfo bi = dealer.getBetInfo(xop.p_index);
                gm.actionS.Add(new Xuser_bet(this, xop.p_index, bi.minBet, bi.maxBet, bi.toCall,dealer.small));
                // Returns without incrementing iterator_index; OptionCallBack advances it once the
                // answer is right.
                return true;
            }
            else
            {
                if (x.type == XElement.Xtype.post_blinds)
                {
                    // One post_blinds element expands into two synthetic player actions, SB and
                    // BB, plus a deal-cards step. All three copy this element's initMode.
                    XPost_blinds xpb = (XPost_blinds)x;

                    XPlayer_action pa0 = new XPlayer_action(null);
                    pa0.initMode = x.initMode;

                    pa0.p_index = xpb.small_index;
                    pa0.total_bet = xpb.small_size;
                    pa0.money_left = xpb.small_money_left;
                    pa0.action_type = Enums.Action.SB;
                    pa0.type = XElement.Xtype.player_action;

                    XPlayer_action pa1 = new XPlayer_action(null);
                    pa1.initMode = x.initMode;

                    pa1.p_index = xpb.big_index;
                    pa1.total_bet = xpb.big_size;
                    pa1.money_left = xpb.big_money_left;
                    pa1.action_type = Enums.Action.BB;
                    pa1.type = XElement.Xtype.player_action;

                    Xdeal_cards xdc = new Xdeal_cards(xpb.small_index);
                    xdc.initMode = x.initMode;
                    {
                        PokerBot.Game.Hand userhand = new PokerBot.Game.Hand();

                        // Hole cards sit at positions 0 and 1, and the flag passed to add_card is
                        // true for every card after those two. At this point userCards normally
                        // holds just the two hole cards taken at init_table.
                        for (int i = 0; i < userCards.Count; i++)
                        {
                            userhand.add_card(userCards[i].toGameCard(), i > 1);
                        }
                        userhand = new PokerBot.Game.HandRec().rec(userhand);

                        xdc.userHandStr = userhand.Hand2NiceString();
                    }

                    gm.actionS.Add(pa0);
                    gm.actionS.Add(pa1);
                    gm.actionS.Add(xdc);

                    // The dealer posts the blinds after the display actions are queued.
                    dealer.postBlinds();

                }
                else
                     if (x.type == XElement.Xtype.init_table)
                {
                    XInitTable tab = (XInitTable)x;
                    enginePlayers = new List<PokerBot.PlayerInfo>();
                    int ind = 0;
                    foreach (XPlayer xp in tab.chileds)
                    {

                        // The user's seat is the player whose position in the XML list equals
                        // char_index, not the one whose p_index does.
                        EnginePlayer p = new EnginePlayer(xp.p_index, dealer, (tab.char_index == ind));
                        p.money = xp.p_money;
                        enginePlayers.Add(p);
                        ind++;
                    }
                    // Cleared before the new table, so cards from an earlier hand do not reach the
                    // hand strings.
                    userCards.Clear();
                    dealer.init(enginePlayers, tab.dealerIndex, tab.smallBlind, tab.bigBlind);
                    gm.actionS.Add(x);
                    foreach (XPlayer xp in tab.chileds)
                    {
                        // Hole cards are taken from the seat the dealer reports as the user,
                        // matched by p_index, which works only after dealer.init has run.
                        if (xp.p_index == dealer.get_user_index())
                        {
                            userCards.Add(xp.card0);
                            userCards.Add(xp.card1);
                        }
                    }
                }
                else
                {
                    if (x.type == XElement.Xtype.player_action)
                    {
                        XPlayer_action xpa = (XPlayer_action)x;
                        // What gets queued is a fresh log filled from engine state after the
                        // action runs, not the scripted element. If no engine player has the
                        // element's p_index, the log is queued with default values.
                        XPlayer_action log = new XPlayer_action(null);
                        foreach (EnginePlayer p in enginePlayers)
                        {
                            if (p.id == xpa.p_index)
                            {
                                p.actionStack.Push(xpa);
                                dealer.runOneAction(xpa.p_index);

                                log.bet = p.last_bet;
                                log.money_left = p.money;
                                log.pot = dealer.getPot();
                                log.p_index = p.id;
                                log.total_bet = p.totalBetInStreet;
                                log.action_type = p.action_type;
                                break;
                            }
                        }
                        log.initMode = x.initMode;
                        gm.actionS.Add(log);
                    }
                    else
                    {
                        if(x.type == XElement.Xtype.win)
                        {
                            XWin xwin = (XWin)x;
                            // The payout shown is the current pot plus the winner's remaining
                            // stack; for example, a pot of 40 and a stack of 60 give 100.
                            xwin.money = dealer.getPot() + dealer.getPlayerById(xwin.p_index).money;
                            gm.actionS.Add(xwin);
                        }
                        else
                        {
                            if (x.type == XElement.Xtype.common)
                            {

                                // Each common element opens a new betting street in the dealer
                                // before its cards are recorded.
                                dealer.newStreet();
                                XCommon c = (XCommon)x;

                                userCards.Add(c.card0);
                                // If card1 is present, card1 and card2 are added as well (three
                                // cards). Otherwise only card0 is added. The hand string is then
                                // rebuilt from every card in userCards.
                                if (c.card1 != null)
                                {
                                    userCards.Add(c.card1);
                                    userCards.Add(c.card2);
                                }

                                PokerBot.Game.Hand userhand = new PokerBot.Game.Hand();

                                for (int i = 0; i < userCards.Count; i++)
                                {
                                    userhand.add_card(userCards[i].toGameCard(), i > 1);
                                }
                                userhand = new PokerBot.Game.HandRec().rec(userhand);

                                c.UserHandNiceStr = userhand.Hand2NiceString();


                            }

                            // Coach, show-cards, trainer and all other element types are queued
                            // unchanged.
                            gm.actionS.Add(x);
                        }
                    }
                }
            }
            // Incremented after every element except options, which returns first.
            iterator_index++;
        }

        // Chapter finished: the cursor is reset and chap_num moves on. updateChapNum wraps to 0
        // after the last chapter, but chap_num itself stays past the end, which addToStack checks.
        iterator_index = 0;
        chap_num++;
        if (chap_num < parser.tree.chileds.Count)
        {
            gm.updateChapNum(chap_num);
        }
        else
        {
            gm.updateChapNum(0);
        }
        // XReset closes the chapter in the queue. When Config.gameType is Enums.GameType.Seassion,
        // gm.run_game(false) is also called here.
        gm.actionS.Add(new XReset());
        if (Config.gameType == Enums.GameType.Seassion)
            gm.run_game(false);
        return false;
    }

}
