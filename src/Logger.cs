using System.Reflection;
using log4net;
using log4net.Config;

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
            log.Debug(iText);
        }

        /// <summary>
        /// Output info text to file
        /// </summary>
        /// <param name="iText">text</param>
        public static void WriteInfo(string iText)
        {
            log.Info(iText);
        }

        /// <summary>
        /// Output error text to file
        /// </summary>
        /// <param name="iText">text</param>
        public static void WriteError(string iText)
        {
            log.Error(iText);
        }

        /// <summary>
        /// Output debug text to file and sdl form listview
        /// </summary>
        /// <param name="iText">text</param>
        public static void ConsoleDebug(string iText)
        {
            WriteDebug(iText);
            SDLConsoleLog.OnLogRaised(new LogRaisedEventArgs { Text = iText });
        }

        /// <summary>
        /// Output info text to file and sdl form listview
        /// </summary>
        public static void ConsoleInfo(string iText)
        {
            WriteInfo(iText);
            SDLConsoleLog.OnLogRaised(new LogRaisedEventArgs { Text = iText });
        }

        /// <summary>
        /// Output error text to file and sdl form listview
        /// </summary>
        public static void ConsoleError(string iText)
        {
            WriteError(iText);
            SDLConsoleLog.OnLogRaised(new LogRaisedEventArgs { Text = iText });
        }

        /// <summary>
        /// Output a log event as info text to file
        /// </summary>
        public static void WriteLogEvent(string iText)
        {
            log.Info(iText);
        }
    }
}
