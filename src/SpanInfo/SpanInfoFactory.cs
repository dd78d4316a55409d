using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using log4net;

using lib.seed_db_util;
using lib.span.DataEntity;

namespace lib.span.SpanInfo {
    /// <summary>
    /// Holds the risk-parameter caches for one SPAN source, keyed by string, plus the multiplier
    /// applied to client margin.
    /// </summary>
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

        public SortedDictionary<String, CCYRate> CcyRateCache;
        public SortedDictionary<String, CombinedCommodityData> CombinedCommodityCache;
        public SortedDictionary<String, CommodityData> CommodityCache;
        public SortedDictionary<String, ScanRisk> ScanRiskCache;
        public SortedDictionary<String, String> SpanProductCodeMapCache;
        public Dictionary<String, OrgMasterData> SpanOrgMastCache;

        public SpanInfoFactory(string iSpanSourceId, string iSpanFactoryName, double iCaccMarginMultiPlier) {
            this._spanSourceId = iSpanSourceId;
            this._spanFactoryName = iSpanFactoryName;
            this._clientMarginMultiplier = iCaccMarginMultiPlier;
        }

        /// <summary>
        /// Every record list is accepted, but the shown body only empties the caches and always
        /// reports success.
        /// </summary>
        public bool RebuildFactoryCaches(List<RSK_SPAN_REC0> iRec0List, List<RSK_SPAN_REC1> iRec1List,
            List<RSK_SPAN_REC2> iRec2List, List<RSK_SPAN_REC3> iRec3List,
            List<RSK_SPAN_REC4> iRec4List, List<RSK_SPAN_REC5> iRec5List,
            List<RSK_SPAN_REC6> iRec6List, List<RSK_SPAN_REC81> iRec81List,
            List<RSK_SPAN_REC82> iRec82List, List<RSK_SPAN_RECB> iRecBList,
            List<RSK_SPAN_RECC> iRecCList, List<RSK_SPAN_RECP> iRecPList,
            List<RSK_SPAN_RECT> iRecTList, List<RSK_ORGMAST_CTRL> iOrgMastList) {

            // Caches are replaced with new empty instances rather than cleared, so a caller
            // holding an earlier dictionary keeps the old contents.
            ClearAllCaches();

            return true;
        }


        /// <summary>
        /// As with the full rebuild, the shown body only resets the caches and always returns true.
        /// </summary>
        public bool RebuildFactoryCachesSP6(SP6_Exchange_Details_Rec20 l_Rec_20_obj) {
            ClearAllCaches();
            return true;
        }

