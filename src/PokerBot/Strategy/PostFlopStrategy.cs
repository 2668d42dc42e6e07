/*
 * Picks a post-flop bet for one bot player: 0 to fold (or check when nothing is owed), the call
 * amount, or a raise sized by raiseAmount. When nit is set, decision first asks the current
 * street's coach whether a raise, then a call or check, then a fold would be objected to, and
 * returns at once if exactly one option is left. Otherwise it draws random numbers against a raise
 * factor and then a call factor, each read from tables keyed on street, raise counts, position,
 * bucketed opponent aggression and a cached win estimate. refreshWinEstimate keeps sr and draw in
 * step with the cards, game and active players, and floating carries a flop call into the turn
 * tables.
 */
using System;
using System.Collections.Generic;

using PokerBot.Game;
using PokerBot.Strategy;
using static Global.Enums;


using Action = Global.Enums.Action;

namespace PokerBot.Strategy {
    class PostFlopStrategy {

        /// <summary>
        /// Starts at 1.0; the constructor adds a value in [0,1), so it ends in [1,2) and scales
        /// every raise size in raiseAmount.
        /// </summary>
        double agreasive = 1.0;
        /// <summary>
        /// An integer from 0 to 14 drawn once per instance; decision squares loose/50 into
        /// playerInfluence, at most (14/50)² ≈ 0.078, which lowers the random draws and so makes
        /// raising and calling a little more likely.
        /// </summary>
        double loose;
        Dealer dlrPtr;
        Player playerPtr;
        PostFlopEstimation pfe;

        /// <summary>
        /// Chance of just calling, on flop or turn, with a raise factor of 1 or more when calling
        /// is allowed and the bot was not the last raiser.
        /// </summary>
        double slow_play_factor = 0.5;

        /// <summary>
        /// Cached win estimate. raiseFactor and callFactor recompute it only when the card count,
        /// game number or active player count changes.
        /// </summary>
        PFEStatisticResult sr;
        /// <summary>
        /// Keys compared by refreshWinEstimate together with prv_active_players; -1 never equals a
        /// real card count.
        /// </summary>
        int prv_cards_count = -1, prvGameNum;

        /// <summary>
        /// Replaced on every flop, turn or river decision; it is read only when nit is set.
        /// </summary>
        Coaching.ICoacing streetCoach;

        List<Card> cards;

        int prv_active_players = -1;

        /// <summary>
        /// Set only by callFlop and cleared by decision on any street other than the turn, so it
        /// reaches R_turnUnRaised and R_turnRaised only on the turn.
        /// </summary>
        bool floating = false;
        /// <summary>
        /// Probability that callFlop floats a weak hand instead of giving up.
        /// </summary>
        double float_factor = 0.2;

        /// <summary>
        /// Cached PostFlopRec result; refreshWinEstimate nulls it whenever sr is recomputed, so
        /// drawCnt rebuilds it for new cards.
        /// </summary>
        DrawType draw;

        double toCall;
        double minRaise;

        /// <summary>
        /// The player at get_user_index, fetched again on each decision and read for statistics and
        /// hole cards.
        /// </summary>
        PlayerInfo user;

        public PostFlopStrategy(Dealer dlrPtr, Player playerPtr) {
            this.dlrPtr = dlrPtr;
            this.playerPtr = playerPtr;
            // Its agrresion value is bucketed into 0–3 by raiseFactor and callFactor to pick table
            // rows.
            this.pfe = new PostFlopEstimation(dlrPtr, playerPtr.id);
            this.loose = EngineConfig.oneTimeRandom.Next(15);

            this.agreasive += EngineConfig.oneTimeRandom.NextDouble();

        }

