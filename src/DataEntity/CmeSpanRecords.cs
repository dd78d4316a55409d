/*
 * Plain field holders, one class per CME expanded record type, which the SPAN loader fills and
 * folds into the exchange caches; none has behaviour. REC82 reuses REC81's series identification
 * by inheritance. The list fields of REC2, REC3, REC5, REC6 and RECC start empty rather than null.
 */
using System.Collections.Generic;

namespace lib.span.DataEntity
{
    // CME expanded (.pa2) records: the fields the caches are built from

    public class RSK_SPAN_REC0
    {
        public string ExchComplex;
        public string FileFormat;
    }

    public class RSK_SPAN_REC1
    {
        public string ExchAcronym;
    }

    public class RSK_SPAN_RECT
    {
        public string FromCcy;
        public string ToCcy;
        public decimal Rate;
    }

    public class RSK_SPAN_RECP
    {
        public string ExchAcronym;
        public string ProductCode;
        public string ProductType;
        public int SettleDecLoc;
        public int StrikeDecLoc;
        public string SettleCcy;
    }

    public class RSK_SPAN_REC2
    {
        public string ExchAcronym;
        public string CombCommodCode;
        public string PerfBondCcy;
        public string OptMarginStyle;
        public List<string> ProductCodes = new();
        public List<string> ProductTypes = new();
        /// <summary>
        /// RiskDecLocs holds the decimal locators that REC81's risk values, stored as written,
        /// still need.
        /// </summary>
        public List<int> RiskDecLocs = new();
    }

    public class RSK_SPAN_REC3
    {
        public string CombCommodCode;
        public List<TierData> Tiers = new();
        public decimal InitMaintRatio; // speculator's
    }

    public class RSK_SPAN_REC4
    {
        public string CombCommodCode;
        public decimal SpotRate;
        /// <summary>
        /// The same-named cache rates are charged per unit of net delta in the earliest period held
        /// and per short option contract.
        /// </summary>
        public decimal SOMRate;
    }

    public class RSK_SPAN_REC5
    {
        public string GroupCode;
        public List<string> CombCommodCodes = new();
    }

    public class RSK_SPAN_REC6
    {
        public string GroupCode;
        public int Priority;
        /// <summary>
        /// A percent: the calculator divides the cache's credit rate by 100.
        /// </summary>
        public decimal CreditRate;
        public List<SpreadLegData> Legs = new();
        /// <summary>
        /// Code 04 makes the calculator scan the legs together against TargetCombCommod when the
        /// account's method is 4; other codes credit by delta.
        /// </summary>
        public string MethodCode;
        public string TargetCombCommod;
    }

    public class RSK_SPAN_RECC
    {
        public string CombCommodCode;
        /// <summary>
        /// Intra-commodity spreads are applied in ascending priority, each using up tier delta
        /// before the next.
        /// </summary>
        public int Priority;
        public decimal ChargeRate;
        public List<SpreadLegData> Legs = new();
    }

    public class RSK_SPAN_RECB
    {
        public string ExchAcronym;
        public string ProductCode;
        public string ProductType;
        public string FuturesMonth;
        public string OptionMonth;
        public decimal PriceScanRange;
        public decimal DeltaScalingFactor;
    }

    public class RSK_SPAN_REC81
    {
        public string ExchAcronym;
        public string ProductCode;
        public string ProductType;
        public string CallPut;
        public string FuturesMonth;
        public string OptionMonth;
        public decimal Strike;
        public decimal[] RiskValues; // as written, before the decimal locator
    }

    // the second record of the same series: values 10-16, delta and price
    public class RSK_SPAN_REC82 : RSK_SPAN_REC81
    {
        public decimal CompositeDelta;
        public decimal SettlementPrice;
    }
}