        /// <summary>
        /// Afterwards every cache is an empty, non-null dictionary, so lookups by key work before
        /// any rebuild.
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
            return true;
        }

        private bool BuildRec2(List<RSK_SPAN_REC2> iRec2List) {
            return true;
        }

        private bool BuildRec3(List<RSK_SPAN_REC3> iRec3List) {

            return true;
        }
        private bool BuildRec4(List<RSK_SPAN_REC4> iRec4List) {
            return true;
        }

        private bool BuildRecB(List<RSK_SPAN_RECB> iRecBList) {
            return true;
        }
        private bool BuildRecC(List<RSK_SPAN_RECC> iRecCList) {
            return true;
        }

        private bool BuildRec5(List<RSK_SPAN_REC5> iRec5List) {
            return true;
        }
        private bool BuildRec6(List<RSK_SPAN_REC6> iRec6List) {
            return true;
        }

        private bool BuildRec81(List<RSK_SPAN_REC81> iRec81List) {
            return true;
        }
        private bool BuildRec82(List<RSK_SPAN_REC82> iRec82List) {
            return true;
        }

        private bool BuildOrgMaster(List<RSK_ORGMAST_CTRL> iOrgMastList, List<RSK_SPAN_RECP> iRecPList) {
            return true;
        }
        private bool BuildRec20Buddles(SP6_Exchange_Details_Rec20 l_Rec20_buddles) {
            return true;
        }

        /// <summary>
        /// Walks the commodity cache in sorted key order and fills in currency conversion, spread
        /// legs, strike price and SPAN mapping code for each entry.
        /// </summary>
        private void BuildSpanProductCodeMapCache() {
            String l_key;
            String l_product_code;

            // The keys are copied first because entries are reassigned inside the loop, and the
            // loop reads ahead by index.
            List<String> l_KeyList = new List<String>();
            l_KeyList.AddRange(this.CommodityCache.Keys);

            for (int i = 0; i < l_KeyList.Count; i++) {
                l_key = l_KeyList[i];
                CommodityData l_CmmCache = this.CommodityCache[l_key];

                ArrayList l_CcyRate = l_CmmCache.getCcyRate();
                // A direct rate applies when the first currency entry names a code held in the
                // currency cache.
                if (l_CcyRate.Count > 0 && this.CcyRateCache.ContainsKey((String)l_CcyRate[0])) {
                    // float.Parse follows the current culture and throws on text that is not a
                    // number, which ends the whole pass.
                    l_CmmCache.setConversionRate(float.Parse(this.CcyRateCache[(String)l_CcyRate[0]].getValue()));
                    l_CmmCache.setSourceCcyCode((String)l_CcyRate[0]);
                    l_CmmCache.setSourceCommodCode((String)l_CmmCache.CommodityCode);
                } else if (l_KeyList.Count > i + 1 && l_CmmCache.ClassType == "FUT" && l_CcyRate.Count > 1) {
                    CommodityData l_CmmCacheNext = this.CommodityCache[l_KeyList[i + 1]];
                    if (l_CcyRate[0].Equals(l_CmmCacheNext.getCommodityCode()) && l_CmmCacheNext.getCcyRate().Count > 0 && this.CcyRateCache.ContainsKey((String)l_CmmCacheNext.getCcyRate()[0])) {
                        l_CmmCache.setSourceCcyCode((String)l_CmmCacheNext.getCcyRate()[0]);
                        l_CmmCache.setConversionRate(float.Parse(this.CcyRateCache[(String)l_CmmCacheNext.getCcyRate()[0]].getValue()));
                        // The source commodity code becomes the second currency entry joined to
                        // the next commodity's code, for example "X" and "ABC" give "XABC".
                        l_CmmCache.setSourceCommodCode(String.Format("{0}{1}", (String)l_CcyRate[1], l_CmmCacheNext.CommodityCode));
                        // The borrowed neighbour is skipped, so it gets no processing of its own
                        // in this pass.
                        i++;
                    }
                }

                List<String> l_SpreadKey = new List<string>();
                l_SpreadKey.AddRange(l_CmmCache.getSprdChrgs().Keys);
                for (int j = 0; j < l_SpreadKey.Count; j++) {
                    // Only the spread charge keyed "C" gets inter-exchange details; in the
                    // arranged pair index 1 supplies the long side and index 0 the short side.
                    if (l_SpreadKey[j] == "C") {
                        String l_sKey_SC = (String)l_SpreadKey[j];
                        CommodityData[] l_ArrangedCmmTypeAndPeriod = l_CmmCache.getArrangedCmm(l_sKey_SC);

                        // Both legs must be present; when either is null the spread charge is left
                        // as it was.
                        if (l_ArrangedCmmTypeAndPeriod[0] != null && l_ArrangedCmmTypeAndPeriod[1] != null) {
                            l_CmmCache.getSprdChrgs()[l_sKey_SC].setLongInterExchangeDetails(l_ArrangedCmmTypeAndPeriod[1].getExchangeCode(), l_ArrangedCmmTypeAndPeriod[1].getCommodityCode());
                            l_CmmCache.getSprdChrgs()[l_sKey_SC].setShortInterExchangeDetails(l_ArrangedCmmTypeAndPeriod[0].getExchangeCode(), l_ArrangedCmmTypeAndPeriod[0].getCommodityCode());
                        }
                    }
                }

                // Option keys are expected in dash-separated form, with the strike as the fourth
                // field.
                String[] l_KeyCombind = l_key.Split('-');
                // A strike already set is kept, and keys with fewer than four fields leave it
                // empty.
                if (l_CmmCache.ClassType == "OPT" && l_CmmCache.OptionStrikePice.Length == 0 && l_KeyCombind.Length >= 4) {
                    l_CmmCache.setOptionStrikePrice(l_KeyCombind[3]);
                }

                // Commodities with no entry in the product code map use their own commodity code
                // as the mapping code.
                if (this.SpanProductCodeMapCache.ContainsKey(l_CmmCache.CommodityCode))
                    l_CmmCache.setSpanMappingClassCode(this.SpanProductCodeMapCache[l_CmmCache.CommodityCode]);
                else
                    l_CmmCache.setSpanMappingClassCode(l_CmmCache.CommodityCode);

                // Meter entries reuse the spread keys of the parent commodity, not their own.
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
                // Writes the entry back under the same key, so the number of cache entries stays
                // the same.
                this.CommodityCache[l_key] = l_CmmCache;
            }

        }

        private string GetPelvodexRefCode(ScanRisk iData) {
            return null;
        }

        /**
		Method for convert Bursa/SFEX Period code into HKEx code
	**/
        private string GetFutPeriodCodeHK(String iPeriod) {
            return null;
        }

        private String GetFutMonthCode(String iMonthNumber) {
            return null;
        }

        private String GetCallMonthCode(String iMonthNumber) {
            return null;
        }

        private String GetPutMonthCode(String iMonthNumber) {
            return null;
        }




        public void PelvodexBuildCombinedCommodityCache(DataRow a_row_span_info) {

        }

        public void ClearAllSpanCache() {

        }

    }
}
