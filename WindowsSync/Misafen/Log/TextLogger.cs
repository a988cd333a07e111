using System;
using System.IO;

namespace Misafen.Log
{
	/// <summary>
	/// Text file logger object. Writes log message to a rotating file.
	/// </summary>
	/// <seealso cref="Log"/>
    public sealed class TextLogger : ILogger, IDisposable
    {
		private string filename;
		private string directoryName;
		private string lineHeader;

		/// <summary>
		/// Static, so MultiSession and SplitByDay set through any instance apply to every
		/// TextLogger in the process.
		/// </summary>
		static private bool multiSession;
		static private bool splitByDay;
		private bool timeStamp;

		#region Instance variables
        private StreamWriter writer;
		/// <summary>
		/// Set once the session's first open has started the file, so later opens append even
		/// with multiSession off.
		/// </summary>
		private bool sessionOpened;
		/// <summary>
		/// Set while this logger's own write error is passed to Log.Add, so that entry's failure
		/// here is not passed on again.
		/// </summary>
		private bool bJavljaGresku;
		#endregion


		/// <summary>
		/// Constructor
		/// </summary>
		public TextLogger()
        {
			filename = "Misafen.Log";
            timeStamp = false;
			// A bare file name gives an empty directory, so the log is written to the current
			// working directory and no folder is created.
			directoryName = Path.GetDirectoryName(filename);
        }


		/// <summary>
		/// Constructor with log file name provided.
		/// </summary>
		/// <param name="filename"></param>
		public TextLogger(string filename)
        {
			this.timeStamp = false;
			this.filename = filename;
			this.directoryName = Path.GetDirectoryName(filename);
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
            // Dispose of resources.
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
		}


        private void Dispose(bool disposing)
        {
			// The body of this method is executed if there is a call from 
			// Dispose(), otherwise, the finalizer has been called.
			if (disposing)
			{
				// Release managed resources.
				if (writer != null)
				{
					writer.Close();
					writer = null;
				}
			}
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~TextLogger()
		{
            // Do not re-create Dispose clean-up code here.
			Dispose(false);
		}


		/// <summary>
		/// The file is opened and closed around each message, so nothing stays buffered between
		/// writes. Failures are passed to Log.Add once instead of being thrown to the caller.
		/// </summary>
		void ILogger.AddText(Level level, string text)
		{
			try
			{
				OpenFile();
				
				// Levels not listed in SetLevel keep the previous line's header.
				SetLevel(level);

				if (timeStamp)
				{
					// DateTime.ToString() follows the current culture, so the timestamp format
					// varies by machine.
					writer.WriteLine("[" + DateTime.Now.ToString() + "]  " + lineHeader + text);
				}
				else
				{
					writer.WriteLine(lineHeader + text);
				}
				
				CloseFile();
			}
			catch (Exception e)
			{
				// A failed write still releases the file.
				try { writer.Close(); } catch { }
				writer = null;
				if (!bJavljaGresku)
				{
					bJavljaGresku = true;
					try
					{
						Log.Add(e, "AddText()");
					}
					finally
					{
						bJavljaGresku = false;
					}
				}
			}
		}


		void ILogger.Close()
		{
			if (sessionOpened)
			{
				OpenFile();

				writer.WriteLine("------------------------------------------------------------");

				writer.WriteLine("* Log file closed : " + DateTime.Now.ToLongTimeString() + " | " + DateTime.Now.ToLongDateString() + " *");
				
				CloseFile();
			}
		}

		void ILogger.Open()
		{
			// FileStream fails if the folder is missing, so create it before the first open.
			if (!String.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
			{
				Directory.CreateDirectory(directoryName);
			}
			
			// A new session: without multiSession the file is started anew.
			sessionOpened = false;
			OpenFile();

            writer.WriteLine("* Log file oppened : " + DateTime.Now.ToLongTimeString() + " | " + DateTime.Now.ToLongDateString() + " *");
			writer.WriteLine("------------------------------------------------------------");
			writer.Flush();
			
			CloseFile();
		}


		private void OpenFile()
        {
			//--------------------------
			// Check whether to split logs by day
			// based on logger property
			//
			string filename = this.filename;

			if (splitByDay)
			{
				// Check directory
				// Create is not exists
				if(!String.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
				{
					Directory.CreateDirectory(directoryName);
				}
				// The date goes before the last dot, so "app.log" becomes "app_yyyyMMdd.log". A
				// name with no dot gets the suffix at the end.
				if (!String.IsNullOrEmpty(filename))
				{
					// Append the date to the file name
					int index = this.filename.LastIndexOf('.');
					if (index < 0)
					{
						index = this.filename.Length;
					}
					string splitDate = (DateTime.Now.Year).ToString("0000") + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00");
					filename = this.filename.Substring(0, index) + "_" + splitDate + this.filename.Substring(index);
				}
				// The dated name is recorded in Log.sFileName.
				Log.sFileName = filename;
			}
			//-------------
			// Open the file
			// Append is logger property
			try
            {
				if (multiSession || sessionOpened)
				{
					writer = new StreamWriter(new FileStream(filename, FileMode.Append, FileAccess.Write));
				}
				else
				{
					writer = new StreamWriter(new FileStream(filename, FileMode.Create, FileAccess.Write));
				}
				sessionOpened = true;
            }
            catch (Exception e)
            {
                // The original error is kept as the inner exception.
                throw new Exception("Problem openning log file.", e);
            }
			//--------------
        }


        private void SetLevel(Level level)
        {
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
			get { return TextLogger.multiSession; }
			set { TextLogger.multiSession = value; }
		}

		bool ILogger.SplitByDay
		{
			get { return TextLogger.splitByDay; }
			set { TextLogger.splitByDay = value; }
		}


		bool ILogger.TimeStamp
		{
			get { return timeStamp; }
			set { timeStamp = value; }
		}

    }
}
