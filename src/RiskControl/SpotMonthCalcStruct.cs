/*
 * Pairs a code with a net quantity; it has no logic.
 */
using lib.span.SpanInfo;

namespace lib.span.RiskControl {
    public class SpotMonthCalcStruct {
        public string ProductSpanCommoCode;
        public decimal NetQty;
    }
}
