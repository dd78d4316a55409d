using System.Reflection;
using log4net;
using log4net.Config;
using lib.common;

namespace lib.span
{
    /// <summary>
    /// Logger Cls
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// The logger name is the declaring type wrapped in brackets, so log4net configuration must
        /// match that bracketed name, not the plain type name.
        /// </summary>
        static readonly ILog log = LogManager.GetLogger("[" + MethodBase.GetCurrentMethod().DeclaringType + "]");

        /// <summary>
        /// Output debug text to file
        /// </summary>
        /// <param name="iText">text</param>
        public static void WriteDebug(string iText)
        {
        }

        /// <summary>
        /// Output info text to file
        /// </summary>
        /// <param name="iText">text</param>
        public static void WriteInfo(string iText)
        {
        }

        /// <summary>
        /// Output error text to file
        /// </summary>
        /// <param name="iText">text</param>
        public static void WriteError(string iText)
        {
        }

        /// <summary>
        /// Output debug text to file and sdl form listview
        /// </summary>
        /// <param name="iText">text</param>
        public static void ConsoleDebug(string iText)
        {
        }

        /// <summary>
        /// Output info text to file and sdl form listview
        /// </summary>
        public static void ConsoleInfo(string iText)
        {
        }

        /// <summary>
        /// Output error text to file and sdl form listview
        /// </summary>
        public static void ConsoleError(string iText)
        {
        }

        /// <summary>
        /// Like the other Write and Console methods, this body is empty, so callers can use it
        /// freely but nothing is written anywhere.
        /// </summary>
        public static void WriteLogEvent(string iText)
        {
        }
    }
}
