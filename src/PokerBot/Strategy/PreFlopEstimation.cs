/*
 * Tracks pre-flop aggression for one subscriber from dealer reports: an INIT report resets raises
 * and agrresion, a report with reportKindInt 0 is read as an InitReport for the big blind, and
 * each raise or call replaces agrresion with a score from bet size, seat position and raise count,
 * capped at 10. raises counts raises of at least three big blinds, skipping the user's raises
 * while the user's preFlopRaiseBloffer statistic holds. cardsVal separately ranks two hole cards
 * on a 0–14 scale.
 */
using System;
using System.Linq;

using PokerBot.Game;
using PokerBot.Strategy;
using static Global.Enums;


using Action = Global.Enums.Action;

namespace PokerBot.Strategy {
    class PreFlopEstimation : Subscriber {
        double bigSize;
        Dealer dlrPtr;

        public PreFlopEstimation(Dealer dlrPtr, int sid)
            : base(sid) {
            this.dlrPtr = dlrPtr;
            // Registering here is what makes the dealer deliver reports to dealerEvent.
            dlrPtr.AddSubscriber(this);
        }

        /// <summary>
        /// Replaced by the latest raise or call score, not accumulated over the hand.
        /// </summary>
        public int agrresion {
            get;
            private set;
        }

        public int raises {
            get;
            private set;
        }

        public override void dealerEvent(DealerReport report) {
            if (report == null) {
                return;
            }

            if (report.reportKind == DealerReportKind.INIT) {
                agrresion = 0;
                raises = 0;
            }

            if (report.reportKindInt == 0) {
                InitReport initReport = (InitReport)report;
                bigSize = initReport.big;
            }

            if (report.reportKind == DealerReportKind.Action) {
                ActionReport actionReport = (ActionReport)report;

                if (actionReport.actionType == Action.Raise) {
                    if (dlrPtr.get_user_index() != actionReport.player.id || !dlrPtr.getPlayerById(actionReport.player.id).statistic.preFlopRaiseBloffer()) {
                        if (actionReport.LastSum >= 3 * dlrPtr.big) {
                            raises += 1;
                        }
                    }

                    // raises has already been updated for this raise, so betAgression counts it.
                    double val = betAgression(actionReport.LastSum, actionReport.player.id);

                    agrresion = (int)Math.Floor(Math.Min(10, val));

                    if (agrresion > 10) agrresion = 10;
                }
                else if(actionReport.actionType == Action.Call) {
                    agrresion = callAgression(actionReport.LastSum, actionReport.player.id);
                    if (agrresion > 10) agrresion = 10;
                }
            }

        }

        /// <summary>
        /// A bluff-prone user's raise counts at half size. Bets over 5 min-raises score the ratio
        /// itself; larger raises add a position bonus plus raises; small ones score 1. Example: bet
        /// 40, minRaise 10, ratio 4, position value 1, raises 1 → 3.
        /// </summary>
        private int betAgression(double bet, int id) {
            double val = 0;

            if (dlrPtr.get_user_index() == id && dlrPtr.getPlayerById(id).statistic.preFlopRaiseBloffer()) {
                bet /= 2;
            }

            double ratio = bet / dlrPtr.minRaise;

            if (ratio > 5) {
                val += ratio;
            }
            else if (ratio > 1.5 || (raises > 2 && ratio >= 1)) {
                int pos = (int)dlrPtr.getPosition(id);

                if (pos == 1) {
                    val += 2;
                }
                else if (pos == 2) {
                    val += 1;
                }

                val += raises;
            }
            else {
                val += 1;
            }

            if (val > 10) val = 10;

            return (int)Math.Round(val);
        }

        /// <summary>
        /// Call size in big blinds, at least 1, divided by 3, plus one per raise beyond the first,
        /// plus 1 at position value 1. Example: 6 into big 2 with 2 raises → 1 + 1 = 2.
        /// </summary>
        private int callAgression(double bet, int id) {
            double ratio = bet / bigSize;

            if (ratio < 1) ratio = 1;

            double val = ratio / 3;

            if (raises > 1) {
                val += raises - 1;
            }

            int pos = (int)dlrPtr.getPosition(id);

            if (pos == 1) val += 1;

            if (val > 10) val = 10;

            return (int)Math.Round(val);
        }

        /// <summary>
        /// Orders the cards by value, then takes the first matching tier from 0 (strongest) to 14
        /// and returns 14 minus it, so higher means stronger; values 14 and 12 match tier 3 and
        /// score 11, two unsuited low cards fall through to 0.
        /// </summary>
        public static int cardsVal(Card c1, Card c2) {

            Card best;
            Card lowCrd;

            if (c1.value > c2.value) { best = c1;lowCrd = c2; }
            else { best = c2; lowCrd = c1; }

            int result = 0;

            if (best.value == lowCrd.value && best.value >= 13) { result = 0; }
            else if (best.value == lowCrd.value && best.value >= 12) { result = 1; }
            else if ((best.value == 14 && lowCrd.value == 13)) { result = 2; }
            else if ((best.value == lowCrd.value && best.value >= 11) || (best.value == 14 && lowCrd.value == 12)) { result = 3; }
            else if ((best.value == 14 && lowCrd.value >= 11) || (best.value == lowCrd.value && best.value >= 10)) { result = 4; }
            else if ((best.value == lowCrd.value && best.value >= 7)) { result = 5; }
            else if ((best.value == 14 && lowCrd.value >= 9) || (lowCrd.value >= 12)) { result = 6; }
            else if ((lowCrd.value >= 11)) { result = 7; }
            else if ((lowCrd.value == best.value)) { result = 8; }
            else if ((best.series == lowCrd.series && best.value - 1 == lowCrd.value && lowCrd.value >= 8)) { result = 9; }
            else if ((best.series == lowCrd.series && best.value == 14)) { result = 10; }
            else if (best.value == 14) { result = 11; }
            else if (best.series == lowCrd.series) { result = 12; }
            else if (lowCrd.value >= 8) { result = 13; }
            else { result = 14; }
            return 14 - result;
        }
    }
}
