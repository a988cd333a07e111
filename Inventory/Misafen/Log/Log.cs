/*
 * Log passes each entry to every attached ILogger and keeps three shared settings (multi-session,
 * split-by-day, time stamp) in static fields. Each setting's setter stores the value and pushes it
 * to every attached logger. AttachLogger and Open push the stored values again before opening, so
 * a logger attached later still gets the current settings. Close closes the loggers and can empty
 * the list. Add, AttachLogger, Open and Close swallow exceptions that the loggers throw.
 */
namespace Misafen.Log
{
	using System;
	using System.IO;
    using NS=Misafen;
    using CO=Misafen.Common.MBox;
    using SCG=System.Collections.Generic;

    public static class Log
    {
        /// <summary>
        /// Attached loggers, kept in the order they were attached. A logger attached twice is held
        /// twice and gets each entry twice.
        /// </summary>
        private static SCG.List<ILogger> loggers = new SCG.List<ILogger>();
        private static bool multiSession = false;
        private static bool splitByDay = false;
        private static bool timeStamp = false;

        /// <summary>
        /// Deletes the files directly in sLogDir whose last write time is at or before now minus
        /// dKolikoDana days. With dKolikoDana 7, a file written eight days ago is deleted and one
        /// written six days ago is kept. It returns 0 on success, 1 when the folder is missing, and
        /// 2 when listing or deleting fails. A failure stops the loop, so the files after the
        /// failing one remain.
        /// </summary>
        public static int DeleteLog(string sLogDir, double dKolikoDana)
        {
            try
            {
                DirectoryInfo d = new DirectoryInfo(sLogDir);
                if (!d.Exists) { return 1; }
                FileInfo[] fi = d.GetFiles();
                foreach (FileInfo fis in fi)
                {
                    if (fis.LastWriteTime <= DateTime.Now.AddDays(-dKolikoDana))
                    { fis.Delete(); }
                }
                return 0;
            }
            catch (Exception ex) { Add(ex, "DeleteLog()"); return 2; }
        }
        public static void Add(Level infoLevel, string text)
        {
            // The catch is inside the loop, so a logger that throws does not keep the entry from
            // the loggers after it.
            foreach (ILogger logger in loggers)
            {
                try
                {
                    logger.AddText(infoLevel, text);
                }
                catch { }
            }
        }
        /// <summary>
        /// Writes a multi-line report to each logger. Here the try wraps the whole loop, so an
        /// exception from one logger ends the report for that logger and for every logger after it.
        /// </summary>
        public static void Add(Exception ex, string text)
        {
            try
            {
                foreach (ILogger logger in loggers)
                {
                    logger.AddText(Level.Exception, "Exception occured");
                    // A null or empty text skips the user-message line.
                    if (!String.IsNullOrEmpty(text))
                    {
                        logger.AddText(Level.Exception, "\tUser message : " + text);
                    }

                    logger.AddText(Level.Exception, "\tType : " + ex.GetType().ToString());
                    logger.AddText(Level.Exception, "\tMessage : " + ex.Message);
                    logger.AddText(Level.Exception, "\tTrace : " + ex.StackTrace);

                    if (ex.InnerException != null)
                    {
                        logger.AddText(Level.Exception, "\tInner exception : " + ex.InnerException.Message);
                    }
                }
            }
            catch  { }
        }
        
        public static void AttachLogger(ILogger logger) 
        {
            try
            {
                // The logger is added before it is configured and opened, so it stays attached
                // even when its Open throws.
                loggers.Add(logger);
                logger.MultiSession = multiSession;
                logger.TimeStamp = timeStamp;
                logger.SplitByDay = splitByDay;
                logger.Open();
            }
            catch { }
        }

        public static void Close(bool emptyAll) 
        {
            // Each logger is closed even when one before it throws, then the list is emptied.
            foreach (ILogger logger in loggers)
            {
                try
                {
                    logger.Close();
                }
                catch { }
            }
            // With emptyAll false, the closed loggers stay attached, and Open can reopen them.
            if (emptyAll) { loggers.Clear(); }
        }

        public static int Count
        {
            get { return loggers.Count; }
        }

        public static bool MultiSession
        {
            get
            {
                return multiSession;
            }
            set
            {
                multiSession = value;

                foreach (ILogger logger in loggers)
                {
                    logger.MultiSession = value;
                }
            }
        }

        public static void Open() 
        {
            // Each logger is opened even when one before it throws.
            foreach (ILogger logger in loggers)
            {
                try
                {
                    logger.MultiSession = multiSession;
                    logger.TimeStamp = timeStamp;
                    logger.SplitByDay = splitByDay;
                    logger.Open();
                }
                catch { }
            }
        }

        public static bool SplitByDay
        {
            get
            {
                return splitByDay;
            }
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
            get
            {
                return timeStamp;
            }
            set
            {
                timeStamp = value;

                foreach (ILogger logger in loggers)
                {
                    logger.TimeStamp = value;
                }
            }
        }
    }
}
