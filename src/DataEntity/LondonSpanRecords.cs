/*
 * Field holders for the London SPAN record types, each named by its record number, plus the SP6
 * containers that rebuild the file's nesting. An exchange (20) holds combined contracts (30 with
 * its 31 to 36), and each of those holds contracts (40), their expiries (50) and series (60).
 * Records that occur once are plain fields and stay null until set; repeating ones are lists that
 * start empty.
 */
using System.Collections.Generic;

namespace lib.span.DataEntity
{
    // London SPAN records: the fields the caches are built from, else the identifying ones

    public class RSK_SPAN_REC11
    {
        public string ContractType;
    }

    public class RSK_SPAN_REC12
    {
        public string Currency;
        /// <summary>
        /// Decimal places of amounts in this currency; with exponent 2, GBP loss values are in
        /// pence, as the load test notes.
        /// </summary>
        public int CcyExponent;
    }

    public class RSK_SPAN_REC13
    {
        public string ContractCcy;
        public string MarginCcy;
        public decimal Multiplier;
    }

    public class RSK_SPAN_REC14
    {
        public string GroupCode;
        public int Priority;
        public string MethodCode;
        public decimal CreditRate;
        /// <summary>
        /// Same shape as InterCommodSpreadCredits: a percent credit rate, a method code and the
        /// spread's legs.
        /// </summary>
        public List<SpreadLegData> Legs = new();
    }

    public class RSK_SPAN_REC15
    {
        public int ScenarioNo;
    }

    public class RSK_SPAN_REC16
    {
        public string MarginGroup;
    }

    public class RSK_SPAN_REC20
    {
        public string ExchangeCode;
    }

    public class RSK_SPAN_REC30
    {
        public string CombContractCode;
        public string ContractGroup;
        public string MarginCcy;
        public decimal SOMRate;
        public int CurrencyExponent; // of MarginCcy, from its "12"
    }

    public class RSK_SPAN_REC31
    {
        public List<TierData> Tiers = new();
    }

    public class RSK_SPAN_REC32
    {
        public int Priority;
        public decimal ChargeRate;
        /// <summary>
        /// Each leg's TierNo names a tier of the combined contract; Side A takes long delta.
        /// </summary>
        public List<SpreadLegData> Legs = new();
    }

    public class RSK_SPAN_REC33
    {
        public string ExpiryGroup;
        public decimal OutrightCharge;
    }

    public class RSK_SPAN_REC34
    {
        public int TierCount;
    }

    public class RSK_SPAN_REC35
    {
        public int Priority;
    }

    // not in V4: later versions' customer margin ratio, initial to maintenance
    public class RSK_SPAN_REC36
    {
        public decimal InitMaintRatio;
    }

    public class RSK_SPAN_REC40
    {
        public string ContractCode;
        public string ContractType;
        public decimal TickDenominator;
        public decimal DeltaDivisor;
        public decimal StrikeDenominator;
        public decimal ScanningRange;
        public string SettlementStyle;
    }

    public class RSK_SPAN_REC50
    {
        public string Expiry;
    }

    public class RSK_SPAN_REC60
    {
        public decimal Strike;
        public string CallPut;
        public decimal SettlementPrice;
        public decimal CompositeDelta;
        /// <summary>
        /// One value per scenario, like ScanRisk.RiskArray.
        /// </summary>
        public decimal[] LossValues;
    }

    // the nesting 20 > 30 (31-36) > 40 > 50 > 60
    public class SP6_Exchange_Details_Rec20
    {
        public RSK_SPAN_REC20 Rec20;
        public List<SP6_CombinedContractDtls_Rec30> CombinedContracts = new();
    }

    public class SP6_CombinedContractDtls_Rec30
    {
        public RSK_SPAN_REC30 Rec30;
        public RSK_SPAN_REC31 Rec31;
        public List<RSK_SPAN_REC32> Rec32List = new();
        public RSK_SPAN_REC33 Rec33;
        public RSK_SPAN_REC34 Rec34;
        public List<RSK_SPAN_REC35> Rec35List = new();
        public RSK_SPAN_REC36 Rec36;
        public List<SP6_ContractDtls_Rec40> Contracts = new();
    }

    public class SP6_ContractDtls_Rec40
    {
        public RSK_SPAN_REC40 Rec40;
        public List<SP6_ContractExpiryDtls_Rec50> Expiries = new();
    }

    public class SP6_ContractExpiryDtls_Rec50
    {
        public RSK_SPAN_REC50 Rec50;
        public List<RSK_SPAN_REC60> Series = new();
    }
}
