using System;

namespace lib.span
{
    /// <summary>
    /// Logger Cls
    /// </summary>
    public static class SDLConsoleLog
    {
        /// <summary>
        /// Raised for text meant for the console view; subscribers get the sender and args passed
        /// through OnLogRaised.
        /// </summary>
        public static event EventHandler LogRaised;
        /// <summary>
        /// Raises LogRaised with e; the class is static, so the sender is null.
        /// </summary>
        public static void OnLogRaised(EventArgs e)
        {
            EventHandler l_Handler = LogRaised;
            if (l_Handler != null)
                l_Handler(null, e);
        }
    }
    /// <summary>
    /// Internal Log Raised event args
    /// </summary>
    public class LogRaisedEventArgs : EventArgs
    {
        /// <summary>
        /// Log Text
        /// </summary>
        public string Text { get; set; }
    }
}
