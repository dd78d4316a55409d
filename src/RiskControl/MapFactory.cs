/*
 * Turns held positions and open orders into SPAN positions and groups them into combined-commodity
 * containers for the risk calculator. Each record's exchange and product are mapped to SPAN codes
 * through the shared SpanInfoController, and the product's scan risk entry supplies contract
 * period, delta scaling factor, scan range and composite delta. Products with no mapping are
 * logged and dropped. Positions are merged first and orders second, with combo orders split into
 * legs, so one SpanPositionData per SPAN exchange and product gathers both held and ordered
 * quantities. Containers are then created per SPAN exchange, combined commodity and original
 * exchange, with every per-worst-case array allocated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

using lib.span.DataEntity;
using lib.span.SpanInfo;

namespace lib.span.RiskControl {
    public class MapFactory {
        private SpanInfoController spanInfoCtrl;

        public MapFactory(SpanInfoController iSpanInfoCtrl) {
            spanInfoCtrl = iSpanInfoCtrl;
        }

        // null (logged) for a product that no SPAN data holds
        public SpanPositionData ConvertSpanPosition(PositionData iPData) {
            // Only the position quantities are set here; the order quantities stay 0, so merging
            // this record adds nothing to the order side.
            SpanPositionData l_Pos = NewSpanPosition(iPData.ExchangeCode, iPData.ProductCode);
            if (l_Pos != null) {
                l_Pos.PosLong = iPData.TotalLong;
                l_Pos.PosShort = iPData.TotalShort;
                l_Pos.OptRefPrice = iPData.OptRefPrice;
            }
            return l_Pos;
        }
        /// <summary>
        /// This mirrors the position version: only the order quantities are set, so the position
        /// side stays 0. Combo legs come through here as new records whose OptRefPrice is 0.
        /// </summary>
        public SpanPositionData ConvertSpanPosition(PelvodexOrderData iOData) {
            SpanPositionData l_Pos = NewSpanPosition(iOData.ExchangeCode, iOData.ProductCode);
            if (l_Pos != null) {
                l_Pos.OdrLong = iOData.OrderLong;
                l_Pos.OdrShort = iOData.OrderShort;
                l_Pos.OptRefPrice = iOData.OptRefPrice;
            }
            return l_Pos;
        }

        private SpanPositionData NewSpanPosition(string iExchangeCode, string iProductCode) {
            string l_Exch = GetSpanExchCode(iExchangeCode);
            string l_Product = GetSpanProductCode(l_Exch, iProductCode);
            if (l_Product == null) {
                Logger.WriteError("MapFactory: no SPAN data for " + iExchangeCode + " " + iProductCode);
                return null;
            }
            // The product code returned by the mapping must be a key of this exchange's
            // ScanRiskCache, or the indexer throws KeyNotFoundException. SpanOtherExchangeCode
            // keeps the exchange code as given, before mapping.
            ScanRisk l_Risk = spanInfoCtrl.GetSpanInfoFactory(l_Exch).ScanRiskCache[l_Product];
            return new SpanPositionData {
                SpanExchangeCode = l_Exch, SpanProductCode = l_Product, SpanCombCommodCode = GetSpanCombCommodCode(l_Exch, l_Product),
                SpanOtherExchangeCode = iExchangeCode, ContractPeriod = l_Risk.ContractPeriod, DeltaScalingFactor = l_Risk.DeltaScalingFactor,
                FutPriceScanRange = l_Risk.PriceScanRange, CompositeDelta = l_Risk.CompositeDelta
            };
        }

        /// <summary>
        /// Positions are merged before orders, so a product's entry takes its SpanOtherExchangeCode
        /// from the first record that creates it. Null lists count as empty.
        /// </summary>
        public List<SpanPositionData> ConstructSpanPositionList(List<PositionData> iPositionList,
            List<PelvodexOrderData> iOrderList) {
            List<SpanPositionData> l_List = new();
            foreach (PositionData l_Position in iPositionList ?? new List<PositionData>())
                MergeSpanPosition(l_List, ConvertSpanPosition(l_Position));
            foreach (PelvodexOrderData l_Order in iOrderList ?? new List<PelvodexOrderData>()) {
                // Only the exact text "Y" marks a combo. Any other value, including null, treats
                // the order as a single product.
                if (l_Order.IsComboOrder != "Y") {
                    MergeSpanPosition(l_List, ConvertSpanPosition(l_Order));
                    continue;
                }
                // a buy adds LegQtyIfBuy to each leg's long side (negative: short), a sell the reverse
                for (int i = 0; i < l_Order.ComboLegs.Length; i++) {
                    // Leg quantities are parsed as invariant-culture text, and LegQtyIfBuy needs
                    // an entry for every ComboLegs entry, or the parse or the indexing throws.
                    // Example: OrderLong 3, OrderShort 1 and a leg quantity of "-2" give the leg
                    // OrderLong 2 and OrderShort 6. A quantity of "0" gives 0 on both sides.
                    decimal l_Qty = decimal.Parse(l_Order.LegQtyIfBuy[i], CultureInfo.InvariantCulture);
                    MergeSpanPosition(l_List, ConvertSpanPosition(new PelvodexOrderData {
                        ExchangeCode = l_Order.ExchangeCode, ProductCode = l_Order.ComboLegs[i],
                        OrderLong = l_Qty > 0 ? l_Qty * l_Order.OrderLong : -l_Qty * l_Order.OrderShort,
                        OrderShort = l_Qty > 0 ? l_Qty * l_Order.OrderShort : -l_Qty * l_Order.OrderLong
                    }));
                }
            }
            return l_List;
        }

        private void MergeSpanPosition(List<SpanPositionData> iList, SpanPositionData iPos) {
            if (iPos == null)
                return;
            // Entries match on SPAN exchange and product only. Records from different original
            // exchanges that map to the same SPAN product therefore merge, and the entry keeps the
            // first record's SpanOtherExchangeCode.
            SpanPositionData l_Same = iList.Find(p => p.SpanExchangeCode == iPos.SpanExchangeCode && p.SpanProductCode == iPos.SpanProductCode);
            if (l_Same == null) {
                iList.Add(iPos);
                return;
            }
            l_Same.PosLong += iPos.PosLong;
            l_Same.PosShort += iPos.PosShort;
            l_Same.OdrLong += iPos.OdrLong;
            l_Same.OdrShort += iPos.OdrShort;
            // The first non-zero reference price wins, and later ones are ignored.
            if (l_Same.OptRefPrice == 0)
                l_Same.OptRefPrice = iPos.OptRefPrice;
        }

        /// <summary>
        /// Containers appear in the order of their first position, and each position is added to
        /// exactly one container.
        /// </summary>
        public List<CombinedCommodityContainer> ConstructCombinedCommodityContainerList(
            List<SpanPositionData> iSpanPositionList) {
            List<CombinedCommodityContainer> l_List = new();
            foreach (SpanPositionData l_Pos in iSpanPositionList) {
                CombinedCommodityContainer l_Container = l_List.Find(c => c.SpanExchCode == l_Pos.SpanExchangeCode
                    && c.SpanCombCommodCode == l_Pos.SpanCombCommodCode && c.SpanOtherExchCode == l_Pos.SpanOtherExchangeCode);
                if (l_Container == null) {
                    l_Container = getNewCombinedCommodityContainer(l_Pos.SpanExchangeCode, l_Pos.SpanCombCommodCode, l_Pos.SpanOtherExchangeCode);
                    l_List.Add(l_Container);
                }
                l_Container.SpanPositionList.Add(l_Pos);
                // hasOrder becomes true once any position in the container has a non-zero ordered
                // quantity, and it never goes back to false.
                l_Container.hasOrder |= l_Pos.OdrLong != 0 || l_Pos.OdrShort != 0;
            }
            return l_List;
        }

        private CombinedCommodityContainer getNewCombinedCommodityContainer(string iSpanExchangeCode,
            string iSpanCombCommodCode, string iSpanOtherExchangeCode) {
            // The combined commodity code must be in this exchange's CombinedCommodityCache, or
            // the indexer throws. marginRatio is the factory's client margin multiplier, converted
            // from double.
            SpanInfoFactory l_Factory = spanInfoCtrl.GetSpanInfoFactory(iSpanExchangeCode);
            CombinedCommodityData l_Data = l_Factory.CombinedCommodityCache[iSpanCombCommodCode];
            // ScanRiskArray is two-dimensional, so the reflection loop below, which matches only
            // decimal[] fields, leaves it alone; it is sized here with one row per worst case. Any
            // public decimal[] field added to the container is allocated by that loop with
            // WorstCaseNum entries, all starting at 0.
            CombinedCommodityContainer l_Container = new CombinedCommodityContainer {
                SpanSourceId = l_Factory.SpanSourceId, SpanExchCode = iSpanExchangeCode, SpanCombCommodCode = iSpanCombCommodCode,
                SpanOtherExchCode = iSpanOtherExchangeCode, SpanCcy = l_Data.Currency, OptStyle = l_Data.OptStyle,
                initToMaintRatio = l_Data.InitToMaintRatio, marginRatio = (decimal)l_Factory.ClientMarginMultiplier,
                SpanPositionList = new List<SpanPositionData>(), IntraCommodSprdList = new List<IntraCommodDeltaByTier>(),
                ScanRiskArray = new decimal[SPANRiskCalculator.WorstCaseNum, SpanInfoController.ScanRiskArrayNum]
            };
            // every per-worst-case array
            foreach (FieldInfo l_Field in typeof(CombinedCommodityContainer).GetFields())
                if (l_Field.FieldType == typeof(decimal[]))
                    l_Field.SetValue(l_Container, new decimal[SPANRiskCalculator.WorstCaseNum]);
            return l_Container;
        }

        /// <summary>
        /// Convert Pelvodex mapping Code to Span mapping code
        /// </summary>

        private string GetSpanExchCode(string iExchangeCode) {
            // an unmapped exchange keeps its own code
            return spanInfoCtrl.GetSpanExchCode(iExchangeCode) ?? iExchangeCode;
        }

        /// <summary>
        /// Convert Pelvodex mapping Code to Span mapping code
        /// </summary>
        private string GetSpanCombCommodCode(string iExchangeCode, string iProductCode) {
            return spanInfoCtrl.GetSpanCombCommodCode(iExchangeCode, iProductCode);
        }


        /// <summary>
        /// Convert Pelvodex mapping Code to Span mapping code
        /// </summary>
        private string GetSpanProductCode(string iExchangeCode, string iProductCode) {
            return spanInfoCtrl.GetSpanProductCode(iExchangeCode, iProductCode);
        }

    }
}
