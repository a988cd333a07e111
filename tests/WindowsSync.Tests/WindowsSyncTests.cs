/*
 * Integration tests for the WindowsSync import program and the helpers beneath it. Mapa copies the
 * built executable, its config and the SQLite assembly into a fresh temp folder. It edits
 * appSettings keys in that copy, writes input files in code page 1250, runs the program under mono
 * with a Croatian locale, and reads artikli_ulaz back. ProgramTests judge a whole run by its exit
 * code, its output streams, the table and the Log folder. PraviloTests call SqliteHelper, Log and
 * QueryWithParameter directly. Log's file name and session flag are static, so the tests run one
 * at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Misafen.Data.Sqlite;
using Misafen.Log;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsSync.Tests
{
    /// <summary>
    /// WindowsSync.exe run as a user runs it: in its own folder, with its own config (the shipped
    /// one, with the test's changes).
    /// </summary>
    public sealed class Mapa : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "ws-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Filled by Pokreni with the process's standard output and standard error. Both are empty
        /// until the program has run.
        /// </summary>
        public string Izlaz = "", Greska = "";

        public Mapa()
        {
            Directory.CreateDirectory(Dir);
            string sBin = AppDomain.CurrentDomain.BaseDirectory;
            // File.Copy throws if any of these files is missing from the test output folder or
            // already present in Dir.
            foreach (string sFile in new[] { "WindowsSync.exe", "WindowsSync.exe.config", "System.Data.SQLite.dll", "System.Data.SQLite.dll.config" })
                File.Copy(Path.Combine(sBin, sFile), Path.Combine(Dir, sFile));
        }

        public string Db { get { return Path.Combine(Dir, "artikli.db"); } }

        public void Postavi(string sKey, string sValue)
        {
            string sConfig = Path.Combine(Dir, "WindowsSync.exe.config");
            XDocument doc = XDocument.Load(sConfig);
            // Changes only the first add element with that key. First throws when the key is
            // absent, so a test cannot set a key the shipped config lacks.
            doc.Descendants("add").First(e => (string)e.Attribute("key") == sKey).SetAttributeValue("value", sValue);
            doc.Save(sConfig);
        }

        public void Datoteka(string sName, string sText)
        {
            // Code page 1250 stores letters such as Č and š as single bytes, so the test's names
            // reach the program in that encoding.
            File.WriteAllText(Path.Combine(Dir, sName), sText, Encoding.GetEncoding(1250));
        }

        public int Pokreni()
        {
            // mono resolves the relative WindowsSync.exe against WorkingDirectory. The config copy
            // next to it, and any files the program creates, therefore live in Dir.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "WindowsSync.exe");
            psi.WorkingDirectory = Dir;
            // As on a PC set to Croatian, where the decimal separator is a comma
            psi.EnvironmentVariables["LANG"] = "hr_HR.UTF-8";
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                // Both streams are read to the end before waiting for exit, so Izlaz and Greska
                // hold the complete output.
                Izlaz = p.StandardOutput.ReadToEnd();
                Greska = p.StandardError.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        /// <summary>artikli_ulaz as "sifra|naziv|cijena|barcode", by id.</summary>
        public List<string> Artikli()
        {
            List<string> rows = new List<string>();
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + Db))
            {
                c.Open();
                // Ordering by id returns the rows in the order they were inserted.
                SQLiteDataReader r = new SQLiteCommand("SELECT sifraArtikla, nazivArtikla, cijenaArtikla, barcodeArtikla FROM artikli_ulaz ORDER BY id", c).ExecuteReader();
                while (r.Read())
                    rows.Add(string.Join("|", r[0], r[1], r[2], r[3]));
            }
            return rows;
        }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }

    public class ProgramTests
    {
        [Fact]
        public void Csv_file_is_imported_logged_by_day_and_old_logs_go()
        {
            using (Mapa m = new Mapa())
            {
                // The first row's code and name are lower and mixed case. The expected rows below
                // show code and name upper-cased while price and barcode are left unchanged.
                m.Datoteka("artikli.csv", "a1;Čaj šipak;6.75;385001\nB2;Kava;24.99;385002\n");
                Directory.CreateDirectory(Path.Combine(m.Dir, "Log"));
                string sStari = Path.Combine(m.Dir, "Log", "stari.log"), sNoviji = Path.Combine(m.Dir, "Log", "noviji.log");
                File.WriteAllText(sStari, "");
                // Six days old versus four: after the run only stari.log is gone, so the removal
                // age lies between those two.
                File.SetLastWriteTime(sStari, DateTime.Now.AddDays(-6));
                File.WriteAllText(sNoviji, "");
                File.SetLastWriteTime(sNoviji, DateTime.Now.AddDays(-4));

                Assert.Equal(0, m.Pokreni());
                Assert.Contains("Uvezeno 2 artikala", m.Izlaz);
                Assert.Equal(new[] { "A1|ČAJ ŠIPAK|6.75|385001", "B2|KAVA|24.99|385002" }, m.Artikli());

                // The run writes its log to a file named after today's date in yyyyMMdd form.
                string sLog = File.ReadAllText(Path.Combine(m.Dir, "Log", "WindowsSync_" + DateTime.Now.ToString("yyyyMMdd") + ".log"));
                Assert.Contains(" - Created db: artikli.db", sLog);
                Assert.Contains(" - Created table: CREATE TABLE artikli_ulaz", sLog);
                Assert.False(File.Exists(sStari));
                Assert.True(File.Exists(sNoviji));
            }
        }

        [Fact]
        public void Fixed_width_file_puts_each_field_in_its_column()
        {
            using (Mapa m = new Mapa())
            {
                // With FormulaLegacy set and an ASCII file named in the config, the test expects
                // the fixed-width layout to be read instead of the CSV.
                m.Postavi("FormulaLegacy", "YES");
                m.Postavi("ImportASCIIfile", "artikli.txt");
                // barcode 13, naziv 30, cijena 10 (without the decimal point), sifra 6
                m.Datoteka("artikli.txt", "3850001      " + "ČOKOLADA".PadRight(30) + "0000001250" + "A1    \n");
                Assert.Equal(0, m.Pokreni());
                // Code and name keep their padding, and so does the 13-character barcode. The
                // 10-digit price 0000001250 has two implied decimals: 1250 / 100 gives 12.5.
                Assert.Equal(new[] { "A1    |" + "ČOKOLADA".PadRight(30) + "|12.5|3850001      " }, m.Artikli());
            }
        }

        [Fact]
        public void The_import_runs_when_its_log_cannot_be_written()
        {
            using (Mapa m = new Mapa())
            {
                m.Datoteka("artikli.csv", "A1;KAVA;24.99;385002\n");
                // A file where the log folder should be
                File.WriteAllText(Path.Combine(m.Dir, "Log"), "");
                Assert.Equal(0, m.Pokreni());
                Assert.Equal(new[] { "A1|KAVA|24.99|385002" }, m.Artikli());
            }
        }

        [Fact]
        public void A_line_with_too_few_fields_fails_with_its_number_and_imports_nothing()
        {
            using (Mapa m = new Mapa())
            {
                // The second line has only two fields. Even though the first line is valid, the
                // expected result is a nonzero exit, standard error ending with the line number,
                // and an empty table, so nothing is kept.
                m.Datoteka("artikli.csv", "A1;KAVA;24.99;385002\nA2;SOK\nA3;ČAJ;6.75;385003\n");
                Assert.NotEqual(0, m.Pokreni());
                Assert.EndsWith("Linija: 2", m.Greska.Trim());
                Assert.Empty(m.Artikli());
            }
        }
    }

    /// <summary>The rules under the import and the log.</summary>
    public class PraviloTests
    {
        private static string Temp()
        {
            string sDir = Path.Combine(Path.GetTempPath(), "ws-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            // Points the static log into the new folder, so helper calls write their log there.
            Log.sFileName = Path.Combine(sDir, "test.log");
            return sDir;
        }

        [Fact]
        public void Lookups_in_artikli_by_barcode_and_name_prefix()
        {
            string sDir = Temp();
            string sDb = Path.Combine(sDir, "a.db");
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + sDb))
            {
                c.Open();
                // KAVA and KAKAO both start with KA, and SOK does not, which gives the prefix
                // search two matches and one miss.
                new SQLiteCommand("CREATE TABLE artikli (naziv text, barcode text, kolicina text); INSERT INTO artikli VALUES ('KAVA', '1', '2'), ('KAKAO', '2', '5'), ('SOK', '3', '1')", c).ExecuteNonQuery();
            }
            SqliteHelper sh = new SqliteHelper();
            sh.SetConnectionStringbyPath(sDb);
            string sError = "";
            Assert.Equal("KAKAO", sh.FindNazivByBarcode("2", ref sError));
            // A missing barcode gives the text BAD for the name but null for the quantity.
            Assert.Equal("BAD", sh.FindNazivByBarcode("9", ref sError));
            Assert.Equal("5", sh.FindKolicinaByBarcode("2", ref sError));
            Assert.Null(sh.FindKolicinaByBarcode("9", ref sError));
            // The lower-case prefix is expected to match upper-case names, and the results are
            // joined with a trailing comma. No match gives an empty string.
            Assert.Equal("KAVA,KAKAO,", sh.FindByNazivPocetak("ka", ref sError));
            Assert.Equal("", sh.FindByNazivPocetak("X", ref sError));
            SQLiteConnection.ClearAllPools();
            Directory.Delete(sDir, true);
        }

        [Fact]
        public void SqliteHelper_runs_on_after_an_import_with_bound_parameters_and_typed_tables()
        {
            string sDir = Temp();
            string sDb = Path.Combine(sDir, "a.db"), sPrazna = Path.Combine(sDir, "prazna.txt");
            File.WriteAllText(sPrazna, "");
            SQLiteConnection.CreateFile(sDb);
            SqliteHelper sh = new SqliteHelper();
            sh.SetConnectionStringbyPath(sDb);
            string sError = "";
            int nLinija = 0;
            // Importing an empty file succeeds, and the same helper must still create tables and
            // run commands afterwards.
            Assert.True(sh.FastInsertFromASCIIFile(sPrazna, 1250, ref sError, ref nLinija));
            Assert.True(sh.CreateTable("CREATE TABLE t (id integer, naziv text)", ref sError), sError);

            Assert.Equal(1, sh.ExecuteNonQuery("INSERT INTO t VALUES (@id, @naziv)", new[] { new SQLiteParameter("@id", 7), new SQLiteParameter("@naziv", "KAVA") }, ref sError));
            Assert.Equal("KAVA", sh.ExeScalar("SELECT naziv FROM t WHERE id = @id", CommandType.Text, new[] { new SQLiteParameter("@id", 7) }, ref sError));
            DataTable t = sh.GetDataTableWithDataReader("SELECT id, naziv FROM t", ref sError);
            // The column type comes from the declared integer, so id reads back as long, not as
            // text.
            Assert.Equal(typeof(long), t.Columns["id"].DataType);
            Assert.Equal(7L, t.Rows[0]["id"]);
            SQLiteConnection.ClearAllPools();
            Directory.Delete(sDir, true);
        }

        [Fact]
        public void Log_without_a_file_name_or_multi_session_keeps_the_whole_session()
        {
            string sDir = Temp();
            string sLog = Path.Combine(sDir, "w.log");
            File.WriteAllText(sLog, "stara sesija\n");
            Log.sFileName = "";
            Log.MultiSession = false;
            // The logger is attached directly to the file, with no static file name and no
            // multi-session mode.
            Log.AttachLogger(new TextLogger(sLog));
            try
            {
                Log.Add(Level.Message, "prvi");
                Log.Add(Level.Error, "drugi");
            }
            finally
            {
                // Closing in finally releases the static logger even if Add throws, so later tests
                // are not affected.
                Log.Close(true);
            }
            string[] linije = File.ReadAllLines(sLog);
            Assert.StartsWith("* Log file oppened : ", linije[0]);
            // The second line, index 1, is not checked. A message is written with a " - " prefix
            // and an error with "<!>".
            Assert.Equal(new[] { " - prvi", "<!>drugi" }, new[] { linije[2], linije[3] });
            Directory.Delete(sDir, true);
        }

        [Fact]
        public void CreateInsertCE_quotes_values_and_writes_dates_month_first()
        {
            DataTable t = new DataTable("artikli");
            t.Columns.Add("naziv", typeof(string));
            t.Columns.Add("datum", typeof(DateTime));
            t.Columns.Add("prazno", typeof(DateTime));
            t.Rows.Add("O'NEIL", new DateTime(2026, 3, 4, 5, 6, 7), DBNull.Value);
            string sError = "";
            // The apostrophe is doubled, and the date becomes month.day.year with a 24-hour time:
            // March 4 gives "3.4." and 5:06:07 gives "05:06:07". DBNull becomes '', and the
            // statement ends with a space.
            Assert.Equal("INSERT INTO artikli (naziv, datum, prazno) VALUES ('O''NEIL', '3.4.2026 05:06:07', '') ",
                new SqliteHelper().CreateInsertCE(t.Rows[0], ref sError));
        }

        [Fact]
        public void FillParameters_needs_one_parameter_per_column()
        {
            DataTable t = new DataTable();
            t.Columns.Add("a");
            t.Columns.Add("b");
            DataRow dr = t.Rows.Add("1", "2");
            QueryWithParameter q = new QueryWithParameter();
            q.SQLCommand.Parameters.Add(new SQLiteParameter("a"));
            // One parameter for two columns fails. Once the counts match, b takes the second
            // column's value "2".
            Assert.False(q.FillParameters(dr));
            q.SQLCommand.Parameters.Add(new SQLiteParameter("b"));
            Assert.True(q.FillParameters(dr));
            Assert.Equal("2", q.SQLCommand.Parameters["b"].Value);

            // A command given with a connection, or the default one, runs on that connection
            using (SQLiteConnection c = new SQLiteConnection("Data Source=:memory:"))
            {
                c.Open();
                // Given a connection and a command, the command runs on that connection. Given
                // only the connection, its default command is bound to it.
                Assert.Equal(1L, new QueryWithParameter(c, new SQLiteCommand("SELECT 1")).SQLCommand.ExecuteScalar());
                SQLiteCommand cmd = new QueryWithParameter(c).SQLCommand;
                cmd.CommandText = "SELECT 2";
                Assert.Equal(2L, cmd.ExecuteScalar());
            }
        }

        [Fact]
        public void DeleteLog_removes_log_files_older_than_the_given_days()
        {
            string sDir = Temp();
            string[] files = { "star.log", "nov.log", "star.txt" };
            foreach (string f in files)
                File.WriteAllText(Path.Combine(sDir, f), "");
            File.SetLastWriteTime(Path.Combine(sDir, "star.log"), DateTime.Now.AddDays(-6));
            // star.txt is as old as star.log but survives, so only .log files are removed.
            // nov.log, at four days, is inside the five-day limit.
            File.SetLastWriteTime(Path.Combine(sDir, "star.txt"), DateTime.Now.AddDays(-6));
            File.SetLastWriteTime(Path.Combine(sDir, "nov.log"), DateTime.Now.AddDays(-4));

            Assert.Equal(0, Log.DeleteLog(sDir, 5));
            Assert.Equal(new[] { "nov.log", "star.txt" }, Directory.GetFiles(sDir).Select(Path.GetFileName).OrderBy(f => f).ToArray());
            // A folder that does not exist returns 1 instead of throwing.
            Assert.Equal(1, Log.DeleteLog(Path.Combine(sDir, "nema"), 5));
            Directory.Delete(sDir, true);
        }
    }
}
