/*
 * Helpers that drive the inventory counting form without a person or a scanner. Baza makes a
 * temporary folder holding a seeded SQLite input table and points Program's static settings at it.
 * Forma, which needs a Baza, sets LASER_INPUT to that folder's laser.txt before building and
 * showing frmInventura2. Ui finds controls by name and calls their protected On… methods through
 * reflection, while MessageBoxes watches the open forms from a UI timer so that modal boxes are
 * answered while a test waits. Tests run one at a time because Program's settings and device, and
 * the environment variable, are shared by the whole process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Misafen.Configuration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Inventory.Tests
{
    /// <summary>
    /// Drives the program's forms as a user would: controls found by name, key presses and
    /// clicks raised through the controls' own On… methods, message boxes answered by a timer.
    /// </summary>
    public static class Ui
    {
        public static T Find<T>(Control root, string name) where T : Control
        {
            // Searches every nested control, not only direct children, and takes the first match.
            // It throws IndexOutOfRangeException when nothing has that name and
            // InvalidCastException when the match is another control type.
            return (T)root.Controls.Find(name, true)[0];
        }

        private static void Raise(Control c, string method, EventArgs e)
        {
            // Looks for a non-public instance method whose single parameter is exactly the runtime
            // type of e, so OnKeyPress is matched with KeyPressEventArgs. Calling it fires the
            // event and its handlers directly, with no window messages. If no such method exists,
            // GetMethod returns null and the call throws. An exception thrown by a handler arrives
            // wrapped in TargetInvocationException.
            c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
        }

        public static void Key(Control c, char key) { Raise(c, "OnKeyPress", new KeyPressEventArgs(key)); }
        public static void KeyDown(Control c, Keys key) { Raise(c, "OnKeyDown", new KeyEventArgs(key)); }
        public static void Click(Control c) { Raise(c, "OnClick", EventArgs.Empty); }
        public static void DoubleClick(Control c) { Raise(c, "OnDoubleClick", EventArgs.Empty); }
        public static void ItemActivate(ListView lv) { Raise(lv, "OnItemActivate", EventArgs.Empty); }

        /// <summary>Sets the text and presses Enter.</summary>
        public static void Enter(TextBox t, string text)
        {
            t.Text = text;
            // The text is set first, so a KeyPress handler that reacts to '\r' (Enter) reads the
            // new value.
            Key(t, '\r');
        }

        public static void Pump(int ms)
        {
            // Runs for ms milliseconds of wall-clock time, handling queued messages such as timer
            // ticks and layout between 10 ms sleeps. For example, Pump(50) runs about five rounds.
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        public static object Field(object o, string name)
        {
            // Reads a private instance field by name. This reaches data a form does not expose,
            // such as a message box's text. A wrong name makes GetField return null, and the call
            // then throws.
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }
    }

    /// <summary>
    /// Answers every message box shown while it lives with Yes (an OK box closes on it too) and
    /// records "caption: text" of each.
    /// </summary>
    public sealed class MessageBoxes : IDisposable
    {
        /// <summary>
        /// A Windows Forms timer ticks on the thread that pumps messages. It therefore fires inside
        /// a modal message box's own loop and during Pump, which is how a box gets answered while
        /// the test is blocked in the call that showed it.
        /// </summary>
        private readonly Timer timer = new Timer();
        public readonly List<string> Shown = new List<string>();

        public MessageBoxes()
        {
            timer.Interval = 30;
            timer.Tick += Tick;
            timer.Start();
        }

        private void Tick(object sender, EventArgs e)
        {
            // Takes a copy first, because a form that closes during the loop would change
            // OpenForms while it is being enumerated.
            foreach (Form f in new ArrayList(Application.OpenForms))
            {
                // The DialogResult check makes sure a box that is still visible on a later tick,
                // before it has closed, is recorded and answered only once.
                if (f.GetType().Name.Contains("MessageBox") && f.Visible && f.DialogResult == DialogResult.None)
                {
                    Shown.Add(f.Text + ": " + Ui.Field(f, "msgbox_text"));
                    // Giving a modal form a DialogResult other than None ends its modal loop and
                    // closes it.
                    f.DialogResult = DialogResult.Yes;
                }
            }
        }

        /// <summary>
        /// Gives every recorded box in the order shown, one per line, or an empty string when no
        /// box appeared.
        /// </summary>
        public string All { get { return string.Join("\n", Shown); } }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }

    /// <summary>
    /// frmInventura2 shown on a Baza, with its scanner reading Baza's laser.txt and its message
    /// boxes answered; Dispose closes it as the user does.
    /// </summary>
    public sealed class Forma : IDisposable
    {
        public readonly frmInventura2 F;
        /// <summary>
        /// The field initializer runs before the constructor body, so the timer already answers any
        /// box raised while the form is created or shown.
        /// </summary>
        public readonly MessageBoxes Boxes = new MessageBoxes();

        public Forma(Baza b)
        {
            // Set before the form is constructed, so the form reads this Baza's laser.txt.
            Environment.SetEnvironmentVariable("LASER_INPUT", b.Laser);
            F = new frmInventura2();
            try
            {
                F.Show();
            }
            catch
            {
                // A timer left running would answer the next test's message boxes
                Boxes.Dispose();
                throw;
            }
            // Lets the form finish loading and its first messages run before the test starts
            // typing.
            Ui.Pump(50);
        }

        public T C<T>(string name) where T : Control { return Ui.Find<T>(F, name); }
        public TextBox Barkod { get { return C<TextBox>("txtBarkod"); } }
        public TextBox Kolicina { get { return C<TextBox>("txtKolicina"); } }
        public TextBox Opis { get { return C<TextBox>("txtBoxDesc"); } }
        public TabControl Tabovi { get { return C<TabControl>("tabControl1"); } }
        public string BrojStavki { get { return C<Label>("lblBrojStavki").Text; } }

        /// <summary>Scans or types a barcode, then enters the quantity.</summary>
        public void Unos(string sBarkod, string sKolicina)
        {
            Ui.Enter(Barkod, sBarkod);
            Ui.Enter(Kolicina, sKolicina);
        }

        /// <summary>Opens PREGLED and double-clicks row nRed, which starts its edit.</summary>
        public void Uredi(int nRed)
        {
            Tabovi.SelectedIndex = 1;
            DataGrid pregled = C<DataGrid>("dgPregled");
            // DataGridCell takes the row first, so nRed is the zero-based row and column 0 is
            // used. The double-click handlers then act on whatever CurrentCell points to.
            pregled.CurrentCell = new DataGridCell(nRed, 0);
            Ui.DoubleClick(pregled);
        }

        public void Dispose()
        {
            // Close runs the form's closing handlers, as a user would. It is skipped when the form
            // has already been disposed.
            if (!F.IsDisposed)
                F.Close();
            F.Dispose();
            // Lets messages raised while closing run, with any boxes still answered, before the
            // timer stops.
            Ui.Pump(20);
            Boxes.Dispose();
        }
    }

    /// <summary>
    /// A temp folder with an input database (artikli_ulaz, as WindowsSync makes it) and the
    /// program's settings pointed at it.
    /// </summary>
    public sealed class Baza : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps each test's databases and laser file apart.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "inv-" + Guid.NewGuid().ToString("N"));
        public string Ulaz { get { return Path.Combine(Dir, "artikli.db"); } }
        public string Izlaz { get { return Path.Combine(Dir, "inventura.db"); } }
        public string Laser { get { return Path.Combine(Dir, "laser.txt"); } }

        public Baza(bool bUlaz = true)
        {
            Directory.CreateDirectory(Dir);
            if (bUlaz)
            {
                Sql(Ulaz, "CREATE TABLE artikli_ulaz (id integer PRIMARY KEY AUTOINCREMENT, sifraArtikla text, barcodeArtikla text, nazivArtikla text, cijenaArtikla text)");
                // The last two articles share the barcode 3850001000042, which gives the form a
                // duplicate barcode to deal with.
                Sql(Ulaz, "INSERT INTO artikli_ulaz (sifraArtikla, nazivArtikla, cijenaArtikla, barcodeArtikla) VALUES "
                    + "('A100', 'ČOKOLADA MLIJEČNA', '12.50', '3850001000011'), ('A101', 'KAVA', '24.99', '3850001000028'),"
                    + "('A103', 'SOK OD JABUKE', '9.90', '3850001000042'), ('A104', 'SOK OD NARANČE', '10.90', '3850001000042')");
            }
            // Fresh settings objects replace the static ones, so values changed by one test do not
            // reach the next.
            Program.setPostavke = new Postavke();
            Program.setPostavke.Paths.InFile1 = Ulaz;
            Program.setPostavke.Paths.DBPath = Izlaz;
            Program.setPostavke.Aplikacija.WorkWithDB = 1;
            Program.setPostavke.Aplikacija.AllowQntyEntry = 1;
            Program.setPostavke.Aplikacija.AllowNewArticle = 1;
            Program.setfileSistemDef = new FileSys();
            Program.setfileSistemDef.IN_CIJENA_LEN = 10;
            // The device is created once per process and then reused by every Baza.
            if (Program.myDevice == null)
                Program.myDevice = new MISAFEN.DatalogicWC50.DatalogicWC50();
        }

        public static object Sql(string db, string sql)
        {
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + db))
            {
                c.Open();
                // Each call opens its own connection, which creates the database file if it is
                // missing. For CREATE and INSERT statements the scalar result is null.
                return new SQLiteCommand(sql, c).ExecuteScalar();
            }
        }

        /// <summary>The counted rows, newest first: "barcode|kolicina|naziv|sifra|cijena|batch".</summary>
        public List<string> Izlazni()
        {
            List<string> rows = new List<string>();
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + Izlaz))
            {
                c.Open();
                // Ordering by id descending puts the newest row first. A NULL column becomes an
                // empty string in the joined row.
                SQLiteDataReader r = new SQLiteCommand("SELECT barcode, kolicina, naziv, sifra, cijena, batch FROM artikli_izlaz ORDER BY id DESC", c).ExecuteReader();
                while (r.Read())
                    rows.Add(string.Join("|", r[0], r[1], r[2], r[3], r[4], r[5]));
            }
            return rows;
        }

        public void Dispose()
        {
            // Releasing pooled connections lets the database files be deleted. A folder that still
            // cannot be removed is left behind rather than failing the test.
            SQLiteConnection.ClearAllPools();
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
