/*
 * Holds one SPAN source's reference data in sorted caches and builds them from one of three
 * inputs: parsed record lists (RebuildFactoryCaches), one exchange tree of records
 * (RebuildFactoryCachesSP6), or data table rows added one at a time
 * (PelvodexBuildCombinedCommodityCache). Each rebuild first replaces every cache with an empty
 * one, then runs builders in an order where later builders look up entries that earlier ones
 * stored. Commodities are keyed by exchange, code and class, and scan risk series by a short
 * reference code made from class code, period, strike and call or put.
 * BuildSpanProductCodeMapCache then finishes each commodity's currency and mapping details.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using log4net;

using lib.span.DataEntity;

namespace lib.span.SpanInfo {
    public class SpanInfoFactory {

        private string _spanFactoryName;
        private string _spanSourceId;
        private double _clientMarginMultiplier;

        public string SpanSourceId {
            get { return _spanSourceId; }
        }
        public string SpanFactoryName {
            get { return _spanFactoryName; }
        }
        public double ClientMarginMultiplier {
            get { return _clientMarginMultiplier; }
        }

        /// <summary>
        /// Keyed by source currency alone, so it holds one target currency per source; callers must
        /// check ToCCY, as RiskController.GetFxRate does.
        /// </summary>
        public SortedDictionary<String, CCYRate> CcyRateCache;
        public SortedDictionary<String, CombinedCommodityData> CombinedCommodityCache;
        public SortedDictionary<String, CommodityData> CommodityCache;
        public SortedDictionary<String, ScanRisk> ScanRiskCache;
        public SortedDictionary<String, String> SpanProductCodeMapCache;
        public Dictionary<String, OrgMasterData> SpanOrgMastCache;

        /// <summary>
        /// Every cache is left null here. A rebuild or ClearAllSpanCache must run before any
        /// builder or any cache read, including PelvodexBuildCombinedCommodityCache.
        /// </summary>
        public SpanInfoFactory(string iSpanSourceId, string iSpanFactoryName, double iClientMarginMultiplier) {
            this._spanSourceId = iSpanSourceId;
            this._spanFactoryName = iSpanFactoryName;
            this._clientMarginMultiplier = iClientMarginMultiplier;
        }

        /// <summary>
        /// Builds every cache from the records of a CME expanded file and the org master list.
        /// </summary>
        public bool RebuildFactoryCaches(List<RSK_SPAN_REC0> iRec0List, List<RSK_SPAN_REC1> iRec1List,
            List<RSK_SPAN_REC2> iRec2List, List<RSK_SPAN_REC3> iRec3List,
            List<RSK_SPAN_REC4> iRec4List, List<RSK_SPAN_REC5> iRec5List,
            List<RSK_SPAN_REC6> iRec6List, List<RSK_SPAN_REC81> iRec81List,
            List<RSK_SPAN_REC82> iRec82List, List<RSK_SPAN_RECB> iRecBList,
            List<RSK_SPAN_RECC> iRecCList, List<RSK_SPAN_RECP> iRecPList,
            List<RSK_SPAN_RECT> iRecTList, List<RSK_ORGMAST_CTRL> iOrgMastList) {

            // The order matters. Rates come first. P records create commodities with their decimal
            // locations and fill the product code map. Record 2 creates combined commodities,
            // which records 3, 4, 5 and C only update. Record 81 needs commodities that record 2
            // tied to a combined commodity, and needs the map for its keys. Record 82 updates only
            // series that 81 created, and B sees only the series that exist when it starts.
            ClearAllCaches();
            BuildRecT(iRecTList);
            BuildOrgMaster(iOrgMastList, iRecPList);
            BuildRec2(iRec2List);
            BuildRec3(iRec3List);
            BuildRec4(iRec4List);
            BuildRec5(iRec5List);
            BuildRecC(iRecCList);
            BuildRec81(iRec81List);
            BuildRec82(iRec82List);
            BuildRecB(iRecBList);
            BuildSpanProductCodeMapCache();

            return true;
        }


        /// <summary>
        /// Builds every cache from one exchange tree of a London file.
        /// </summary>
        public bool RebuildFactoryCachesSP6(SP6_Exchange_Details_Rec20 iRec20Obj) {
            ClearAllCaches();
            BuildRec20Bundles(iRec20Obj);
            BuildSpanProductCodeMapCache();
            return true;
        }

        /// <summary>
        /// New instances replace the old ones, so a reference to a cache taken earlier keeps its
        /// old contents rather than being emptied.
        /// </summary>
        private void ClearAllCaches() {
            this.CommodityCache = new SortedDictionary<String, CommodityData>();

            this.ScanRiskCache = new SortedDictionary<String, ScanRisk>();

            this.SpanProductCodeMapCache = new SortedDictionary<String, String>();

            this.CcyRateCache = new SortedDictionary<String, CCYRate>();

            this.SpanOrgMastCache = new Dictionary<String, OrgMasterData>();

            this.CombinedCommodityCache = new SortedDictionary<String, CombinedCommodityData>();
        }

        private bool BuildRecT(List<RSK_SPAN_RECT> iRecTList) {
            // A later record with the same source currency overwrites the earlier one.
            foreach (RSK_SPAN_RECT l_Rec in iRecTList)
                this.CcyRateCache[l_Rec.FromCcy] = new CCYRate { FromCCY = l_Rec.FromCcy, ToCCY = l_Rec.ToCcy, Rate = l_Rec.Rate };
            return true;
        }

        private bool BuildRec2(List<RSK_SPAN_REC2> iRec2List) {
            foreach (RSK_SPAN_REC2 l_Rec in iRec2List) {
                // OptMarginStyle "F" gives Futures style; any other value, including blank, gives
                // Premium. A repeated code replaces the earlier entry.
                this.CombinedCommodityCache[l_Rec.CombCommodCode] = new CombinedCommodityData { ExchangeCode = l_Rec.ExchAcronym, CombCommodCode = l_Rec.CombCommodCode,
                    Currency = l_Rec.PerfBondCcy, OptStyle = l_Rec.OptMarginStyle == "F" ? OptionStyle.Futures : OptionStyle.Premium };
                for (int i = 0; i < l_Rec.ProductCodes.Count; i++) {
                    // ProductCodes, ProductTypes and RiskDecLocs are read in parallel by index, so
                    // the last two need at least as many entries as ProductCodes. A commodity
                    // already made from a P record is reused and keeps its settlement currency;
                    // only a new commodity takes PerfBondCcy.
                    CommodityData l_Cmm = GetCommodity(l_Rec.ExchAcronym, l_Rec.ProductCodes[i], CmeClassType(l_Rec.ProductTypes[i]), l_Rec.PerfBondCcy);
                    l_Cmm.CombCommodCode = l_Rec.CombCommodCode;
                    l_Cmm.RiskDecLoc = l_Rec.RiskDecLocs[i];
                }
            }
            return true;
        }

        private bool BuildRec3(List<RSK_SPAN_REC3> iRec3List) {
            CombinedCommodityData l_Data;
            foreach (RSK_SPAN_REC3 l_Rec in iRec3List) {
                // Records for combined commodities that record 2 did not create are skipped. Tiers
                // are replaced, not merged.
                if (!this.CombinedCommodityCache.TryGetValue(l_Rec.CombCommodCode, out l_Data))
                    continue;
                l_Data.Tiers = l_Rec.Tiers;
                // A zero or negative ratio leaves the existing value in place.
                if (l_Rec.InitMaintRatio > 0)
                    l_Data.InitToMaintRatio = l_Rec.InitMaintRatio;
            }
            return true;
        }
        private bool BuildRec4(List<RSK_SPAN_REC4> iRec4List) {
            CombinedCommodityData l_Data;
            foreach (RSK_SPAN_REC4 l_Rec in iRec4List) {
                if (this.CombinedCommodityCache.TryGetValue(l_Rec.CombCommodCode, out l_Data)) {
                    l_Data.SpotRate = l_Rec.SpotRate;
                    l_Data.SOMRate = l_Rec.SOMRate;
                }
            }
            return true;
        }

        private bool BuildRecB(List<RSK_SPAN_RECB> iRecBList) {
            // The lookup is a snapshot of the series that exist now, grouped by exchange,
            // commodity, class and period. Every series in a group, across all strikes and both
            // calls and puts, gets the record's values; for example, one option record updates
            // every strike of its month. Options match on OptionMonth, futures on FuturesMonth.
            ILookup<string, ScanRisk> l_Series = this.ScanRiskCache.Values.ToLookup(r => r.Exchange + "-" + r.CommodityCode + "-" + r.ClassType + "-" + r.ContractPeriod);
            foreach (RSK_SPAN_RECB l_Rec in iRecBList) {
                string l_Class = CmeClassType(l_Rec.ProductType);
                foreach (ScanRisk r in l_Series[l_Rec.ExchAcronym + "-" + l_Rec.ProductCode + "-" + l_Class + "-" + (l_Class == "OPT" ? l_Rec.OptionMonth : l_Rec.FuturesMonth)]) {
                    r.PriceScanRange = l_Rec.PriceScanRange;
                    // A scaling factor of zero or less keeps the series' current one, while the
                    // scan range is always taken.
                    r.DeltaScalingFactor = l_Rec.DeltaScalingFactor > 0 ? l_Rec.DeltaScalingFactor : r.DeltaScalingFactor;
                }
            }
            return true;
        }
        private bool BuildRecC(List<RSK_SPAN_RECC> iRecCList) {
            CombinedCommodityData l_Data;
            foreach (RSK_SPAN_RECC l_Rec in iRecCList) {
                // Spreads are appended, so a repeated record adds a second entry.
                if (this.CombinedCommodityCache.TryGetValue(l_Rec.CombCommodCode, out l_Data))
                    l_Data.IntraSpreads.Add(new IntraSpreadData { Priority = l_Rec.Priority, ChargeRate = l_Rec.ChargeRate, Legs = l_Rec.Legs });
            }
            return true;
        }

        private bool BuildRec5(List<RSK_SPAN_REC5> iRec5List) {
            CombinedCommodityData l_Data;
            foreach (RSK_SPAN_REC5 l_Rec in iRec5List) {
                // A combined commodity listed in several records takes the group code of the last
                // one.
                foreach (string l_CombComm in l_Rec.CombCommodCodes)
                    if (this.CombinedCommodityCache.TryGetValue(l_CombComm, out l_Data))
                        l_Data.GroupCode = l_Rec.GroupCode;
            }
            return true;
        }
        private bool BuildRec6(List<RSK_SPAN_REC6> iRec6List) {
            return true;
        }

        private bool BuildRec81(List<RSK_SPAN_REC81> iRec81List) {
            CommodityData l_Cmm;
            foreach (RSK_SPAN_REC81 l_Rec in iRec81List) {
                // Each record builds a fresh series and stores it, replacing any series with the
                // same reference code. Risk values are scaled by the commodity's RiskDecLoc: 12345
                // with RiskDecLoc 2 becomes 123.45.
                ScanRisk l_Risk = GetRiskArraySeries(l_Rec, out l_Cmm);
                if (l_Risk == null)
                    continue;
                for (int i = 0; i < l_Rec.RiskValues.Length; i++)
                    l_Risk.RiskArray[i] = Scale(l_Rec.RiskValues[i], l_Cmm.RiskDecLoc);
                this.ScanRiskCache[GetPelvodexRefCode(l_Risk)] = l_Risk;
            }
            return true;
        }
        private bool BuildRec82(List<RSK_SPAN_REC82> iRec82List) {
            CommodityData l_Cmm;
            ScanRisk l_Risk;
            foreach (RSK_SPAN_REC82 l_Rec in iRec82List) {
                // Builds a key-only series just to compute the reference code, then updates the
                // stored series. The record is skipped when record 81 produced no such series.
                ScanRisk l_Key = GetRiskArraySeries(l_Rec, out l_Cmm);
                if (l_Key == null || !this.ScanRiskCache.TryGetValue(GetPelvodexRefCode(l_Key), out l_Risk))
                    continue;
                // These values continue the array at index 9, after those that record 81 wrote
                // from index 0. The composite delta is stored unscaled, and the settlement price
                // is scaled by SettleDecLoc.
                for (int i = 0; i < l_Rec.RiskValues.Length; i++)
                    l_Risk.RiskArray[9 + i] = Scale(l_Rec.RiskValues[i], l_Cmm.RiskDecLoc);
                l_Risk.CompositeDelta = l_Rec.CompositeDelta;
                l_Risk.Price = Scale(l_Rec.SettlementPrice, l_Cmm.SettleDecLoc);
            }
            return true;
        }

        /// <summary>
        /// Record 82 entries are passed here too. Returns null when the commodity is unknown or no
        /// record 2 tied it to a combined commodity. The strike is scaled by StrikeDecLoc.
        /// </summary>
        private ScanRisk GetRiskArraySeries(RSK_SPAN_REC81 iRec, out CommodityData oCmm) {
            string l_Class = CmeClassType(iRec.ProductType);
            if (!this.CommodityCache.TryGetValue(iRec.ExchAcronym + "-" + iRec.ProductCode + "-" + l_Class, out oCmm) || oCmm.CombCommodCode == null)
                return null;
            return new ScanRisk { Exchange = iRec.ExchAcronym, CommodityCode = iRec.ProductCode, CombCommodCode = oCmm.CombCommodCode, ClassType = l_Class,
                ContractPeriod = l_Class == "OPT" ? iRec.OptionMonth : iRec.FuturesMonth, StrikePrice = Scale(iRec.Strike, oCmm.StrikeDecLoc), CallPut = iRec.CallPut };
        }

        // a commodity per "P " record; the org master rows of its products give the maps
        private bool BuildOrgMaster(List<RSK_ORGMAST_CTRL> iOrgMastList, List<RSK_SPAN_RECP> iRecPList) {
            foreach (RSK_SPAN_RECP l_Rec in iRecPList) {
                CommodityData l_Cmm = GetCommodity(l_Rec.ExchAcronym, l_Rec.ProductCode, CmeClassType(l_Rec.ProductType), l_Rec.SettleCcy);
                l_Cmm.SettleDecLoc = l_Rec.SettleDecLoc;
                l_Cmm.StrikeDecLoc = l_Rec.StrikeDecLoc;
            }
            foreach (RSK_ORGMAST_CTRL l_Org in iOrgMastList) {
                // Org rows whose exchange and commodity match no P record are dropped. Among rows
                // with the same class code or the same commodity code, the last one wins.
                if (!iRecPList.Exists(p => p.ExchAcronym == l_Org.SpanExchCode && p.ProductCode == l_Org.SpanCommodCode))
                    continue;
                this.SpanOrgMastCache[l_Org.ClassCode] = new OrgMasterData { ClassCode = l_Org.ClassCode, SpanExchCode = l_Org.SpanExchCode, SpanCommodCode = l_Org.SpanCommodCode };
                this.SpanProductCodeMapCache[l_Org.SpanCommodCode] = l_Org.ClassCode;
            }
            return true;
        }

        // money amounts are scaled by the exponent of the margin currency
        private bool BuildRec20Bundles(SP6_Exchange_Details_Rec20 iRec20Bundles) {
            string l_Exch = iRec20Bundles.Rec20.ExchangeCode;
            foreach (SP6_CombinedContractDtls_Rec30 l_Cc in iRec20Bundles.CombinedContracts) {
                // Charges and loss values use the exponent. Strike, settlement price and composite
                // delta are instead divided by the contract's own denominators, and the scan range
                // is taken unchanged.
                int l_Exp = l_Cc.Rec30.CurrencyExponent;
                // A missing record 31 gives no tiers, and a missing record 33 gives a spot rate of
                // 0.
                CombinedCommodityData l_Data = new() { ExchangeCode = l_Exch, CombCommodCode = l_Cc.Rec30.CombContractCode, Currency = l_Cc.Rec30.MarginCcy,
                    SOMRate = Scale(l_Cc.Rec30.SOMRate, l_Exp), GroupCode = l_Cc.Rec30.ContractGroup, Tiers = l_Cc.Rec31 == null ? new() : l_Cc.Rec31.Tiers,
                    SpotRate = l_Cc.Rec33 == null ? 0 : Scale(l_Cc.Rec33.OutrightCharge, l_Exp) };
                foreach (RSK_SPAN_REC32 l_Rec32 in l_Cc.Rec32List)
                    l_Data.IntraSpreads.Add(new IntraSpreadData { Priority = l_Rec32.Priority, ChargeRate = Scale(l_Rec32.ChargeRate, l_Exp), Legs = l_Rec32.Legs });
                // The ratio is set only when record 36 exists and its ratio is positive.
                if (l_Cc.Rec36 != null && l_Cc.Rec36.InitMaintRatio > 0)
                    l_Data.InitToMaintRatio = l_Cc.Rec36.InitMaintRatio;
                // The entry is stored before its contracts are read, replacing any earlier entry
                // with the same code.
                this.CombinedCommodityCache[l_Data.CombCommodCode] = l_Data;
                foreach (SP6_ContractDtls_Rec40 l_Contract in l_Cc.Contracts) {
                    RSK_SPAN_REC40 r = l_Contract.Rec40;
                    // Any contract with settlement style F switches the whole combined commodity
                    // to Futures style, and nothing switches it back.
                    if (r.SettlementStyle == "F")
                        l_Data.OptStyle = OptionStyle.Futures;
                    foreach (SP6_ContractExpiryDtls_Rec50 l_Expiry in l_Contract.Expiries) {
                        foreach (RSK_SPAN_REC60 l_Rec60 in l_Expiry.Series) {
                            // A series is an option when its call or put value is C or P,
                            // otherwise a future. The period is the first six characters of the
                            // expiry, so Expiry needs at least six characters.
                            ScanRisk l_Risk = new() { Exchange = l_Exch, CommodityCode = r.ContractCode, CombCommodCode = l_Data.CombCommodCode,
                                ClassType = l_Rec60.CallPut == "C" || l_Rec60.CallPut == "P" ? "OPT" : "FUT", ContractPeriod = l_Expiry.Rec50.Expiry.Substring(0, 6),
                                CallPut = l_Rec60.CallPut, StrikePrice = l_Rec60.Strike / r.StrikeDenominator, Price = l_Rec60.SettlementPrice / r.TickDenominator,
                                CompositeDelta = l_Rec60.CompositeDelta / r.DeltaDivisor, PriceScanRange = r.ScanningRange };
                            for (int i = 0; i < l_Rec60.LossValues.Length; i++)
                                l_Risk.RiskArray[i] = Scale(l_Rec60.LossValues[i], l_Exp);
                            // Links the commodity to this combined commodity, creating the
                            // commodity if needed. The series is then keyed by reference code,
                            // replacing any series with the same code.
                            GetCommodity(l_Exch, r.ContractCode, l_Risk.ClassType, l_Data.Currency).CombCommodCode = l_Data.CombCommodCode;
                            this.ScanRiskCache[GetPelvodexRefCode(l_Risk)] = l_Risk;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The currency is recorded only when the commodity is created; a later call with another
        /// currency returns the existing entry unchanged.
        /// </summary>
        private CommodityData GetCommodity(string iExchange, string iCommodity, string iClassType, string iCcy) {
            string l_Key = iExchange + "-" + iCommodity + "-" + iClassType;
            CommodityData l_Cmm;
            if (!this.CommodityCache.TryGetValue(l_Key, out l_Cmm)) {
                l_Cmm = new CommodityData { ExchangeCode = iExchange, CommodityCode = iCommodity, ClassType = iClassType };
                l_Cmm.CcyRate.Add(iCcy);
                this.CommodityCache[l_Key] = l_Cmm;
            }
            return l_Cmm;
        }

        private static string CmeClassType(string iProductType) {
            // Any type beginning with OO is OPT; every other type, including an empty string, is
            // FUT.
            return iProductType.StartsWith("OO") ? "OPT" : "FUT";
        }

        private static decimal Scale(decimal iValue, int iDecimals) {
            // Multiplies by ten to the power of minus iDecimals, computed as a double: 12345 with
            // 2 gives 123.45, and a negative count scales up.
            return iValue * (decimal)Math.Pow(10, -iDecimals);
        }

        internal static string RowText(DataRow iRow, string iColumn) {
            // Converts with the invariant culture and trims; a DBNull cell gives an empty string.
            // The column must exist in the row's table.
            return Convert.ToString(iRow[iColumn], CultureInfo.InvariantCulture).Trim();
        }

        internal static decimal RowNumber(DataRow iRow, string iColumn) {
            string l_Text = RowText(iRow, iColumn);
            // Blank cells give 0. Other text is parsed with the invariant culture and
            // NumberStyles.Float, which accepts a sign, a decimal point and an exponent but not
            // thousands separators, so "1.5E2" gives 150.
            return l_Text.Length == 0 ? 0 : decimal.Parse(l_Text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private void BuildSpanProductCodeMapCache() {
            String l_key;

            List<String> l_KeyList = new List<String>();
            // The keys are copied into a list, in sorted order, so entries can be written back
            // inside the loop and the next commodity can be reached by index.
            l_KeyList.AddRange(this.CommodityCache.Keys);

            for (int i = 0; i < l_KeyList.Count; i++) {
                l_key = l_KeyList[i];
                CommodityData l_CmmCache = this.CommodityCache[l_key];

                ArrayList l_CcyRate = l_CmmCache.getCcyRate();
                // When the commodity's first currency has a rate, that rate, that currency and the
                // commodity's own code become its conversion details.
                if (l_CcyRate.Count > 0 && this.CcyRateCache.ContainsKey((String)l_CcyRate[0])) {
                    l_CmmCache.setConversionRate(float.Parse(this.CcyRateCache[(String)l_CcyRate[0]].getValue()));
                    l_CmmCache.setSourceCcyCode((String)l_CcyRate[0]);
                    l_CmmCache.setSourceCommodCode(l_CmmCache.CommodityCode);
                } else if (l_KeyList.Count > i + 1 && l_CmmCache.ClassType == "FUT" && l_CcyRate.Count > 1) {
                    CommodityData l_CmmCacheNext = this.CommodityCache[l_KeyList[i + 1]];
                    if (l_CcyRate[0].Equals(l_CmmCacheNext.getCommodityCode()) && l_CmmCacheNext.getCcyRate().Count > 0 && this.CcyRateCache.ContainsKey((String)l_CmmCacheNext.getCcyRate()[0])) {
                        l_CmmCache.setSourceCcyCode((String)l_CmmCacheNext.getCcyRate()[0]);
                        l_CmmCache.setConversionRate(float.Parse(this.CcyRateCache[(String)l_CmmCacheNext.getCcyRate()[0]].getValue()));
                        l_CmmCache.setSourceCommodCode(String.Format("{0}{1}", l_CcyRate[1], l_CmmCacheNext.CommodityCode));
                        // The neighbour has been used for this commodity, so it is skipped and
                        // gets none of the steps below.
                        i++;
                    }
                }

                List<String> l_SpreadKey = new List<string>();
                l_SpreadKey.AddRange(l_CmmCache.getSprdChrgs().Keys);
                for (int j = 0; j < l_SpreadKey.Count; j++) {
                    // Only the spread charge keyed C is touched. Its long side is set from
                    // arranged entry 1 and its short side from entry 0, and only when both exist.
                    if (l_SpreadKey[j] == "C") {
                        String l_sKey_SC = l_SpreadKey[j];
                        CommodityData[] l_ArrangedCmmTypeAndPeriod = l_CmmCache.getArrangedCmm(l_sKey_SC);

                        if (l_ArrangedCmmTypeAndPeriod[0] != null && l_ArrangedCmmTypeAndPeriod[1] != null) {
                            l_CmmCache.getSprdChrgs()[l_sKey_SC].setLongInterExchangeDetails(l_ArrangedCmmTypeAndPeriod[1].getExchangeCode(), l_ArrangedCmmTypeAndPeriod[1].getCommodityCode());
                            l_CmmCache.getSprdChrgs()[l_sKey_SC].setShortInterExchangeDetails(l_ArrangedCmmTypeAndPeriod[0].getExchangeCode(), l_ArrangedCmmTypeAndPeriod[0].getCommodityCode());
                        }
                    }
                }

                String[] l_KeyFields = l_key.Split('-');
                if (l_CmmCache.ClassType == "OPT" && l_CmmCache.OptionStrikePrice.Length == 0 && l_KeyFields.Length >= 4) {
                    l_CmmCache.setOptionStrikePrice(l_KeyFields[3]);
                }

                // The mapping class code is the one the org master gave for this commodity code,
                // or the code itself when there is none.
                if (this.SpanProductCodeMapCache.ContainsKey(l_CmmCache.CommodityCode))
                    l_CmmCache.setSpanMappingClassCode(this.SpanProductCodeMapCache[l_CmmCache.CommodityCode]);
                else
                    l_CmmCache.setSpanMappingClassCode(l_CmmCache.CommodityCode);

                // Meter commodities get the same C-spread handling, but they use the outer
                // commodity's spread keys.
                if (l_CmmCache.Meter != null && l_CmmCache.Meter.Count > 0) {
                    for (int j = 0; j < l_CmmCache.Meter.Count; j++) {
                        CommodityData l_MeterCmmData = (CommodityData)l_CmmCache.Meter[j];
                        foreach (string key in l_SpreadKey) {
                            if (key == "C") {
                                string l_sKey_SC = key;
                                CommodityData[] l_ArrangedCmmTypeAndPeriod = l_MeterCmmData.getArrangedCmm(l_sKey_SC);

                                if (l_ArrangedCmmTypeAndPeriod[0] != null && l_ArrangedCmmTypeAndPeriod[1] != null) {
                                    SpreadingChargesData l_Spread = l_MeterCmmData.getSprdChrgs()[l_sKey_SC];

                                    l_Spread.setLongInterExchangeDetails(l_ArrangedCmmTypeAndPeriod[1].getExchangeCode(),
                                        l_ArrangedCmmTypeAndPeriod[1].getCommodityCode());
                                    l_Spread.setShortInterExchangeDetails(l_ArrangedCmmTypeAndPeriod[0].getExchangeCode(),
                                        l_ArrangedCmmTypeAndPeriod[0].getCommodityCode());
                                }
                            }
                        }
                    }
                }
                this.CommodityCache[l_key] = l_CmmCache;
            }

        }

        // futures: class code, month code, year digit (HSIZ6); options: class code, strike,
        // call or put month code, year digit (HSI20000L6)
        private string GetPelvodexRefCode(ScanRisk iData) {
            string l_ClassCode;
            if (!this.SpanProductCodeMapCache.TryGetValue(iData.CommodityCode, out l_ClassCode))
                l_ClassCode = iData.CommodityCode;
            // Any class other than OPT takes the futures form. For options the strike is written
            // with up to seven decimals and no trailing zeros, so 20000.00 becomes 20000 and 1.25
            // stays 1.25. The period must be at least six characters long.
            if (iData.ClassType != "OPT")
                return l_ClassCode + GetFutPeriodCodeHK(iData.ContractPeriod);
            // Example: month 03 selects the third letter of the call or put list, which is C for a
            // call or O for a put.
            string l_Month = iData.ContractPeriod.Substring(4, 2);
            return l_ClassCode + iData.StrikePrice.ToString("0.#######", CultureInfo.InvariantCulture)
                + (iData.CallPut == "C" ? GetCallMonthCode(l_Month) : GetPutMonthCode(l_Month)) + iData.ContractPeriod.Substring(3, 1);
        }

        /**
		Method for convert Bursa/SFEX Period code into HKEx code
	**/
        private string GetFutPeriodCodeHK(String iPeriod) {
            // yyyyMM: month code, then the last digit of the year
            return GetFutMonthCode(iPeriod.Substring(4, 2)) + iPeriod.Substring(3, 1);
        }

        private String GetFutMonthCode(String iMonthNumber) {
            // The month text is parsed as an integer. Values 01 to 12 pick one letter, so 03 gives
            // H, and anything outside that range throws.
            return "FGHJKMNQUVXZ".Substring(int.Parse(iMonthNumber) - 1, 1);
        }

        private String GetCallMonthCode(String iMonthNumber) {
            return "ABCDEFGHIJKL".Substring(int.Parse(iMonthNumber) - 1, 1);
        }

        private String GetPutMonthCode(String iMonthNumber) {
            return "MNOPQRSTUVWX".Substring(int.Parse(iMonthNumber) - 1, 1);
        }




        public void PelvodexBuildCombinedCommodityCache(DataRow a_row_span_info) {
            DataRow r = a_row_span_info;
            string l_Exch = RowText(r, "EXCHANGE"), l_CombComm = RowText(r, "COMB_COMMOD"), l_Ccy = RowText(r, "CCY");
            // Each row is one scan risk series. Only the first row with a given combined commodity
            // code creates its entry, so later rows' currency, style, ratio and rate columns are
            // ignored. A blank INIT_MAINT_RATIO gives a ratio of 0.
            if (!this.CombinedCommodityCache.ContainsKey(l_CombComm))
                this.CombinedCommodityCache[l_CombComm] = new CombinedCommodityData { ExchangeCode = l_Exch, CombCommodCode = l_CombComm, Currency = l_Ccy,
                    OptStyle = RowText(r, "OPTION_STYLE") == "F" ? OptionStyle.Futures : OptionStyle.Premium, InitToMaintRatio = RowNumber(r, "INIT_MAINT_RATIO"),
                    SOMRate = RowNumber(r, "SOM_RATE"), SpotRate = RowNumber(r, "SPOT_RATE") };
            // The class type is taken from CLASS_TYPE as written, whereas the record builders
            // derive OPT or FUT themselves.
            ScanRisk l_Risk = new ScanRisk { Exchange = l_Exch, CommodityCode = RowText(r, "COMMODITY"), CombCommodCode = l_CombComm, ClassType = RowText(r, "CLASS_TYPE"),
                ContractPeriod = RowText(r, "CONTRACT_PERIOD"), Price = RowNumber(r, "PRICE"), CompositeDelta = RowNumber(r, "COMPOSITE_DELTA"),
                DeltaScalingFactor = RowNumber(r, "DELTA_SCALING"), PriceScanRange = RowNumber(r, "PRICE_SCAN_RANGE") };
            // Reads one RISK_n column per array slot, from RISK_1 up to the array length, and each
            // of those columns must exist in the table.
            for (int i = 0; i < l_Risk.RiskArray.Length; i++)
                l_Risk.RiskArray[i] = RowNumber(r, "RISK_" + (i + 1));
            GetCommodity(l_Exch, l_Risk.CommodityCode, l_Risk.ClassType, l_Ccy).CombCommodCode = l_CombComm;
            // The series is keyed by the row's PRODUCT_ID as given, not by a derived reference
            // code, and a later row with the same id replaces it.
            this.ScanRiskCache[RowText(r, "PRODUCT_ID")] = l_Risk;
        }

        public void ClearAllSpanCache() {
            // Creates the empty caches that a new factory needs before rows are added to it.
            ClearAllCaches();
        }

    }
}