        /// <summary>
        /// Returns a chip amount: 0, toCall, or a raise. cards is read as hole cards followed by
        /// board cards; prevStreetRaiser is passed on to raiseFactor.
        /// </summary>
        public double decision(double toCall, double minRaise, List<Card> cards, bool prevStreetRaiser, bool nit) {
            this.toCall = toCall;
            this.minRaise = minRaise;
            this.cards = cards;
            // A float set by a flop call lasts until the turn decisions are made.
            if (dlrPtr.getStreet() != Street.TURN) floating = false;

            // In short simulations every decision is a plain call and the coaches and tables are
            // skipped.
            if (EngineConfig.shortSim) return toCall;

            // The coach is rebuilt for each decision so it matches the current street. On any
            // other street streetCoach keeps its previous value.
            switch (dlrPtr.getStreet()) {
                case Street.FLOP:
                    streetCoach = new Coaching.FlopCoach(dlrPtr.gm.flopCoach, dlrPtr.gm.flopTable);
                    break;
                case Street.TURN:
                    streetCoach = new Coaching.TurnCoach(dlrPtr.gm.turnCoach, dlrPtr.gm.turnTable);
                    break;
                case Street.RIVER:
                    streetCoach = new Coaching.RiverCoach(dlrPtr.gm.riverCoach, dlrPtr.gm.riverTable);
                    break;
            }

            // The *Action flags mean an option is still allowed; the *Decision flags are set only
            // when the coach leaves exactly one option open.
            bool raiseAction = true,
                callAction = true,
                foldAction = true,
                foldDecision = false,
                callDecision = false,
                raiseDecision = false;

            user = dlrPtr.getPlayerById(dlrPtr.get_user_index());

            // The coach is consulted only for a nit; when cheatEn is on and the user counts as a
            // flop bluffer it is skipped, so all three options stay open.
            if (nit && (!EngineConfig.cheatEn || !user.statistic.flopBloffer())) {
                // The trial raise is two thirds of the pot, with the stack that would remain after
                // it; an empty coach text counts as no objection.
                XPlayer_action action = new XPlayer_action(
                    playerPtr.id, dlrPtr.getPot() * 0.666, dlrPtr.getPot(), 0, dlrPtr.getPlayerById(playerPtr.id).money - dlrPtr.getPot() * 0.666,
                    false, Action.Raise, pfe.agrresion);

                // Raising stays allowed when the coach accepts it, and also with 1/3 chance
                // anyway; call and fold are tested only when raising was ruled out.
                raiseAction = streetCoach.coach(
                        dlrPtr,
                        action
                        , toCall
                        , false
                        ).text == String.Empty || (EngineConfig.random().NextDouble() < 0.333);

                if (!raiseAction) {

                    if (toCall > 0) {

                        action = new XPlayer_action(
                            playerPtr.id, toCall, dlrPtr.getPot(), 0, dlrPtr.getPlayerById(playerPtr.id).money - toCall,
                            false, Action.Call, pfe.agrresion);

                        callAction = streetCoach.coach(
                                dlrPtr
                                , action
                                , toCall
                                , false
                                ).text == String.Empty;

                        action = new XPlayer_action(
                            playerPtr.id, 0, dlrPtr.getPot(), 0, dlrPtr.getPlayerById(playerPtr.id).money,
                            false, Action.Fold, pfe.agrresion);

                        foldAction = streetCoach.coach(
                                dlrPtr
                                , action
                                , 0
                                , false
                                ).text == String.Empty;

                        // A cheap price forbids folding: toCall 10 into pot 100 gives 10/110 ≈
                        // 0.09, below 0.12, so foldAction becomes false.
                        if ((toCall / (toCall + dlrPtr.getPot())) < 0.12) foldAction = false;

                    }
                    else {
                        // With nothing to call the passive option tested is a check; foldAction
                        // keeps its initial true here.
                        action = new XPlayer_action(
                            playerPtr.id, toCall, dlrPtr.getPot(), 0, dlrPtr.getPlayerById(playerPtr.id).money - toCall,
                            false, Action.Check, pfe.agrresion);

                        callAction = streetCoach.coach(
                                dlrPtr
                                , action
                                , toCall
                                , false
                                ).text == String.Empty;
                    }
                }

                // One open option forces the result; for example a rejected raise, an accepted
                // call and a rejected fold give callDecision. With toCall 0, a rejected check
                // leaves only fold, which returns 0, the same amount as a check.
                foldDecision = foldAction && !callAction && !raiseAction;
                callDecision = !foldAction && callAction && !raiseAction;
                raiseDecision = !foldAction && !callAction && raiseAction;
            }

            if (foldDecision) return 0;
            if (callDecision) return toCall;
            // The minimum raise is first scaled by a random factor in [1,2) and then sized by
            // raiseAmount.
            if (raiseDecision) return raiseAmount(minRaise * (1 + EngineConfig.random().NextDouble()));


            double raiseFactor, rand;
            // For loose 10: (10/50)² = 0.04.
            double playerInfluence = this.loose / 50d * this.loose / 50d;

            if (raiseAction) {
                raiseFactor = this.raiseFactor(cards, prevStreetRaiser);
                rand = EngineConfig.random().NextDouble();

                // Slow play reuses the same rand as the raise test: with a factor of at least 1
                // and rand below 0.5 the bot calls instead, except on the river or when it was the
                // last raiser.
                if (callAction && dlrPtr.getStreet() != Street.RIVER) {
                    if (raiseFactor >= 1 && rand < slow_play_factor && dlrPtr.lastRaiser != playerPtr.id) {
                        return toCall;
                    }
                }

                // The draw is lowered only if it stays above 0.1: rand 0.12 with influence 0.04
                // would give 0.08 and is left at 0.12, while 0.5 becomes 0.46.
                if (rand - playerInfluence > 0.1)
                    rand -= playerInfluence;

                // Raises with roughly probability raiseFactor: a factor of 0.6 raises when the
                // adjusted draw is at most 0.6; a factor of 0 never raises.
                if (raiseFactor >= rand && raiseFactor > 0) {
                    return raiseAmount(minRaise);
                }
            }

            if (callAction) {
                rand = EngineConfig.random().NextDouble();

                if (rand - playerInfluence > 0.1)
                    rand -= playerInfluence;

                // potRatio is the call price relative to the current pot, e.g. toCall 50 into pot
                // 200 gives 0.25.
                double cf = callFactor(toCall / dlrPtr.getPot(), cards);

                if (cf >= rand) {
                    return toCall;
                }
            }


            // Fallbacks in order: fold if allowed, else call, else a raise; without a coach all
            // flags are true, so failing both draws returns 0.
            if (foldAction) return 0;
            if (callAction) return toCall;
            return raiseAmount(minRaise);
        }

