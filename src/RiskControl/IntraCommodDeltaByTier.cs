using lib.span.SpanInfo;

namespace lib.span.RiskControl {
    // Right Side IntraCommodDelta table for intra combined commodity risk

    public class IntraCommodDeltaByTier {

        /// <summary>
        /// Tier identifier, kept as a string.
        /// </summary>
        public string TierNo;
        public decimal longPosDelta;

        public decimal shortPosDelta;

        /// <summary>
        /// Delta already used up by spreads within this tier.
        /// </summary>
        public decimal consumedDelta;

        public IntraCommodDeltaByTier() {

        }

    }
}
