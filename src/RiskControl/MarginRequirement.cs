using System;
using System.Collections.Generic;


namespace lib.span.RiskControl {

    /// <summary>
    /// Margin result for one account, in the base currency, with a per-combined-commodity
    /// breakdown.
    /// </summary>
    public class MarginRequirement {
        private string _accountNo;

        public string MarginBaseCcy;
        public decimal InitlMarginBaseCcy;
        public decimal MaintMarginBaseCcy;
        public List<CombinedCommodityContainer> MarginDetail;
        public List<Method04Data> Method04DataList;

        public string StartTime;
        public string EndTime;

        public string AccountNo {
            get => _accountNo;
        }

        /// <summary>
        /// This constructor leaves the account number null.
        /// </summary>
        public MarginRequirement() {

        }

        public MarginRequirement(string iAccountNo) {
            this._accountNo = iAccountNo;

        }

        public decimal getMaintenanceMargin() {
            return 0;
        }

        public decimal getInitialMargin() {
            return 0;
        }

        public decimal getCommodityRisk(string a_exchange, string a_combined_commodity) {
            return 0;
        }

        /// <summary>
        /// Writes only the header lines and the account number to the console.
        /// </summary>
        public void showAllRisk() {
            Console.Out.WriteLine("------------------------------------------");
            Console.Out.WriteLine("display position for account " + this._accountNo);

            Console.Out.WriteLine("------------------------------------------");
        }

    }
}