        /// <summary>
        /// Feeds cards into a Hand, flagging every card after the first two, then runs PostFlopRec
        /// on its hole and common cards; draw is computed only when null, so later calls reuse it
        /// until refreshWinEstimate clears it. Returns realOuts.
        /// </summary>
        private Int32 drawCnt(List<Card> cards) {
            PostFlopRec flpRec = new PostFlopRec();
            Hand fullHand = new Hand();

            int i = 0;

            foreach (Card c in cards) {
                fullHand.add_card(c, i > 1);
                i++;
            }

            if (draw == null) {
                draw = flpRec.rec(fullHand.hole_cards, fullHand.commons_crds);
            }

            return draw.realOuts;
        }

        /// <summary>
        /// Recomputes sr when it is missing or the card count, game number or active player count
        /// changed; nulling draw keeps the draw analysis tied to the same cards as sr.
        /// </summary>
        private void refreshWinEstimate(List<Card> cards) {
            if (sr == null || cards.Count != prv_cards_count || prvGameNum != dlrPtr.gameNum || prv_active_players != dlrPtr.activePlayersCount()) {
                draw = null;
                // Opponent count passed to calc is the number of raisers this street when above 1,
                // else 1: three raisers give 3, zero or one give 1.
                int op = dlrPtr.numOfRaisersInStreert > 1 ? dlrPtr.numOfRaisersInStreert : 1;
                sr = PostFlopEstimation.calc(cards, op, dlrPtr.NumOfRaisesPerStreet[0] == 0 ? 0 : 4, true);

                prvGameNum = dlrPtr.gameNum;
                prv_cards_count = cards.Count;
                prv_active_players = dlrPtr.activePlayersCount();
            }
        }

