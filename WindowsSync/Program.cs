using System;
using BusinessLogic.HelperClasses;
using Misafen.Data.Sqlite;
using Misafen.Log;

namespace WindowsSync
{
    /// <summary>
    /// Start of the PC program: from the settings in WindowsSync.exe.config it creates the
    /// article database and imports the ERP's article file into it.
    /// </summary>
    public class Program
    {
        static int Main(string[] args)
        {
            AppConfig app = new AppConfig();
            // SplitByDay names the log file (Log.sFileName), which every Log.Add needs
            Log.SplitByDay = true;
            Log.MultiSession = true;
            Log.AttachLogger(new TextLogger(app._LogPath));

            string sError = "OK";
            int nLinija = 0;
            SqliteHelper sh = new SqliteHelper();
            if (!sh.createEverythigSQLite(app._localDBName, ref sError)
                || !sh.FastInsertFromASCIIFile(app._ImportASCIIfile, Convert.ToInt32(app._CodePage), ref sError, ref nLinija))
            {
                Log.Add(Level.Error, "Uvoz nije uspio: " + sError);
                Console.Error.WriteLine("Uvoz nije uspio: " + sError);
                Log.Close(true);
                return 1;
            }
            string sPoruka = "Uvezeno " + (nLinija - 1) + " artikala iz " + app._ImportASCIIfile + " u " + app._localDBName;
            Log.Add(Level.Message, sPoruka);
            Console.WriteLine(sPoruka);
            Log.Close(true);
            return 0;
        }
    }
}
