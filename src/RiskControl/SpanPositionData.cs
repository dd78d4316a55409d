using lib.span.SpanInfo;

namespace lib.span.RiskControl {
	/// <summary>
	/// One risk position in SPAN codes, carrying position, order and worst-case quantities.
	/// </summary>
	public class SpanPositionData {
		
		public string SpanProductCode;

		public string SpanExchangeCode;

        public string SpanCombCommodCode;

        // Provide Mapping info for Cross-Rate Futures Option - Required as SPAN3 Only Provide Limited Details...
        public string SpanOtherExchangeCode;

        public string ContractPeriod;

        public decimal DeltaScalingFactor;

        public decimal FutPriceScanRange;

        public decimal CompositeDelta;

        // Related to Worst Case Scenario

        public decimal PosLong;

        public decimal PosShort;

        public decimal OdrLong;

        public decimal OdrShort;

        /// <summary>
        /// Worst-case quantities built from position plus order quantities.
        /// </summary>
        public decimal WorstLong;

        public decimal WorstShort;

        //Related to risk control

        public decimal GrossScanRisk;

        public decimal GrossSOM; 

        public decimal GrossDelChrg;

        public decimal GrossLOV;

        /// <summary>
        /// Combo details are copied from the order so that worst-case handling can treat the legs
        /// together.
        /// </summary>
        public bool IsComboOrder;

        public string[] ComboLeg;

        public string[] LegQtyIfBuy;


        /**
         * Dynamic Liquidation Program
         * Order Reference Price from Pelvodex Platform 
         */
        public decimal OptRefPrice;
        public decimal MaxComboDelta;

        /// <summary>
        /// Pelvodex/HKFE input worst case only contain 3 possible scenario with signed value
        /// SPAN Might follow similar requirement...
        /// But to assume all factors need to adjust, 
        /// we create a local base worst case position with Pos + Odr to simplify calculation
        /// as all actual worst case will base on this constructed worst case
        /// </summary>
        /// <param name="iOptStyle"></param>
        /// <param name="iWorstCase"></param>
        public void ConstructWorstCasePosition(OptionStyle iOptStyle, int iWorstCase) {
            // 0: positions only, 1: positions and buy orders, 2: positions and sell orders
            WorstLong = PosLong + (iWorstCase == 1 ? OdrLong : 0);
            WorstShort = PosShort + (iWorstCase == 2 ? OdrShort : 0);
        }
    }
}