        private double raiseFactor(List<Card> cards, bool prevStreetRaiser) {

            refreshWinEstimate(cards);

            // Buckets aggression: 0–2 → 0, 3–5 → 1, 6–8 → 2, 9 and up → 3; e.g. 7 → 2.
            int agr = pfe.agrresion < 3 ? 0 : pfe.agrresion < 6 ? 1 : pfe.agrresion < 9 ? 2 : 3;

            double rVal;

            // This also fills draw, which R_flopRaised later reads for niceHand and outs.
            int OutCount = drawCnt(cards);

            // Branches are tried in order, so the street and raiser count pick exactly one table.
            if (dlrPtr.getStreet() == Street.FLOP && dlrPtr.numOfRaisersInStreert == 0) {
                rVal = R_flopUnRaised(OutCount);
            }
            else if (dlrPtr.getStreet() == Street.FLOP && (dlrPtr.numOfRaisersInStreert == 1 || dlrPtr.lastRaiserInStreetNotUser == playerPtr.id) && dlrPtr.userRaiseInStreet) {
                // With cheatEn set and a bluff-prone user, the bot's hand is run against the
                // user's actual hole cards over the deck left after removing both hands and the
                // board.
                if (EngineConfig.cheatEn && user.statistic.flopBloffer()) {
                    var hands = new List<Hand>();
                    var d = new Deck(EngineConfig.random());

                    d.removeCards(user.holeCards);
                    d.removeCards(playerPtr.holeCards);
                    d.removeCards(dlrPtr.common);

                    hands.Add(new Hand());
                    hands[0].add_cards(playerPtr.holeCards, true);
                    hands[0].add_cards(dlrPtr.common, false);

                    hands.Add(new Hand());
                    hands[1].add_cards(user.holeCards, true);
                    hands[1].add_cards(dlrPtr.common, false);

                    var equity = PostFlopEstimation.postStat(hands, d, EngineConfig.statRuns());

                    // Equity above 0.3 together with a niceHand draw forces a factor of 1;
                    // anything else falls back to the normal raised-flop table.
                    if (equity > 0.3 && draw.niceHand) {
                        rVal = 1;
                    }
                    else {
                        rVal = R_flopRaised(agr);
                    }
                }
                else {
                    rVal = R_flopRaised(agr);
                }
            }
            else if (dlrPtr.getStreet() == Street.FLOP) {
                rVal = R_flopRaised(agr);
            }
            else if (dlrPtr.getStreet() == Street.TURN && dlrPtr.numOfRaisersInStreert == 0) {
                rVal = R_turnUnRaised(agr);
            }
            else if (dlrPtr.getStreet() == Street.TURN && dlrPtr.numOfRaisersInStreert > 0) {
                rVal = R_turnRaised(agr);
            }
            else if (dlrPtr.getStreet() == Street.RIVER && dlrPtr.numOfRaisersInStreert == 0) {
                rVal = R_riverUnRaised(agr);
            }
            else {
                rVal = R_riverRaised(agr);
            }

            return rVal;
        }

        /// <summary>
        /// Returns 1 on a street with no raisers, and since rand is below 1 that always leads to a
        /// call or check.
        /// </summary>
        private double callFactor(double potRatio, List<Card> cards) {

            if (dlrPtr.numOfRaisersInStreert == 0) { return 1; }
            // sr can still be null, or from an earlier street or game, if callFactor runs without
            // raiseFactor, for example when raising is not allowed; it is recomputed as there.
            refreshWinEstimate(cards);
            // A price under 10% of the pot is always called once win exceeds 0.2.
            if (potRatio < 0.1 && sr.win > 0.2) { return 1; }

            int agr = pfe.agrresion < 3 ? 0 : pfe.agrresion < 6 ? 1 : pfe.agrresion < 9 ? 2 : 3;
            double cf;

            if (dlrPtr.getStreet() == Street.FLOP) {
                // draw can be null when raiseFactor did not run since the last refresh; drawCnt
                // fills it. The flop table reads draw.outs, not realOuts.
                if (draw == null) drawCnt(cards);
                cf = callFlop(agr, draw.outs, potRatio);
            }
            else if (dlrPtr.getStreet() == Street.TURN) {
                cf = callTurn(agr);
            }
            else {
                cf = callRiver(agr);
            }
            return cf;
        }

