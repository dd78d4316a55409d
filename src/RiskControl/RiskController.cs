using System;
using System.Collections.Generic;
using System.Data;


using log4net;

using lib.span.SpanInfo;

using lib.span.Registry;
using lib.Investigation;
using lib.seed_db_util;

namespace lib.span.RiskControl {
    /// <summary>
    /// Entry point that returns a margin requirement for an account from its positions and orders.
    /// </summary>
    public class RiskController {
        /** Attribute **/
        private SpanInfoController spanInfoCtrl;

        private MapFactory mapFactory;
        private SPANRiskCalculator spanRiskCalculator;

        public static string RegKey = "Pelvodex";
        /// <summary>
        /// Margin totals are reported in this currency unless SetBaseCCY changes it.
        /// </summary>
        public static string MarginBaseCcy = "HKD";
        /// <summary>
        /// Default worst-case method number.
        /// </summary>
        public static int WorstCaseMtd = 4;

        public RiskController() {

        }

        public MarginRequirement GetMarginRequirement(AccountData iAccountData, List<PositionData> iPositionList,
            List<PelvodexOrderData> iOrderList) {
            return null;
        }

        public void SetBaseCCY(string a_CCY) {
        }

        public void SetAllCCY(DataTable a_AllCCY) {
        }

        public int ConstructSpanInfo(string a_source, List<Object> a_info) {
            return 0;
        }
        public bool IsContainSPAN(string a_product_id) {
            return true;
        }

        public void ClearAllSpanInfo() {
        }

        #region private methods

        private bool IsValidInput(AccountData iAccountData, List<PositionData> iPositionList, List<PelvodexOrderData> iOrderList) {

            return true;
        }


        private void CalTotalMarginRequirement(MarginRequirement iMrgnReq) {

        }
        #endregion


        /// <summary>
        /// The shown body always gives a rate of 1, whatever the currencies.
        /// </summary>
        public decimal GetFxRate(string iSpanExchange, string iFmCCY, string iToCCY) {

            return 1;
        }

    }
}
