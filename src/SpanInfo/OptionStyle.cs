/*
 * Enumerates two option styles; Futures, as value zero, is the default.
 */
namespace lib.span.SpanInfo
{
        public enum OptionStyle
    {
        Futures,
        Premium
    }
}