        /// <summary>
        /// drawCnt here is the realOuts count. The table splits on whether the bot made the last
        /// raise of the previous street, then on active players, position and sr.win; stronger
        /// hands do not always score higher, e.g. heads-up as the previous raiser win 0.95 gives
        /// 0.5 while win 0.5 gives 1.
        /// </summary>
        private double R_flopUnRaised(Int32 drawCnt) {
            double rVal;

            if (dlrPtr.lastRaiserPrvStreet == playerPtr.id) {
                if (dlrPtr.activePlayersCount() == 2) {
                    if (drawCnt >= 8) rVal = 1;
                    else if (sr.win > 0.9) rVal = 0.5;
                    else if (sr.win > 0.6) rVal = 0.75;
                    else if (sr.win > 0.4) rVal = 1;
                    else rVal = 0.65;
                }
                else if (dlrPtr.activePlayersCount() == 3) {
                    if (sr.win > 0.85) { rVal = 0.65; }
                    else if (sr.win >= 0.3) { rVal = 0.95; }
                    else if (dlrPtr.getPosition(playerPtr.id) == Position.LAST) rVal = 0.6;
                    else rVal = 0.3;
                }
                else {
                    if (sr.win > 0.85) {
                        if (dlrPtr.getPosition(playerPtr.id) == Position.FIRST) rVal = 0.2;
                        else if (dlrPtr.getPosition(playerPtr.id) == Position.MIDDLE) rVal = 0.5;
                        else rVal = 0.9;
                    }
                    else if (sr.win >= 0.55) rVal = 1;
                    else if (sr.win >= 0.4) rVal = 0.4;
                    else rVal = 0.1;
                }
            }
            else {
                // True when the bot's seat index in the game is above that of the previous
                // street's last raiser.
                bool after = dlrPtr.playerIndexInGame(playerPtr.id) > dlrPtr.playerIndexInGame(dlrPtr.lastRaiserPrvStreet);

                if (dlrPtr.activePlayersCount() == 2) {
                    if (after) {
                        if (sr.win > 0.75) rVal = 0.9;
                        else if (sr.win > 0.5) rVal = 0.2;
                        else if (sr.win > 0.2) rVal = 0.5;
                        else rVal = 0.05;
                    }
                    else {
                        if (sr.win > 0.7) rVal = 0.2;
                        else rVal = 0.05;
                    }
                }
                else if (dlrPtr.activePlayersCount() == 3) {
                    if (dlrPtr.getPosition(playerPtr.id) == Position.LAST) {
                        if (sr.win > 0.4) rVal = 0.9;
                        else rVal = 0.3;
                    }
                    else {
                        if (after) {
                            if (sr.win > 0.8) rVal = 0.4;
                            else if (sr.win > 0.35) rVal = 0.6;
                            else rVal = 0.3;
                        }
                        else {
                            if (sr.win > 0.90) rVal = 0.3;
                            else if (sr.win > 0.55) rVal = 0.9;
                            else if (sr.win > 0.333) rVal = 0.4;
                            else rVal = 0.05;
                        }
                    }
                }
                else {
                    if (dlrPtr.getPosition(playerPtr.id) == Position.LAST) {
                        if (sr.win > 0.95) { rVal = 0.5; }
                        else if (sr.win > 0.5) { rVal = 1; }
                        else if (sr.win > 0.3) { rVal = 0.3; }
                        else { rVal = 0.01; }
                    }
                    else {
                        // Out of last position and seated before the previous raiser, the factor
                        // is 0.03 whatever the win estimate.
                        if (!after) { rVal = 0.03; }
                        else if (sr.win > 0.95) { rVal = 0.5; }
                        else if (sr.win > 0.4) { rVal = 0.5; }
                        else if (sr.win > 0.25) { rVal = 0.2; }
                        else { rVal = 0.06; }
                    }
                }
            }

            return rVal;
        }

