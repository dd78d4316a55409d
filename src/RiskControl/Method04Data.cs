/*
 * A plain record of fields that are filled and read elsewhere. It has no logic, and its lists and
 * array stay null until they are assigned.
 */
using System;
using System.Collections.Generic;

namespace lib.span.RiskControl {
    public class Method04Data {

        public string SprdCrPriorKey;
        public string TargetProduct;
        public string TargetCCY;
        public decimal TargetCCYRate;
        public decimal SpanMarginRatio;
        public bool CanFormSpread;

        public decimal[] Method04ScanRisk;

        public List<String> NetQtyZeroProduct;
        public List<String> NetQtyZeroWorstCase0Product;

        public Method04Data() {

        }
    }
}
