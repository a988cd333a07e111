using System;

namespace Misafen.Log
{
    /// <summary>
    /// Values rise with severity, from Message 0 to Exception 5.
    /// </summary>
    public enum Level
    {
        Message = 0,
        Debug = 1,
        Event = 2,
        Warning = 3,
        Error = 4,
        Exception = 5
    }

    /// <summary>
    /// Log contract with levelled entries, explicit Open and Close, and the TimeStamp, SplitByDay
    /// and MultiSession switches.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Add text to log with level, such as Error, Exception, Debug etc.
        /// </summary>
        void AddText(Level level, string text);
        /// <summary>
        /// Open log file
        /// </summary>
        void Open();
        /// <summary>
        /// Close log file
        /// </summary>
        void Close();
        /// <summary>
        /// TimeStamp
        /// </summary>
        bool TimeStamp
        {
            get;
            set;
        }
        /// <summary>
        /// Split log file by day
        /// </summary>
        bool SplitByDay
        {
            get;
            set;
        }

        bool MultiSession
        {
            get;
            set;
        }
    }
}
