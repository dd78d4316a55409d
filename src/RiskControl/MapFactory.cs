using System;
using System.Collections.Generic;

using lib.span.SpanInfo;

namespace lib.span.RiskControl {
    /// <summary>
    /// Turns positions and orders into SPAN risk positions and groups them by combined commodity.
    /// </summary>
    public class MapFactory {
        private SpanInfoController spanInfoCtrl;

        public SpanPositionData ConvertSpanPosition(PositionData iPData) {
            return null;
        }
        public SpanPositionData ConvertSpanPosition(PelvodexOrderData iOData) {
            return null;
        }

        /// <summary>
        /// Positions and orders are merged into a single list of SPAN risk positions.
        /// </summary>
        public List<SpanPositionData> ConstructSpanPositionList(List<PositionData> iPositionList,
            List<PelvodexOrderData> iOrderList) {

            return null;
        }

        public List<CombinedCommodityContainer> ConstructCombinedCommodityContainerList(
            List<SpanPositionData> iSpanPositionList) {
            return null;
        }

        /// <summary>
        /// Holds the exchange, combined commodity and other-exchange codes that define one group.
        /// </summary>
        private CombinedCommodityContainer getNewCombinedCommodityContainer(string iSpanExchangeCode,
            string iSpanCombCommodCode, string iSpanOtherExchangeCode) {
            return null;
        }

        /// <summary>
        /// Convert Pelvodex mapping Code to Span mapping code
        /// </summary>

        private string GetSpanExchCode(string iExchangeCode) {
            return null;
        }

        /// <summary>
        /// Convert Pelvodex mapping Code to Span mapping code
        /// </summary>
        private string GetSpanCombCommodCode(string iExchangeCode, string iProductCode) {
            return null;
        }


        /// <summary>
        /// Convert Pelvodex mapping Code to Span mapping code
        /// </summary>
        private string GetSpanProductCode(string iExchangeCode, string iProductCode) {
            return null;
        }

    }
}
