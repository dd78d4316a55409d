using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using lib.common.globalutil;
using lib.span.DataEntity;

namespace lib.span.SpanInfo
{
    using DataRowDictionary = Dictionary<string, DataRow>;

    /// <summary>
    /// cls SpanInfoController
    /// </summary>
    public class SpanInfoController
    {
        /// <summary>
        /// Public and mutable, so any caller can change this count for every user of the class.
        /// </summary>
        public static int ScanRiskArrayNum = 16;
        /// <summary>
        /// Static flag shared by all instances; nothing here sets it to true.
        /// </summary>
        static bool DataLoaded = false;
        /// <summary>
        /// Created once when the type initialises, but Instance does not return it, so this object
        /// is unreachable from outside.
        /// </summary>
        static readonly SpanInfoController controller = new SpanInfoController();
        /// <summary>
        /// Default base currency used until SetBaseCCY is called; that method currently leaves it
        /// unchanged.
        /// </summary>
        static string BaseCCY = "HKD";

        /// <summary>
        /// Sorted by key, so enumeration gives entries in ordinal key order rather than insertion
        /// order.
        /// </summary>
        SortedDictionary<string, RSK_SPAN_CTRL> spanCtrlCache;
        SortedDictionary<string, SpanInfoFactory> spanFactoryCache;
        Dictionary<string, DataRow> storedSpan;
        /// <summary>
        /// Public and never assigned here, so it stays null unless a caller sets it.
        /// </summary>
        public Dictionary<string, SortedList<string, InterCommodSpreadCredits>> InterCommodCreditCache;
        /// <summary>
        /// Public and never assigned here, so it stays null unless a caller sets it.
        /// </summary>
        public SortedDictionary<string, CCYRate> AllCcyRateCache;

        List<RSK_ORGMAST_CTRL> orgMastList;
        List<RSK_SPAN_EXCH_INFO> exchInfoList;
        List<RSK_SPAN_CTRL> spanCtrlList;

        /// <summary>
        /// Never initialised here, so a lock on it would throw ArgumentNullException.
        /// </summary>
        object ctrlLockObj;

        SP6_Exchange_Details_Rec20 m_ExchangeDtlsObj;
        SP6_CombinedContractDlt_30 m_CombinedContractDtlsObj;
        SP6_ContractDtls_Rec40 m_ContractDtlsObj;
        SP6_ContractExpiryDtls_Rec50 m_ContractExpiryDtlsObj;

        /// <summary>
        /// Get Instance
        /// </summary>
        public static SpanInfoController Instance
        {
            // Returns null rather than the static controller, so every Instance access needs a
            // null check.
            get
            {
                return null;
            }
        }

        #region reload API
        /// <summary>
        /// Method ReloadAllSpanFiles of 
        /// </summary>
        public void ReloadAllSpanFiles(string iUserId)
        {
        }

        /// <summary>
        /// Method ReloadSpanFile of 
        /// </summary>
        public void ReloadSpanFile(string iUserId, string iSpanSourceId)
        {
        }
        #endregion

        #region get List or Item API
        /// <summary>
        /// Method GetRskSpanCtrl of 
        /// </summary>
        public RSK_SPAN_CTRL GetRskSpanCtrl(string iSpanSourceId)
        {
            // Returns null for any id, including unknown ones.
            return null;
        }

        /// <summary>
        /// Method GetRskSpanCtrlList of 
        /// </summary>
        public List<RSK_SPAN_CTRL> GetRskSpanCtrlList()
        {
            // Null rather than an empty list, so callers cannot enumerate without a check.
            return null;
        }

        /// <summary>
        /// Method GetSpanDataAvailableExchange of 
        /// </summary>
        public List<string> GetSpanDataAvailableExchange()
        {
            // Null rather than an empty list.
            return null;
        }

        /// <summary>
        /// Method GetSpanDataCombinedCommodity of 
        /// </summary>
        public List<object> GetSpanDataCombinedCommodity(string iExchange, string iCombinedCommodity)
        {
            return null;
        }

        /// <summary>
        /// Method GetSpanDataCommodity of 
        /// </summary>
        public List<object> GetSpanDataCommodity(string iExchange, string iCommodity)
        {
            return null;
        }

        /// <summary>
        /// Returns null for every exchange and key.
        /// </summary>
        public List<object> GetSpanDataScanRisk(string iExchange, string iKey)
        {
            return null;
        }

        /// <summary>
        /// Method GetSpanInfoFactory of 
        /// </summary>
        public SpanInfoFactory GetSpanInfoFactory(string iSpanExchange)
        {
            // Null for any exchange.
            return null;
        }
        
        /// <summary>
        /// Always true, so callers cannot use this to tell whether a credit exists.
        /// </summary>
        public bool IsExistedInterCommodSprdCr(string iSpanSourceId, string iSpanExchange, string iCombinedCommodCode)
        {
            return true;
        }
        #endregion

        #region Help API

