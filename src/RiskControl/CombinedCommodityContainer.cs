using System;
using System.Collections.Generic;

using log4net;

using lib.span.SpanInfo;

namespace lib.span.RiskControl {
    /// <summary>
    /// One combined commodity's positions and the working values of the SPAN calculation.
    /// </summary>
    public class CombinedCommodityContainer {
        public string AccountNo;
        public string SpanSourceId;

        public string SpanExchCode;
        public string SpanOtherExchCode;
        public string SpanCombCommodCode;
        public string SpanCategoryCode;

        public OptionStyle OptStyle;
        public bool CalInterCommodSprdCreditRequired;
        public bool Method04_Used;
        public Boolean Method04_NetQty_Zero;
        public Boolean Method04_WorstCase0_NetQty_Zero;

        public List<SpanPositionData> SpanPositionList;


        public List<IntraCommodDeltaByTier> IntraCommodSprdList;

        public string SpanCcy;

        /// <summary>
        /// Array fields hold one value per entity, matching the comment on InitMarginAfterOffSet.
        /// </summary>
        public decimal[] SpanRequirement;

        public decimal[] InitMargin;

        /// <summary>
        /// Both offset and non-offset figures are kept because customer margin is worked out for
        /// each case.
        /// </summary>
        public decimal[] InitMarginAfterOffSet; //initial margin for each entity after offsetting hedged position (Customer Margin will be calculated for both offset and non offset cases)

        /// <summary>
        /// Index of the scenario chosen as the worst case for this group.
        /// </summary>
        public int WorstCaseNo;

        /// <summary>
        /// Set when the group holds at least one order as well as positions.
        /// </summary>
        public bool hasOrder = false;

        public bool IsLongOptionOnly;

        public bool ContainsOptions;

        // SPAN values are not greater than Pelvodex margin ratio

        public decimal marginRatio;

        /// <summary>
        /// Ratio taken to convert between initial and maintenance margin.
        /// </summary>
        public decimal initToMaintRatio;

        // Currency exchange rate

        public decimal ccyRate;

        // non hedged position quantity

        public decimal PosNonHedgedPostionQty;

        public decimal NegNonHedgedPostionQty;

        public decimal SpotNonHedgedPostionQty;

        // price risk for time risk (spot month margin)

        public decimal[] TimeRisk;

        // price risk for market risk

        public decimal[] PriceRisk;

        // total funds usable across futures and options on-expiry contracts within a combined commodity in the delta table

        public decimal[] NetCompositeDelta;

        // total funds used by delta crediting short options within a combined commodity, in terms of Futures-equivalent values

        public decimal[] ConsumedDeltaCr;

        // weighted futures price risk

        public decimal[] WFPR;

        public decimal[] ScanRisk;

        public decimal[] IntraCommodSprdChrg;

        public decimal[] DeliveryChrg;

        public decimal[] InterCommodSprdCredit;

        public decimal[] ShortOptionMin;

        public decimal[] LongOptionValue;

        public decimal[] ShortOptionValue;

        public decimal[] NetOptionValue;

        public decimal[] MarkToMarketMargin;

        /// <summary>
        /// Two-dimensional scan risk values.
        /// </summary>
        public decimal[,] ScanRiskArray;

        public decimal OptRefPrice;

        public CombinedCommodityContainer() {

        }
    }
}
