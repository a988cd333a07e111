/*
 * TextLogger writes log lines to a text file and opens and closes the file around every write, so
 * no handle stays open between entries. OpenFile picks the name, adding a date when splitting by
 * day. It creates a fresh file at the start of a session unless multiSession is on, and appends
 * otherwise. Open writes a header and starts a session, AddText writes one prefixed line, and
 * Close writes a footer. multiSession and splitByDay are static and shared by every TextLogger
 * instance, while timeStamp belongs to each instance.
 */
using System;
using System.IO;
	using NS=Misafen;

namespace Misafen.Log
{
    public sealed class TextLogger: ILogger, IDisposable
    {
        private string filename = "Renmerex.Kernel.txt";
        private string lineHeader;
        /// <summary>
        /// Static: setting MultiSession or SplitByDay through any TextLogger changes it for all
        /// instances.
        /// </summary>
        private static bool multiSession;
        private static bool splitByDay;
        private bool timeStamp = false;
        private StreamWriter writer;
        /// <summary>
        /// Set once the session's first open has started the file, so later opens append even
        /// with multiSession off.
        /// </summary>
        private bool sessionOpened;

        public TextLogger()
        {
        }

        public TextLogger(string filename)
        {
            this.filename = filename;
        }

        private void CloseFile()
        {
            if (writer != null)
            {
                writer.Flush();
                writer.Close();
                writer = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing && writer != null)
            {
                writer.Close();
                writer = null;
            }
        }

        ~TextLogger()
        {
            Dispose(false);
        }

        void ILogger.AddText(Level level, string text)
        {
            try
            {
                // The file is reopened for each line and closed after it, so the entry is on disk
                // when AddText returns.
                OpenFile();
                SetLevel(level);

                if (timeStamp)
                {
                    // A time-stamped line reads "[now]  " followed by the level header and the
                    // text.
                    writer.WriteLine("[" + DateTime.Now.ToString() + "]  " + lineHeader + text);
                }
                else
                {
                    writer.WriteLine(lineHeader + text);
                }

                CloseFile();
            }
            catch (Exception)
            {
                // A failed write still releases the file.
                try { writer.Close(); } catch { }
                writer = null;
                // The entry's text is shown in a message box in place of the file line.
                System.Windows.Forms.MessageBox.Show("LOG: "+text);
            }
        }

        void ILogger.Close()
        {
            // The footer is written only if a file was opened since the last Open, so Close on a
            // logger that never wrote creates no file.
            if (sessionOpened)
            {
                OpenFile();
                writer.WriteLine("------------------------------------------------------------");
                writer.WriteLine("* Log file closed : " + DateTime.Now.ToLongTimeString() + " | "
                                  + DateTime.Now.ToLongDateString() + " *");
                CloseFile();
            }
        }

        void ILogger.Open()
        {
            // A new session: without multiSession the file is started anew.
            sessionOpened = false;
            OpenFile();
            writer.WriteLine("* Log file oppened : " + DateTime.Now.ToLongTimeString() + " | "
                              + DateTime.Now.ToLongDateString() + " *");
            writer.WriteLine("------------------------------------------------------------");
            writer.Flush();
            CloseFile();
        }

        private void OpenFile()
        {
            string writingFilename = filename;

            if (splitByDay)
            {
                // The date goes before the last dot: "Renmerex.Kernel.txt" becomes
                // "Renmerex.Kernel_yyyyMMdd.txt". A name with no dot, such as "app", gets the date
                // at its end.
                int filenameDotPos = filename.LastIndexOf('.');
                if (filenameDotPos < 0)
                {
                    filenameDotPos = filename.Length;
                }
                string dateFilenamePart =
                    DateTime.Now.Year.ToString("0000") +
                    DateTime.Now.Month.ToString("00") +
                    DateTime.Now.Day.ToString("00");

                writingFilename = filename.Substring(0, filenameDotPos) + "_" + dateFilenamePart + filename.Substring(filenameDotPos);
            }

            try
            {
                if (multiSession || sessionOpened)
                {
                    // Append keeps earlier content, while Create replaces the file with an empty
                    // one, and only at the start of a session.
                    writer = new StreamWriter(new FileStream(writingFilename, FileMode.Append, FileAccess.Write));
                }
                else
                {
                    writer = new StreamWriter(new FileStream(writingFilename, FileMode.Create, FileAccess.Write));
                }
                // From here until the next Open, every OpenFile appends, so later lines join the
                // file this call started.
                sessionOpened = true;
            }
            catch (Exception exception)
            {
                // AddText catches this wrapped exception, while Open and Close pass it on to their
                // caller.
                throw (new Exception("Problem openning log file.", exception));
            }
        }

        private void SetLevel(Level level)
        {
            // A level not listed keeps the header from the previous line. Before any match the
            // header is null, which adds nothing when concatenated.
            switch (level)
            {
                case Level.Message:
                    lineHeader = " - ";
                    break;

                case Level.Debug:
                    lineHeader = "<d>";
                    break;

                case Level.Event:
                    lineHeader = "<e>";
                    break;

                case Level.Warning:
                    lineHeader = "<?>";
                    break;

                case Level.Error:
                    lineHeader = "<!>";
                    break;

                case Level.Exception:
                    lineHeader = "<x>";
                    break;
            }
        }

        bool ILogger.MultiSession
        {
            get
            {
                return multiSession;
            }
            set
            {
                multiSession = value;
            }
        }

        bool ILogger.SplitByDay
        {
            get
            {
                return splitByDay;
            }
            set
            {
                splitByDay = value;
            }
        }

        bool ILogger.TimeStamp
        {
            get
            {
                return timeStamp;
            }
            set
            {
                timeStamp = value;
            }
        }
    }
}