        /// <summary>
        /// Raise factor on a raised flop. The agr value is the bucketed aggression, where 0–1
        /// means passive opponents.
        /// </summary>
        private double R_flopRaised(int agr) {
            // True when the bot made the last raise of the previous street.
            bool lastRaiserPrvStreet = dlrPtr.lastRaiserPrvStreet == playerPtr.id;
            bool prvStreetLastAction = false;
            bool firstRaiser = dlrPtr.RaisesPerStreet[0] == 0;


            // Marks whether the previous street's last raiser has checked on this street.
            foreach (ActionInfo info in dlrPtr.allActionsInStreet) {
                if (info.action == Action.Check && info.id == dlrPtr.lastRaiserPrvStreet) {
                    prvStreetLastAction = true;
                }
            }

            double rVal;
            // Passive opponents (agr 0 or 1); with three or fewer players the flags are tried in
            // order: bot was last raiser, last raiser checked, no raise yet, else sr.win itself.
            if (agr <= 1) {

                if (dlrPtr.activePlayersCount() <= 3) {

                    if (dlrPtr.getPosition(playerPtr.id) == Position.LAST) {
                        if (lastRaiserPrvStreet) {
                            if (sr.win > 0.8) rVal = 1;
                            else if (sr.win >= 0.3) rVal = 0.85;
                            else rVal = 0.5;
                        }
                        else if (prvStreetLastAction) {
                            if (sr.win > 0.7) rVal = 1;
                            else if (sr.win > 0.45) rVal = 0.5;
                            else rVal = 0.2;
                        }
                        else if (firstRaiser) {
                            if (sr.win > 0.8) rVal = 0.3;
                            else if (sr.win > 0.4) rVal = 1;
                            else rVal = sr.win;
                        }
                        else rVal = sr.win;
                    }
                    else {
                        if (lastRaiserPrvStreet) {
                            if (sr.win > 0.8) rVal = 1;
                            else if (sr.win >= 0.4) rVal = 0.85;
                            else rVal = 0.7;
                        }
                        else if (prvStreetLastAction) {
                            if (sr.win > 0.7) rVal = 1;
                            else if (sr.win > 0.45) rVal = 0.5;
                            else rVal = 0.05;
                        }
                        else if (firstRaiser) {
                            if (sr.win > 0.8) rVal = 0.3;
                            else if (sr.win > 0.4) rVal = 1;
                            else rVal = sr.win;
                        }
                        else rVal = sr.win;
                    }
                }
                else {
                    // Order matters: win above 0.8 is caught first, so the previous-raiser test at
                    // 0.75 only applies between 0.75 and 0.8.
                    if (sr.win > 0.8) rVal = 0.5;
                    else if (lastRaiserPrvStreet && sr.win > 0.75) rVal = 1;
                    else if (sr.win > 0.7) rVal = 0.85;
                    else if (lastRaiserPrvStreet && sr.win > 0.6) rVal = 0.2;
                    else rVal = 0.04;
                }
            }
            else {
                if (sr.win > 0.8) {
                    if (dlrPtr.getPosition(playerPtr.id) == Position.LAST) {
                        rVal = 0.5;
                    }
                    else {
                        rVal = 1;
                    }
                }
                else {
                    if (sr.win > 0.3) {
                        // draw is already filled by drawCnt in raiseFactor. Eight or more outs
                        // against a bluff-prone user who raised give 1; otherwise only heads-up
                        // play gets a nonzero factor above win 0.3.
                        if ((draw.outs >= 8) && user.statistic.flopBloffer() && dlrPtr.userRaiseInStreet) rVal = 1;
                        else if (dlrPtr.activePlayersCount() == 2) {
                            if (user.statistic.flopBloffer()) {
                                if (sr.win > 0.35) {
                                    rVal = 0.5;
                                }
                                else {
                                    rVal = 0.25;
                                }
                            }
                            else rVal = 0.1;

                        }
                        else rVal = 0;
                    }
                    else rVal = 0.01;
                }
            }

            return rVal;
        }

