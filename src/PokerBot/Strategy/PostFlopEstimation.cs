/*
 * Estimates opponent aggression and hand strength after the flop for a poker bot. An instance
 * subscribes to a dealer and turns each postflop raise or call into an aggression score from 0 to
 * 10, kept as a running total across streets and as a per-street value that a StreetDone report
 * resets. The other methods are Monte Carlo simulations: each run builds a fresh deck, removes the
 * known cards, completes a board shared by all hands, compares hands with Compare.strongest and
 * tallies a win, loss or tie. Tallies end up in PFEStatisticResult as fractions of the run count,
 * while post2sd searches for a random two-player spot inside an equity band and returns that
 * equity. Most simulation loops publish progress in EngineConfig.optionPbVal, and several stop
 * early once EngineConfig.destroyed is set.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Global;

namespace PokerBot.Strategy
{
    class PostFlopEstimation : Subscriber
    {

        /// <summary>
        /// Big blind size copied from the dealer each time betAgression runs; bet sizes are
        /// measured in multiples of it.
        /// </summary>
        private double bigSize;
        /// <summary>
        /// Dealer this instance subscribed to; dealerEvent, betAgression and callAgression read the
        /// street, pot and big blind from it.
        /// </summary>
        private Dealer dlrPtr;
        public PostFlopEstimation(Dealer dlrPtr,int sid)
            : base(sid)
        {
           
            this.dlrPtr = dlrPtr;
            dlrPtr.AddSubscriber(this);
            agrresion = 0;
            raises = 0;
            curStreetRaise = 0;
            curStreeAgr = 0;
        }
        /// <summary>
        /// Leaves dlrPtr unset and does not subscribe, so dealerEvent and the aggression helpers
        /// need the other constructor; inRange and the simulation methods never read dlrPtr.
        /// </summary>
        public PostFlopEstimation(int sid)
            : base(sid)
        { }

        /// <summary>
        /// Capped at 10.
        /// </summary>
        public int agrresion { get; private set; }
        /// <summary>
        /// Count of postflop raises over this object's lifetime; a street change does not reset it,
        /// and it raises the weight of every later raise and call.
        /// </summary>
        public int raises { get; private set; }

        /// <summary>
        /// Raise count for the current street only; it goes back to zero on a StreetDone report.
        /// </summary>
        public int curStreetRaise { get; private set; }
        /// <summary>
        /// Aggression for the current street only, capped at 10 and reset to zero on a StreetDone
        /// report.
        /// </summary>
        public int curStreeAgr { get; private set; }


        public override void dealerEvent(DealerReport report)
        {
            if (report == null)
            { GMscript.print("Error report == null"); }

            // Reports that arrive while the dealer is on the preflop street change nothing.
            if (dlrPtr.getStreet() == Enums.Street.PREFLOP)
                return;
            if (report.reportKind == Enums.DealerReportKind.StreetDone)
            {
                curStreetRaise = 0;
                curStreeAgr = 0;
            }

            if (report.reportKind == Enums.DealerReportKind.Action)
            {
                // Action reports are cast to ActionReport to read the action type and the amount
                // in LastSum.
                var arep = (ActionReport)report;

                if (arep.actionType == Enums.Action.Raise)
                {
                    // raises is incremented before the multiplier below, so the first raise gets
                    // mult 1, the second 1.5 and the third 2.
                    raises++;
                    curStreetRaise++;
                    // Example: with a big blind of 2, a bet of 30 is 15 big blinds and scores
                    // round(0.333 * 15) = 5, whatever the pot.
                    double cBettAgr = betAgression(arep.LastSum, dlrPtr.getPot());
                    double mult = 0.5 + raises * 0.5;
                    cBettAgr *= mult;
                    var cb = Math.Floor(Math.Min(10, cBettAgr));
                    // The running score becomes the larger of old score plus sqrt(cb) and cb
                    // itself, truncated; e.g. old 3 and cb 5 give max(5.236, 5), stored as 5,
                    // while old 6 and cb 4 give 8.
                    var val = agrresion + Math.Sqrt(cb);
                    agrresion = (int)Math.Max(val, cb);
                    // Unlike the running score, the street score is replaced by this raise's value
                    // rather than added to.
                    curStreeAgr = (int)Math.Floor(Math.Min(10, cBettAgr));
                    if (agrresion > 10) agrresion = 10;
                    if (curStreeAgr > 10) curStreeAgr = 10;
                }
                else if (arep.actionType == Enums.Action.Call)
                {
                    // Calls are weighted by 1 plus 0.5 per raise seen so far, so after one raise a
                    // call counts 1.5 times its base value.
                    double cCallAgr = callAgression(arep.LastSum, dlrPtr.getPot());
                    double mult = 1 + raises * 0.5;
                    cCallAgr *= mult;
                    // Example: running score 5, a 15-big-blind call into a pot of 100 returns 5 /
                    // 2 = 2, times 1.5 gives 3, so the score becomes 8; both totals are then
                    // capped at 10.
                    agrresion += (int)Math.Floor(Math.Min(10, cCallAgr));
                    curStreeAgr += (int)Math.Floor(Math.Min(10, cCallAgr));
                    if (agrresion > 10) agrresion = 10;
                    if (curStreeAgr > 10) curStreeAgr = 10;
                }
            }

        }

        /// <summary>
        /// Maps a bet to an integer from 0 to 10: 150 big blinds or more scores 10; 15 or fewer
        /// scores a third of the blind count, e.g. 9 BB gives round(2.997) = 3; in between the
        /// score is tenths of the pot, e.g. a 40 BB bet into a pot twice its size gives 5.
        /// </summary>
        private int betAgression(double bet, double pot)
        {
            bigSize = dlrPtr.big;
            double potR = bet / pot;
            double bb = bet / bigSize;


            if (bb >= 150)
                return 10;
            else if (bb <= 15)
                return (int)Math.Round(0.333 * bb);
            else
                return (int)Math.Min(10, Math.Round(potR * 10));
        }

        /// <summary>
        /// A call counts as large only when it is positive, more than 10 big blinds and more than
        /// 15% of the pot; then it is worth half the current running score, rounded down by integer
        /// division, otherwise a flat 1.
        /// </summary>
        private int callAgression(double bet, double pot)
        {
            if (bet > 0 && bet / dlrPtr.big > 10 && bet / pot > 0.15)
                return (agrresion / 2);
            return 1;
        }


        /// <summary>
        /// Estimates how often the given cards beat num_of_oponnent random hands over
        /// EngineConfig.statRuns() deals; cards holds the two hole cards first, then any board
        /// cards, and OpMinHandRange and 14 are passed to get_random_hole_cards to choose the
        /// opponents' hole cards.
        /// </summary>
        public static PFEStatisticResult calc(List<PokerBot.Game.Card> cards, int num_of_oponnent, int OpMinHandRange, bool completeTo7)
        {
            int win = 0;
            int lose = 0;
            int even = 0;

            for (int i = 0; i < EngineConfig.statRuns(); i++)
            {
                PokerBot.Game.Deck myDeck = new PokerBot.Game.Deck(EngineConfig.random());
                // The known cards are taken out of each fresh deck so they cannot be dealt again
                // in that run.
                myDeck.removeCards(cards);
                PokerBot.Game.Hand goodGuy = new PokerBot.Game.Hand();
                
                for (int j = 0; j < cards.Count; j++ )
                {
                    // The flag is false for the first two cards and true for the rest, the same
                    // split this file uses between hole cards and shared board cards.
                    goodGuy.add_card(cards[j], j > 1);                    
                }
                if (completeTo7)
                {
                    // With completeTo7 the board is filled randomly until the hand holds seven
                    // cards; otherwise hands are compared on the cards given.
                    while (goodGuy.Cards.Count < 7)
                        goodGuy.add_card(myDeck.random_card(true), true);
                }

                List<PokerBot.Game.Hand> opponents = new List<PokerBot.Game.Hand>();
                for (int j = 0; j < num_of_oponnent; j++)
                {
                    opponents.Add(new PokerBot.Game.Hand());
                }

                foreach (PokerBot.Game.Hand p in opponents)
                {
                    PokerBot.Game.Hand holeCards = myDeck.get_random_hole_cards(OpMinHandRange, 14);

                    p.add_card(holeCards.card0, false);
                    p.add_card(holeCards.card1, false);
                    // Opponents share the hero's board: every card from index 2 on is copied into
                    // each opponent hand.
                    for (int j = 2; j < goodGuy.Cards.Count; j++)
                    {
                        p.add_card(goodGuy.Cards[j], true);
                    }
                }
                List<int> res = new List<int>();
                for (int j = 0; j < opponents.Count; j++)
                {
                    res.Add(PokerBot.Game.Compare.strongest(goodGuy.Cards, opponents[j].Cards));
                }

                // One loss against any opponent makes the deal a loss; otherwise a tie with any
                // opponent makes it a tie; only beating everyone is a win. With two opponents, [1,
                // 0] is a tie and [1, -1] a loss.
                if (res.Any(e => e == -1)) lose++;
                else if (res.Any(e => e == 0)) even++;
                else win++;

            }
            // Counts become fractions here, e.g. 600 wins in 1000 runs give win 0.6.
            return new PFEStatisticResult(win,lose,even,EngineConfig.statRuns());
        }



        /// <summary>
        /// Computes win, tie and loss shares for every player at showdown over runs random
        /// completions; results[k] belongs to players[k].
        /// </summary>
        public static  List<PFEStatisticResult> oddsCalc2SD(List<PlayerInfo> players, int runs)
        {

            List<PFEStatisticResult> results = new List<PFEStatisticResult>();
            for (int i = 0; i < players.Count; i++)
            {
                results.Add(new PFEStatisticResult());
            }


            int interval = 1;
            for (double i = 0; i < runs / interval && !EngineConfig.destroyed; i++)
            {
                // Progress is reported as a fraction of EngineConfig.potOddsRuns, not of runs.
                EngineConfig.optionPbVal = i / EngineConfig.potOddsRuns;
                // initialize the deck
                PokerBot.Game.Deck mydeck = new PokerBot.Game.Deck(EngineConfig.random());

                //set players hand
                List<PokerBot.Game.Hand> all7Hands = new List<PokerBot.Game.Hand>();//containing all hands
                int index = 0;//will indicate first hand
                foreach (var player in players)
                {
                    // update7 runs first so all7 holds each player's current known cards, and
                    // every player's cards leave the deck before any random card is drawn.
                    player.update7();
                    mydeck.removeCards(player.all7);


                }
                foreach (var player in players)
                {
                    PokerBot.Game.Hand tempPlayer = new PokerBot.Game.Hand();

                    for (int j = 0; j < player.all7.Count; j++)
                    {
                        tempPlayer.add_card(player.all7[j], j > 1);
                    }

                    // Only the first hand draws random cards; each later hand copies the first
                    // hand's cards from index players[0].all7.Count onward, so all hands share one
                    // runout. This lines up only when every player has the same number of known
                    // cards, e.g. five each on the flop, where cards 5 and 6 of the first hand are
                    // copied.
                    int slot = players[0].all7.Count;
                    while (tempPlayer.Cards.Count < 7)
                    {
                        if (index == 0)
                        {
                            tempPlayer.add_card(mydeck.random_card(true), true);
                        }
                        else
                        {
                            tempPlayer.add_card(all7Hands[0].Cards[slot], true);

                            slot++;
                        }
                    }

                    all7Hands.Add(tempPlayer);
                    index++;
                }


                //compare every hand to each opponent
                int y = 0;// indicate current hand in all7Hands
                // Each hand is compared with every other hand using the same any-loss, then
                // any-tie rule as calc; y keeps results in the order of players.
                foreach (var tempPlayer in all7Hands)
                {

                    List<int> res = new List<int>();
                    List<PokerBot.Game.Hand> opponents = new List<PokerBot.Game.Hand>();
                    foreach (var en in all7Hands)
                    {
                        if (en != tempPlayer)
                            opponents.Add(en);
                    }

                    for (int j = 0; j < opponents.Count; j++)
                    {
                        res.Add(PokerBot.Game.Compare.strongest(tempPlayer.Cards, opponents[j].Cards));
                    }

                    if (res.Any(e => e == -1))
                    {
                        results[y].lose++;
                    }
                    else if (res.Any(e => e == 0))
                    {
                        results[y].even++;
                    }
                    else
                    {
                        results[y].win++;
                    }

                    y++;

                }

            }

            // Each tally is divided by the run count, turning counts into shares.
            foreach (var en in results) en.update((runs / interval));
            return results;


        }

        /// <summary>
        /// Tests whether two hole cards fall in a preset starting-hand range; values run up to 14
        /// for an ace, and series is compared as the suit.
        /// </summary>
        public bool inRange(Enums.RangeType range, PokerBot.Game.Card c1, PokerBot.Game.Card c2)
        {
            // Cards are ordered by value so the rules below test the higher and lower card without
            // checking both orders; on a pair c2 becomes big.
            PokerBot.Game.Card big, small; //better to know whats bigger 
            if (c1.value > c2.value) { big = c1; small = c2; }
            else { big = c2; small = c1; }

            if (range == Enums.RangeType.Any)
                return true;
            if (range == Enums.RangeType.VeryWide)
            {
                // Example: suited 8-7 passes as connected, K-Q always passes, and A-5 passes only
                // when suited.
                if (((c1.value == c2.value) || //pair
                    (big.value == 14 && c1.series == c2.series) ||//suited ace
                    (big.value == 13 && small.value == 12) ||// Q K
                    (big.value == 14 && small.value >= 9) || //ace with 9 or better
                    ((small.value + 1 == big.value) && c1.series == c2.series))) //connected with same suit                                                              
                { return true; }
            }
            else if (range == Enums.RangeType.Wide)
            {
                // Wide keeps pairs of eight or higher, A-J, A-Q, A-K and K-Q, regardless of suit.
                if ((c1.value == c2.value && c1.value >= 8) || //pair
                    (big.value == 14 && small.value >= 11) || // [A,K] [A,Q] [A,J]
                    (big.value == 13 && small.value == 12)) //[K,Q]
                { return true; }
            }
            else if (range == Enums.RangeType.Narrow)
            {
                // Narrow keeps only pairs of queens or higher and A-K.
                if ((c1.value == c2.value && c1.value >= 12) || //pair
                    (big.value == 14 && small.value == 13)) //[A,K]
                { return true; }
            }
            // Any range value not tested above returns false.
            return false;
        }
        /// <summary>
        /// Estimates the showdown share of info.p1 against info.p2 over EngineConfig.potOddsRuns
        /// deals, where a player not flagged as user gets fresh random hole cards from info.range
        /// on each deal.
        /// </summary>
        public List<PFEStatisticResult> rangeCalc2SD(OdssINfo info)
        {

            Random rand = EngineConfig.random();
            List<PFEStatisticResult> results = new List<PFEStatisticResult>();

            List<PlayerInfo> players = new List<PlayerInfo>();
            players.Add(info.p1);
            players.Add(info.p2);

            for (int i = 0; i < players.Count; i++)
            {
                results.Add(new PFEStatisticResult());
            }

            PokerBot.Game.Card computerC1, computerC2;
            int interval = 1;
            for (double i = 0; i < EngineConfig.potOddsRuns / interval && !EngineConfig.destroyed; i++)
            {
                EngineConfig.optionPbVal = i / EngineConfig.potOddsRuns;
                PokerBot.Game.Deck mydeck = new PokerBot.Game.Deck(rand);
                List<PokerBot.Game.Hand> all7Hands = new List<PokerBot.Game.Hand>();
                computerC1 = null; computerC2 = null;

                int index = 0;
                foreach (var player in players)
                {
                    if (!player.user)
                    {
                        // Pairs are drawn until one falls in the range and the two cards differ;
                        // computerC1 is put back with insertCard inside the loop, and the chosen
                        // pair is then set on the player, whose all7 is removed from the deck
                        // after update7.
                        do
                        {
                            computerC1 = mydeck.random_card(true);
                            computerC2 = mydeck.random_card(false);
                            mydeck.insertCard(computerC1);
                        } while (!inRange(info.range, computerC1, computerC2) || computerC1 == computerC2);
                        // all7 is cleared before setCards so cards from the previous deal do not
                        // carry over.
                        player.all7.Clear();

                        player.setCards(computerC1, computerC2);
                    }


                    player.update7();
                    mydeck.removeCards(player.all7);


                }
                foreach (var player in players)
                {
                    PokerBot.Game.Hand tempPlayer = new PokerBot.Game.Hand();

                    for (int j = 0; j < player.all7.Count; j++)
                    {
                        tempPlayer.add_card(player.all7[j], j > 1);
                    }

                    // Same fill rule as oddsCalc2SD: the first hand draws random cards and the
                    // other copies them from index players[0].all7.Count on.
                    int slot = players[0].all7.Count;
                    while (tempPlayer.Cards.Count < 7)
                    {
                        if (index == 0)
                        {
                            tempPlayer.add_card(mydeck.random_card(true), true);
                        }
                        else
                        {
                            tempPlayer.add_card(all7Hands[0].Cards[slot], true);

                            slot++;
                        }
                    }

                    all7Hands.Add(tempPlayer);
                    index++;
                }



                int y = 0;
                foreach (var tempPlayer in all7Hands)
                {

                    List<int> res = new List<int>();
                    List<PokerBot.Game.Hand> opponents = new List<PokerBot.Game.Hand>();
                    foreach (var en in all7Hands)
                    {
                        if (en != tempPlayer)
                            opponents.Add(en);
                    }

                    for (int j = 0; j < opponents.Count; j++)
                    {
                        res.Add(PokerBot.Game.Compare.strongest(tempPlayer.Cards, opponents[j].Cards));
                    }

                    if (res.Any(e => e == -1))
                    {
                        results[y].lose++;
                    }
                    else if (res.Any(e => e == 0))
                    {
                        results[y].even++;
                    }
                    else
                    {
                        results[y].win++;
                    }

                    y++;
                    // The break stops after the first hand, so only results[0], the share for p1,
                    // is tallied; results[1] stays zero.
                    break;
                }

            }

            // Tallies are divided by the run count to give shares.
            foreach (var en in results) en.update(EngineConfig.potOddsRuns / interval);



            return results;

        }



        /// <summary>
        /// Searches for a random deal where every player in info.playersL holds hole cards scoring
        /// at least 5 in PreFlopEstimation.cardsVal, with a shared flop (or four board cards for
        /// other PotOddType values), that passes highEnough and inPostRange; it returns the first
        /// hand's equity from postStat and appends each dealt hand to the matching player's all7.
        /// </summary>
        public double post2sd(OdssINfo info)
        {
            Random rand = EngineConfig.random();
            List<PlayerInfo> players = new List<PlayerInfo>();
            players.AddRange(info.playersL);
            PokerBot.Game.Deck mydeck;
            List<PokerBot.Game.Hand> all7HandsR = new List<PokerBot.Game.Hand>();

            do
            {
                // Each retry starts from a new deck and new hands, so cards from a rejected deal
                // do not leak into the next one.
                all7HandsR = new List<PokerBot.Game.Hand>();
                mydeck = new PokerBot.Game.Deck(rand);
                
                    foreach (var player in players)
                    {
                        PokerBot.Game.Hand t = new PokerBot.Game.Hand();
                        PokerBot.Game.Card c1,c2;
                        do
                        {
                             c1 = mydeck.random_card(true);
                             c2 = mydeck.random_card(false);
                            mydeck.insertCard(c1);
                        } while (PreFlopEstimation.cardsVal(c1, c2) < 5);
                        // Only the accepted pair is removed from the deck, after the draw loop has
                        // put the first card back.
                        mydeck.removeCards(new List<PokerBot.Game.Card>() { c1, c2 });
                        t.add_card(c1, false);
                        t.add_card(c2, false);
                        all7HandsR.Add(t);
                    }

                

                // Each board card is drawn once and added to every hand, so the board is shared by
                // all players.
                int cAdd = info.potOddsT == Enums.PotOddType.Flop ? 3 : 4;
                for (int i = 0; i < cAdd; i++)
                {
                    var firstCard = mydeck.random_card(true);
                    foreach (var player in all7HandsR)
                    {
                        player.add_card(firstCard, true);

                    }
                }


            } while (!highEnough(info, all7HandsR) || !inPostRange(info,all7HandsR,mydeck));
            // Hole and board cards are removed from the deck before postStat so its runouts draw
            // only unseen cards.
            for (int i = 0; i < all7HandsR.Count; i++)
            {
                mydeck.removeCards(all7HandsR[i].hole_cards);
            }
            mydeck.removeCards(all7HandsR[0].commons_crds);
           
            double postStatVal = postStat(all7HandsR, mydeck, EngineConfig.potOddsRuns);

            for (int i = 0; i < all7HandsR.Count; i++)
            {
                // AddRange appends to whatever all7 already holds; each player gets its hole cards
                // followed by the shared board.
                info.playersL[i].all7.AddRange(all7HandsR[i].Cards);
            }
            return postStatVal;
        }

        /// <summary>
        /// Accepts a spot only if the first hand avoids losing to the second in strictly between
        /// 25% and 45% of 200 random runouts; ties count as not losing. Example: 130 losses give 1
        /// - 130/200 = 0.35, accepted; 100 losses give 0.5, rejected.
        /// </summary>
        private bool inPostRange(OdssINfo info, List<PokerBot.Game.Hand> hands, PokerBot.Game.Deck deck)
        {
            int badOps = 0;
            for (int j = 0; j < 200; j++)
            {
                List<PokerBot.Game.Card> cardsUsed = new List<PokerBot.Game.Card>();
                // The board is completed to five cards, and each drawn card is added to every
                // hand.
                while (hands[0].commons_crds.Count < 5)
                {
                    PokerBot.Game.Card c = deck.random_card(true);
                    cardsUsed.Add(c);
                    foreach (var player in hands)
                    {
                        player.add_card(c, true);
                    }
                }
                // Drawn cards return to the deck at once and leave the hands after the comparison,
                // so deck and hands are unchanged between runouts.
                foreach (var c in cardsUsed)
                {
                    deck.insertCard(c);
                }
                int res = PokerBot.Game.Compare.strongest(hands[0].Cards, hands[1].Cards);
                if (res < 0) badOps++;
               


                foreach (var player in hands)
                {
                    foreach (var c in cardsUsed)
                        player.remove_card(c);
                }
            }
            var retval = 1 - (badOps / 200D);
            return  (retval < 0.45 && retval > 0.25); // (0.25,0.45)

        }
        /// <summary>
        /// Rejects deals where both players hold the same hole-card values in the same order, e.g.
        /// both A-K, then rejects if any hand has fewer outs than info.minStrangth and is not
        /// flagged niceHand by PostFlopRec.
        /// </summary>
        private bool highEnough(OdssINfo info,List<PokerBot.Game.Hand> hands)
        {
            if (hands[0].hole_cards[0].value==hands[1].hole_cards[0].value
                && hands[0].hole_cards[1].value == hands[1].hole_cards[1].value)
            {
                return false;
            }
            for(int i =0 ; i < hands.Count ; i++)
            {
                PostFlopRec postRec = new PostFlopRec();
                var drawType = postRec.rec(hands[i].hole_cards, hands[i].commons_crds);
                if (drawType.outs < info.minStrangth  && !drawType.niceHand)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns hands[0]'s equity against hands[1] over runs random board completions, with a
        /// win counting 1 and a tie 0.5; e.g. 550 wins and 100 ties in 1000 runs give 0.6. The deck
        /// must already exclude every dealt card, and runs of zero gives NaN.
        /// </summary>
        public static double postStat(List<PokerBot.Game.Hand> hands, PokerBot.Game.Deck deck, int runs)
        {
            double win = 0;
            for (double j = 0; j < runs; j++)
            {
                // Progress is reported against EngineConfig.potOddsRuns whatever runs is passed.
                EngineConfig.optionPbVal = j / EngineConfig.potOddsRuns;
                List<PokerBot.Game.Card> cardsUsed = new List<PokerBot.Game.Card>();
                while (hands[0].commons_crds.Count < 5)
                {
                    PokerBot.Game.Card c = deck.random_card(true);
                    cardsUsed.Add(c);
                    foreach (var player in hands)
                    {
                        player.add_card(c, true);
                    }
                }
                foreach (var c in cardsUsed)
                {
                    deck.insertCard(c);
                }
                // Only the first two hands are compared, whatever the length of hands.
                int res = PokerBot.Game.Compare.strongest(hands[0].Cards, hands[1].Cards);
                if (res == 1) win++;
                if (res == 0) win += 0.5;


                foreach (var player in hands)
                {
                    foreach (var c in cardsUsed)
                        player.remove_card(c);
                }

            }
            return win / runs;
        }

        /// <summary>
        /// Estimates how often the player's known cards make a strong enough hand by the flop: each
        /// run fills the hand to five cards and counts a win if PostFlopRec reports 12 or more
        /// outs, a high or over pair, one of the listed two-pair kinds, a set or trips, or handVal
        /// above 3.
        /// </summary>
        public List<PFEStatisticResult> oddsCalc2flop(PlayerInfo player)
        {
            List<PFEStatisticResult> results = new List<PFEStatisticResult>();
            results.Add(new PFEStatisticResult());

            int interval = 1;
            player.update7();
            for (double i = 0; i < EngineConfig.potOddsRuns / interval && !EngineConfig.destroyed; i++)
            {
                EngineConfig.optionPbVal = i / EngineConfig.potOddsRuns;
                try
                {
                    //init deck
                    PokerBot.Game.Deck mydeck = new PokerBot.Game.Deck(EngineConfig.random());
                    int completMethod = 0;//0 = random , 1 == use exist card

                    //init myPlayer
                    mydeck.removeCards(player.all7);
                    PokerBot.Game.Hand goodguy = new PokerBot.Game.Hand();
                    for (int j = 0; j < player.all7.Count; j++)
                    {
                        goodguy.add_card(player.all7[j], j > 1);
                    }

                    int slot = player.all7.Count;
                    // Building stops at five cards, so two hole cards get three random flop cards,
                    // and a player already holding five or more known cards gets none.
                    while (goodguy.Cards.Count < 5)
                    {
                        if (completMethod == 0)
                        {
                            goodguy.add_card(mydeck.random_card(true), true);
                        }
                        else
                        {
                            goodguy.add_card(goodguy.Cards[slot], true);
                            slot++;
                        }
                    }

                    DrawType ans = new PostFlopRec().rec(goodguy.hole_cards, goodguy.commons_crds);
                    if (ans.outs >= 12 || ans.pairType == PairType.high || ans.pairType == PairType.over || ans.towPairsType ==  TowPairsType.topPairGoodKicker ||ans.towPairsType == TowPairsType.high ||ans.towPairsType == TowPairsType.low ||ans.threeType == ThreeType.Set ||ans.threeType == ThreeType.Trips || ans.handVal > 3)
                    {
                        results[0].win++;
                    }
                    else
                    {
                        results[0].lose++;
                    }
                }catch
                {
                    // A run that throws is swallowed and i is decremented, so the failed run is
                    // repeated and EngineConfig.potOddsRuns runs are still tallied.
                    i--;
                }
               


            }

            // Tallies are divided by the run count to give shares.
            foreach (var en in results) en.update((EngineConfig.potOddsRuns / interval));
            return results;
        }

    }
    /// <summary>
    /// Win, loss and tie shares of a simulation, each between 0 and 1 once divided by the run
    /// count.
    /// </summary>
    public class PFEStatisticResult
    {
        public double win;
        public double lose;
        public double even;
        public int indx;
        public PFEStatisticResult()
        {
        }

        /// <summary>
        /// Converts integer counts to shares, e.g. 300 wins, 600 losses and 100 ties over 1000 runs
        /// give 0.3, 0.6 and 0.1; runs of zero yields NaN or infinity from the double division.
        /// </summary>
        public PFEStatisticResult(int win, int lose, int even, int runs)
        {
            double divideTemp = win;
            double divideTemp2 = lose;
            double divideTemp3 = even;
            double tDouble = runs;
            this.win = divideTemp / tDouble;
            this.lose = divideTemp2 / tDouble;
            this.even = divideTemp3 / tDouble;
        }

        /// <summary>
        /// Meant for results built with the default constructor and incremented as counts; each
        /// call divides the current values again.
        /// </summary>
        public void update(double runs)
        {
            this.win = this.win / runs;
            this.lose = this.lose / runs;
            this.even = this.even / runs;
        }
    }
   
}
