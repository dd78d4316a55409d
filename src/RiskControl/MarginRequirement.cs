/*
 * Holds one account's margin result: the totals in the base currency, the per-combined-commodity
 * containers behind them, the credit method data list, and the start and end times as text. The
 * getters read these fields, and showAllRisk prints them.
 */
using System;
using System.Collections.Generic;


namespace lib.span.RiskControl {

    public class MarginRequirement {
        private string _accountNo;

        public string MarginBaseCcy;
        public decimal InitlMarginBaseCcy;
        public decimal MaintMarginBaseCcy;
        public List<CombinedCommodityContainer> MarginDetail;
        public List<Method04Data> Method04DataList;

        public string StartTime;
        public string EndTime;

        /// <summary>
        /// Only the one-argument constructor sets this; the parameterless one leaves it null.
        /// </summary>
        public string AccountNo {
            get => _accountNo;
        }

        public MarginRequirement() {

        }

        public MarginRequirement(string iAccountNo) {
            this._accountNo = iAccountNo;

        }

        public decimal getMaintenanceMargin() {
            return MaintMarginBaseCcy;
        }

        public decimal getInitialMargin() {
            return InitlMarginBaseCcy;
        }

        public decimal getCommodityRisk(string a_exchange, string a_combined_commodity) {
            // Returns the first container whose SPAN exchange and combined commodity match, as its
            // worst-case initial margin times ccyRate. Other containers with the same pair but a
            // different original exchange are not added. Example: WorstCaseNo 2, InitMargin[2] of
            // 1000 and ccyRate 7.8 give 7800. A null detail list or no match gives 0.
            if (MarginDetail != null)
                foreach (CombinedCommodityContainer l_Container in MarginDetail)
                    if (l_Container.SpanExchCode == a_exchange && l_Container.SpanCombCommodCode == a_combined_commodity)
                        return l_Container.InitMargin[l_Container.WorstCaseNo] * l_Container.ccyRate;
            return 0;
        }

        /// <summary>
        /// Writes a line per combined commodity (its worst case, in its currency) and the totals.
        /// </summary>
        public void showAllRisk() {
            Console.Out.WriteLine("------------------------------------------");
            Console.Out.WriteLine("display position for account " + this._accountNo);
            Console.Out.WriteLine("exch cc ccy worst-case scan intra spot inter som nov init");
            // A null MarginDetail prints only the header and the totals.
            foreach (CombinedCommodityContainer c in MarginDetail ?? new List<CombinedCommodityContainer>()) {
                int w = c.WorstCaseNo;
                decimal[] l_Figures = { c.ScanRisk[w], c.IntraCommodSprdChrg[w], c.DeliveryChrg[w], c.InterCommodSprdCredit[w], c.ShortOptionMin[w], c.NetOptionValue[w], c.InitMargin[w] };
                Console.Out.WriteLine(c.SpanExchCode + " " + c.SpanCombCommodCode + " " + c.SpanCcy + " " + w + " " + string.Join(" ", Array.ConvertAll(l_Figures, d => d.ToString("0.00"))));
            }
            Console.Out.WriteLine("initial margin " + MarginBaseCcy + " " + InitlMarginBaseCcy.ToString("0.00")
                + ", maintenance margin " + MarginBaseCcy + " " + MaintMarginBaseCcy.ToString("0.00"));
            Console.Out.WriteLine("------------------------------------------");
        }

    }
}