        /// <summary>
        /// Reads cards[5], the sixth card of the list, so cards must hold at least six entries or
        /// the index throws.
        /// </summary>
        private double R_turnUnRaised(int agr) {
            bool lastRaiserPrvStreet = dlrPtr.lastRaiserPrvStreet == playerPtr.id;
            bool highCard = cards[5].value >= 12;

            double rVal;

            // A win above 0.9 or an active float always gives 1.
            if (sr.win > 0.9 || floating) { rVal = 1; }
            else {
                if (lastRaiserPrvStreet) {
                    if (sr.win > 0.5) { rVal = 0.5; }
                    else { rVal = 0.25; }
                }
                else {
                    if (dlrPtr.RaisesPerStreet[1] == 0) {
                        if (sr.win > 0.5) { rVal = 0.9; }
                        else {
                            if (dlrPtr.getPosition(playerPtr.id) == Position.LAST) { rVal = 0.6; }
                            else { rVal = 0.3; }
                        }
                    }
                    else if (dlrPtr.RaisesPerStreet[1] == 1) {
                        if (dlrPtr.getPosition(playerPtr.id) == Position.LAST) {
                            if (sr.win > 0.9) { rVal = 0.9; }
                            else if (sr.win > 0.7) { rVal = 0.2; }
                            else { rVal = 0.3; }
                        }
                        else {
                            if (highCard) { rVal = 0.2; }
                            else { rVal = 0.05; }
                        }
                    }
                    else {
                        if (sr.win > 0.9) { rVal = 0.5; }
                        else { rVal = 0.05; }
                    }
                }
            }

            return rVal;
        }

        /// <summary>
        /// Facing raises on the turn, only win above 0.95 or a float with agr exactly 1 gives a
        /// real factor; otherwise 0.05 heads-up and 0 with more players.
        /// </summary>
        private double R_turnRaised(int agr) {
            double rVal;

            if (sr.win > 0.95) {
                rVal = 0.6;
            }
            else if (floating && agr == 1) {
                rVal = 0.5;
            }
            else {
                if (dlrPtr.activePlayersCount() == 2) rVal = 0.05;
                else rVal = 0;
            }

            return rVal;
        }

        private double R_riverUnRaised(int agr) {
            bool lastRaiserPrvStreet = dlrPtr.lastRaiserPrvStreet == playerPtr.id;
            double rVal;

            // Win above 0.89 always gives 1; between 0.8 and 0.89 the factor drops to 0.1 if
            // RaisesPerStreet[2] is positive.
            if (sr.win > 0.89) rVal = 1;
            else if (sr.win > 0.8) {
                if (dlrPtr.RaisesPerStreet[2] > 0) { rVal = 0.1; }
                else { rVal = 0.7; }
            }
            else {

                if (dlrPtr.RaisesPerStreet[2] > 0) {
                    if (lastRaiserPrvStreet) rVal = 0.3;
                    else rVal = 0;
                }
                else {
                    rVal = 0.3;
                }
            }

            return rVal;
        }

        private double R_riverRaised(int agr) {
            double rVal;

            // Facing a raise on the river, only win above 0.95 re-raises with certainty; otherwise
            // the factor is 0.01.
            if (sr.win > 0.95) { rVal = 1; }
            else { rVal = 0.01; }
            return rVal;
        }

