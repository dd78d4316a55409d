/*
 * Carries one order as received: its product, order quantities, reference price and combo leg
 * details.
 */
namespace lib.span.RiskControl {
    public class PelvodexOrderData {
        public string OrderRef;
        public string ExchangeCode;
        public string ProductCode;

        /// <summary>
        /// Only the exact text "Y" makes MapFactory split the order into legs, driven by ComboLegs
        /// rather than NoOfLegs.
        /// </summary>
        public string IsComboOrder;
        public decimal NoOfLegs;
        public string[] ComboLegs;
        public string[] LegQtyIfBuy;

        public decimal OrderLong;
        public decimal OrderShort;
        public decimal OptRefPrice;

        public PelvodexOrderData() {

        }
    }
}
