using lib.span.SpanInfo;

namespace lib.span.RiskControl {
    // Left Side IntraCommodDelta table for intra combined commodity risk

    public class IntraCommodDeltaByContractPeriod {

        /// <summary>
        /// Contract period this row of the delta table belongs to.
        /// </summary>
        public string ContractPeriod;

        // net futures equivalent position within an error contract period in futures only

        public decimal NetPosDelta;

        // futures only scan range within the contract period (Initial Margin Rate)

        public decimal FutPriceScanRange;

        // for calculating deltaBeforeAdj and price scan range

        public decimal ContractPeriodDeltaBefore;

        // for calculating deltaBeforeAdj and price scan range

        public decimal ComboDelta;

        /// <summary>
        /// Largest delta seen within the contract period.
        /// </summary>
        public decimal ContractPeriodDeltaMax;

        public IntraCommodDeltaByContractPeriod() {
        }

    }
}
