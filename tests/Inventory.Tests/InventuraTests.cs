/*
 * Drives the counting form and the start-up loop through their own controls, then checks three
 * things: the output rows, the status texts and the message boxes shown. Each counting test opens
 * a fresh Baza and a Forma over it, enters barcodes, codes, names and quantities, and reads the
 * output table back with Izlazni. Izlazni lists rows newest first, each as
 * barcode|quantity|name|code|price|batch. IzlazTests checks the exit password dialog and runs
 * Program.Main by reflection, answering each form from a timer. Program.setPostavke and
 * setfileSistemDef are static, so a value a test writes into them stays for the rest of that
 * process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Inventory.Tests
{
    /// <summary>The counting jobs, driven through frmInventura2's own controls and handlers.</summary>
    public class InventuraTests
    {
        [Fact]
        public void Barcode_then_quantity_stores_a_row_and_sifra_finds_lower_case()
        {
            // The usings nest, so the form is disposed before the database it reads.
            using (Baza b = new Baza())
            using (Forma f = new Forma(b))
            {
                Ui.Enter(f.Barkod, "3850001000011");
                // A found barcode fills the description with the name, the price and the internal
                // code on CRLF-separated lines, and it opens the quantity box.
                Assert.Equal("ČOKOLADA MLIJEČNA\r\nCijena: 12.50\r\nIntŠif: A100", f.Opis.Text);
                Assert.True(f.Kolicina.Enabled);
                Ui.Enter(f.Kolicina, "3");
                // The batch field is empty because batch entry is off in this test.
                Assert.Equal(new[] { "3850001000011|3|ČOKOLADA MLIJEČNA|A100|12.50|" }, b.Izlazni());
                ListView zadnji = f.C<ListView>("lVLastArticle");
                Assert.Equal("3850001000011", zadnji.Items[0].Text);
                Assert.Equal("3", zadnji.Items[0].SubItems[1].Text);
                // The status text counts the stored rows.
                Assert.Equal("Broj stavki: 1", f.BrojStavki);

                // With the code button checked, the typed text is matched as a code, and
                // lower-case a101 still finds A101.
                f.C<RadioButton>("rBSifra").Checked = true;
                f.Unos("a101", "2");
                Assert.Equal("3850001000028|2|KAVA|A101|24.99|", b.Izlazni()[0]);
                Assert.Equal("Broj stavki: 2", f.BrojStavki);
                // The whole flow raised no message box.
                Assert.Empty(f.Boxes.Shown);
            }
        }

        [Fact]
        public void Batch_is_stored_after_the_quantity_and_a_long_one_is_refused()
        {
            using (Baza b = new Baza())
            using (Forma f = new Forma(b))
            {
                TextBox batch = f.C<TextBox>("txtBoxBatch");
                // With batch entry on, the batch box opens after the quantity, and nothing is
                // written until a batch is accepted.
                f.C<CheckBox>("checkBoxBatch").Checked = true;
                f.Unos("3850001000011", "2");
                Assert.True(batch.Enabled);
                // LOT1234 is refused for its length: the error is shown, no row is stored and the
                // batch box stays open for another try.
                Ui.Enter(batch, "LOT1234");
                Assert.Contains("GREŠKA: Kriva duljina batch-a !", f.Boxes.All);
                Assert.Empty(b.Izlazni());
                Assert.True(batch.Enabled);
                // The three-character batch is accepted and stored as the last field of the row.
                Ui.Enter(batch, "L42");
                Assert.Equal(new[] { "3850001000011|2|ČOKOLADA MLIJEČNA|A100|12.50|L42" }, b.Izlazni());
            }
        }

        [Fact]
        public void Unknown_barcode_becomes_a_new_article_after_confirmation()
        {
            using (Baza b = new Baza())
            using (Forma f = new Forma(b))
            {
                // An unknown barcode first shows the not-found info box and then a confirmation.
                // Once confirmed, it is stored as NOVI ARTIKAL at 0.00, with the code 123456,
                // which is the first six digits of 1234567890.
                f.Unos("1234567890", "5");
                Assert.Equal("INFO: Ne postoji takav zapis !", f.Boxes.Shown[0]);
                Assert.StartsWith("POTVRDA: ", f.Boxes.Shown[1]);
                Assert.Equal(new[] { "1234567890|5|NOVI ARTIKAL|123456|0.00|" }, b.Izlazni());

                // The next article takes none of the new article's unit and stock
                f.Unos("3850001000011", "1");
                // The newest row's unit and stock are read straight from SQL. A lone '|' means
                // both are empty, so the chocolate row carried over nothing from the new article.
                Assert.Equal("|", Baza.Sql(b.Izlaz, "SELECT jedinica_mjere || '|' || zaliha FROM artikli_izlaz ORDER BY id DESC LIMIT 1"));
            }
        }

        [Fact]
        public void Without_quantity_entry_a_scan_or_a_new_article_stores_one_piece()
        {
            using (Baza b = new Baza())
            {
                // Quantity entry and batch entry are switched off before the form is created.
                Program.setPostavke.Aplikacija.AllowQntyEntry = 0;
                Program.setfileSistemDef.OUT_BATCH_LEN = 0;
                using (Forma f = new Forma(b))
                {
                    Ui.Enter(f.Barkod, "3850001000011");
                    Ui.Enter(f.Barkod, "1234567890");
                    // Each entry alone stores one piece, the unknown barcode included, and the
                    // barcode box stays enabled for the next scan.
                    Assert.Equal(new[] { "1234567890|1|NOVI ARTIKAL|123456|0.00|", "3850001000011|1|ČOKOLADA MLIJEČNA|A100|12.50|" }, b.Izlazni());
                    Assert.True(f.Barkod.Enabled);
                }
            }
        }

        [Fact]
        public void An_article_chosen_by_name_is_counted_with_its_own_data()
        {
            using (Baza b = new Baza())
            using (Forma f = new Forma(b))
            {
                // The name search tab is taken off the form at load; put back, it works as designed
                f.Tabovi.TabPages.Add((TabPage)Ui.Field(f.F, "tabPage_Naziv"));
                ListView nadeni = f.C<ListView>("sortListViewNaziv");
                Action<string> izaberi = sNaziv =>
                {
                    // Index 3 is the re-added name tab, which comes after UNOS, PREGLED and ISTI.
                    f.Tabovi.SelectedIndex = 3;
                    Ui.Enter(f.C<TextBox>("txtBoxNaziv"), sNaziv);
                    // Activating the first hit loads that article into UNOS, as if its barcode had
                    // been entered.
                    nadeni.Items[0].Selected = true;
                    Ui.ItemActivate(nadeni);
                };
                // Another article is counted first, so the pick by name must replace the previous
                // article's data.
                f.Unos("3850001000028", "1");

                izaberi("čok");
                Assert.Equal("3850001000011", f.Barkod.Text);
                Ui.Enter(f.Kolicina, "2");
                Assert.Equal("3850001000011|2|ČOKOLADA MLIJEČNA|A100|12.50|", b.Izlazni()[0]);

                // Without the price column the code is still found in the last column
                Program.setfileSistemDef.IN_CIJENA_LEN = 0;
                // With IN_CIJENA_LEN at 0, the description drops its price line and the row's
                // price field is empty. The code A101 is still taken.
                izaberi("kava");
                Assert.Equal("KAVA\r\nIntŠif: A101", f.Opis.Text);
                Ui.Enter(f.Kolicina, "3");
                Assert.Equal("3850001000028|3|KAVA|A101||", b.Izlazni()[0]);
                Assert.Empty(f.Boxes.Shown);
            }
        }

        [Fact]
        public void Shared_barcode_lists_both_on_ISTI_and_the_chosen_one_is_counted()
        {
            using (Baza b = new Baza())
            using (Forma f = new Forma(b))
            {
                // This barcode belongs to two articles in the test data, so the form switches to
                // ISTI and lists both. Column 2 of the grid holds the name.
                Ui.Enter(f.Barkod, "3850001000042");
                Assert.Equal("tabPage_MultiArticle", f.Tabovi.SelectedTab.Name);
                DataGrid isti = f.C<DataGrid>("dgIstiArtikli");
                Assert.Equal("SOK OD JABUKE", isti[0, 2]);
                Assert.Equal("SOK OD NARANČE", isti[1, 2]);

                // The double click on row 1 returns to UNOS with the orange juice loaded, and the
                // quantity completes that article's row.
                isti.CurrentCell = new DataGridCell(1, 0);
                Ui.DoubleClick(isti);
                Assert.Equal("tabPage_Unos", f.Tabovi.SelectedTab.Name);
                Ui.Enter(f.Kolicina, "4");
                Assert.Equal(new[] { "3850001000042|4|SOK OD NARANČE|A104|10.90|" }, b.Izlazni());
            }
        }

        [Fact]
        public void Pregled_lists_newest_first_and_edits_or_deletes_the_chosen_row()
        {
            using (Baza b = new Baza())
            using (Forma f = new Forma(b))
            {
                f.Unos("3850001000011", "1");
                f.Unos("3850001000028", "2");
                DataGrid pregled = f.C<DataGrid>("dgPregled");

                // PREGLED lists rows newest first, and column 5 holds the barcode.
                f.Tabovi.SelectedIndex = 1;
                Assert.Equal("3850001000028", pregled[0, 5]);
                Assert.Equal("3850001000011", pregled[1, 5]);
                // Editing the older row shows its quantity, 1. The new quantity 7 replaces it in
                // place instead of adding a row.
                f.Uredi(1);
                Assert.Equal("1", f.Kolicina.Text);
                Ui.Enter(f.Kolicina, "7");
                Assert.Equal(new[] { "3850001000028|2|KAVA|A101|24.99|", "3850001000011|7|ČOKOLADA MLIJEČNA|A100|12.50|" }, b.Izlazni());

                f.Uredi(0);
                // Quantity 0 during an edit asks for confirmation and then deletes the row being
                // edited.
                Ui.Enter(f.Kolicina, "0");
                Assert.StartsWith("POTVRDA: ", f.Boxes.All);
                Assert.Equal(new[] { "3850001000011|7|ČOKOLADA MLIJEČNA|A100|12.50|" }, b.Izlazni());

                // An edit left with Esc leaves that row as it was, and the next scan is a new row
                f.Uredi(0);
                // Two Esc presses leave the edit without storing anything.
                Ui.Key(f.Kolicina, (char)27);
                Ui.Key(f.Kolicina, (char)27);
                // The scan after the abandoned edit adds a new row rather than overwriting the row
                // that was being edited.
                f.Unos("3850001000028", "3");
                Assert.Equal(new[] { "3850001000028|3|KAVA|A101|24.99|", "3850001000011|7|ČOKOLADA MLIJEČNA|A100|12.50|" }, b.Izlazni());
            }
        }

        [Fact]
        public void Activating_the_last_article_deletes_the_newest_row()
        {
            using (Baza b = new Baza())
            using (Forma f = new Forma(b))
            {
                f.Unos("3850001000011", "1");
                f.Unos("3850001000028", "2");
                ListView zadnji = f.C<ListView>("lVLastArticle");
                // Activating the last-article entry asks for confirmation, then deletes the newest
                // row and empties the list.
                zadnji.Items[0].Selected = true;
                Ui.ItemActivate(zadnji);
                Assert.StartsWith("POTVRDA: ", f.Boxes.All);
                Assert.Equal(new[] { "3850001000011|1|ČOKOLADA MLIJEČNA|A100|12.50|" }, b.Izlazni());
                Assert.Empty(zadnji.Items);

                // After an edit in PREGLED the list shows that row, and that row is the one deleted
                f.Unos("3850001000028", "2");
                // Row 1 of PREGLED is now the older chocolate row. After it is edited to 5, the
                // list shows that row, so activating the list deletes it and not the newest KAVA
                // row.
                f.Uredi(1);
                Ui.Enter(f.Kolicina, "5");
                Assert.Equal(new[] { "3850001000011", "5", "ČOKOLADA MLIJEČNA", "A100" }, new[] { zadnji.Items[0].Text, zadnji.Items[0].SubItems[1].Text, zadnji.Items[0].SubItems[2].Text, zadnji.Items[0].SubItems[3].Text });
                zadnji.Items[0].Selected = true;
                Ui.ItemActivate(zadnji);
                Assert.Equal(new[] { "3850001000028|2|KAVA|A101|24.99|" }, b.Izlazni());
            }
        }

        [Fact]
        public void F3_sums_quantity_times_price_and_F7_deletes_everything()
        {
            using (Baza b = new Baza())
            using (Forma f = new Forma(b))
            {
                f.Unos("3850001000011", "3");
                // The quantity 2,5 is typed with a comma, and the sum counts it as 2.5.
                f.Unos("3850001000028", "2,5");
                // On a device set to Croatian, where the decimal separator is a comma
                System.Globalization.CultureInfo kultura = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("hr-HR");
                try
                {
                    Ui.KeyDown(f.Barkod, Keys.F3);
                    // The expected sum is 3 × 12.50 + 2.5 × 24.99 = 37.5 + 62.475, about 99.975.
                    // It is turned into text inside the try, under hr-HR, so the expected string
                    // uses a comma just as the form's message must.
                    Assert.Equal("INFO: Zbroj je: \n\r" + (3 * 12.50 + 2.5 * 24.99), f.Boxes.Shown[0]);
                }
                finally
                {
                    // The thread's culture is restored so later tests keep their own.
                    System.Threading.Thread.CurrentThread.CurrentCulture = kultura;
                }

                // F7 asks for confirmation; once it is confirmed, no row remains and the count
                // reads 0.
                Ui.KeyDown(f.Barkod, Keys.F7);
                Assert.StartsWith("POTVRDA: ", f.Boxes.Shown[1]);
                Assert.Empty(b.Izlazni());
                Assert.Equal("Broj stavki: 0", f.BrojStavki);
            }
        }

        /// <summary>
        /// The values cover text, four decimals where three are allowed, and 0. PraviloTests shows
        /// that 0 passes the decimal check, yet it is still refused here as a quantity.
        /// </summary>
        [Theory]
        [InlineData("abc")]
        [InlineData("1.2345")]
        [InlineData("0")]
        public void A_refused_quantity_warns_and_keeps_the_quantity_box(string sKolicina)
        {
            using (Baza b = new Baza())
            using (Forma f = new Forma(b))
            {
                f.Unos("3850001000011", sKolicina);
                // Exactly one warning is shown. The quantity box stays open, the barcode box stays
                // locked, and nothing is stored.
                Assert.StartsWith("UPOZORENJE: ", Assert.Single(f.Boxes.Shown));
                Assert.True(f.Kolicina.Enabled);
                Assert.False(f.Barkod.Enabled);
                Assert.Empty(b.Izlazni());
            }
        }

        [Fact]
        public void Missing_input_database_says_so_and_closes_the_form()
        {
            // Here Baza(false) provides no input database.
            using (Baza b = new Baza(false))
            using (MessageBoxes boxes = new MessageBoxes())
            using (frmInventura2 frm = new frmInventura2())
            {
                // As the program shows it: modal, so that the form's own Close ends it
                frm.ShowDialog();
                // The error is the only box shown, and the form has closed itself.
                Assert.Equal("GREŠKA: Ne postoje ulazni podaci. Daljnji rad nije moguć !", boxes.All);
                Assert.False(frm.Visible);
            }
        }

        [Fact]
        public void Form_shows_battery_and_clock_changes_tabs_and_Esc_on_empty_barcode_ends_it()
        {
            // The timers are collected inside the using so they can still be checked after the
            // form is disposed.
            List<Timer> satovi = new List<Timer>();
            using (Baza b = new Baza())
            using (Forma f = new Forma(b))
            {
                satovi.Add((Timer)Ui.Field(f.C<Control>("sat1"), "timer1"));
                satovi.Add((Timer)Ui.Field(f.C<Control>("batteryStatusBar1"), "timer"));
                // The battery bar shows AC, because the device library reports AC power.
                Assert.Equal("AC", Ui.Field(f.C<Control>("batteryStatusBar1"), "progBarText"));
                // The clock label reads day.month.year and hours:minutes:seconds, each with fixed
                // digits.
                Assert.Matches(@"^\d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d$", f.C<Label>("lblDisplay").Text);
                Assert.Equal(new[] { "UNOS", "PREGLED", "ISTI" }, new[] { f.Tabovi.TabPages[0].Text, f.Tabovi.TabPages[1].Text, f.Tabovi.TabPages[2].Text });

                // PREGLED without rows goes back to UNOS; ISTI is reached only through a shared barcode
                f.Tabovi.SelectedIndex = 1;
                Assert.Equal(0, f.Tabovi.SelectedIndex);
                f.Tabovi.SelectedIndex = 2;
                Assert.Equal(0, f.Tabovi.SelectedIndex);

                // The first Esc only clears a non-empty barcode. A second Esc on the empty box
                // sets Cancel, and that ends the form's ShowDialog in Program.Main.
                f.Barkod.Text = "385";
                Ui.Key(f.Barkod, (char)27);
                Assert.Equal("", f.Barkod.Text);
                Assert.Equal(DialogResult.None, f.F.DialogResult);
                Ui.Key(f.Barkod, (char)27);
                Assert.Equal(DialogResult.Cancel, f.F.DialogResult);
            }
            // A closed form leaves no clock or battery timer running
            Assert.All(satovi, t => Assert.False(t.Enabled));
        }

        [Fact]
        public void A_scan_is_looked_up_as_if_typed_and_a_too_long_one_is_refused()
        {
            using (Baza b = new Baza())
            using (Forma f = new Forma(b))
            {
                f.Barkod.Focus();
                Ui.Pump(50);
                File.AppendAllText(b.Laser, "3850001000011\n");
                // 400 ms spans several of the laser's 100 ms ticks, so the appended line has been
                // read and raised as a scan before the checks.
                Ui.Pump(400);
                Assert.StartsWith("ČOKOLADA MLIJEČNA", f.Opis.Text);
                Assert.True(f.Kolicina.Enabled);

                // Two Esc presses leave the quantity entry and hand the scan back to the barcode
                // box.
                Ui.Key(f.Kolicina, (char)27);
                Ui.Key(f.Kolicina, (char)27);
                Ui.Pump(50);
                // This line is 24 digits long, 13 + 11, and it is refused by its length with an
                // info box.
                File.AppendAllText(b.Laser, "385000100001138500010000\n");
                Ui.Pump(400);
                Assert.Equal("INFO: KRIVA DULJINA BARCODA !", f.Boxes.All);
            }
        }
    }

    /// <summary>The exit dialog, and the start that joins it to the counting form.</summary>
    public class IzlazTests
    {
        [Fact]
        public void Exit_dialog_takes_1710_refuses_another_password_and_cancels()
        {
            using (MessageBoxes boxes = new MessageBoxes())
            using (frmExit frm = new frmExit())
            {
                frm.Show();
                TextBox pass = Ui.Find<TextBox>(frm, "txtPass");
                // A wrong password shows an error and clears the box, and it does not give OK.
                Ui.Enter(pass, "1234");
                Assert.Equal("GREŠKA: KRIVI PASS.", boxes.All);
                Assert.Equal("", pass.Text);
                Assert.NotEqual(DialogResult.OK, frm.DialogResult);

                Ui.Click(Ui.Find<Button>(frm, "btnCancel"));
                Assert.Equal(DialogResult.Cancel, frm.DialogResult);

                // 1710 followed by OK gives DialogResult OK, which is the answer that ends
                // Program.Main's loop.
                pass.Text = "1710";
                Ui.Click(Ui.Find<Button>(frm, "btnOK"));
                Assert.Equal(DialogResult.OK, frm.DialogResult);
                frm.Close();
            }
        }

        [Fact]
        public void Start_counts_until_the_exit_dialog_is_confirmed()
        {
            string sLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Inventory.log");
            string sCwd = Environment.CurrentDirectory;
            // The log is deleted first, so the Created lines checked at the end come from this
            // run.
            File.Delete(sLog);
            List<string> koraci = new List<string>();
            using (Baza b = new Baza())
            using (Timer timer = new Timer())
            {
                // Esc on the counting form, Odustani on the first exit dialog, 1710 on the second
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    // A copy of OpenForms is walked, because an Esc or a click can close a form
                    // and change the collection mid-loop.
                    foreach (Form frm in new ArrayList(Application.OpenForms))
                    {
                        // Hidden forms and forms already answered are skipped, so each form is
                        // acted on once even though the timer ticks again before it closes.
                        if (!frm.Visible || frm.DialogResult != DialogResult.None)
                            continue;
                        if (frm is frmInventura2)
                        {
                            koraci.Add("Inventura");
                            Ui.Key(Ui.Find<TextBox>(frm, "txtBarkod"), (char)27);
                        }
                        else if (frm is frmExit)
                        {
                            koraci.Add("Izlaz");
                            // The count reaches 4 only at the second exit dialog. The first
                            // counting form adds entry 1 and the first dialog entry 2. The second
                            // counting form adds entry 3, so entry 4 is the dialog that gets 1710.
                            if (koraci.Count < 4)
                                Ui.Click(Ui.Find<Button>(frm, "btnCancel"));
                            else
                            {
                                Ui.Find<TextBox>(frm, "txtPass").Text = "1710";
                                Ui.Click(Ui.Find<Button>(frm, "btnOK"));
                            }
                        }
                    }
                };
                timer.Start();
                // Relative paths such as artikli.db resolve against the current directory, so it
                // points at the test folder for the run and is restored afterwards.
                Environment.CurrentDirectory = b.Dir;
                try
                {
                    // Main is private, so it is called by reflection; it returns only once the
                    // exit dialog is confirmed.
                    typeof(Program).GetMethod("Main", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
                }
                finally
                {
                    Environment.CurrentDirectory = sCwd;
                }
                Assert.Equal(new[] { "Inventura", "Izlaz", "Inventura", "Izlaz" }, koraci);
                // The settings came from the XML files beside the program, not from the class
                // defaults.
                Assert.Equal("artikli.db", Program.setPostavke.Paths.InFile1);
                Assert.Equal(10, Program.setfileSistemDef.IN_CIJENA_LEN);
                Assert.True(File.Exists(b.Izlaz));
            }
            string sZapis = File.ReadAllText(sLog);
            // Main's own TextLogger recorded the creation of the output database and its table.
            Assert.Contains(" - Created db: inventura.db", sZapis);
            Assert.Contains(" - Created table: CREATE TABLE artikli_izlaz", sZapis);
        }
    }
}