        /// <summary>
        /// drawCnt receives draw.outs. Here lastRaiserPrvStreet compares the dealer's last raiser
        /// with the previous street's last raiser, not with the bot.
        /// </summary>
        private double callFlop(int agr, int drawCnt, double potRatio) {
            bool lastRaiserPrvStreet = dlrPtr.lastRaiserPrvStreet == dlrPtr.lastRaiser;
            double rVal;

            // Strong draws are checked first: 14+ outs with win above 0.6, or 8+ outs at a price
            // under 0.7 of the pot with win above 0.6, always call.
            if (drawCnt >= 14 && sr.win > 0.6) { rVal = 1; }
            else if (drawCnt >= 8 && potRatio < 0.7 && sr.win > 0.6) { rVal = 1; }
            else if (sr.win > 0.9 && agr < 3) {
                rVal = 1;
            }
            else {
                if (agr <= 1) {
                    if (lastRaiserPrvStreet) {
                        if (sr.win > 0.8) { rVal = 1; }
                        else if (sr.win > 0.5) { rVal = sr.win; }
                        else {
                            // A weak hand against the same raiser floats with 20% chance: the
                            // factor becomes 1 and floating carries the call to the turn;
                            // otherwise 0.
                            double rand = EngineConfig.random().NextDouble();

                            floating = rand < float_factor;

                            if (floating) rVal = 1;
                            else rVal = 0;
                        }
                    }
                    else {
                        if (dlrPtr.NumOfRaisesPerStreet[0] == 0) {
                            if (sr.win > 0.75) { rVal = 1; }
                            else rVal = sr.win;
                        }
                        else if (dlrPtr.NumOfRaisesPerStreet[0] == 1) {
                            if (sr.win > 0.5) rVal = 0.2;
                            else rVal = 0;
                        }
                        else {
                            if (sr.win > 0.85) rVal = 1;
                            else rVal = 0;
                        }
                    }
                }
                else if (agr < 2) {
                    if (sr.win > 0.7) { rVal = 1; }
                    else if (sr.win > 0.55) { rVal = sr.win; }
                    else { rVal = (sr.win * sr.win); }
                }
                else if (agr == 2) {
                    // agr 2 calls with factor sr.win only above 0.8, else 0.1.
                    if (sr.win > 0.8) { rVal = sr.win; }
                    else { rVal = 0.1; }
                }
                else {
                    // The most aggressive bucket calls only above win 0.9, with factor sr.win.
                    if (sr.win > 0.9) rVal = sr.win;
                    else rVal = 0;
                }
            }

            return rVal;
        }

        /// <summary>
        /// Factors by bucket; e.g. agr 2 with win 0.4 gives 0.4² = 0.16, and agr 3 with win 0.5
        /// gives 0.125.
        /// </summary>
        private double callTurn(int agr) {
            double rVal;

            if (agr == 0) {
                if (sr.win > 0.5) { rVal = 1; }
                else if (sr.win > 0.35) { rVal = 0.5; }
                else { rVal = 0.1; }
            }
            else if (agr == 1) {
                if (sr.win > 0.7) { rVal = 1; }
                else if (sr.win > 0.55) { rVal = 0.5; }
                else { rVal = 0.05; }
            }
            else if (agr == 2) {
                if (sr.win > 0.6) { rVal = 1; }
                else if (sr.win > 0.5) { rVal = sr.win; }
                else { rVal = sr.win * sr.win; }
            }
            else {
                if (sr.win > 0.7) rVal = 1;
                else if (sr.win > 0.55) rVal = sr.win * sr.win;
                else rVal = sr.win * sr.win * sr.win;
            }

            return rVal;
        }

        /// <summary>
        /// Above win 0.9 always 1; bucket 1 has its own table and every other bucket shares the
        /// else branch, e.g. agr 0 with win 0.6 gives 0.36.
        /// </summary>
        private double callRiver(int agr) {
            if (sr.win > 0.9) return 1;

            if (agr == 1) {
                if (sr.win > 0.75) return 1;
                if (sr.win > 0.5) return sr.win;
                return sr.win * sr.win;
            }
            else {
                if (sr.win > 0.7) return sr.win;
                return sr.win * sr.win;
            }
        }

        /// <summary>
        /// Bets 0.40–0.89 of the pot times agreasive, so between 0.4 and about 1.78 pots, rounded
        /// up to a whole number of big blinds. Example: pot 20, rand 0.6 gives 12, below minRaise
        /// 20, so 20 × 1.6 = 32, and Big 10 gives ceil(3.2) = 4, i.e. 40.
        /// </summary>
        private double raiseAmount(double minRaise) {

            double rand = EngineConfig.random().Next(40, 90) / 100d;
            rand *= agreasive;

            double val = rand * dlrPtr.getPot();

            if (val < minRaise)
                val = minRaise * (1 + rand);

            int i = (int)Math.Ceiling(val / EngineConfig.Big);

            val = i * EngineConfig.Big;


            return val;
        }

    }
}
