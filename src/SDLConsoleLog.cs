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
        /// Currently does nothing, so LogRaised is never raised from here and subscribers receive
        /// no calls.
        /// </summary>
        public static void OnLogRaised(EventArgs e)
        {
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
