namespace lib.span.RiskControl {
    /// <summary>
    /// Account identity and the inter-commodity spread credit method it uses.
    /// </summary>
    public class AccountData {
        public string AccountNo;
        public string AccountType;
        public int InterCommodSprdCrMethod;

        /// <summary>
        /// The margin method is the credit method as a number; 0 when it is not one.
        /// </summary>
        public AccountData(string iAccountNo, string iMarginMethod) {
            AccountNo = iAccountNo;
            int.TryParse(iMarginMethod, out InterCommodSprdCrMethod);
        }
    }
}
