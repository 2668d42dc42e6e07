/*
 * Runs one hand of hold'em poker over a fixed list of seats, one step at a time. `init` resets the
 * per-hand state. After that, each call to `next()` moves a state machine through dealing, the
 * blinds, four betting streets and the showdown, and returns one element describing that step.
 * Each betting step goes through `runOneAction` and `getBet`: the player is asked for a sum within
 * the limits from `getBetInfo`, and the sum is classed as a fold, check, call or raise before the
 * pot, the seat states and the raise tracking are updated. `newStreet` clears the per-street
 * counters between streets. `findWinner` splits the chips into side pots, pays the winners and
 * picks which losers show their cards. Every step is also reported to the registered subscribers
 * that are not suspended, and the code uses a player's id and its index in `allPlayers` as the
 * same number throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PokerBot.Game;
using Global;
using PokerBot.Strategy;

namespace PokerBot
{
    /// <summary>
    /// One instance is kept across hands and holds the hand in progress; `init` must run before
    /// `next()` at the start of every hand.
    /// </summary>
    [Serializable]
    public class Dealer
    {
        // ***************** DEALER *******************
        // ************ Fields  ***********************

        public GMscript gm { get; private set; }

        /// <summary>
        /// Seeds both random generators when `EngineConfig.RandomSeed` is off, and `init`
        /// increments it once per hand, so each hand gets a different but repeatable deal.
        /// </summary>
        public int gameNum = EngineConfig.SEED;

        // smalls and bigs
        public double small { get; private set; }
        /// <summary>
        /// Besides being the blind, `big` is the stack size below which a seat sits the hand out,
        /// or counts as all in after it bets; it is also the default minimum raise.
        /// </summary>
        public double big { get; private set; }

        // last raisers
        public int lastRaiser { get; private set; }
        /// <summary>
        /// Both arrays have length 4 and are indexed by `(int)street`, so the four street values
        /// must map to 0 through 3. This one keeps the chip sum of the latest raise on each street.
        /// </summary>
        public double[] RaisesPerStreet { get; private set; }
        /// <summary>
        /// Counts every raise made on each street of the current hand; `init` replaces the array
        /// with a zeroed one.
        /// </summary>
        public int[] NumOfRaisesPerStreet { get; private set; }
        /// <summary>
        /// Copied from `lastRaiser` in `newStreet`, so it holds the seat that raised on the street
        /// just finished, or -1 when that street had no raise.
        /// </summary>
        public int lastRaiserPrvStreet { get; private set; }
        public int lastRaiserInStreet { get; private set; }
        /// <summary>
        /// Goes up by one for each non-zero call and drops back to 0 on every raise and at each new
        /// street.
        /// </summary>
        public int NumOfCallsAfterLastRaise { get; private set; }
        public List<int> allRaisersInStreet { get; private set; }
        public List<ActionInfo> allActionsInStreet { get; private set; }
        /// <summary>
        /// Changed only when the user acts: true when the user's `maxBet` exceeds the amount needed
        /// to call.
        /// </summary>
        public bool userCanRaise { get; private set; }
        /// <summary>
        /// Like `lastRaiserInStreet`, but it ignores raises by the user's seat; -1 until another
        /// seat raises on this street.
        /// </summary>
        public int lastRaiserInStreetNotUser { get; private set; }
        /// <summary>
        /// Counts raises, not distinct raisers, on the current street; `getBetInfo` reads zero as
        /// an unopened street.
        /// </summary>
        public int numOfRaisersInStreert { get; private set; }
        
        // game state
        public int numOfPlayersInStartOfStreet { get; private set; }
        /// <summary>
        /// Seat indices of the blinds. Both are set in `init` from the dealer seat, and `next()`
        /// passes them to the client elements.
        /// </summary>
        public int smallIndex { get; private set; }
        public int bigIndex { get; private set; }
        /// <summary>
        /// Current step of the `next()` state machine, from 0 to 9. It returns to 0 whenever a hand
        /// is won.
        /// </summary>
        public int dealerState { get; private set; }
        /// <summary>
        /// Set true by `finishGame` when fewer than two players remain, and by the showdown step;
        /// `init` clears it.
        /// </summary>
        public bool finish { get; set; }
        /// <summary>
        /// Holds the same list object as `deal.common`, because `List` is a reference type, so
        /// cards revealed later show up here without reassignment.
        /// </summary>
        public List<Game.Card> common { get; private set; }

        // pre flop raises
        public int pf3betterIndex { get; private set; }

        // all in state 
        public bool allInState { get; private set; }

        // all players' information
        private List<PlayerInfo> allPlayers;

        // all playing players' information
        public List<PlayerInfo> playingPlayers;

        // the players that took part in the current street at the beggining of the street
        private List<PlayerInfo> playingPlayersInStartOfStreet;

        // subscribers for the events of the game
        private List<Subscriber> subscribers = new List<Subscriber>();

        // the total of the pot
        private double mainPot;

        // the id of the initial dealer
        private int dealerId;

        // the total number of players
        private int numOfPlayers;

        // the current bet
        private double lastBet;

        /// <summary>
        /// Minimum raise offered to the player asked most recently; `newStreet` and `init` reset it
        /// to `big`.
        /// </summary>
        public double minRaise { get; private set; }
        /// <summary>
        /// Set when the user's seat raises; `newStreet` clears it.
        /// </summary>
        public bool userRaiseInStreet { get; private set; }
        /// <summary>
        /// A new `CardsDealing` is made for every hand in `init`; `findWinner` reads its common
        /// cards at the showdown.
        /// </summary>
        private CardsDealing deal;

        // the current street
        private Enums.Street street;

        // the current player to play
        private int curPlayerIndex;

        // all actions in the current street
        private List<XPlayer_action> streetAction = new List<XPlayer_action>();

        // total Pf bets' sum
        private double totalPreFlopBet;







        // ****************** Functions ******************

        public Dealer(GMscript gm)
        {
            // With fixed seeding, both generators restart from `gameNum`, so a run with the same
            // seed deals the same cards.
            if (!EngineConfig.RandomSeed)
            {
                EngineConfig.DealRandom = new Random(gameNum);
                EngineConfig.GlobalRandom = new Random(gameNum);
            }
            else
            {
                EngineConfig.DealRandom = new Random();
                EngineConfig.GlobalRandom = new Random();
            }


            this.gm = gm;
        }

        // start a new hand
        public void init(List<PlayerInfo> allPlayers, int dealerId, double small, double big)
        {

            // A zero blind stops `init` early and leaves the previous hand's state in place.
            if (small == 0 || big == 0)
            {
                GMscript.print("Error : small || big == 0");
                return;
            }

            // Reseeding every hand makes each deal depend only on the current `gameNum`, not on
            // how many numbers earlier hands drew.
            if (!EngineConfig.RandomSeed)
            {

                EngineConfig.DealRandom = new Random(gameNum);
                EngineConfig.GlobalRandom = new Random(gameNum);
            }

            // Throws away ten values from the deal generator before any card is drawn.
            for (int ris = 0; ris < 10; ris++)
                EngineConfig.DealRandom.Next();
            // The increment comes after the reseed above, so the next hand starts from a new seed.
            gameNum++;

            // Clears each seat's per-hand state. `all7` collects the hole cards and the common
            // cards as they are dealt.
            foreach (var p in allPlayers)
            {
                p.all7.Clear();
                p.Out = false;
                p.state = Enums.PlayerState.Active;
                p.totalBet = 0;
                p.totalBetInStreet = 0;
            }
            mainPot = 0;
            this.allPlayers = allPlayers;
            this.dealerId = dealerId;
            this.small = small;
            this.big = big;
            this.numOfPlayers = allPlayers.Count;
            lastBet = 0;
            deal = new CardsDealing();
            // `newStreet` must run before the `Clear` at the `playingPlayersInStartOfStreet` line
            // below, because it is what creates that list. It also resets the street counters and
            // blinds-based `minRaise`.
            newStreet();
            // Resumes every subscriber that was suspended during the previous hand, so all of them
            // receive the new hand's events.
            for (int i = this.subscribers.Count - 1; i >= 0; i--)
                this.subscribers[i].suspend = false;

            // Subscribers receive clones of the players, so they see the table as it stands at
            // this moment.
            InitReport report = new InitReport(allPlayersClone(), dealerId, small, big, numOfPlayers);
            notifySubscribers(report);

            street = Enums.Street.PREFLOP;
            playingPlayers = new List<PlayerInfo>();
            // Builds `playingPlayers` in acting order, going round from the seat after the dealer
            // and ending with the dealer. For example, with four seats and dealer 1 the order is
            // 2, 3, 0, 1. `nextPlayer` skips seats that are out or all in, which is safe here
            // because the loop above has just reset every seat.
            int index = nextPlayer(this.dealerId);
            do
            {
                playingPlayers.Add(this.getPlayerById(index));
                index = nextPlayer(index);
            } while (playingPlayers[playingPlayers.Count - 1].id != this.dealerId);
            playingPlayersInStartOfStreet.Clear();
            foreach (PlayerInfo p in playingPlayers)
                playingPlayersInStartOfStreet.Add(p);

            dealerState = 0;
            finish = false;


            // This `bigIndex` is computed before short stacks are marked out and is replaced
            // below. `postBlinds` later recomputes `curPlayerIndex` from the final value.
            bigIndex = nextPlayer(nextPlayer(this.dealerId));

            curPlayerIndex = nextPlayer(bigIndex);

            // -1 means no seat has raised yet; the raise tracking and the showdown order both test
            // for it.
            lastRaiser = -1;
            lastRaiserInStreet = lastRaiser;
            allRaisersInStreet = new List<int>();
            allActionsInStreet = new List<ActionInfo>();
            lastRaiserInStreetNotUser = lastRaiser;
            streetAction.Clear();
            numOfRaisersInStreert = 0;

            // Only the first hand seeds the pre flop total with 3 big blinds; after that, `getBet`
            // keeps adding the first pre flop raise of each hand to it.
            if (totalPreFlopBet == 0)
            {
                totalPreFlopBet = 3 * big; ; // this is to estimate an average value of the amount of money the players bet
            }

            common = deal.common;
            lastRaiserPrvStreet = -1;
            // At the start of a hand every seat is counted; `newStreet` later counts only the
            // seats that are not out.
            numOfPlayersInStartOfStreet = numOfPlayers;

            // -1 until a pre flop raise comes after an earlier raise in the hand.
            pf3betterIndex = -1;
            // The raise counters start empty each hand, so their values cover only the current
            // hand.
            RaisesPerStreet = new double[4];
            NumOfRaisesPerStreet = new int[4];

            // The small blind is the first seat after the dealer that is neither out nor all in,
            // and the big blind is the next such seat; a seat without a big blind sits the hand out.
            foreach (var p in allPlayers)
                p.Out = p.money < big;
            smallIndex = this.nextPlayer(this.dealerId);
            bigIndex = this.nextPlayer(this.smallIndex);

            userCanRaise = true;
            allInState = false;
            // The minimum raise starts at one big blind, matching what `getBetInfo` gives an
            // unopened street.
            minRaise = big;

        } //init()

        // clones all the player's info -- will not broke references
        private List<PlayerInfo> allPlayersClone()
        {
            // Builds a new list of clones in seat order, for reports sent to subscribers.
            List<PlayerInfo> allPlayersCopy = new List<PlayerInfo>();
            foreach (PlayerInfo p in allPlayers)
            {
                allPlayersCopy.Add(p.clone());
            }
            return allPlayersCopy;
        } // end all playerbInfo clone

        public void AddSubscriber(Subscriber subscriber)
        {
            this.subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(Subscriber subscriber)
        {
            this.subscribers.Remove(subscriber);
        }
        public void SuspendSubscriber(Subscriber subscriber)
        {
            // Suspending only sets a flag: the subscriber stays in the list and
            // `notifySubscribers` skips it until it is resumed or `init` runs.
            subscriber.suspend = true;
        }

        public void ResumeSubscriber(Subscriber subscriber)
        {
            subscriber.suspend = false;
        }

        private void notifySubscribers(DealerReport note)
        {
            // Walks the list from the end, so a subscriber that removes itself during its own
            // callback does not cause the next one to be skipped.
            for (int i = this.subscribers.Count - 1; i >= 0; i--)
            {
                if (!this.subscribers[i].suspend)
                {
                    this.subscribers[i].dealerEvent(note);
                }
            }
        }

        public bool nextIsUser()
        {
            // Indexes `allPlayers` with the current seat, so `curPlayerIndex` must be a valid seat
            // here, not -1.
            return this.allPlayers[this.curPlayerIndex].user;
        }

        /// <summary>
        /// Returns the user seat's id, or -1 when no seat is the user. Callers such as `next()`
        /// index `allPlayers` with the result, so a user seat must exist.
        /// </summary>
        public int get_user_index()
        {
            foreach (PlayerInfo player in allPlayers)
                if (player.user)
                    return player.id;
            return -1;
        }


        // the next action
        public XElement next()
        {
            // Each call does exactly one step and returns what that step produced. The steps are:
            // 0 deals, 1 posts the blinds, 3, 5 and 7 reveal the common cards, the even steps from
            // 2 to 8 take one betting action each, and 9 settles the showdown. A `dealerState`
            // outside 0 to 9 returns null.
            XElement res = null;
            switch (dealerState)
            {
                // dealing cards to the players
                case 0:
                    List<Xdeal_cards.Cards> card_list = dealCards();
                    dealerState++;
                    // get the hands strength for each player
                    Hand handUser = new Hand();
                    // Grades the user's two hole cards. `add_card` gets `i > 1`, which is false
                    // for both hole cards here and true for the common cards in the later steps.
                    for (int i = 0; i < 2; ++i)
                        handUser.add_card(allPlayers[get_user_index()].all7[i], i > 1);
                    handUser = new HandRec().rec(handUser);
                    res = new Xdeal_cards(smallIndex, card_list, get_user_index(), handUser.Hand2NiceString());

                    break;
                // posting the blinds
                case 1:

                    // `postBlinds` also sets `curPlayerIndex` to the seat after the big blind,
                    // which is the seat step 2 uses first.
                    postBlinds();
                    dealerState++;
                    res = new XPost_blinds(smallIndex, bigIndex, small, big, allPlayers[bigIndex].money, allPlayers[smallIndex].money);

                    break;
                // pre flop street, find the next player who did not do an action and take his decision
                case 2:
                    // Before each betting action, if fewer than two seats are still in, the hand
                    // ends at once. The state goes back to 0 and the only remaining player takes
                    // the pot without a showdown.
                    if (finishGame(true))
                    {
                        dealerState = 0;
                        res = new XWin(findWinner());
                        break;
                    }

                    // One action is taken. The street is over when no seat is left Active; the
                    // hand is over when fewer than two seats remain.
                    res = runOneAction(curPlayerIndex);
                    bool gameDone = finishGame(false);
                    bool roundDone = finishRound(true);
                    // Pre flop cards deal, when the pot is settled, if no one folded
                    if (!gameDone && roundDone)
                        dealerState++;
                    // next player
                    else if (!gameDone && !roundDone)
                        curPlayerIndex = nextPlayer(curPlayerIndex);
                    break;
                // flop cards deal, settling a new pot
                case 3:
                    // settling a new street

                    newStreet();

                    street = Enums.Street.FLOP;

                    dealFlop();

                    // Moves on to the flop betting step. If every remaining seat has already acted
                    // or is all in, the betting step is skipped and the turn is dealt on the next
                    // call.
                    dealerState++;

                    // if only one players in the round, skip the betting state
                    if (finishRound(true))
                        dealerState++;
                    Hand flopHand = new Hand();
                    // Uses every card in the user's `all7`. The flop is added to `all7` only for
                    // seats in `playingPlayers`, so a user who has folded is graded on the hole
                    // cards alone.
                    for (int i = 0; i < allPlayers[get_user_index()].all7.Count; i++)
                        flopHand.add_card(allPlayers[get_user_index()].all7[i], i > 1);
                    flopHand = new HandRec().rec(flopHand);
                    // The flop element reads common cards 0 to 2.
                    res = new XCommon(XElement.Street.flop,
                        deal.common[0].toXcards(), deal.common[1].toXcards(), deal.common[2].toXcards(), flopHand.Hand2NiceString());
                    break;
                // flop street, find the next player who did not do an action and take his decision
                case 4:
                    if (finishGame(true))
                    {
                        dealerState = 0;
                        res = new XWin(findWinner());
                        break;
                    }
                    // Same betting step as pre flop. `newStreet` has set the first seat to the one
                    // after the dealer, unless the table is all in.
                    res = runOneAction(curPlayerIndex);
                    gameDone = finishGame(false);
                    roundDone = finishRound(true);
                    if (!gameDone && roundDone)
                        dealerState++;
                    else if (!gameDone && !roundDone)
                        curPlayerIndex = nextPlayer(curPlayerIndex);

                    break;
                // Turn cards deal, settling a new pot
                case 5:

                    // The turn repeats the flop sequence: reset the street, deal one card, then
                    // skip the betting step if nobody is left to act.
                    newStreet();

                    street = Enums.Street.TURN;

                    dealTurn();

                    dealerState++;

                    // if only one players in the round, skip the betting state
                    if (finishRound(true))
                        dealerState++;
                    Hand turnHand = new Hand();
                    for (int i = 0; i < allPlayers[get_user_index()].all7.Count; i++)
                        turnHand.add_card(allPlayers[get_user_index()].all7[i], i > 1);
                    turnHand = new HandRec().rec(turnHand);
                    // The turn is common card index 3.
                    res = new XCommon(XElement.Street.turn, deal.common[3].toXcards(), turnHand.Hand2NiceString());

                    break;
                // Turn street, find the next player who did not do an action and take his decision
                case 6:
                    if (finishGame(true))
                    {
                        dealerState = 0;
                        res = new XWin(findWinner());
                        break;
                    }

                    res = runOneAction(curPlayerIndex);
                    gameDone = finishGame(false);
                    roundDone = finishRound(true);
                    if (!gameDone && roundDone)
                        dealerState++;
                    else if (!gameDone && !roundDone)
                        curPlayerIndex = nextPlayer(curPlayerIndex);


                    break;
                // River cards deal, settling a new pot
                case 7:


                    newStreet();

                    // After this call the fifth common card, index 4, is read as the river.
                    dealRiver();

                    street = Enums.Street.RIVER;

                    // Same skip rule as the flop and turn: when no seat is Active, the next call
                    // goes straight to the showdown.
                    dealerState++;
                    // if only one players in the round, skip the betting state
                    if (finishRound(true))
                        dealerState++;
                    Hand riverHand = new Hand();
                    for (int i = 0; i < allPlayers[get_user_index()].all7.Count; i++)
                        riverHand.add_card(allPlayers[get_user_index()].all7[i], i > 1);
                    riverHand = new HandRec().rec(riverHand);
                    res = new XCommon(XElement.Street.river, deal.common[4].toXcards(), riverHand.Hand2NiceString());

                    break;
                // River street, find the next player who did not do an action and take his decision
                case 8:
                    if (finishGame(true))
                    {
                        dealerState = 0;
                        res = new XWin(findWinner());
                        break;
                    }

                    res = runOneAction(curPlayerIndex);
                    gameDone = finishGame(false);
                    roundDone = finishRound(true);
                    if (!gameDone && roundDone)
                        dealerState++;
                    else if (!gameDone && !roundDone)
                        curPlayerIndex = nextPlayer(curPlayerIndex);
                    break;
                // find the winner
                case 9:
                    // Showdown: subscribers get a FinishRound report before the pot is settled.
                    DealerReport report = new DealerReport(Enums.DealerReportKind.FinishRound);
                    notifySubscribers(report);
                    dealerState = 0;

                    res = new XWin(findWinner());
                    XWin win_x = (XWin)res;
                    // If the user has a win entry, the user's aggression value is copied onto the
                    // element. Only the first matching entry is used.
                    foreach (WinningInfo w in win_x.winInfoL)
                        if (w.playerId == get_user_index())
                        {
                            if(getPlayerById(w.playerId).statistic !=null)
                            win_x.agrBarVal = getPlayerById(w.playerId).statistic.agrBarVal;
                            break;
                        }
                    // `finish` tells the caller the hand is over; `init` must run before the next
                    // hand.
                    finish = true;
                    break;

            }

            return res;

        } //end next()

        // deals one hand
        private void runOneGameRound()
        {
            // Plays a whole hand in one call by running every street to the end with `runStreet`,
            // instead of stepping through `next()`. Pre flop starts after the big blind, and every
            // later street starts with the first eligible seat after the dealer.
            if (finishGame(true))
                return;

            // deals the cards to all playing players
            dealCards();
            // take money from SB and BB
            postBlinds();
            // pre flop street
            runStreet(nextPlayer(bigIndex));
            if (finishGame(true))
            {
                findWinner();
                return;
            }
            // flop
            newStreet();
            dealFlop();
            street = Enums.Street.FLOP;
            runStreet(nextPlayer(dealerId));
            if (finishGame(true))
            {
                findWinner();
                return;
            }
            // turn
            newStreet();
            dealTurn();
            street = Enums.Street.TURN;
            runStreet(nextPlayer(dealerId));
            if (finishGame(true))
            {
                findWinner();
                return;
            }
            // river
            newStreet();
            dealRiver();
            street = Enums.Street.RIVER;
            runStreet(nextPlayer(dealerId));

            DealerReport report = new DealerReport(Enums.DealerReportKind.FinishRound);
            notifySubscribers(report);
            findWinner();
        } // runOneGame()

        // reveals the commons flop cards
        private void dealFlop()
        {

            // `CardsDealing.dealFlop` receives this dealer. Each seat still in `playingPlayers`
            // then gets all of `deal.common`, which at this point the flop element reads as
            // indices 0 to 2.
            this.deal.dealFlop(this);
            foreach (PlayerInfo p in playingPlayers)
            {
                p.all7.AddRange(deal.common);
            }

            FlopReport report = new FlopReport(this.deal.common);
            notifySubscribers(report);

        } // dealFlop() end

        //  reveals the common turn card
        private void dealTurn()
        {

            // The turn goes to index 3 of `deal.common` and is added only to seats still playing.
            this.deal.dealTurn();
            foreach (PlayerInfo p in playingPlayers)
            {
                p.all7.Add(deal.common[3]);
            }

            TurnReport report = new TurnReport(deal.common[3]);
            notifySubscribers(report);

        } // dealTurn()

        // reveals the river card
        private void dealRiver()
        {
            deal.dealTurn();

            // Adds the fifth common card, index 4, to each seat still playing.
            foreach (PlayerInfo p in playingPlayers)
            {
                p.all7.Add(deal.common[4]);
            }
            RiverReport report = new RiverReport(deal.common[4]);
            notifySubscribers(report);
        }

        // finding the winner and settling the pot
        private List<WinningInfo> findWinner()
        {

            // Only seats that are not out take part in the showdown.
            List<PlayerInfo> playing = new List<PlayerInfo>();
            List<WinningInfo> winInfoL = new List<WinningInfo>();
            foreach (PlayerInfo p in allPlayers)
            {
                if (!p.Out)
                    playing.Add(p);
            }


            // With no eligible seat, only a message is printed and the result has no win entries.
            if (playing.Count == 0)
            {
                GMscript.print("error in findWinner() playing.Count == 0");
            }
            else if (playing.Count == 1)
            {
                // One remaining player takes the whole pot and does not show. The arguments are
                // the win, the stack after the win, the pot, show-cards and lost.
                WinningInfo winInfo = new WinningInfo(playing[0].id, mainPot, mainPot + playing[0].money, mainPot, false, false);
                winInfoL.Add(winInfo);
            }
            else
            {
                foreach (PlayerInfo p in playing)
                {
                    // Rebuilds every `all7` from the hole cards and the full board, so each
                    // compared hand has exactly the same seven-card layout whatever was added
                    // during play.
                    p.all7.Clear();
                    p.all7.Add(p.card0);
                    p.all7.Add(p.card1);
                    p.all7.AddRange(deal.common);
                }
                // The tie scan below treats `playing[0]` as the best hand and expects tied hands
                // to follow it directly, so it relies on how `PlayerInfo` sorts.
                playing.Sort();
                List<SidePot> sidePots = setSidePot(playing);
                int k = 0;
                foreach (PlayerInfo p in playing)
                {
                    // `reserve` is reused here as a running stack that includes winnings, so later
                    // win entries report the stack after every pot the player has won.
                    p.reserve = p.money;
                }
                // Each pass pays the best remaining group of tied hands every pot they are
                // eligible for, then removes them and repeats with the next best. For example, if
                // A is all in for 50 and B and C put in 100 each, the pots are 150 for A, B and C
                // and 100 for B and C. If A has the best hand, A takes 150, and B and C then
                // compete for the 100.
                while (sidePots.Count > 0)
                {
                    List<PlayerInfo> winners = new List<PlayerInfo>();
                    winners.Add(playing[0]);
                    // find the winners
                    int count = 1;
                    while (count < playing.Count)
                    {
                        // `Compare.strongest` returning 0 marks a tie with the leading hand; the
                        // scan stops at the first hand that is not tied.
                        int res = Compare.strongest(playing[0].all7, playing[count].all7);
                        if (res == 0)
                        {
                            winners.Add(playing[count]);
                            count++;
                        }
                        else
                            break;
                    }

                    // finding the sidepot each player belongs to
                    for (int i = sidePots.Count - 1; i >= 0; i--)
                    {
                        SidePot sidePot = sidePots[i];
                        bool gotPot = false;
                        // Only the winners eligible for this pot share it, so a winner who was all
                        // in for less does not dilute the split of a larger pot.
                        int share = winners.Count(w => sidePot.hasId(w.id));
                        foreach (PlayerInfo p in winners)
                        {
                            if (sidePot.hasId(p.id))
                            {
                                // A pot is divided evenly among the tied winners eligible for it.
                                // Example: a pot of 90 with three tied winners of whom two are
                                // eligible gives 45 to each of the two.
                                WinningInfo winInfo = new WinningInfo(p.id, sidePot.sum / share, sidePot.sum / share + p.reserve, mainPot, true, false);
                                // Adds this pot to the running stack used by the next win entry
                                // for the same player.
                                p.reserve = (sidePot.sum / share) + p.reserve; ;
                                winInfoL.Add(winInfo);
                                gotPot = true;
                            }
                        }
                        if (gotPot)
                            sidePots.Remove(sidePot);
                    }
                    // Drops as many seats from the front as there were tied winners, which relies
                    // on the tied group being at the front after the sort.
                    foreach (PlayerInfo p in winners)
                    {
                        playing.RemoveAt(0);
                    }
                    k++;
                }
            }

            // apply the win to allPlayers
            applayWin(winInfoL);

            List<PlayerInfo> shownLosers = new List<PlayerInfo>();
            // Alerting the players that their cards werw demanded
            if (!EngineConfig.showAllCardsOnRiver)
            {

                List<WinningInfo> winInfoLTmp = new List<WinningInfo>();

                foreach (WinningInfo wi in winInfoL)
                {
                    winInfoLTmp.Add(wi);
                }
                int count = 0;
                // When cards are not all shown on the river, seats are visited from the last
                // raiser, or from the small blind if nobody raised. Each loser passed before the
                // last winner is reached must show. For example, with seats 0 to 3, raiser 2 and
                // winner 0, seats 2 and 3 show and seat 1 does not.
                int k = (lastRaiser >= 0 ? lastRaiser : smallIndex);
                while (count < allPlayers.Count && winInfoLTmp.Count > 0)
                {
                    if (allPlayers[k].Out)
                    {
                        k = (k + 1) % allPlayers.Count;
                        count++;
                        continue;
                    }
                    // Looks the seat index up as an id among the players still in; a seat not
                    // found there is neither removed from the list nor shown.
                    PlayerInfo player = GetPlayingPlayerById(k);

                    WinningInfo w = null;
                    if (player != null)
                        w = winInfoLTmp.FirstOrDefault(w1 => w1.playerId == player.id);
                    if (w != null)
                        winInfoLTmp.Remove(w);
                    else if (player != null)
                        shownLosers.Add(player);
                    k = (k + 1) % allPlayers.Count;
                    count++;
                }
            }
            else
            {
                // When all cards are shown on the river, every remaining seat without a win entry
                // is shown as a loser.
                shownLosers.Clear();
                foreach (PlayerInfo p in allPlayers)
                {
                    if (!p.Out && winInfoL.FirstOrDefault(w => w.playerId == p.id) == null)
                        shownLosers.Add(p);
                }

            }
            foreach (PlayerInfo p in shownLosers)
            {
                // Loser entries carry a win of 0 and the current stack, with both show-cards and
                // lost set.
                winInfoL.Add(new WinningInfo(p.id, 0, p.money, mainPot, true, true));

            }

            //settle the showing-up by the players
            List<int> show = new List<int>();

            // `show` makes sure each player gets one ShowDownReport, even with several pot
            // entries; the win or loss report is still sent once per entry.
            foreach (WinningInfo wi in winInfoL)
            {
                if (wi.showCards)
                {
                    if (!show.Contains(wi.playerId))
                    {
                        DealerReport report = new ShowDownReport(getPlayerById(wi.playerId));
                        notifySubscribers(report);
                    }
                    if (!wi.lost)
                    {
                        WinAtShowDownReport reportWin = new WinAtShowDownReport(getPlayerById(wi.playerId));
                        notifySubscribers(reportWin);
                    }
                    else
                    {
                        DealerReport reportLose = new LoseAtShowDownReport(getPlayerById(wi.playerId));
                        notifySubscribers(reportLose);
                    }
                    show.Add(wi.playerId);
                }
            }

            // Copies each player's aggression value onto its entries, for seats that have
            // statistics.
            foreach (WinningInfo wi in winInfoL)
            {
                if (getPlayerById(wi.playerId).statistic != null)
                wi.agrBar = getPlayerById(wi.playerId).statistic.agrBarVal;
            }




            return winInfoL;

        } // findWinner()

        /// <summary>
        /// True when any other player still Active, meaning still to act on this street, has a
        /// raise recorded in `streetAction` for this street.
        /// </summary>
        public bool isSandwich(int id)
        {
            foreach (PlayerInfo p in playingPlayers)
            {
                if (p.id != id && p.state == Enums.PlayerState.Active)
                    foreach (XPlayer_action x in this.streetAction)
                        if (x.p_index == p.id && x.action_type == Enums.Action.Raise)
                            return true;
            }
            return false;

        }

        // returns the PlayerInfo of the allPlayers variable by given id
        public PlayerInfo getPlayerById(int id)
        {

            // Linear scan of all seats; returns null when no seat has the id.
            foreach (PlayerInfo p in allPlayers)
            {
                if (id == p.id)
                    return p;
            }
            return null;
        } // getPlayerById()

        // returns the PlayerInfo associated with the id in the playingPlayers variable
        private PlayerInfo GetPlayingPlayerById(int id)
        {
            // Same as `getPlayerById` but only over players still in the hand, so a folded seat
            // gives null.
            foreach (PlayerInfo p in playingPlayers)
            {
                if (id == p.id)
                    return p;
            }

            return null;
        } // GetPlayingPlayerById

        private List<SidePot> setSidePot(List<PlayerInfo> players)
        {
            List<SidePot> sidePots = new List<SidePot>();
            // With no all-in player short of the others, one pot of the whole `mainPot` goes to
            // every remaining player.
            if (!hasSidePot(players))
            {
                sidePots.Add(new SidePot(this.mainPot, players));
                return sidePots;
            }

            List<PlayerInfo> order = new List<PlayerInfo>();
            foreach (PlayerInfo p in players)
            {
                order.Add(p);
            }
            // The slicing below takes `order[0]` as the smallest total bet, so the comparer has to
            // sort contributions in ascending order.
            order.Sort(PlayerInfo.totalBetCompare());
            foreach (PlayerInfo p in order)
            {
                p.reserve = p.totalBet;
            }
            // Each pass takes the smallest remaining contribution from every player left and makes
            // it one pot. With totals of 50, 100 and 100, the first pot is 150 for all three and
            // the second is 100 for the two larger stacks. Chips from folded seats reach these
            // pots only through the share `getBet` adds to the remaining players' `totalBet` on a
            // fold.
            while (order.Count > 0)
            {
                double sum = 0;
                double min = order[0].reserve;
                // calculates the sum of the pot
                foreach (PlayerInfo p in order)
                {
                    sum += min;
                    p.reserve -= min;
                }
                // new pot
                if (sum > 0)
                {
                    // `SidePot` copies the list, so players dropped from `order` afterwards stay
                    // eligible for this pot.
                    SidePot pot = new Dealer.SidePot(sum, order);
                    sidePots.Add(pot);
                }
                // remove the players with no reserve left from order
                for (int i = 0; i < order.Count && order[i].reserve == 0; i++)
                {
                    order.RemoveAt(i);
                }

            }
            return sidePots;
        } // setSidePot()

        /// <summary>
        /// True only when some all-in player's total bet differs from another remaining player's;
        /// unequal totals with nobody all in still give a single pot.
        /// </summary>
        private bool hasSidePot(List<PlayerInfo> players)
        {
            foreach (PlayerInfo p in players)
            {
                if (p.state == Enums.PlayerState.AllIn)
                {
                    foreach (PlayerInfo p0 in players)
                    {
                        if (p.totalBet != p0.totalBet)
                            return true;
                    }
                }

            }
            return false;
        } // hasSidePot()



        // gives the win to the players according to the echo variable
        private void applayWin(List<WinningInfo> winInfoL)
        {
            foreach (WinningInfo wi in winInfoL)
            {
                // Adds each entry's win to the stack of the seat with that id; a player with
                // several entries is paid once per entry.
                getPlayerById(wi.playerId).money += wi.winSum;

            }

        } // applayWin()



        // deal two cards to each player
        private List<Xdeal_cards.Cards> dealCards()
        {
            List<Xdeal_cards.Cards> card_list = new List<Xdeal_cards.Cards>();

            foreach (PlayerInfo p in allPlayers)
            {

                // Seats that are still in and can cover the big blind get two hole cards. Every
                // other seat is marked out, so it is skipped by `nextPlayer` and takes no part in
                // the showdown.
                if (!p.Out && p.money >= big)
                {
                    // The user flag is passed on to `CardsDealing` when hole cards are drawn.
                    List<Game.Card> holeCards = this.deal.get2HoleCard(p.user);
                    p.setCards(holeCards[0], holeCards[1]);
                    Xdeal_cards.Cards card_temp = new Xdeal_cards.Cards(p.id, holeCards[0].toXcards(), holeCards[1].toXcards());
                    card_list.Add(card_temp);

                    p.all7.Add(holeCards[0]);
                    p.all7.Add(holeCards[1]);

                }
                else
                {
                    p.Out = true;
                }
            }

            // The report carries clones that include every seat's hole cards.
            HoleCardsReport report = new HoleCardsReport(allPlayersClone());
            notifySubscribers(report);

            return card_list;
        } // end dealCards()


        // pay the blinds 
        public void postBlinds()
        {
            // Pre flop action starts with the seat after the big blind.
            curPlayerIndex = nextPlayer(bigIndex);
            // take money from SB
            this.allPlayers[smallIndex].smallBlind(small);
            // After calling the player's own `smallBlind`, the dealer also takes the chips from
            // the stack and adds them to the street total, the hand total and the pot.
            allPlayers[smallIndex].money -= small;
            allPlayers[smallIndex].totalBetInStreet += small;
            allPlayers[smallIndex].totalBet += small;
            mainPot += small;
            // take money from BB
            this.allPlayers[bigIndex].bigBlind(big);
            allPlayers[bigIndex].money -= big;
            allPlayers[bigIndex].totalBetInStreet += big;
            allPlayers[bigIndex].totalBet += big;
            mainPot += big;
            // Setting `lastBet` to the big blind means every other seat owes the big blind minus
            // what it has already put in on this street.
            lastBet = big;

            DealerReport report = new DealerReport(Enums.DealerReportKind.Blinds);
            notifySubscribers(report);

            // Checks whether posting the blinds has left fewer than two seats with at least a big
            // blind.
            allInSet();


        } //postBlinds()

        // run pre flop , flop , turn and river streets
        private void runStreet(int pIndex)
        {

            // Asks seats in turn until none is left Active; a raise sets the others back to
            // Active, which keeps the loop going.
            while (!finishRound(false))
            {
                getBet(pIndex);
                pIndex = nextPlayer(pIndex);
            }


            // After the street, the seats still in become Active again only if at least two of
            // them are not all in; otherwise all of them are treated as all in.
            int playingCount = 0;
            // settling the playingPlayers
            foreach (PlayerInfo p in allPlayers)
                if (!p.Out && p.state != Enums.PlayerState.AllIn)
                    playingCount++;

            foreach (PlayerInfo p in allPlayers)
            {
                if (!p.Out)
                    p.state = (playingCount > 1) ? Enums.PlayerState.Active : Enums.PlayerState.AllIn;
            }

            DealerReport report = new DealerReport(Enums.DealerReportKind.StreetDone);
            notifySubscribers(report);

        } // runStreet()

        // takes the next decision and settle the pot
        public XPlayer_action runOneAction(int pIndex)
        {

            // `LastSum` is the chip amount the player added with this action.
            ActionReport report = getBet(pIndex);
            double bet = report.LastSum;
            // When no seat is Active, subscribers are told the street is done before the action
            // element is built.
            if (finishRound(false))
            {
                DealerReport streetDone = new DealerReport(Enums.DealerReportKind.StreetDone);
                notifySubscribers(streetDone);
            }


            // The element records the pot, the street total and the stack as they stand after
            // `getBet` has settled the action.
            XPlayer_action curAction = new XPlayer_action(pIndex, bet, mainPot, allPlayers[pIndex].totalBetInStreet, allPlayers[pIndex].money, allPlayers[pIndex].user, report.actionType, report.agrBarVal);

            streetAction.Add(curAction);
            return curAction;

        }


        // get the next action for the player given
        // and settle the pot
        private ActionReport getBet(int pIndex)
        {

            // set all options for the player
            BetInfo bet_info = getBetInfo(pIndex);
            // Exposes the minimum raise for this decision, so callers can read it while the player
            // decides.
            minRaise = bet_info.minBet;
            double bet; // bet will get the value of the declared action
            PlayerInfo p = allPlayers[pIndex];
            p.betInfo = bet_info;
            // The player returns the chips to add now, not a street total; `tot` below is the
            // player's street total after that addition.
            bet = p.getBet(bet_info.toCall, bet_info.minBet, bet_info.maxBet);

            // Updates `userCanRaise` only on the user's turn.
            if (p.id == get_user_index())
            {
                // checks if the user can still raise
                userCanRaise = bet_info.maxBet > bet_info.toCall;
            }

            // A call of the exact amount owed reaches lastBet, however the sum rounds.
            double tot = bet == lastBet - p.totalBetInStreet ? lastBet : p.totalBetInStreet + bet;

            ActionReport action = null;

            // check the bet is in a valid range: a bet over the maximum, or short of a call or of a
            // raise while chips remain, is refused and counts as no bet (a check, or a fold when a
            // bet is owed)
            if (bet > bet_info.maxBet)
            {
                GMscript.print("Error in  getBet() bet>maxBet");
                bet = 0;
                tot = p.totalBetInStreet;
            }

            else if (tot != lastBet && bet > 0 && bet < p.money && (tot < lastBet || bet < bet_info.minBet))
            {
                GMscript.print("Error in  getBet() bet< allPlayers[pIndex].money ");
                bet = 0;
                tot = p.totalBetInStreet;
            }
            // The hand total grows before the action is classed; a refused bet has already been
            // set to 0, so it adds nothing.
            p.totalBet += bet;
            // Fold 
            if (tot < lastBet && bet == 0)
            {
                // player Out
                p.Out = true;
                // A folded seat is marked Passive as well as out and is removed from the list of
                // players still in.
                p.state = Enums.PlayerState.Passive;
                this.playingPlayers.Remove(p);
                action = new ActionReport(p.clone(), Enums.Action.Fold, bet, 0);
                this.allActionsInStreet.Add(new ActionInfo(p.id, Enums.Action.Fold));

                // divide the bet in between the rest of the players
                int playersCount = 0;
                foreach (PlayerInfo b in this.playingPlayers)
                {
                    if (b.state != Enums.PlayerState.AllIn)
                        playersCount++;
                }
                // Shares the folder's hand total among the remaining players who are not all in,
                // or among all remaining players if every one is all in. For example, 30 from a
                // folder with three such players adds 10 to each `totalBet`. Only `totalBet`
                // changes, so the share matters only when side pots are sliced.
                foreach (PlayerInfo b in this.playingPlayers)
                {
                    if (b.state != Enums.PlayerState.AllIn || playersCount == 0)
                        b.totalBet += p.totalBet / (playersCount == 0 ? this.playingPlayers.Count : playersCount);
                }
            }
            // Call
            else if (tot == lastBet || (bet > 0 && tot < lastBet && p.money - bet == 0))
            {
                // Passive means the seat has acted; a call that uses up the whole stack while
                // short of `lastBet` is accepted as an all-in call.
                p.state = Enums.PlayerState.Passive;
                // money reduction
                p.money -= bet;
                p.totalBetInStreet += bet;
                // The ratio is taken before this bet is added to the pot further down.
                action = new ActionReport(p.clone(), (bet > 0) ? Enums.Action.Call : Enums.Action.Check, bet, bet / this.getPot());
                this.allActionsInStreet.Add((bet > 0) ? new ActionInfo(p.id, Enums.Action.Call) : new ActionInfo(p.id, Enums.Action.Check));
                if (bet > 0)
                    this.NumOfCallsAfterLastRaise++;

            }
            // Raise
            else if ((bet >= bet_info.minBet) // raise
                || (bet > 0 && tot > lastBet && p.money - bet == 0)) // all in raise
            {
                // money reduction
                p.money -= bet;
                p.totalBetInStreet += bet;
                p.state = Enums.PlayerState.Passive;
                // A raise reopens the betting: every other seat still in and not all in becomes
                // Active and must act again. The check compares ids with the seat index.
                foreach (PlayerInfo other in allPlayers)
                {
                    if (!other.Out && other.id != pIndex && other.state != Enums.PlayerState.AllIn)
                        other.state = Enums.PlayerState.Active;
                }
                lastBet = p.totalBetInStreet;
                action = new ActionReport(p.clone(), Enums.Action.Raise, bet, bet / this.getPot());


                // `lastRaiser` is -1 at the start of each hand, so only the second and later pre
                // flop raises record a re-raiser.
                if (this.lastRaiser != -1 && this.street == Enums.Street.PREFLOP)
                    this.pf3betterIndex = pIndex;
                this.lastRaiser = pIndex;
                this.lastRaiserInStreet = this.lastRaiser;
                this.allRaisersInStreet.Add(this.lastRaiser);
                if (this.get_user_index() != this.lastRaiser)
                    this.lastRaiserInStreetNotUser = this.lastRaiser;
                this.numOfRaisersInStreert++;
                // Only the first raise of the pre flop street adds to the running total behind
                // `averagePreFlopFirstBet`.
                if (this.street == Enums.Street.PREFLOP && this.numOfRaisersInStreert == 1)
                    this.totalPreFlopBet += bet;
                this.allActionsInStreet.Add(new ActionInfo(p.id, Enums.Action.Raise));
                this.NumOfCallsAfterLastRaise = 0;

                // Keeps only the latest raise's chips for the street, overwriting any earlier
                // raise.
                this.RaisesPerStreet[(int)this.street] = bet;
                this.NumOfRaisesPerStreet[(int)this.street]++;

                if (p.id == get_user_index())
                    this.userRaiseInStreet = true;

            }
            else
            {
                GMscript.print("Error in getBet() unexpected bet sum " + bet);
            }



            // settle the pot
            if (bet > 0) mainPot += bet;
            // A seat left with less than a big blind is treated as all in, both in its live state
            // and in the clone sent with the report.
            if (p.money < big && !p.Out)
            {
                p.state = Enums.PlayerState.AllIn;
                action.player.state = Enums.PlayerState.AllIn;
            }
            allInSet();

            // settle the GUI
            notifySubscribers(action);

            // When `reomveFoldSubscribers` is on, the subscriber whose `sid` matches a seat that
            // folded or went all in is suspended until the next `init`, except the user's.
            if (EngineConfig.reomveFoldSubscribers && (action.actionType == Enums.Action.Fold || action.actionType == Enums.Action.AllInCall || action.actionType == Enums.Action.AllInRaise))
            {
                for (int k = subscribers.Count - 1; k >= 0; k--)
                {
                    if (subscribers[k].sid == action.player.id && subscribers[k].sid != this.get_user_index())
                        SuspendSubscriber(subscribers[k]);
                }

            }

            // settle the agr bar
            if (action.player.id == get_user_index() && allPlayers[action.player.id].statistic != null)
                action.agrBarVal = allPlayers[action.player.id].statistic.agrBarVal;
            else
                action.agrBarVal = -1;

            return action;
        } // getBet()

        // set the alll in state in the game
        private void allInSet()
        {
            // Counts seats still in that can cover a big blind. With fewer than two, the table is
            // all in: seats that have already acted become AllIn, while Active seats keep their
            // state so they can still respond.
            int pCount = 0;
            foreach (PlayerInfo p in allPlayers)
            {
                if (!p.Out && p.money >= big)
                    pCount++;
            }
            if (pCount < 2)
            {
                allInState = true;
                foreach (PlayerInfo p in allPlayers)
                {
                    if (!p.Out && p.state == Enums.PlayerState.Passive)
                        p.state = Enums.PlayerState.AllIn;
                }
            }

        }//allInSet()

        public void newStreet()
        {
            // In the all-in state the current seat is not moved, because `nextPlayer` may find no
            // eligible seat.
            if (!allInState)
                curPlayerIndex = nextPlayer(dealerId);
            foreach (PlayerInfo p in allPlayers)
                p.totalBetInStreet = 0;
            // refreshing all states in the game
            int playerCount = 0;
            // If at most one remaining seat can still bet, it is set to AllIn so the street needs
            // no action.
            foreach (PlayerInfo p in allPlayers)
            {
                if (!p.Out && p.state != Enums.PlayerState.AllIn)
                    playerCount++;
            }
            foreach (PlayerInfo p in allPlayers)
            {
                if (!p.Out && p.state != Enums.PlayerState.AllIn)
                    p.state = (playerCount > 1) ? Enums.PlayerState.Active : Enums.PlayerState.AllIn;
            }
            lastBet = 0;
            streetAction.Clear();
            allActionsInStreet = new List<ActionInfo>();
            lastRaiserInStreet = -1;
            allRaisersInStreet = new List<int>();
            lastRaiserInStreetNotUser = -1;
            // `lastRaiser` is cleared only if the street that just ended had no raise, so
            // `lastRaiserPrvStreet` ends up as that street's raiser or -1.
            if (numOfRaisersInStreert == 0)
                lastRaiser = -1;
            numOfRaisersInStreert = 0;
            lastRaiserPrvStreet = lastRaiser;
            // Counts every seat that is not out, including all-in seats.
            numOfPlayersInStartOfStreet = this.activePlayersCount();
            playingPlayersInStartOfStreet = new List<PlayerInfo>();
            NumOfCallsAfterLastRaise = 0;
            // `playingPlayers` is null until the first `init` builds it, which is why the copy is
            // guarded.
            if (playingPlayers != null)
                foreach (PlayerInfo p in playingPlayers)
                {
                    playingPlayersInStartOfStreet.Add(p);
                }
            minRaise = big;
            userRaiseInStreet = false;
        }

        /// <summary>
        /// Counts every seat that is not out, whether all in or not.
        /// </summary>
        public int activePlayersCount()
        {
            int count = 0;
            foreach (PlayerInfo p in allPlayers)
            {
                if (!p.Out)
                    count++;
            }
            return count;
        }

        private int nextPlayer(int curPlayer)
        {
            // Walks clockwise to the next seat that is neither out nor all in. It returns -1 when
            // it comes back round to `curPlayer`, including when `curPlayer` is the only eligible
            // seat.
            int nextP = (curPlayer + 1) % this.numOfPlayers;
            while (allPlayers[nextP].Out || allPlayers[nextP].state == Enums.PlayerState.AllIn)
            {
                nextP = (nextP + 1) % this.numOfPlayers;
                if (nextP == curPlayer)
                {
                    GMscript.print("Error in nextPlayer()");
                    return -1;
                }
            }
            return nextP;
        } // nextPlayer()

        // checks id all playing players already done their actions in the current street
        // notify -- if true, a FinishRound report will be sent to the subscribers
        public bool finishRound(bool notify)
        {
            // An Active seat has not acted since the last raise, so the street cannot be over.
            foreach (PlayerInfo p in allPlayers)
            {
                if (!p.Out && p.state == Enums.PlayerState.Active)
                    return false;
            }
            if (notify)
            {
                DealerReport report = new DealerReport(Enums.DealerReportKind.FinishRound);
                notifySubscribers(report);
            }
            return true;
        } // finishRound()

        // returns true if only one player is active
        private bool finishGame(bool notify)
        {
            // Fewer than two seats not out means the hand is won. With `notify` set, subscribers
            // are told and `finish` is raised.
            int count = 0;
            foreach (PlayerInfo p in allPlayers)
            {
                if (!p.Out)
                    count++;
            }

            if (notify && count < 2)
            {
                DealerReport report = new DealerReport(Enums.DealerReportKind.FinishRound);
                notifySubscribers(report);

                this.finish = true;
            }
            return (count < 2);
        } // finishGame()

        // update the StatisticObs with the new users money according to his latest win
        public void updateStatMoney()
        {
            // Sends every seat's current stack to the subscribers, one report per seat.
            foreach (PlayerInfo p in allPlayers)
            {
                UpdateMoneyReport report = new UpdateMoneyReport(p, p.money);
                notifySubscribers(report);
            }
        } // updateStatMoney()

        // checks if a short stack exists in the game
        public bool shortStack()
        {
            int count = 0;
            // Counts the players still in whose stack is more than half the pot. With a pot of 200
            // and stacks of 150, 80 and 60, only one counts, so the result is true.
            foreach (PlayerInfo p in playingPlayers)
            {
                if (p.money > (this.getPot() / 2))
                    count++;
            }
            return (count < 2);
        } // shortStack()

        // checks if the round is finished or only one player is left
        public bool onePlayer()
        {
            int count = 0;
            foreach (PlayerInfo p in allPlayers)
            {
                if (!p.Out)
                    count++;
            }
            // True when nobody is left to act on this street, even if several players remain.
            if (finishRound(false))
                return true;
            return (count <= 1);
        } // onePlayer()

        public double getPot()
        {
            return mainPot;
        } // getPot()

        public Enums.Street getStreet()
        {
            return street;
        } // getStreet()

        public int playerIndexInGame(int id)
        {
            int count = 0;
            int i = id;
            // Counts the steps from `id` round to the dealer and subtracts that from the table
            // size. With 6 seats and the dealer at 2, seat 3 gives 1 and seat 2 gives 6, so a
            // higher value acts later after the flop.
            while (i != dealerId)
            {
                i = (i + 1) % this.numOfPlayers;
                count++;
            }
            return this.numOfPlayers - count;
        } // playerIndexInGame()

        public Enums.Position getPosition(int id)
        {
            List<PlayerInfo> playersInStreet = playingPlayers;
            int index = 0;
            bool find = false;
            // When someone has raised on this street, any seat that comes before the raiser in
            // this ordering is FIRST, whatever its place in the list.
            if (lastRaiserInStreet != -1 && playerIndexInGame(id) < playerIndexInGame(lastRaiserInStreet))
                return Enums.Position.FIRST;

            // Otherwise the position comes from the seat's index among the players who started the
            // street, and a seat not found there is OUT.
            foreach (PlayerInfo p in playingPlayersInStartOfStreet)
            {
                if (p.id == id)
                {
                    find = true;
                    break;
                }
                index++;
            }
            if (!find)
                return Enums.Position.OUT;

            int size = playingPlayersInStartOfStreet.Count;
            if (size < 2)
            {
                return Enums.Position.LAST;
            }
            else if (size == 2)
            {
                return (index == 0) ? Enums.Position.FIRST : Enums.Position.LAST;
            }
            else if (size == 3)
            {
                return (index == 0) ? Enums.Position.FIRST : (index == 2) ? Enums.Position.LAST : Enums.Position.MIDDLE;
            }
            else if (size == 4)
            {
                return (index == 0) ? Enums.Position.FIRST : (index < 3) ? Enums.Position.MIDDLE : Enums.Position.LAST;
            }
            else if (size == 5)
            {
                // The buckets grow with the table. For example, 6 players give indices 0 to 1
                // FIRST, 2 to 4 MIDDLE and 5 LAST, and 7 or more give 0 to 3 FIRST, 4 to 5 MIDDLE
                // and the rest LAST.
                return (index < 2) ? Enums.Position.FIRST : (index < 4) ? Enums.Position.MIDDLE : Enums.Position.LAST;
            }
            else if (size == 6)
            {
                return (index < 2) ? Enums.Position.FIRST : (index < 5) ? Enums.Position.MIDDLE : Enums.Position.LAST;
            }
            else
            {
                return (index < 4) ? Enums.Position.FIRST : (index < 6) ? Enums.Position.MIDDLE : Enums.Position.LAST;
            }
        } // getPosition(int id)

        // gets the betting options for the player with an index parameter
        public BetInfo getBetInfo(int pIndex)
        {
            PlayerInfo player = allPlayers[pIndex];
            double max = 0;
            // Here toCall is the amount needed to call, BetInfo's second argument.
            double toCall = lastBet - player.totalBetInStreet;

            double maxBet;
            // On an unopened street, the most the player can put in is capped at the largest stack
            // among the other players still in. A stack of 500 against 300 and 200 can bet at most
            // 300.
            if (numOfRaisersInStreert == 0 && !allInState)
            {
                foreach (PlayerInfo pl in playingPlayers)
                {
                    if (pl.id != pIndex && max < pl.money)
                        max = pl.money;
                }
                maxBet = (player.money > max) ? max : player.money;
            }
            else if (numOfRaisersInStreert == 0 && allInState)
            {
                // When the table is all in and nothing has been raised, the player may only put in
                // the amount owed.
                maxBet = toCall;
            }
            else if (allInState)
            {
                // After a raise in the all-in state, the player can at most call, limited by the
                // stack.
                maxBet = Math.Min(player.money, toCall);
            }
            else
            {
                maxBet = player.money;
            }

            // The minimum is one big blind when nothing is owed; otherwise it is twice the amount
            // owed. With `lastBet` at 40 and 10 already in, 30 is owed and the minimum is 60.
            double minBet = lastBet == 0 || lastBet - player.totalBetInStreet == 0 ? this.big : 2 * (lastBet - player.totalBetInStreet);

            BetInfo toBet = new BetInfo(maxBet, toCall, minBet);
            // make sure everything is consistent
            if (toBet.minBet > toBet.maxBet)
                toBet.minBet = toBet.maxBet;
            if (toBet.toCall > toBet.minBet)
                toBet.toCall = toBet.minBet;
            return toBet;
        } // getBetInfo()


        /// <summary>
        /// Uses 3 big blinds while `gameNum` is below 10; after that it divides the running pre
        /// flop total by `gameNum`.
        /// </summary>
        public double averagePreFlopFirstBet()
        {
            // default value
            if (gameNum < 10)
                return 3 * big;

            // else, we calculate the average
            return totalPreFlopBet / gameNum;
        }

        /// <summary>
        /// Counts the players still in who can bet. The user's seat is judged by the stack left
        /// after the given action, the others by their current money. The result is true if fewer
        /// than two can bet, or if the user has nothing left.
        /// </summary>
        public bool allInAfterBet(XPlayer_action userAction)
        {

            // check if we have only on player left that may bet 
            int countPlayers = 0;
            foreach (PlayerInfo p in playingPlayers)
            {
                if (p.money > 0 && !p.user)
                {
                    countPlayers++;
                }
                else if (p.user && userAction.money_left > 0)
                {
                    countPlayers++;
                }
            }

            // if all players are all in, or the user is all in as well
            return countPlayers < 2 || userAction.money_left <= 0;

        }

        /// <summary>
        /// True while the user's seat is still among the players in the hand.
        /// </summary>
        public bool userPlay()
        {

            foreach (PlayerInfo p in playingPlayers)
            {
                if (p.user)
                {
                    return true;
                }
            }
            return false;
        }




        //  class SidePot used for settling the pot on the find winner function
        private class SidePot
        {

            /// <summary>
            /// `sum` holds the pot's chips and `players` holds the players eligible to win it.
            /// </summary>
            public double sum;
            public List<PlayerInfo> players;

            public SidePot(double sum, List<PlayerInfo> players)
            {
                this.sum = sum;
                // The constructor copies the list, so later changes to the caller's list do not
                // change who is eligible.
                this.players = new List<PlayerInfo>();
                foreach (PlayerInfo p in players)
                {
                    this.players.Add(p);
                }
            }


            /// <summary>
            /// Eligibility is checked by player id with a linear scan.
            /// </summary>
            public bool hasId(int id)
            {
                foreach (PlayerInfo pl in players)
                {
                    if (pl.id == id)
                        return true;
                }
                return false;
            }
        } // SidePot




    } // class Dealer
} // namespace PokerBot
