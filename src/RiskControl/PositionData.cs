/*
 * Carries one held position: its exchange, product, total long and short quantities, and reference
 * price.
 */
namespace lib.span.RiskControl {
    public class PositionData {
        public string ExchangeCode;
        public string ProductCode;

        public decimal TotalLong;

        public decimal TotalShort;

        public decimal OptRefPrice;

        public PositionData() {

        }
    }
}
