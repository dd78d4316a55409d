/*
 * Cache types that the SPAN loaders fill and the risk calculator reads: currency rates, combined
 * commodities with tiers and intra-commodity spreads, inter-commodity credits, per-product scan
 * risk arrays and commodity mapping records. Instances are shared through the factories' caches. A
 * field written here is seen by every later margin call, which the reload test relies on when it
 * marks RefPrice.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using lib.span.SpanInfo;

namespace lib.span.DataEntity
{
    // an amount in FromCCY times Rate is in ToCCY
    public class CCYRate
    {
        public string FromCCY;
        public string ToCCY;
        public decimal Rate;

        public string getValue()
        {
            // Invariant culture keeps the decimal point whatever the machine's culture, so 7.8
            // never becomes 7,8.
            return Rate.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class TierData
    {
        public int TierNo;
        /// <summary>
        /// Periods are compared as strings with ordinal order and both ends inclusive, so a tier
        /// starting 202701 takes 202701 through its EndPeriod.
        /// </summary>
        public string StartPeriod;
        public string EndPeriod;
    }

    public class SpreadLegData
    {
        public string Exchange;
        public string CombCommodCode;
        public int TierNo;
        /// <summary>
        /// Delta taken per spread: a leg with ratio 2 uses twice the spread count.
        /// </summary>
        public decimal Ratio;
        /// <summary>
        /// A takes long delta in intra-commodity spreads; in inter-commodity credits, A legs must
        /// sit opposite B legs' net delta.
        /// </summary>
        public string Side;
    }

    public class IntraSpreadData
    {
        public int Priority;
        public decimal ChargeRate;
        public List<SpreadLegData> Legs = new();
    }

    public class InterCommodSpreadCredits
    {
        public int Priority;
        public decimal CreditRate; // percent
        public string MethodCode;
        public string TargetCombCommod;
        public List<SpreadLegData> Legs = new();
    }

    public class CombinedCommodityData
    {
        public string ExchangeCode;
        public string CombCommodCode;
        public string Currency;
        /// <summary>
        /// Only Premium style adds option value to the net option value; other styles leave it at
        /// zero.
        /// </summary>
        public OptionStyle OptStyle = OptionStyle.Premium;
        /// <summary>
        /// Multiplies the span requirement into the initial margin; 1 leaves it unscaled.
        /// </summary>
        public decimal InitToMaintRatio = 1;
        public decimal SOMRate;
        public decimal SpotRate;
        public string GroupCode;
        public List<TierData> Tiers = new();
        public List<IntraSpreadData> IntraSpreads = new();
    }

    public class CommodityData
    {
        public string ExchangeCode;
        public string CommodityCode;
        public string CombCommodCode;
        public string ClassType;
        public string OptionStrikePrice = "";
        public string SpanMappingClassCode;
        public string SourceCcyCode;
        public string SourceCommodCode;
        public float ConversionRate;
        public int SettleDecLoc;
        public int StrikeDecLoc;
        public int RiskDecLoc;
        public ArrayList Meter = new();
        public ArrayList CcyRate = new();
        public Dictionary<string, SpreadingChargesData> SprdChrgs = new();
        public Dictionary<string, CommodityData[]> ArrangedCmm = new Dictionary<string, CommodityData[]>();

        public ArrayList getCcyRate() { return CcyRate; }
        public Dictionary<string, SpreadingChargesData> getSprdChrgs() { return SprdChrgs; }
        public string getCommodityCode() { return CommodityCode; }
        public string getExchangeCode() { return ExchangeCode; }
        public void setConversionRate(float iRate) { ConversionRate = iRate; }
        public void setSourceCcyCode(string iCcy) { SourceCcyCode = iCcy; }
        public void setSourceCommodCode(string iCode) { SourceCommodCode = iCode; }
        public void setOptionStrikePrice(string iStrike) { OptionStrikePrice = iStrike; }
        public void setSpanMappingClassCode(string iCode) { SpanMappingClassCode = iCode; }

        // the short (0) and long (1) commodities of a spread charge
        public CommodityData[] getArrangedCmm(string iSpreadKey)
        {
            CommodityData[] l_Arranged;
            return ArrangedCmm.TryGetValue(iSpreadKey, out l_Arranged) ? l_Arranged : new CommodityData[2];
        }
    }

    public class SpreadingChargesData
    {
        public string LongExchangeCode;
        public string LongCommodityCode;
        public string ShortExchangeCode;
        public string ShortCommodityCode;

        public void setLongInterExchangeDetails(string iExchange, string iCommodity)
        {
            LongExchangeCode = iExchange;
            LongCommodityCode = iCommodity;
        }

        public void setShortInterExchangeDetails(string iExchange, string iCommodity)
        {
            ShortExchangeCode = iExchange;
            ShortCommodityCode = iCommodity;
        }
    }

    public class ScanRisk
    {
        public string Exchange;
        public string CommodityCode;
        public string CombCommodCode;
        /// <summary>
        /// OPT marks options, which count towards the short option minimum and option value.
        /// </summary>
        public string ClassType;
        public string ContractPeriod;
        public decimal StrikePrice;
        public string CallPut;
        public decimal[] RiskArray = new decimal[SpanInfoController.ScanRiskArrayNum];
        public decimal CompositeDelta;
        /// <summary>
        /// 1 leaves a position's delta unscaled.
        /// </summary>
        public decimal DeltaScalingFactor = 1;
        /// <summary>
        /// Option value uses the position's OptRefPrice when non-zero, else RefPrice when non-zero,
        /// else Price.
        /// </summary>
        public decimal Price;
        public decimal PriceScanRange;
        public decimal RefPrice;
    }

    public class OrgMasterData
    {
        public string ClassCode;
        public string SpanExchCode;
        public string SpanCommodCode;
    }
}
