/*
 * Checks each rule the counting form rests on, one at a time and without the form. These cover
 * SQLite creation, parameter binding and transactions; the output and input table classes; the
 * quantity format rule; the text logger; loading and saving the XML settings; and column sorting.
 * CoreTests calls Core and compares its answers with values built from /etc/machine-id or set
 * through an environment variable. Log is static, so every test that attaches a logger closes it
 * in a finally block, and the one that clears MultiSession sets it back.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Misafen.clsIzlazniPodaci;
using Misafen.clsUlazniPodaci;
using Misafen.Common.Util;
using Misafen.Configuration;
using Misafen.Data.Sqlite;
using Misafen.Device;
using Misafen.Log;
using Xunit;

namespace Inventory.Tests
{
    /// <summary>The rules the counting jobs rest on.</summary>
    public class PraviloTests
    {
        [Fact]
        public void SqliteHelper_creates_the_database_and_logs_through_the_attached_TextLogger()
        {
            // Baza(false) gives a folder without an input database, and the output file only
            // exists once CreateDb has run.
            using (Baza b = new Baza(false))
            {
                string sLog = Path.Combine(b.Dir, "test.log");
                Log.MultiSession = true;
                Log.AttachLogger(new TextLogger(sLog));
                try
                {
                    SqliteHelper dh = new SqliteHelper();
                    string sError = "";
                    Assert.True(dh.SetSqliteHelperDB(b.Izlaz));
                    Assert.True(dh.CreateDb(ref sError));
                    Assert.True(File.Exists(b.Izlaz));
                }
                finally
                {
                    Log.Close(true);
                }
                // The log is read only after Log.Close has ended the session.
                Assert.Contains(" - Created db: " + b.Izlaz, File.ReadAllText(sLog));
            }
        }

        /// <summary>
        /// These cases trace the 7 + 3 rule. Null, empty and a sign fail, and a leading zero fails
        /// except in 0 and 0.5. 1234567 fits seven digits but 12345678 does not, and 1.123 fits
        /// three decimals but 1.1234 does not.
        /// </summary>
        [Theory]
        [InlineData(null, false)]
        [InlineData("", false)]
        [InlineData("-1", false)]
        [InlineData("0", true)]
        [InlineData("05", false)]
        [InlineData("0.5", true)]
        [InlineData("1.2.3", false)]
        [InlineData("12a", false)]
        [InlineData("1234567", true)]
        [InlineData("12345678", false)]
        [InlineData("1.123", true)]
        [InlineData("1.1234", false)]
        public void IsPositiveDecimal_takes_seven_integer_and_three_decimal_places(string sBroj, bool bOk)
        {
            Assert.Equal(bOk, Util.IsPositiveDecimal(sBroj, 7, 3));
        }

        [Fact]
        public void TextLogger_without_multi_session_starts_the_file_anew_and_keeps_the_whole_session()
        {
            using (Baza b = new Baza(false))
            {
                string sLog = Path.Combine(b.Dir, "test.log");
                File.WriteAllText(sLog, "stara sesija\n");
                // With MultiSession false, the new logger replaces the old session's text instead
                // of appending to it.
                Log.MultiSession = false;
                Log.AttachLogger(new TextLogger(sLog));
                try
                {
                    Log.Add(Level.Message, "prvi");
                    Log.Add(Level.Error, "drugi");
                }
                finally
                {
                    Log.Close(true);
                    // MultiSession is set back to true, the value both Program.Main methods use.
                    Log.MultiSession = true;
                }
                string[] linije = File.ReadAllLines(sLog);
                Assert.StartsWith("* Log file oppened : ", linije[0]);
                // The first line is the opening header, and the second is not checked. Messages
                // are prefixed with " - " and errors with "<!>".
                Assert.Equal(new[] { " - prvi", "<!>drugi" }, new[] { linije[2], linije[3] });
            }
        }

        [Fact]
        public void SqliteHelper_binds_parameters_and_holds_statements_in_a_transaction()
        {
            using (Baza b = new Baza(false))
            {
                SqliteHelper dh = new SqliteHelper();
                string sError = "";
                dh.SetSqliteHelperDB(b.Izlaz);
                Assert.True(dh.CreateDb(ref sError) && dh.CreateTable("CREATE TABLE t (a text, b text)", ref sError));
                // Parameters are bound by name, and ExecuteNonQuery returns the affected row
                // count, 1 here.
                Assert.Equal(1, dh.ExecuteNonQuery("INSERT INTO t VALUES (@a, @b)", new[] { new SQLiteParameter("@a", "x"), new SQLiteParameter("@b", "y") }, ref sError));
                Assert.Equal("y", dh.ExeScalar("SELECT b FROM t WHERE a = @a", System.Data.CommandType.Text, new[] { new SQLiteParameter("@a", "x") }, ref sError));

                // A rolled back transaction, then a committed one
                dh.BeginTransaction();
                dh.ExecuteNonQuery("INSERT INTO t VALUES ('r', 'r')", ref sError);
                dh.ExecuteNonQuery("INSERT INTO t VALUES ('s', 's')", ref sError);
                dh.RollBackTransaction();
                dh.BeginTransaction();
                dh.ExecuteNonQuery("INSERT INTO t VALUES ('c', 'c')", ref sError);
                dh.CommitTransaction();
                // Rows r and s were rolled back and c was committed, so only x and c remain.
                Assert.Equal("x,c", Baza.Sql(b.Izlaz, "SELECT group_concat(a) FROM t"));
            }
        }

        [Fact]
        public void Output_rows_change_only_one_known_row()
        {
            using (Baza b = new Baza(false))
            {
                clsIzlazniPodaci cIP = new clsIzlazniPodaci();
                cIP.OpenIzlazConn(b.Izlaz);
                string sError = "";
                // An empty name is refused with that message, and nothing is inserted.
                Assert.False(cIP.InsertNewRecord("1", "2", "S", "", "", "", "", "", ref sError));
                Assert.StartsWith("Naziv ili količina ne mogu biti prazni", sError);
                Assert.True(cIP.InsertNewRecord("385", "2", "S", "NAZIV", "KOM", "0", "1.00", "", ref sError));
                int nId = cIP.GetMaxRecId(ref sError);

                // nId + 1 is not a row, so the update and the delete return false instead of
                // touching another row.
                Assert.False(cIP.UpdateRecordById(nId + 1, "5", ref sError));
                Assert.False(cIP.DeleteRecord(nId + 1, ref sError));
                Assert.True(cIP.UpdateRecordById(nId, "5", ref sError));
                Assert.Equal("5", cIP.GetAllIzlazniPodaci(ref sError)[0].Kolicina);
                // A second read of the same instance lists the row once
                Assert.Single(cIP.GetAllIzlazniPodaci(ref sError));
                Assert.True(cIP.DeleteRecord(nId, ref sError));
                // The row count comes back as text.
                Assert.Equal("0", cIP.GetNumberOfRecords());
                cIP.CloseIzlazConn(b.Izlaz);
            }
        }

        [Fact]
        public void Input_lookup_by_barcode_or_sifra_finds_none_one_or_several()
        {
            using (Baza b = new Baza())
            {
                clsUlazniPodaci cUP = new clsUlazniPodaci();
                cUP.OpenUlazConn(b.Ulaz);
                string sError = "";
                // Kind 0 looks the value up as a barcode; the A101 lookup below uses kind 1 to
                // look it up as a code.
                Assert.Null(cUP.GetDataByBarcodeOrSifra("999", 0, ref sError));
                Assert.Equal("Ne postoji takav zapis !", sError);

                List<clsUlazniPodaci> jedan = cUP.GetDataByBarcodeOrSifra("3850001000011", 0, ref sError);
                // The success text is compared in upper case, so any casing of ok passes.
                Assert.Equal("OK", sError.ToUpper());
                Assert.Equal("A100", Assert.Single(jedan).Sifra);

                List<clsUlazniPodaci> vise = cUP.GetDataByBarcodeOrSifra("3850001000042", 0, ref sError);
                // A shared barcode returns every matching article, in this order.
                Assert.Equal(new[] { "SOK OD JABUKE", "SOK OD NARANČE" }, vise.ConvertAll(a => a.Naziv));

                Assert.Equal("3850001000028", Assert.Single(cUP.GetDataByBarcodeOrSifra("A101", 1, ref sError)).Barcode);
                cUP.CloseUlazConn(b.Ulaz);
            }
        }

        [Fact]
        public void Shipped_settings_load_and_a_missing_file_gives_null()
        {
            string sDir = AppDomain.CurrentDomain.BaseDirectory;
            Postavke p = (Postavke)XMLSerializerObject.Load(new Postavke(), Path.Combine(sDir, "Postavke.xml"));
            Assert.Equal("artikli.db", p.Paths.InFile1);
            Assert.Equal("inventura.db", p.Paths.DBPath);
            // The flags are working with the database, quantity entry, new articles and summed
            // quantity: the first three are on, the last is off.
            Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { p.Aplikacija.WorkWithDB, p.Aplikacija.AllowQntyEntry, p.Aplikacija.AllowNewArticle, p.Aplikacija.SumQnty });
            FileSys fs = (FileSys)XMLSerializerObject.Load(new FileSys(), Path.Combine(sDir, "FileSys.xml"));
            Assert.True(fs.IN_CIJENA_LEN > 0 && fs.IN_JM_LEN > 0 && fs.IN_ZALIHA_LEN > 0);

            // A missing file gives null, and on null Program.Main keeps the class defaults.
            Assert.Null(XMLSerializerObject.Load(new Postavke(), Path.Combine(sDir, "nema.xml")));

            // A save that fails says so and leaves the file as it was
            using (Baza b = new Baza(false))
            {
                string sFile = Path.Combine(b.Dir, "Postavke.xml");
                p.Paths.DBPath = "druga.db";
                Assert.True(XMLSerializerObject.Save(p, sFile));
                Assert.Equal("druga.db", ((Postavke)XMLSerializerObject.Load(new Postavke(), sFile)).Paths.DBPath);
                // XmlSerializer cannot serialize a Dictionary, so Save returns false. The file
                // still loads afterwards with druga.db.
                Assert.False(XMLSerializerObject.Save(new Dictionary<string, string>(), sFile));
                Assert.Equal("druga.db", ((Postavke)XMLSerializerObject.Load(new Postavke(), sFile)).Paths.DBPath);
            }
        }

        [Fact]
        public void SortListView_sorts_by_the_clicked_column_and_reverses_on_a_second_click()
        {
            using (SortListViewControl.SortListView lv = new SortListViewControl.SortListView())
            {
                lv.View = View.Details;
                lv.CreateControl();
                lv.AddColumns("Naziv", 100, HorizontalAlignment.Left, true);
                lv.AddColumns("Barkod", 100, HorizontalAlignment.Left, true);
                foreach (string[] red in new[] { new[] { "B", "1" }, new[] { "C", "3" }, new[] { "A", "2" } })
                    lv.Items.Add(new ListViewItem(red));
                // OnColumnClick is protected, so it is invoked by reflection to raise ColumnClick
                // as a header click would.
                MethodInfo klik = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);
                Func<int, string> redoslijed = col =>
                {
                    string s = "";
                    foreach (ListViewItem itm in lv.Items)
                        s += itm.SubItems[col].Text;
                    return s;
                };

                // The first click on column 1 sorts ascending (123) and a second click on it
                // reverses (321). A click on another column starts ascending again (ABC).
                klik.Invoke(lv, new object[] { new ColumnClickEventArgs(1) });
                Assert.Equal("123", redoslijed(1));
                klik.Invoke(lv, new object[] { new ColumnClickEventArgs(1) });
                Assert.Equal("321", redoslijed(1));
                klik.Invoke(lv, new object[] { new ColumnClickEventArgs(0) });
                Assert.Equal("ABC", redoslijed(0));
            }
        }
    }

    /// <summary>Core's own logic over the coredll stand-in.</summary>
    public class CoreTests
    {
        [Fact]
        public void GetDeviceID_formats_the_reply_preamble_and_data()
        {
            string sHex = File.ReadAllText("/etc/machine-id").Trim();
            byte[] id = new byte[16];
            // The id's 32 hex digits become 16 bytes.
            for (int i = 0; i < 16; i++)
                id[i] = Convert.ToByte(sHex.Substring(2 * i, 2), 16);
            // The first 10 bytes are read by BitConverter in machine byte order and formatted as
            // groups of 8, 4, 4 and 4 hex digits, followed by the whole id in upper case. On
            // little-endian hardware, leading bytes 01 02 03 04 give 04030201 as the first group.
            string sOcekivano = String.Format("{0:X8}-{1:X4}-{2:X4}-{3:X4}-", BitConverter.ToInt32(id, 0),
                BitConverter.ToInt16(id, 4), BitConverter.ToInt16(id, 6), BitConverter.ToInt16(id, 8)) + sHex.ToUpper();

            Assert.Equal(sOcekivano, Core.GetDeviceID());
            // Both entry points give the same string.
            Assert.Equal(sOcekivano, Core.Misafen_GetDeviceID());
        }

        [Fact]
        public void GetBatteryStatus_tells_percent_AC_and_critical_whatever_other_flags_are_set()
        {
            // The stand-in reports High | Charging unless told otherwise
            Assert.Equal("100% AC ", Core.GetBatteryStatus());
            // With the flag set to 12, CRITICAL is added while the percent and AC stay as before.
            Environment.SetEnvironmentVariable("COREDLL_BATTERY_FLAG", "12");
            try
            {
                Assert.Equal("100% AC CRITICAL", Core.GetBatteryStatus());
            }
            finally
            {
                // Null removes the variable, so later calls see the default flags again.
                Environment.SetEnvironmentVariable("COREDLL_BATTERY_FLAG", null);
            }
        }

        [Fact]
        public void IsInstanceRunning_tells_a_second_holder()
        {
            Assert.False(Core.IsInstanceRunning());
            // The first call has created and kept the mutex, and its handle is read from the
            // private hMutex field.
            IntPtr prvi = (IntPtr)typeof(Core).GetField("hMutex", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            try
            {
                // A second call sees that the mutex already has a holder.
                Assert.True(Core.IsInstanceRunning());
                Core.DestroyMutex();
            }
            finally
            {
                // The first handle is closed as well, so no holder is left.
                Core.CloseHandle(prvi);
            }
            Assert.False(Core.IsInstanceRunning());
            // The call before it created a new handle, which DestroyMutex releases and reports
            // with true.
            Assert.True(Core.DestroyMutex());
        }

        [Fact]
        public void Core_calls_reach_the_device_library()
        {
            // Calls that return nothing are checked only for not throwing.
            Assert.StartsWith("Memory Load = ", Core.GetMemStatus());
            Core.GlobalMemoryStatus();
            Core.GetSystemInfo();
            Assert.NotEqual(new TimeSpan(0, 0, 1), Core.Uptime);
            Core.beep(440, 10);
            Core.PlayWav("nema.wav");
            Core.Fullscreen = true;
            Core.Fullscreen = false;
            Assert.True(Core.RestoreWin("Inventura 2"));
            Core.SendKeyboardKey(13);
            Core.SendKeyboardString("AB");
            DateTime prije = DateTime.Now;
            Core.PostavkeZaHRSat(prije, 5);
            // Setting the clock from the current time leaves it within an hour of where it was.
            Assert.True(DateTime.Now - prije < TimeSpan.FromHours(1));
        }
    }
}
