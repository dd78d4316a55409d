/*
 * Control records naming the SPAN sources and files and mapping platform exchange and class codes
 * to SPAN ones; ClientMarginMultiplier becomes the factory's multiplier, 1.5 in the load test.
 */
namespace lib.span.DataEntity
{
    public class RSK_SPAN_CTRL
    {
        public string SpanSourceId;
        public string SpanFactoryName;
        public string SpanFilePath;
        public double ClientMarginMultiplier;
    }

    public class RSK_ORGMAST_CTRL
    {
        public string SpanExchCode;
        public string ClassCode;
        public string SpanCommodCode;
    }

    public class RSK_SPAN_EXCH_INFO
    {
        public string ExchangeCode;
        public string SpanExchCode;
        public string SpanSourceId;
    }
}
