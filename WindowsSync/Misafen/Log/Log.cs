/*
 * Sends each log entry to every attached ILogger. The shared MultiSession, TimeStamp and
 * SplitByDay settings are pushed to each logger when it is attached, when the loggers are reopened
 * and whenever a setting changes. Errors thrown by loggers are swallowed, so logging never raises
 * an exception into the caller. After each entry, once sFileName is set, .log files older than
 * five days in that file's folder are deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Misafen.Log
{
    public static class Log
    {
        private static List<ILogger> loggers = new List<ILogger>();
        private static bool multiSession = false;
        private static bool splitByDay = false;
        private static bool timeStamp = false;
        /// <summary>
        /// Set while DeleteLog logs its own error, so that entry does not start the clean-up again.
        /// </summary>
        private static bool bBrisanjeGreska = false;

        #region Public

        #region Method

        /// <summary>
        /// Deletes .log files in sLogDir whose last write is at least dKolikoDana days old: with 5,
        /// a file last written 6 days ago is deleted and one written 4 days ago is kept. Returns 0
        /// on success, 1 when the folder is missing and 2 on any error.
        /// </summary>
        public static int DeleteLog(string sLogDir, double dKolikoDana)
        {
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(@sLogDir);

                if (!dirInfo.Exists) { return 1; } //directory specified doesn't exist
                FileInfo[] oFile = dirInfo.GetFiles("*.log");

                foreach (FileInfo f in oFile)
                {
                    if (f.LastWriteTime <= DateTime.Now.AddDays(-dKolikoDana))
                        f.Delete();
                }

                return 0;
            }
            catch (Exception ex)
            {
                // Cleared again in finally, so the flag is reset even if the logging call throws.
                bBrisanjeGreska = true;
                try
                {
                    Log.Add(ex, "DeleteLog()");
                }
                finally
                {
                    bBrisanjeGreska = false;
                }
                return 2; //error somewhere inside function
            }
            
           
        }


        /// <summary>
        /// After each entry, the finally block runs DeleteLog on the folder of sFileName with a
        /// 5-day retention, once sFileName is set and unless the entry is DeleteLog's own error.
        /// </summary>
        public static void Add(Level infoLevel, string text)
        {
            try
            {
                try
                {
                    // The whole loop sits inside one try, so an exception from one logger skips
                    // every logger after it.
                    foreach (ILogger logger in loggers)
                    {
                        logger.AddText(infoLevel, text);
                    }
                }
                catch
                {
                }
            }
            finally
            {
                if (!bBrisanjeGreska && !String.IsNullOrEmpty(sFileName))
                    DeleteLog(Path.GetDirectoryName(Path.GetFullPath(@sFileName)), 5);
               
            }
        }


        public static void Add(Exception ex, string text)
        {
            try {
                try
                {
                    foreach (ILogger logger in loggers)
                    {
                        logger.AddText(Level.Exception, "Exception occured");
                        // Each logger receives the header, the optional user message, the type,
                        // the message, the stack trace and the inner exception's message, one
                        // AddText call per line.
                        if (text.Length > 0)
                            logger.AddText(Level.Exception, "\tUser message : " + text);
                        logger.AddText(Level.Exception, "\tType : " + ex.GetType().ToString());
                        logger.AddText(Level.Exception, "\tMessage : " + ex.Message);
                        logger.AddText(Level.Exception, "\tTrace : " + ex.StackTrace);
                        if (ex.InnerException != null)
                            logger.AddText(Level.Exception, "\tInner exception : " + ex.InnerException.Message);
                    }
                }
                catch
                {
                }
            }
            finally
            {
                if (!bBrisanjeGreska && !String.IsNullOrEmpty(sFileName))
                    DeleteLog(Path.GetDirectoryName(Path.GetFullPath(@sFileName)), 5);
              
            }
        }

        public static void AttachLogger(ILogger logger)
        {
            try
            {
                // The logger is added to the list before Open, so a logger whose Open throws stays
                // attached and still receives entries.
                loggers.Add(logger);
                logger.MultiSession = multiSession;
                logger.TimeStamp = timeStamp;
                logger.SplitByDay = splitByDay;
                logger.Open();
            }
            catch
            {
            }
        }

        public static void Close(bool emptyAll)
        {
            try
            {
                foreach (ILogger logger in loggers)
                {
                    // A logger that throws on Close stops later loggers from being closed; the
                    // list is still cleared afterwards when emptyAll is true.
                    logger.Close();
                }
            }
            catch
            {
            }

            if (emptyAll)
                loggers.Clear();
        }

        public static void Open()
        {
            try
            {
                foreach (ILogger logger in loggers)
                {
                    // Reapplies the stored settings before opening each logger, so loggers closed
                    // with Close(false) reopen with the current values.
                    logger.MultiSession = multiSession;
                    logger.TimeStamp = timeStamp;
                    logger.SplitByDay = splitByDay;
                    logger.Open();
                }
            }
            catch
            {
            }
        }
        #endregion Method

        #region Attr

        public static int Count
        {
            get { return loggers.Count; }
        }

        public static bool MultiSession
        {
            get { return multiSession; }
            set
            {
                multiSession = value;
                // A change applies to loggers already attached as well as to those attached later.
                foreach (ILogger logger in loggers)
                {
                    logger.MultiSession = value;
                }
            }
        }

        public static bool SplitByDay
        {
            get { return splitByDay; }

            set
            {
                splitByDay = value;
                foreach (ILogger logger in loggers)
                {
                    logger.SplitByDay = value;
                }
            }
        }

        public static bool TimeStamp
        {
            get { return timeStamp; }

            set
            {
                timeStamp = value;
                foreach (ILogger logger in loggers)
                {
                    logger.TimeStamp = value;
                }
            }
        }

        /// <summary>
        /// While this is empty no clean-up runs; otherwise only its folder is used, after resolving
        /// it to a full path.
        /// </summary>
        public static string sFileName = String.Empty;

        #endregion Attr

        #endregion Public
    }
}
