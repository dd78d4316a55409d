namespace lib.span.RiskControl {
    /// <summary>
    /// Account identity and the inter-commodity spread credit method it uses.
    /// </summary>
    public class AccountData {
        public string AccountNo;
        public string AccountType;
        public int InterCommodSprdCrMethod;

        /// <summary>
        /// Neither argument is stored in the shown body, so the fields keep their defaults.
        /// </summary>
        public AccountData(string iAccountNo, string iMarginMethod) {

        }
    }
}
