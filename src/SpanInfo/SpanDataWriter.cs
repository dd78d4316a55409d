using lib.span.DataEntity;

namespace lib.span.SpanInfo
{
    /// <summary>
    /// Method Construct SpanEntity From DataBase Cls SpanDataWriter
    /// </summary>
    public static class SpanDataWriter
    {
        /// <summary>
        /// A name for a configured connection, not a connection string itself; it is private and
        /// nothing in this class reads it.
        /// </summary>
        private static string DbConnection = "SDRiskDataEntity";
    }
}
