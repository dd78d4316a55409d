/*
 * Loads SPAN risk-parameter files and DataTables into per-exchange SpanInfoFactory objects and
 * answers lookups on them, on spread credits and on currency rates, through one shared instance.
 * ConstructAllSpanInfo is the usual start: it deserialises three XML control lists, copies the
 * control entries into spanCtrlCache, then reads each entry's span file. ReadSpanFile picks the
 * parser from the first line, "0 " for the CME layout and "10" for the London layout. Both parsers
 * do their parsing outside the lock, then publish the factories and that source's spread credits
 * under ctrlLockObj. The Fenmezo and Pelvodex methods fill the same caches from DataTables instead
 * of files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using lib.span.DataEntity;
using static lib.span.SpanInfo.SpanInfoFactory;

namespace lib.span.SpanInfo
{
    using DataRowDictionary = Dictionary<string, DataRow>;

    /// <summary>
    /// cls SpanInfoController
    /// </summary>
    public class SpanInfoController
    {
        /// <summary>
        /// Sets how many 7-column loss values GetRec60 reads from each "60" line; it is a mutable
        /// static, so changing it alters every later London read.
        /// </summary>
        public static int ScanRiskArrayNum = 16;
        static bool DataLoaded = false;
        /// <summary>
        /// Created once when the type initialises; Instance returns it.
        /// </summary>
        static readonly SpanInfoController controller = new SpanInfoController();
        /// <summary>
        /// Default base currency used until SetBaseCCY is called.
        /// </summary>
        static string BaseCCY = "HKD";

        /// <summary>
        /// Keyed by SpanSourceId; filled only by ReloadRskSpanCtrl from spanCtrlList, and read by
        /// GetRskSpanCtrl and ReadAllSpanFiles.
        /// </summary>
        SortedDictionary<string, RSK_SPAN_CTRL> spanCtrlCache;
        /// <summary>
        /// Keyed by exchange code or acronym; several keys can point at one factory, and a later
        /// load under the same key replaces the earlier factory.
        /// </summary>
        SortedDictionary<string, SpanInfoFactory> spanFactoryCache;
        Dictionary<string, DataRow> storedSpan;
        /// <summary>
        /// Spread credits of each source, keyed by PelvodexFormatSpreadCreditPriorityKey.
        /// </summary>
        public Dictionary<string, SortedList<string, InterCommodSpreadCredits>> InterCommodCreditCache;
        /// <summary>
        /// Currency pairs keyed by from and to code, e.g. "USDHKD".
        /// </summary>
        public SortedDictionary<string, CCYRate> AllCcyRateCache;
        // the value of one unit of each currency in a common reference currency
        Dictionary<string, decimal> ccyRefRates;

        /// <summary>
        /// Replaced whole by the Set methods; orgMastList goes to every CME factory rebuild,
        /// exchInfoList serves GetSpanExchCode, spanCtrlList feeds ReloadRskSpanCtrl.
        /// </summary>
        List<RSK_ORGMAST_CTRL> orgMastList;
        List<RSK_SPAN_EXCH_INFO> exchInfoList;
        List<RSK_SPAN_CTRL> spanCtrlList;

        /// <summary>
        /// Guards the caches while they are rebuilt.
        /// </summary>
        object ctrlLockObj;

        /// <summary>
        /// The current parent at each nesting level while ReadLondonSpanLines walks the lines; each
        /// child line attaches to the most recent parent of the level above. They are instance
        /// fields, so they keep their values between reads.
        /// </summary>
        SP6_Exchange_Details_Rec20 m_ExchangeDtlsObj;
        SP6_CombinedContractDtls_Rec30 m_CombinedContractDtlsObj;
        SP6_ContractDtls_Rec40 m_ContractDtlsObj;
        SP6_ContractExpiryDtls_Rec50 m_ContractExpiryDtlsObj;

        /// <summary>
        /// Private, so the only instance is the static one; every collection and the lock object
        /// start empty here.
        /// </summary>
        private SpanInfoController()
        {
            spanCtrlCache = new SortedDictionary<string, RSK_SPAN_CTRL>();
            spanFactoryCache = new SortedDictionary<string, SpanInfoFactory>();
            storedSpan = new Dictionary<string, DataRow>();
            InterCommodCreditCache = new Dictionary<string, SortedList<string, InterCommodSpreadCredits>>();
            AllCcyRateCache = new SortedDictionary<string, CCYRate>();
            ccyRefRates = new Dictionary<string, decimal>();
            orgMastList = new List<RSK_ORGMAST_CTRL>();
            exchInfoList = new List<RSK_SPAN_EXCH_INFO>();
            spanCtrlList = new List<RSK_SPAN_CTRL>();
            ctrlLockObj = new object();
        }

        /// <summary>
        /// Get Instance
        /// </summary>
        public static SpanInfoController Instance
        {
            get
            {
                // The same object on every call, created when the type initialises.
                return controller;
            }
        }

        #region reload API
        /// <summary>
        /// Method ReloadAllSpanFiles of 
        /// </summary>
        public void ReloadAllSpanFiles(string iUserId)
        {
            // Reads every cached source in turn; a failing file is logged by ReadSpanFile and does
            // not stop the others.
            Logger.WriteInfo("ReloadAllSpanFiles by " + iUserId);
            ReadAllSpanFiles();
        }

        /// <summary>
        /// Method ReloadSpanFile of 
        /// </summary>
        public void ReloadSpanFile(string iUserId, string iSpanSourceId)
        {
            // An unknown source id is logged and nothing else happens; the result of ReadSpanFile
            // is dropped.
            Logger.WriteInfo("ReloadSpanFile " + iSpanSourceId + " by " + iUserId);
            ReadSpanFile(iSpanSourceId);
        }
        #endregion

        #region get List or Item API
        /// <summary>
        /// Method GetRskSpanCtrl of 
        /// </summary>
        public RSK_SPAN_CTRL GetRskSpanCtrl(string iSpanSourceId)
        {
            RSK_SPAN_CTRL l_Ctrl;
            // The lock keeps this lookup from running while ReloadRskSpanCtrl or ClearAllSpanInfo
            // writes the dictionary.
            lock (ctrlLockObj)
                return spanCtrlCache.TryGetValue(iSpanSourceId, out l_Ctrl) ? l_Ctrl : null;
        }

        /// <summary>
        /// Method GetRskSpanCtrlList of 
        /// </summary>
        public List<RSK_SPAN_CTRL> GetRskSpanCtrlList()
        {
            lock (ctrlLockObj)
                return new List<RSK_SPAN_CTRL>(spanCtrlCache.Values);
        }

        /// <summary>
        /// Method GetSpanDataAvailableExchange of 
        /// </summary>
        public List<string> GetSpanDataAvailableExchange()
        {
            lock (ctrlLockObj)
                return new List<string>(spanFactoryCache.Keys);
        }

        /// <summary>
        /// Method GetSpanDataCombinedCommodity of 
        /// </summary>
        public List<object> GetSpanDataCombinedCommodity(string iExchange, string iCombinedCommodity)
        {
            SpanInfoFactory l_Factory = GetSpanInfoFactory(iExchange);
            CombinedCommodityData l_Data;
            // Empty list for an unknown exchange or commodity, else a one-element list.
            return l_Factory != null && l_Factory.CombinedCommodityCache.TryGetValue(iCombinedCommodity, out l_Data) ? new List<object> { l_Data } : new List<object>();
        }

        /// <summary>
        /// Method GetSpanDataCommodity of 
        /// </summary>
        public List<object> GetSpanDataCommodity(string iExchange, string iCommodity)
        {
            SpanInfoFactory l_Factory = GetSpanInfoFactory(iExchange);
            // Filters the whole CommodityCache by CommodityCode, so this can return several
            // entries; the cache itself is read outside the lock.
            return l_Factory == null ? new List<object>() : l_Factory.CommodityCache.Values.Where(d => d.CommodityCode == iCommodity).ToList<object>();
        }

        /// <summary>
        /// The ScanRisk of a platform product code, empty when not loaded.
        /// </summary>
        public List<object> GetSpanDataScanRisk(string iExchange, string iKey)
        {
            SpanInfoFactory l_Factory = GetSpanInfoFactory(iExchange);
            ScanRisk l_Data;
            // ScanRiskCache is keyed by the product code, the same key GetSpanProductCode and
            // IsContainSPANItem test.
            return l_Factory != null && l_Factory.ScanRiskCache.TryGetValue(iKey, out l_Data) ? new List<object> { l_Data } : new List<object>();
        }

        /// <summary>
        /// Method GetSpanInfoFactory of 
        /// </summary>
        public SpanInfoFactory GetSpanInfoFactory(string iSpanExchange)
        {
            SpanInfoFactory l_Factory;
            lock (ctrlLockObj)
                return iSpanExchange != null && spanFactoryCache.TryGetValue(iSpanExchange, out l_Factory) ? l_Factory : null;
        }
        
        /// <summary>
        /// True when a credit of the source has a leg on the combined commodity.
        /// </summary>
        public bool IsExistedInterCommodSprdCr(string iSpanSourceId, string iSpanExchange, string iCombinedCommodCode)
        {
            SortedList<string, InterCommodSpreadCredits> l_Credits;
            lock (ctrlLockObj)
                return iSpanSourceId != null && InterCommodCreditCache.TryGetValue(iSpanSourceId, out l_Credits)
                    && l_Credits.Values.Any(c => c.Legs.Exists(l => l.Exchange == iSpanExchange && l.CombCommodCode == iCombinedCommodCode));
        }
        #endregion

        #region Help API

        /// <summary>
        /// Method GetSpanExchCode of 
        /// </summary>
        public string GetSpanExchCode(string iExchangeCode)
        {
            // Null when unmapped, so callers keep their own code.
            lock (ctrlLockObj)
            {
                // Linear search over exchInfoList; the first entry with the code wins.
                RSK_SPAN_EXCH_INFO l_Info = exchInfoList.Find(e => e.ExchangeCode == iExchangeCode);
                return l_Info == null ? null : l_Info.SpanExchCode;
            }
        }
        /// <summary>
        /// Method GetSpanProductCode of 
        /// </summary>
        public string GetSpanProductCode(string iExchange, string iProductCode)
        {
            SpanInfoFactory l_Factory = GetSpanInfoFactory(iExchange);
            // Returns the code itself when the factory holds it, so the result works as a
            // membership check.
            return l_Factory != null && iProductCode != null && l_Factory.ScanRiskCache.ContainsKey(iProductCode) ? iProductCode : null;
        }

        /// <summary>
        /// Null when the product is not loaded.
        /// </summary>
        public string GetSpanCombCommodCode(string iExchange, string iSpanProductCode)
        {
            // The indexer is reached only after GetSpanProductCode has found the key in the same
            // factory's ScanRiskCache.
            return GetSpanProductCode(iExchange, iSpanProductCode) == null ? null : GetSpanInfoFactory(iExchange).ScanRiskCache[iSpanProductCode].CombCommodCode;
        }
        #endregion

        #region read span API
        /// <summary>
        /// Method ReadAllSpanFiles of 
        /// </summary>
        private void ReadAllSpanFiles()
        {
            // ReadSpanFile catches its own errors, so one bad file leaves the loop running for the
            // rest.
            foreach (RSK_SPAN_CTRL l_Ctrl in GetRskSpanCtrlList())
                ReadSpanFile(l_Ctrl);
        }

        /// <summary>
        /// Method ReadSpanFile of 
        /// </summary>
        private bool ReadSpanFile(RSK_SPAN_CTRL iSpanCtrl)
        {
            try
            {
                // The whole file is held in memory, because Recs scans the lines once per record
                // type.
                string[] l_Lines = File.ReadAllLines(iSpanCtrl.SpanFilePath);
                // Only the first line decides the format; an empty file falls through to the
                // unknown-format branch.
                if (l_Lines.Length > 0 && l_Lines[0].StartsWith("0 "))
                    ReadCmeSpanLines(iSpanCtrl, l_Lines);
                else if (l_Lines.Length > 0 && l_Lines[0].StartsWith("10"))
                    ReadLondonSpanLines(iSpanCtrl, l_Lines);
                else
                {
                    Logger.WriteError("ReadSpanFile: unknown format of " + iSpanCtrl.SpanFilePath);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including a missing file, is logged with the path and reported as
                // false. In the CME path all parsing finishes before the lock, so a parse failure
                // leaves the caches as they were.
                Logger.WriteError("ReadSpanFile: " + iSpanCtrl.SpanFilePath + " " + ex);
                return false;
            }
        }

        /// <summary>
        /// Keeps lines that start with iType and whose reader returns a record; the `is T` test
        /// drops the null a reader returns for a short line, e.g. a "2 " line under 37 characters.
        /// </summary>
        static List<T> Recs<T>(RSK_SPAN_CTRL iSpanCtrl, string[] iLines, string iType, String iFileFormat, Func<RSK_SPAN_CTRL, string, String, T> iGetRec) where T : class
        {
            List<T> l_List = new();
            foreach (string l_Line in iLines)
                if (l_Line.StartsWith(iType) && iGetRec(iSpanCtrl, l_Line, iFileFormat) is T l_Rec)
                    l_List.Add(l_Rec);
            return l_List;
        }

        // CME expanded format: one factory for the file, registered under each "1 " exchange
        void ReadCmeSpanLines(RSK_SPAN_CTRL c, string[] iLines)
        {
            String f;
            // GetRec0 sets f from columns 36-37 of the first line; if that line is shorter than
            // 37, f is null and this list holds one null entry.
            List<RSK_SPAN_REC0> l_Rec0List = new List<RSK_SPAN_REC0> { SpanDataReader.GetRec0(c, iLines[0], out f) };
            List<RSK_SPAN_REC1> l_Rec1List = Recs(c, iLines, "1 ", f, SpanDataReader.GetRec1);
            List<RSK_SPAN_REC6> l_Rec6List = Recs(c, iLines, "6 ", f, SpanDataReader.GetRec6);
            // Every factory of a source takes that control entry's id, factory name and client
            // margin multiplier.
            SpanInfoFactory l_Factory = new(c.SpanSourceId, c.SpanFactoryName, c.ClientMarginMultiplier);
            // The rebuild runs before the lock, so readers keep the previous factory until the new
            // one is published below.
            l_Factory.RebuildFactoryCaches(l_Rec0List, l_Rec1List, Recs(c, iLines, "2 ", f, SpanDataReader.GetRec2), Recs(c, iLines, "3 ", f, SpanDataReader.GetRec3),
                Recs(c, iLines, "4 ", f, SpanDataReader.GetRec4), Recs(c, iLines, "5 ", f, SpanDataReader.GetRec5), l_Rec6List,
                Recs(c, iLines, "81", f, SpanDataReader.GetRec81), Recs(c, iLines, "82", f, SpanDataReader.GetRec82), Recs(c, iLines, "B ", f, SpanDataReader.GetRecB),
                Recs(c, iLines, "C ", f, SpanDataReader.GetRecC), Recs(c, iLines, "P ", f, SpanDataReader.GetRecP), Recs(c, iLines, "T ", f, SpanDataReader.GetRecT), orgMastList);
            lock (ctrlLockObj)
            {
                // One factory is registered under every "1 " acronym; an acronym missing from the
                // new file keeps whatever factory it had before.
                foreach (RSK_SPAN_REC1 l_Rec1 in l_Rec1List)
                    spanFactoryCache[l_Rec1.ExchAcronym] = l_Factory;
                // Credits are replaced inside the same lock as the factories, so readers see both
                // from one load.
                CtrlBuildRec6(c.SpanSourceId, l_Rec6List);
            }
        }

        // London format: the lines nest 20 > 30 (31-36) > 40 > 50 > 60; a factory an exchange
        void ReadLondonSpanLines(RSK_SPAN_CTRL c, string[] iLines)
        {
            // Always "10", since this method is only called when the first line starts with "10".
            String f = iLines[0].Substring(0, 2);
            // Filled from "12" lines and read as each "30" line arrives, so a "12" line must come
            // before the "30" lines that use its currency.
            Dictionary<string, int> l_CcyExponents = new();
            List<SP6_Exchange_Details_Rec20> l_ExchangeList = new();
            foreach (string l in iLines)
            {
                // Lines shorter than two characters become "" and, like unknown types, match no
                // case.
                switch (l.Length < 2 ? "" : l.Substring(0, 2))
                {
                    case "12":
                        RSK_SPAN_REC12 l_Rec12 = SpanDataReader.GetRec12(c, l, f);
                        l_CcyExponents[l_Rec12.Currency] = l_Rec12.CcyExponent;
                        break;
                    case "20":
                        // Becomes the parent for the "30" lines that follow.
                        m_ExchangeDtlsObj = new SP6_Exchange_Details_Rec20 { Rec20 = SpanDataReader.GetRec20(c, l, f) };
                        l_ExchangeList.Add(m_ExchangeDtlsObj);
                        break;
                    case "30":
                        m_CombinedContractDtlsObj = new SP6_CombinedContractDtls_Rec30 { Rec30 = SpanDataReader.GetRec30(c, l, f) };
                        // TryGetValue writes 0 when the currency has no "12" line yet; e.g. "12"
                        // HKD with exponent 2 seen earlier gives CurrencyExponent 2 for a "30"
                        // with margin currency HKD.
                        l_CcyExponents.TryGetValue(m_CombinedContractDtlsObj.Rec30.MarginCcy, out m_CombinedContractDtlsObj.Rec30.CurrencyExponent);
                        m_ExchangeDtlsObj.CombinedContracts.Add(m_CombinedContractDtlsObj);
                        break;
                    // "31", "33", "34" and "36" overwrite, so the last such line under a "30"
                    // wins; "32" and "35" accumulate.
                    case "31": m_CombinedContractDtlsObj.Rec31 = SpanDataReader.GetRec31(c, l, f); break;
                    case "32": m_CombinedContractDtlsObj.Rec32List.Add(SpanDataReader.GetRec32(c, l, f)); break;
                    case "33": m_CombinedContractDtlsObj.Rec33 = SpanDataReader.GetRec33(c, l, f); break;
                    case "34": m_CombinedContractDtlsObj.Rec34 = SpanDataReader.GetRec34(c, l, f); break;
                    case "35": m_CombinedContractDtlsObj.Rec35List.Add(SpanDataReader.GetRec35(c, l, f)); break;
                    case "36": m_CombinedContractDtlsObj.Rec36 = SpanDataReader.GetRec36(c, l, f); break;
                    case "40":
                        // Becomes the parent for the "50" lines that follow.
                        m_ContractDtlsObj = new SP6_ContractDtls_Rec40 { Rec40 = SpanDataReader.GetRec40(c, l, f) };
                        m_CombinedContractDtlsObj.Contracts.Add(m_ContractDtlsObj);
                        break;
                    case "50":
                        m_ContractExpiryDtlsObj = new SP6_ContractExpiryDtls_Rec50 { Rec50 = SpanDataReader.GetRec50(c, l, f) };
                        m_ContractDtlsObj.Expiries.Add(m_ContractExpiryDtlsObj);
                        break;
                    // Each "60" series goes to the latest "50" expiry.
                    case "60": m_ContractExpiryDtlsObj.Series.Add(SpanDataReader.GetRec60(c, l, f)); break;
                }
            }
            lock (ctrlLockObj)
            {
                foreach (SP6_Exchange_Details_Rec20 l_Exchange in l_ExchangeList)
                {
                    // One factory per "20" exchange, all sharing this source's settings.
                    SpanInfoFactory l_Factory = new(c.SpanSourceId, c.SpanFactoryName, c.ClientMarginMultiplier);
                    l_Factory.RebuildFactoryCachesSP6(l_Exchange);
                    spanFactoryCache[l_Exchange.Rec20.ExchangeCode] = l_Factory;
                }
                // "14" credits are read by a fresh scan of all lines and replace the source's
                // credits.
                CtrlBuildRec14(c.SpanSourceId, Recs(c, iLines, "14", f, SpanDataReader.GetRec14));
                // Stored one way only, keyed by contract then margin currency, e.g. USD then HKD
                // gives "USDHKD"; no reverse pair is added here.
                foreach (RSK_SPAN_REC13 l_Rec13 in Recs(c, iLines, "13", f, SpanDataReader.GetRec13))
                    AllCcyRateCache[l_Rec13.ContractCcy + l_Rec13.MarginCcy] = new CCYRate { FromCCY = l_Rec13.ContractCcy, ToCCY = l_Rec13.MarginCcy, Rate = l_Rec13.Multiplier };
            }
        }

        /// <summary>
        /// Method ReadSpanFile of 
        /// </summary>
        private bool ReadSpanFile(string iSpanSourceId)
        {
            // Only sources already copied into spanCtrlCache by ReloadRskSpanCtrl are found.
            RSK_SPAN_CTRL l_Ctrl = GetRskSpanCtrl(iSpanSourceId);
            if (l_Ctrl == null)
            {
                Logger.WriteError("ReadSpanFile: unknown span source " + iSpanSourceId);
                return false;
            }
            return ReadSpanFile(l_Ctrl);
        }

        /// <summary>
        /// Method ReloadRskSpanCtrl of 
        /// </summary>
        int ReloadRskSpanCtrl(string iCacheKey)
        {
            // a null key: every source
            List<RSK_SPAN_CTRL> l_List = spanCtrlList.FindAll(c => iCacheKey == null || c.SpanSourceId == iCacheKey);
            // Entries are added or replaced, never removed, so a source dropped from spanCtrlList
            // stays cached; the count is how many entries matched.
            lock (ctrlLockObj)
                l_List.ForEach(c => spanCtrlCache[c.SpanSourceId] = c);
            return l_List.Count;
        }

        private bool ReadSpanFileToDB(RSK_SPAN_CTRL iSpanCtrl)
        {
            return true;
        }

        /// <summary>
        /// calculate exchange ccy rate
        /// </summary>
        void ReConstructCCYPair(string fromCCY)
        {
            // Cross rate from reference rates, ref[from] / ref[to]; with USD 7.8 and HKD 1,
            // "USDHKD" is 7.8, "HKDUSD" about 0.128 and "USDUSD" 1. A zero reference rate as
            // divisor throws DivideByZeroException.
            foreach (KeyValuePair<string, decimal> l_To in ccyRefRates)
                AllCcyRateCache[fromCCY + l_To.Key] = new CCYRate { FromCCY = fromCCY, ToCCY = l_To.Key, Rate = ccyRefRates[fromCCY] / l_To.Value };
        }

        /// <summary>
        /// Replaces the source's credits; the key's exchange is that of the first leg.
        /// </summary>
        bool CtrlBuildRec6(string iSpanSourceId, List<RSK_SPAN_REC6> iRec6List)
        {
            // A fresh list, so credits of the source that are absent from this load disappear.
            SortedList<string, InterCommodSpreadCredits> l_Credits = new();
            foreach (RSK_SPAN_REC6 l_Rec6 in iRec6List)
            {
                // Key from the group, the first leg's exchange and the priority, e.g. "ABC",
                // "CME", 12 gives "ABC-CME-0012"; a record with no legs throws here, and a
                // repeated key keeps the later record.
                l_Credits[PelvodexFormatSpreadCreditPriorityKey(l_Rec6.GroupCode, l_Rec6.Legs[0].Exchange, l_Rec6.Priority.ToString())] = new InterCommodSpreadCredits {
                    Priority = l_Rec6.Priority, CreditRate = l_Rec6.CreditRate, MethodCode = l_Rec6.MethodCode, TargetCombCommod = l_Rec6.TargetCombCommod, Legs = l_Rec6.Legs };
            }
            InterCommodCreditCache[iSpanSourceId] = l_Credits;
            return true;
        }

        bool CtrlBuildRec14(string iSpanSourceId, List<RSK_SPAN_REC14> iRec14List)
        {
            // Reshapes "14" records as "6" records; TargetCombCommod is not set, so it keeps its
            // default.
            return CtrlBuildRec6(iSpanSourceId, iRec14List.ConvertAll(r => new RSK_SPAN_REC6 { GroupCode = r.GroupCode, Priority = r.Priority, CreditRate = r.CreditRate, Legs = r.Legs, MethodCode = r.MethodCode }));
        }

        int TruncateAllRskTables()
        {
            return 0;
        }

        /// <summary>
        /// The largest value; 0 for null or empty input.
        /// </summary>
        public decimal GetMaxDecimalValue(decimal[] aValues)
        {
            // Linq Max over the array.
            return aValues == null || aValues.Length == 0 ? 0 : aValues.Max();
        }
         #endregion
        public void SetSpanCtrlList(List<RSK_SPAN_CTRL> aList)
        {
            // The caller's list object itself is kept and later read by ReloadRskSpanCtrl.
            spanCtrlList = aList;
        }

        public void SetOrgMastList(List<RSK_ORGMAST_CTRL> aList)
        {
            orgMastList = aList;
        }

        public void SetExchSpanInfoList(List<RSK_SPAN_EXCH_INFO> aList)
        {
            exchInfoList = aList;
        }
        /// <summary>
        /// StreamCopy
        /// </summary>
        public void StreamCopy(Stream input, Stream output)
        {
            // Copies from the input's current position to its end.
            input.CopyTo(output);
        }

        /// <summary>
        /// One "Fenmezo" factory, registered under each exchange of span_info.
        /// </summary>
        public void FenmezoConstructSpanInfoData(DataTable a_span_info, DataTable a_span_intraspread, DataTable a_span_intraspread_param, double a_span_multiplier)
        {
            // The source id and factory name are both fixed as "Fenmezo".
            SpanInfoFactory l_Factory = new("Fenmezo", "Fenmezo", a_span_multiplier);
            l_Factory.ClearAllSpanCache();
            // Each span_info row adds a combined commodity; this must run first, since the two
            // loops below only attach to commodities already built.
            foreach (DataRow l_Row in a_span_info.Rows)
                l_Factory.PelvodexBuildCombinedCommodityCache(l_Row);
            CombinedCommodityData l_CombComm;
            foreach (DataRow l_Row in a_span_intraspread_param.Rows)
            {
                // Tier rows whose combined commodity is not built are dropped.
                if (l_Factory.CombinedCommodityCache.TryGetValue(RowText(l_Row, "COMB_COMMOD"), out l_CombComm))
                    l_CombComm.Tiers.Add(new TierData { TierNo = (int)RowNumber(l_Row, "TIER_NO"), StartPeriod = RowText(l_Row, "START_PERIOD"), EndPeriod = RowText(l_Row, "END_PERIOD") });
            }
            foreach (DataRow l_Row in a_span_intraspread.Rows)
            {
                if (!l_Factory.CombinedCommodityCache.TryGetValue(RowText(l_Row, "COMB_COMMOD"), out l_CombComm))
                    continue;
                IntraSpreadData l_Spread = new IntraSpreadData { Priority = (int)RowNumber(l_Row, "PRIORITY"), ChargeRate = RowNumber(l_Row, "CHARGE_RATE") };
                // Each intraspread row carries exactly two legs, in the LEG1_ and LEG2_ columns.
                for (int n = 1; n <= 2; n++)
                    l_Spread.Legs.Add(new SpreadLegData { TierNo = (int)RowNumber(l_Row, "LEG" + n + "_TIER"), Ratio = RowNumber(l_Row, "LEG" + n + "_RATIO"), Side = RowText(l_Row, "LEG" + n + "_SIDE") });
                l_CombComm.IntraSpreads.Add(l_Spread);
            }
            lock (ctrlLockObj)
            {
                // Registered under each distinct ExchangeCode; with no span_info rows the factory
                // is never registered.
                foreach (CombinedCommodityData l_Data in l_Factory.CombinedCommodityCache.Values)
                    spanFactoryCache[l_Data.ExchangeCode] = l_Factory;
            }
        }

        public void FenmezoConstructInterCommodSprdCredit(DataTable a_intercom_sprd_credit)
        {
            SortedList<string, InterCommodSpreadCredits> l_Credits = new();
            foreach (DataRow l_Row in a_intercom_sprd_credit.Rows)
            {
                // METHOD is padded to two characters, e.g. "1" to "01", the width of method codes
                // read from "6 " and "14" lines.
                InterCommodSpreadCredits l_Credit = new InterCommodSpreadCredits { Priority = (int)RowNumber(l_Row, "PRIORITY"), CreditRate = RowNumber(l_Row, "CREDIT_RATE"),
                    MethodCode = RowText(l_Row, "METHOD").PadLeft(2, '0'), TargetCombCommod = RowText(l_Row, "TARGET_COMB_COMMOD") };
                // Up to four legs; a leg with a blank LEGn_COMB_COMMOD is skipped.
                for (int n = 1; n <= 4; n++)
                    if (RowText(l_Row, "LEG" + n + "_COMB_COMMOD").Length > 0)
                        l_Credit.Legs.Add(new SpreadLegData { Exchange = RowText(l_Row, "LEG" + n + "_EXCHANGE"), CombCommodCode = RowText(l_Row, "LEG" + n + "_COMB_COMMOD"),
                            Ratio = RowNumber(l_Row, "LEG" + n + "_RATIO"), Side = RowText(l_Row, "LEG" + n + "_SIDE") });
                // Unlike CtrlBuildRec6, the key's exchange comes from the row's EXCHANGE column,
                // not from the first leg.
                l_Credits[PelvodexFormatSpreadCreditPriorityKey(RowText(l_Row, "GROUP_CODE"),
                    RowText(l_Row, "EXCHANGE"), l_Credit.Priority.ToString())] = l_Credit;
            }
            lock (ctrlLockObj)
                InterCommodCreditCache["Fenmezo"] = l_Credits;
        }

        /// <param name="a_commodity_group">Span Commodity Group </param>
        string PelvodexFormatSpreadCreditPriorityKey(string a_commodity_group, string a_exchange_acronym, string a_spread_priority)
        {
            // group-exchange-priority, the priority padded to 4 digits so that keys sort by it.
            return a_commodity_group + "-" + a_exchange_acronym + "-" + a_spread_priority.PadLeft(4, '0');
        }

        public void PelvodexConstructRefPrice(DataTable a_ref_price)
        {
            ScanRisk l_ScanRisk;
            lock (ctrlLockObj)
            {
                // Sets the price on every factory holding the product, so factories must be loaded
                // first; rows for unknown products are ignored.
                foreach (DataRow l_Row in a_ref_price.Rows)
                    foreach (SpanInfoFactory l_Factory in spanFactoryCache.Values)
                        if (l_Factory.ScanRiskCache.TryGetValue(RowText(l_Row, "PRODUCT_ID"), out l_ScanRisk))
                            l_ScanRisk.RefPrice = RowNumber(l_Row, "REF_PRICE");
            }
        }

        public void FenmezoConstructCCY(DataTable a_ccy)
        {
            lock (ctrlLockObj)
            {
                // New rates merge with earlier ones; every pair is then rebuilt, so n currencies
                // give n × n entries.
                foreach (DataRow l_Row in a_ccy.Rows)
                    ccyRefRates[RowText(l_Row, "CCY")] = RowNumber(l_Row, "RATE");
                foreach (string l_Ccy in ccyRefRates.Keys)
                    ReConstructCCYPair(l_Ccy);
            }
        }

        /// <summary>
        /// True when a factory holds the platform product code.
        /// </summary>
        public bool IsContainSPANItem(string a_product_id)
        {
            lock (ctrlLockObj)
                return a_product_id != null && spanFactoryCache.Values.Any(f => f.ScanRiskCache.ContainsKey(a_product_id));
        }

        public void SetBaseCCY(string a_baseCCY)
        {
            // A static shared by all callers, used by GetBaseCCYConvertRate.
            BaseCCY = a_baseCCY;
        }

        /// <summary>
        /// CCY Convert
        /// </summary>
        public decimal GetCCYConvertRate(string iFromCCY, string iToCCY)
        {
            // 1 for a currency to itself, the stored pair, else 0 (logged).
            if (iFromCCY == iToCCY)
                return 1;
            CCYRate l_Rate;
            lock (ctrlLockObj)
            {
                // Only a direct pair is tried; no rate is derived through a third currency.
                if (AllCcyRateCache.TryGetValue(iFromCCY + iToCCY, out l_Rate))
                    return l_Rate.Rate;
            }
            Logger.WriteError("GetCCYConvertRate: no rate from " + iFromCCY + " to " + iToCCY);
            // Zero comes back as the rate, so a caller multiplying by it gets zero rather than an
            // error.
            return 0;
        }

        public decimal GetBaseCCYConvertRate(string iToCCY)
        {
            // BaseCCY is "HKD" until SetBaseCCY changes it.
            return GetCCYConvertRate(BaseCCY, iToCCY);
        }

        // a relative SpanFilePath is taken from the folder of the risk control file
        public void ConstructAllSpanInfo(string a_RiskContrlPath, string a_OrganMastPath, string a_SpanExchInfoPath)
        {
            // Order matters: ReloadRskSpanCtrl must fill spanCtrlCache before ReadAllSpanFiles,
            // which reads only that cache.
            List<RSK_SPAN_CTRL> l_CtrlList = ReadControlFile<RSK_SPAN_CTRL>(a_RiskContrlPath);
            string l_Folder = Path.GetDirectoryName(Path.GetFullPath(a_RiskContrlPath));
            foreach (RSK_SPAN_CTRL l_Ctrl in l_CtrlList)
                l_Ctrl.SpanFilePath = Path.Combine(l_Folder, l_Ctrl.SpanFilePath);
            SetSpanCtrlList(l_CtrlList);
            SetOrgMastList(ReadControlFile<RSK_ORGMAST_CTRL>(a_OrganMastPath));
            SetExchSpanInfoList(ReadControlFile<RSK_SPAN_EXCH_INFO>(a_SpanExchInfoPath));
            ReloadRskSpanCtrl(null);
            ReadAllSpanFiles();
        }

        static List<T> ReadControlFile<T>(string iPath)
        {
            // XmlSerializer for List<T> expects the root element to be "ArrayOf" followed by the
            // type name.
            using (FileStream l_Stream = File.OpenRead(iPath))
                return (List<T>)new XmlSerializer(typeof(List<T>)).Deserialize(l_Stream);
        }

        /// <summary>
        /// Empties every cache.
        /// </summary>
        public void ClearAllSpanInfo()
        {
            lock (ctrlLockObj)
            {
                // The control lists and BaseCCY are left alone, so ReloadRskSpanCtrl and
                // ReadAllSpanFiles can refill the caches afterwards.
                spanCtrlCache.Clear();
                spanFactoryCache.Clear();
                storedSpan.Clear();
                InterCommodCreditCache.Clear();
                AllCcyRateCache.Clear();
                ccyRefRates.Clear();
            }
        }
    }
}
