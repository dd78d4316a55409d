/*
 * Works out an account's margin. It loads SPAN reference data into the shared SpanInfoController
 * instance, then turns the account's positions and orders into merged SPAN positions grouped into
 * combined-commodity containers. Each container gets a rate into the base currency,
 * SPANRiskCalculator runs, and the totals add each container's worst-case initial margin times
 * that rate. The mapping in GetMarginRequirement reads the data that ConstructSpanInfo loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


using log4net;

using lib.span.DataEntity;
using lib.span.SpanInfo;


namespace lib.span.RiskControl {
    public class RiskController {
        /** Attribute **/
        private SpanInfoController spanInfoCtrl;

        private MapFactory mapFactory;
        private SPANRiskCalculator spanRiskCalculator;

        public static string RegKey = "Pelvodex";
        /// <summary>
        /// This is static, so SetBaseCCY on any instance changes it for all instances. It is read
        /// again at each GetMarginRequirement call, both for the rate lookups and for the result's
        /// currency.
        /// </summary>
        public static string MarginBaseCcy = "HKD";
        public static int WorstCaseMtd = 4;

        public RiskController() {
            // Every controller shares this singleton's data, so loading or clearing through one
            // controller changes what all of them see.
            spanInfoCtrl = SpanInfoController.Instance;
            mapFactory = new MapFactory(spanInfoCtrl);
            spanRiskCalculator = new SPANRiskCalculator(spanInfoCtrl);
        }

        public MarginRequirement GetMarginRequirement(AccountData iAccountData, List<PositionData> iPositionList,
            List<PelvodexOrderData> iOrderList) {
            // Returns null when the account is null or both lists are null or empty; one non-empty
            // list is enough.
            if (!IsValidInput(iAccountData, iPositionList, iOrderList)) {
                Logger.WriteError("GetMarginRequirement: no account, or no positions and no orders");
                return null;
            }
            MarginRequirement l_MrgnReq = new(iAccountData.AccountNo);
            l_MrgnReq.StartTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            l_MrgnReq.MarginBaseCcy = MarginBaseCcy;
            l_MrgnReq.MarginDetail = mapFactory.ConstructCombinedCommodityContainerList(mapFactory.ConstructSpanPositionList(iPositionList, iOrderList));
            // The rates are set before the calculator and the totals run, and the totals multiply
            // by them.
            foreach (CombinedCommodityContainer l_Container in l_MrgnReq.MarginDetail)
                l_Container.ccyRate = GetFxRate(l_Container.SpanExchCode, l_Container.SpanCcy, MarginBaseCcy);
            l_MrgnReq.Method04DataList = spanRiskCalculator.CalSpanRisk(iAccountData, l_MrgnReq.MarginDetail);
            CalTotalMarginRequirement(l_MrgnReq);
            return l_MrgnReq;
        }

        public void SetBaseCCY(string a_CCY) {
            MarginBaseCcy = a_CCY;
            spanInfoCtrl.SetBaseCCY(a_CCY);
        }

        public void SetAllCCY(DataTable a_AllCCY) {
            spanInfoCtrl.FenmezoConstructCCY(a_AllCCY);
        }

        /// <summary>
        /// "Fenmezo": a_info holds span_info, intraspread, intraspread_param, the multiplier,
        /// intercom_sprd_credit and ref_price; any other source the three control file paths.
        /// Returns the number of SPAN products then loaded.
        /// </summary>
        public int ConstructSpanInfo(string a_source, List<Object> a_info) {
            if (a_source == "Fenmezo") {
                // a_info must follow this index order: items 0 to 2 are tables, item 3 is a value
                // convertible to double, and items 4 and 5 are tables. An item of the wrong type
                // throws InvalidCastException.
                spanInfoCtrl.FenmezoConstructSpanInfoData((DataTable)a_info[0], (DataTable)a_info[1], (DataTable)a_info[2], Convert.ToDouble(a_info[3]));
                spanInfoCtrl.FenmezoConstructInterCommodSprdCredit((DataTable)a_info[4]);
                spanInfoCtrl.PelvodexConstructRefPrice((DataTable)a_info[5]);
            } else {
                spanInfoCtrl.ConstructAllSpanInfo((string)a_info[0], (string)a_info[1], (string)a_info[2]);
            }
            // SpanInfoFactory does not override equality, so Distinct drops repeats of the same
            // factory object; a factory returned for several exchange codes is counted once.
            return spanInfoCtrl.GetSpanDataAvailableExchange().Select(spanInfoCtrl.GetSpanInfoFactory).Distinct().Sum(f => f.ScanRiskCache.Count);
        }
        public bool IsContainSPAN(string a_product_id) {
            return spanInfoCtrl.IsContainSPANItem(a_product_id);
        }

        public void ClearAllSpanInfo() {
            spanInfoCtrl.ClearAllSpanInfo();
        }

        #region private methods

        private bool IsValidInput(AccountData iAccountData, List<PositionData> iPositionList, List<PelvodexOrderData> iOrderList) {

            return iAccountData != null
                && ((iPositionList != null && iPositionList.Count > 0) || (iOrderList != null && iOrderList.Count > 0));
        }


        private void CalTotalMarginRequirement(MarginRequirement iMrgnReq) {
            foreach (CombinedCommodityContainer l_Container in iMrgnReq.MarginDetail) {
                // This adds to the existing totals, so it needs a fresh MarginRequirement.
                // Maintenance margin is initial margin divided by initToMaintRatio, which must be
                // non-zero: 1200 with a ratio of 1.2 adds 1000.
                decimal l_Init = l_Container.InitMargin[l_Container.WorstCaseNo] * l_Container.ccyRate;
                iMrgnReq.InitlMarginBaseCcy += l_Init;
                iMrgnReq.MaintMarginBaseCcy += l_Init / l_Container.initToMaintRatio;
            }
            iMrgnReq.EndTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }
        #endregion


        /// <summary>
        /// The exchange's SPAN rate from iFmCCY where it converts to iToCCY, else the table's rate.
        /// </summary>
        public decimal GetFxRate(string iSpanExchange, string iFmCCY, string iToCCY) {
            SpanInfoFactory l_Factory = spanInfoCtrl.GetSpanInfoFactory(iSpanExchange);
            CCYRate l_Rate;
            // The exchange's rate table holds one target per source currency, so a rate from the
            // source into some other currency falls through to the controller's conversion.
            // Example: a stored USD rate of 7.8 into HKD returns 7.8 for HKD, while a request for
            // EUR goes to GetCCYConvertRate.
            if (l_Factory != null && l_Factory.CcyRateCache.TryGetValue(iFmCCY, out l_Rate) && l_Rate.ToCCY == iToCCY)
                return l_Rate.Rate;
            return spanInfoCtrl.GetCCYConvertRate(iFmCCY, iToCCY);
        }

    }
}