        /// <summary>
        /// Method GetSpanExchCode of 
        /// </summary>
        public string GetSpanExchCode(string iExchangeCode)
        {
            // Null for any code, so callers must keep their own code when there is no match.
            return null;
        }
        /// <summary>
        /// Method GetSpanProductCode of 
        /// </summary>
        public string GetSpanProductCode(string iExchange, string iProductCode)
        {
            return null;
        }

        /// <summary>
        /// Returns null for any input.
        /// </summary>
        public string GetSpanCombCommodCode(string iExchange, string iSpanProductCode)
        {
            return null;
        }
        #endregion

        #region read span API
        /// <summary>
        /// Method ReadAllSpanFiles of 
        /// </summary>
        private void ReadAllSpanFiles()
        {
        }

        /// <summary>
        /// Method ReadSpanFile of 
        /// </summary>
        private bool ReadSpanFile(RSK_SPAN_CTRL iSpanCtrl)
        {
            // Always reports success, whether or not anything was read.
            return true;
        }

        /// <summary>
        /// Method ReadSpanFile of 
        /// </summary>
        private bool ReadSpanFile(string iSpanSourceId)
        {
            return true;
        }

        /// <summary>
        /// Method ReloadRskSpanCtrl of 
        /// </summary>
        int ReloadRskSpanCtrl(string iCacheKey)
        {
            // Always zero.
            return 0;
        }

        /// <summary>
        /// Reports success without writing anything.
        /// </summary>
        private bool ReadSpanFileToDB(RSK_SPAN_CTRL iSpanCtrl)
        {
            return true;
        }

        /// <summary>
        /// calculate exchange ccy rate
        /// </summary>
        void ReConstructCCYPair(string fromCCY)
        {
        }

        /// <summary>
        /// Always true, whatever list is passed, including null or empty.
        /// </summary>
        bool CtrlBuildRec6(string iSpanSourceId, List<RSK_SPAN_REC6> iRec6List)
        {
            return true;
        }

        bool CtrlBuildRec14(string iSpanSourceId, List<RSK_SPAN_REC14> iRec14List)
        {
            return true;
        }

        /// <summary>
        /// Always zero.
        /// </summary>
        int TruncateAllRskTables()
        {
            return 0;
        }

        /// <summary>
        /// Returns 0 for any array, including empty, null or all-negative input, so it is not the
        /// real maximum.
        /// </summary>
        public decimal GetMaxDecimalValue(decimal[] aValues)
        {
            return 0;
        }
         #endregion
        /// <summary>
        /// Leaves spanCtrlList unchanged; the argument is ignored.
        /// </summary>
        public void SetSpanCtrlList(List<RSK_SPAN_CTRL> aList)
        {
        }

        public void SetOrgMastList(List<RSK_ORGMAST_CTRL> aList)
        {
        }

        public void SetExchSpanInfoList(List<RSK_SPAN_EXCH_INFO> aList)
        {
        }
        /// <summary>
        /// StreamCopy
        /// </summary>
        public void StreamCopy(Stream input, Stream output)
        {
        }

        /// <summary>
        /// Ignores every argument, including the multiplier.
        /// </summary>
        public void FenmezoConstructSpanInfoData(DataTable a_span_info, DataTable a_span_intraspread, DataTable a_span_intraspread_param, double a_span_multiplier)
        {
        }

        public void FenmezoConstructInterCommodSprdCredit(DataTable a_intercom_sprd_crdit)
        {
        }

        /// <param name="a_commodity_group">Span Commodity Group </param>
        string PelvodexFormatSpreadCreditPriorityKey(string a_commodity_group, string a_exchange_acronym, string a_spread_priority)
        {
            // Returns null for any key parts.
            return null;
        }

        public void PelvodexConstructRefPrice(DataTable a_ref_price)
        {
        }

        public void FenmezoConstructCCY(DataTable a_ccy)
        {
        }

        /// <summary>
        /// Always true, even for products never loaded.
        /// </summary>
        public bool IsContainSPANItem(string a_product_id)
        {
            return true;
        }

        /// <summary>
        /// Ignores the argument, so BaseCCY stays at its default.
        /// </summary>
        public void SetBaseCCY(string a_baseCCY)
        {
        }

        /// <summary>
        /// CCY Convert
        /// </summary>
        public decimal GetCCYConvertRate(string iFromCCY, string iToCCY)
        {
            // Zero for every pair, including a currency to itself; multiplying by it gives zero
            // and dividing by it throws.
            return 0;
        }

        public decimal GetBaseCCYConvertRate(string iToCCY)
        {
            // Zero for every target currency.
            return 0;
        }

        public void ConstructAllSpanInfo(string a_RiskContrlPath, string a_OrganMastPath, string a_SpanExchInfoPath)
        {
        }

        /// <summary>
        /// Does nothing, so no cache is cleared.
        /// </summary>
        public void ClearAllSpanInfo()
        {
        }
    }
}
