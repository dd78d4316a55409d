/*
 * Computes an account's SPAN figures in three passes over its combined commodity containers, once
 * per worst case. The first pass gives each container its scan risk, intra-commodity charge, spot
 * charge, short option minimum and option value. The second gives inter-commodity credits across
 * containers, which need the first pass's net deltas, WFPR and scan arrays. The third gives each
 * span requirement, initial margin and worst case. Figures are added into the containers' arrays,
 * so a container must start at zero and pass through CalSpanRisk once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using lib.span.DataEntity;
using lib.span.SpanInfo;

namespace lib.span.RiskControl {
    /// <summary>
    /// The SPAN figures of an account's combined commodity containers, one value per worst case.
    /// </summary>
    public class SPANRiskCalculator {
        // worst cases: 0 positions only, 1 with buy orders, 2 with sell orders
        public const int WorstCaseNum = 3;

        private SpanInfoController spanInfoCtrl;

        public SPANRiskCalculator(SpanInfoController iSpanInfoCtrl) {
            spanInfoCtrl = iSpanInfoCtrl;
        }

        // returns the method 04 spreads
        public List<Method04Data> CalSpanRisk(AccountData iAccountData, List<CombinedCommodityContainer> iContainerList) {
            // Must run before the credits, which read NetCompositeDelta, WFPR, ScanRisk and
            // ScanRiskArray.
            iContainerList.ForEach(CalCombinedCommodityRisk);
            List<Method04Data> l_Method04List = CalInterCommodSprdCredit(iAccountData, iContainerList);
            foreach (CombinedCommodityContainer c in iContainerList) {
                for (int w = 0; w < WorstCaseNum; w++) {
                    // Worked: HSI worst case 1 in the tests has scan 1500, intra 100 and spot 30
                    // with no credit, so 1630 beats any short option minimum.
                    c.SpanRequirement[w] = Math.Max(c.ScanRisk[w] + c.IntraCommodSprdChrg[w] + c.DeliveryChrg[w] - c.InterCommodSprdCredit[w], c.ShortOptionMin[w]);
                    // Net option value is subtracted and the result floored at 0, then scaled:
                    // 1630 x 1.2 gives 1956, and a short call with scan 450 and value 40 gives 450
                    // - (-40) = 490.
                    c.InitMargin[w] = Math.Max(c.SpanRequirement[w] - c.NetOptionValue[w], 0) * c.initToMaintRatio * c.marginRatio;
                    // Strictly greater, so a tie keeps the earlier worst case.
                    if (c.InitMargin[w] > c.InitMargin[c.WorstCaseNo])
                        c.WorstCaseNo = w;
                }
            }
            return l_Method04List;
        }

        private void CalCombinedCommodityRisk(CombinedCommodityContainer c) {
            SpanInfoFactory l_Factory = spanInfoCtrl.GetSpanInfoFactory(c.SpanExchCode);
            CombinedCommodityData l_Data = l_Factory.CombinedCommodityCache[c.SpanCombCommodCode];
            // Containers without a configured credit are passed over when credits look up their
            // legs.
            c.CalInterCommodSprdCreditRequired = spanInfoCtrl.IsExistedInterCommodSprdCr(c.SpanSourceId, c.SpanExchCode, c.SpanCombCommodCode);
            for (int w = 0; w < WorstCaseNum; w++) {
                // Periods are sorted by their string, so First below is the earliest for
                // year-month periods such as 202612.
                SortedDictionary<string, IntraCommodDeltaByContractPeriod> l_Periods = new();
                decimal l_ShortOptions = 0;
                foreach (SpanPositionData l_Pos in c.SpanPositionList) {
                    // Sets WorstLong and WorstShort for this worst case; the tests show long 1
                    // with sell orders of 3 giving short 2 in case 2.
                    l_Pos.ConstructWorstCasePosition(c.OptStyle, w);
                    ScanRisk l_Risk = l_Factory.ScanRiskCache[l_Pos.SpanProductCode];
                    decimal l_Net = l_Pos.WorstLong - l_Pos.WorstShort;
                    decimal l_Delta = l_Net * l_Pos.CompositeDelta * l_Pos.DeltaScalingFactor;
                    for (int s = 0; s < SpanInfoController.ScanRiskArrayNum; s++)
                        c.ScanRiskArray[w, s] += l_Net * l_Risk.RiskArray[s];
                    c.NetCompositeDelta[w] += l_Delta;
                    if (!l_Periods.ContainsKey(l_Pos.ContractPeriod))
                        l_Periods[l_Pos.ContractPeriod] = new IntraCommodDeltaByContractPeriod { ContractPeriod = l_Pos.ContractPeriod };
                    l_Periods[l_Pos.ContractPeriod].NetPosDelta += l_Delta;
                    if (l_Risk.ClassType != "OPT")
                        continue;
                    // Only net short option contracts count towards the short option minimum.
                    l_ShortOptions += Math.Max(-l_Net, 0);
                    if (c.OptStyle == OptionStyle.Premium) {
                        decimal l_Price = l_Pos.OptRefPrice != 0 ? l_Pos.OptRefPrice : l_Risk.RefPrice != 0 ? l_Risk.RefPrice : l_Risk.Price;
                        c.LongOptionValue[w] += Math.Max(l_Net, 0) * l_Price;
                        c.ShortOptionValue[w] += Math.Max(-l_Net, 0) * l_Price;
                    }
                }
                // The worst scenario, floored at 0, so a book that gains in every scenario has
                // scan risk 0.
                c.ScanRisk[w] = Math.Max(0, spanInfoCtrl.GetMaxDecimalValue(Enumerable.Range(0, SpanInfoController.ScanRiskArrayNum).Select(s => c.ScanRiskArray[w, s]).ToArray()));
                // The mean of the first two scenarios; price risk is what the scan adds on top of
                // it.
                c.TimeRisk[w] = (c.ScanRiskArray[w, 0] + c.ScanRiskArray[w, 1]) / 2;
                c.PriceRisk[w] = c.ScanRisk[w] - c.TimeRisk[w];
                // WFPR is price risk per unit of absolute net delta, 0 when net delta is 0; scan
                // 900 with time risk 0 on delta 1 gives 900.
                c.WFPR[w] = c.NetCompositeDelta[w] == 0 ? 0 : c.PriceRisk[w] / Math.Abs(c.NetCompositeDelta[w]);
                c.IntraCommodSprdChrg[w] = CalIntraCommodSprdChrg(l_Data, l_Periods.Values);
                // the spot charge is on the net delta of the earliest contract period held
                c.DeliveryChrg[w] = l_Periods.Count == 0 ? 0 : l_Data.SpotRate * Math.Abs(l_Periods.Values.First().NetPosDelta);
                // For example, 2 short options at SOM 50 give 100.
                c.ShortOptionMin[w] = l_Data.SOMRate * l_ShortOptions;
                c.NetOptionValue[w] = c.LongOptionValue[w] - c.ShortOptionValue[w];
            }
        }

        // a period's net delta goes to its tier's long or short side; a spread's side A legs
        // take long delta, its B legs short
        private decimal CalIntraCommodSprdChrg(CombinedCommodityData iData, IEnumerable<IntraCommodDeltaByContractPeriod> iPeriods) {
            // One bucket per tier, keyed by the tier number as a string, which the leg look-up
            // below matches.
            List<IntraCommodDeltaByTier> l_Tiers = iData.Tiers.ConvertAll(t => new IntraCommodDeltaByTier { TierNo = t.TierNo.ToString() });
            foreach (IntraCommodDeltaByContractPeriod p in iPeriods) {
                // An inclusive ordinal range test; a period in no tier takes no part in the
                // spreads.
                int i = iData.Tiers.FindIndex(t => string.CompareOrdinal(p.ContractPeriod, t.StartPeriod) >= 0 && string.CompareOrdinal(p.ContractPeriod, t.EndPeriod) <= 0);
                if (i >= 0 && p.NetPosDelta > 0)
                    l_Tiers[i].longPosDelta += p.NetPosDelta;
                else if (i >= 0)
                    l_Tiers[i].shortPosDelta -= p.NetPosDelta;
            }
            decimal l_Charge = 0;
            // Lower priorities go first and use up tier delta; OrderBy is stable, so equal
            // priorities keep list order.
            foreach (IntraSpreadData l_Spread in iData.IntraSpreads.OrderBy(s => s.Priority)) {
                List<IntraCommodDeltaByTier> l_Legs = l_Spread.Legs.ConvertAll(l => l_Tiers.Find(t => t.TierNo == l.TierNo.ToString()));
                // A spread with no legs, or with a leg whose tier is missing, forms no spreads.
                decimal l_Count = l_Legs.Count == 0 || l_Legs.Contains(null) ? 0 : decimal.MaxValue;
                for (int i = 0; i < l_Legs.Count && l_Count > 0; i++)
                    l_Count = Math.Min(l_Count, (l_Spread.Legs[i].Side == "A" ? l_Legs[i].longPosDelta : l_Legs[i].shortPosDelta) / l_Spread.Legs[i].Ratio);
                // Consumed delta leaves the tier, so later spreads see only what is left.
                for (int i = 0; i < l_Legs.Count && l_Count > 0; i++) {
                    decimal l_Used = l_Count * l_Spread.Legs[i].Ratio;
                    if (l_Spread.Legs[i].Side == "A")
                        l_Legs[i].longPosDelta -= l_Used;
                    else
                        l_Legs[i].shortPosDelta -= l_Used;
                    l_Legs[i].consumedDelta += l_Used;
                }
                l_Charge += Math.Max(l_Count, 0) * l_Spread.ChargeRate;
            }
            return l_Charge;
        }

        // each source's credits in key (priority) order; method 04 ones by scanning when the
        // account's method is 4, the others by delta
        private List<Method04Data> CalInterCommodSprdCredit(AccountData iAccountData, List<CombinedCommodityContainer> iContainerList) {
            List<Method04Data> l_Method04List = new();
            foreach (KeyValuePair<string, SortedList<string, InterCommodSpreadCredits>> l_Source in spanInfoCtrl.InterCommodCreditCache) {
                foreach (KeyValuePair<string, InterCommodSpreadCredits> l_Credit in l_Source.Value) {
                    // A leg matches a container of the same source, exchange and combined
                    // commodity that has a credit configured; unmatched legs are null.
                    List<CombinedCommodityContainer> l_Legs = l_Credit.Value.Legs.ConvertAll(l => iContainerList.Find(c => c.CalInterCommodSprdCreditRequired
                        && c.SpanSourceId == l_Source.Key && c.SpanExchCode == l.Exchange && c.SpanCombCommodCode == l.CombCommodCode));
                    // Method 04 credits are recorded when any leg is held, and CalMethod04 decides
                    // whether they form; other credits, including 04 for accounts not on method 4,
                    // need every leg held.
                    if (iAccountData.InterCommodSprdCrMethod == 4 && l_Credit.Value.MethodCode == "04") {
                        if (l_Legs.Exists(c => c != null))
                            l_Method04List.Add(CalMethod04(l_Credit.Key, l_Credit.Value, l_Legs));
                    } else if (!l_Legs.Contains(null)) {
                        CalDeltaSprdCredit(l_Credit.Value, l_Legs);
                    }
                }
            }
            return l_Method04List;
        }

        // side A legs' remaining delta opposite side B legs'; a leg gets spreads x ratio x WFPR x rate %
        private void CalDeltaSprdCredit(InterCommodSpreadCredits iCredit, List<CombinedCommodityContainer> iLegs) {
            for (int w = 0; w < WorstCaseNum; w++) {
                decimal l_Count = iLegs.Count == 0 ? 0 : decimal.MaxValue;
                int l_Side = 0;
                for (int i = 0; i < iLegs.Count && l_Count > 0; i++) {
                    // A leg's side is its delta sign, flipped for B legs, so long A and short B
                    // both give +1; a later leg on another side makes the count 0, and a zero
                    // delta also gives 0.
                    int l_LegSide = Math.Sign(iLegs[i].NetCompositeDelta[w]) * (iCredit.Legs[i].Side == "A" ? 1 : -1);
                    l_Count = l_Side != 0 && l_LegSide != l_Side ? 0
                        : Math.Min(l_Count, (Math.Abs(iLegs[i].NetCompositeDelta[w]) - iLegs[i].ConsumedDeltaCr[w]) / iCredit.Legs[i].Ratio);
                    l_Side = l_LegSide;
                }
                for (int i = 0; i < iLegs.Count && l_Count > 0; i++) {
                    decimal l_Delta = l_Count * iCredit.Legs[i].Ratio;
                    // For example, 1 spread at ratio 1, WFPR 900 and rate 50 credits 450; the HHI
                    // leg at WFPR 600 gets 300.
                    iLegs[i].InterCommodSprdCredit[w] += l_Delta * iLegs[i].WFPR[w] * iCredit.CreditRate / 100;
                    // Recorded so that credits taken later see only the remaining delta.
                    iLegs[i].ConsumedDeltaCr[w] += l_Delta;
                }
            }
        }

        // the legs' arrays in the target's currency are scanned together; each other leg is
        // credited its scan risk, the target its scan risk less the combined one
        private Method04Data CalMethod04(string iKey, InterCommodSpreadCredits iCredit, List<CombinedCommodityContainer> iLegs) {
            CombinedCommodityContainer l_Target = iLegs.Find(c => c != null && c.SpanCombCommodCode == iCredit.TargetCombCommod);
            Method04Data l_Data = new Method04Data { SprdCrPriorKey = iKey, TargetProduct = iCredit.TargetCombCommod, Method04ScanRisk = new decimal[WorstCaseNum],
                NetQtyZeroProduct = new List<String>(), NetQtyZeroWorstCase0Product = new List<String>(),
                CanFormSpread = l_Target != null && l_Target.ccyRate != 0 && !iLegs.Contains(null) };
            if (!l_Data.CanFormSpread)
                return l_Data;
            l_Data.TargetCCY = l_Target.SpanCcy;
            l_Data.TargetCCYRate = l_Target.ccyRate;
            l_Data.SpanMarginRatio = l_Target.marginRatio;
            foreach (CombinedCommodityContainer c in iLegs) {
                c.Method04_Used = true;
                foreach (SpanPositionData l_Pos in c.SpanPositionList) {
                    bool l_Zero = true;
                    for (int w = 0; w < WorstCaseNum; w++) {
                        // Recomputes the worst case positions, leaving each position at worst case
                        // 2 afterwards.
                        l_Pos.ConstructWorstCasePosition(c.OptStyle, w);
                        l_Zero &= l_Pos.WorstLong == l_Pos.WorstShort;
                        // Lists positions that net to zero in case 0, and those that net to zero
                        // in every case.
                        if (w == 0 && l_Zero) {
                            l_Data.NetQtyZeroWorstCase0Product.Add(l_Pos.SpanProductCode);
                            c.Method04_WorstCase0_NetQty_Zero = true;
                        }
                    }
                    if (l_Zero) {
                        l_Data.NetQtyZeroProduct.Add(l_Pos.SpanProductCode);
                        c.Method04_NetQty_Zero = true;
                    }
                }
            }
            for (int w = 0; w < WorstCaseNum; w++) {
                decimal[] l_Combined = new decimal[SpanInfoController.ScanRiskArrayNum];
                foreach (CombinedCommodityContainer c in iLegs)
                    for (int s = 0; s < l_Combined.Length; s++)
                        l_Combined[s] += c.ScanRiskArray[w, s] * c.ccyRate / l_Data.TargetCCYRate;
                l_Data.Method04ScanRisk[w] = Math.Max(0, spanInfoCtrl.GetMaxDecimalValue(l_Combined));
                foreach (CombinedCommodityContainer c in iLegs)
                    c.InterCommodSprdCredit[w] += c == l_Target ? c.ScanRisk[w] - l_Data.Method04ScanRisk[w] : c.ScanRisk[w];
            }
            return l_Data;
        }
    }
}
