/*
 * Runs a handheld inventory count. An operator scans or types a barcode or code, the article is
 * looked up in the input SQLite data through cUP, and the quantity, plus a batch when enabled, is
 * stored as a record in the output data through cIP. The UNOS tab does the entry, PREGLED lists
 * stored records and lets a double click edit one, and ISTI lets the operator choose among several
 * articles that share a barcode or code. The field cUTmp holds the article being entered, and
 * cIP.Id holds the record being edited. The flags bPregled, bUnosByNaziv, bIstiArtikal and
 * bUsaoUDuplikate are set before a tab switch so that tabControl1_SelectedIndexChanged and the
 * quantity Enter handler know whether to insert, update or stay on a tab. Load has to open both
 * connections and find the tables before any entry, the laser feeds the focused box by replaying
 * an Enter key, and Closing closes the connections and releases the scanner.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Data.SQLite;
using datalogic.datacapture;
using Misafen.clsUlazniPodaci;
using Misafen.clsIzlazniPodaci;
using Misafen.Log;
using Misafen.Common.Util;
using Misafen.Common;

namespace Inventory
{
	public class frmInventura2 : System.Windows.Forms.Form
	{
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabPage tabPage_Pregled;
        private System.Windows.Forms.TabPage tabPage_Unos;
        private System.Windows.Forms.TextBox txtKolicina;
        private System.Windows.Forms.Label lblQnty;
        private System.Windows.Forms.Label lblBarcode;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.Label lblBrojStavki;
        /// <summary>
        /// Reads the input article data. Load opens it on Paths.InFile1, and it serves the barcode,
        /// code and name lookups.
        /// </summary>
        private clsUlazniPodaci cUP = new clsUlazniPodaci();
        /// <summary>
        /// Writes the output records. Its Id property also carries the record chosen for editing,
        /// from a PREGLED or ISTI double click to the quantity Enter handler.
        /// </summary>
        private clsIzlazniPodaci cIP = new clsIzlazniPodaci();
        /// <summary>
        /// The article now being entered. Its Sifra, Naziv, Jedinica_mjere, Zaliha and Cijena are
        /// stored next to the barcode and quantity by every InsertNewRecord call, and
        /// FillLastArticle shows them.
        /// </summary>
        private clsUlazniPodaci cUTmp = new clsUlazniPodaci();
        /// <summary>
        /// Output table that Load looks for; if it is missing, Load asks cIP to create the whole
        /// output database.
        /// </summary>
        private string m_OutputTableName_1 = "artikli_izlaz";
        /// <summary>
        /// Input table that must exist, or the form closes at Load.
        /// </summary>
        private string m_InputTableName_1 = "artikli_ulaz";
        /// <summary>
        /// bPregled makes the next Enter in the quantity box update cIP.Id instead of inserting.
        /// bUnosByNaziv and bIstiArtikal tell the tab handler to open the quantity box after a
        /// pick. bUsaoUDuplikate lets the ISTI tab stay open instead of bouncing back to UNOS.
        /// </summary>
        private bool bPregled = false, bUnosByNaziv = false, bIstiArtikal = false, bUsaoUDuplikate=false;
        private System.Windows.Forms.MenuItem menuItemObrisiStavku;
        private System.Windows.Forms.ListView lVLastArticle;
        private System.Windows.Forms.ColumnHeader Barcode;
        private System.Windows.Forms.ColumnHeader Qnty;
        private System.Windows.Forms.TextBox txtBarkod;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.TextBox txtBoxDesc;
        private System.Windows.Forms.ColumnHeader Naziv;
        private System.Windows.Forms.ColumnHeader Cijena;
        private System.Windows.Forms.ColumnHeader JM;
        private System.Windows.Forms.ColumnHeader Zaliha;
        private System.Windows.Forms.RadioButton rbBC;
        private System.Windows.Forms.RadioButton rBSifra;
        private System.Windows.Forms.ColumnHeader Sifra;
        private System.Windows.Forms.TabPage tabPage_Naziv;
        private System.Windows.Forms.TextBox txtBoxNaziv;
        private System.Windows.Forms.Label label1;
        private SortListViewControl.SortListView sortListViewNaziv;
        private System.Windows.Forms.Label lblMessageNaziv;
        private System.Windows.Forms.RadioButton rbUnutar;
        private System.Windows.Forms.RadioButton rbPocetak;
        private System.Windows.Forms.TextBox txtBoxBatch;
        private System.Windows.Forms.Label lblBatch;
        private System.Windows.Forms.ColumnHeader Batch;
        private System.Windows.Forms.CheckBox checkBoxQnty;
        private System.Windows.Forms.CheckBox checkBoxBatch;
        private System.Windows.Forms.DataGrid dgPregled;
        /// <summary>
        /// Column layout for the PREGLED grid. Its MappingName is set when data is bound, so the
        /// grid applies these columns to the list.
        /// </summary>
        private DataGridTableStyle tsPregled = new DataGridTableStyle();
        private System.Windows.Forms.TabPage tabPage_MultiArticle;
        private System.Windows.Forms.DataGrid dgIstiArtikli;
        /// <summary>
        /// Column layout for the ISTI grid, bound the same way as tsPregled.
        /// </summary>
        private DataGridTableStyle tsIstiArtikli = new DataGridTableStyle();
        private Laser laser1;
        private Misafen.Controls.BatteryStatusBar batteryStatus1;
        private Misafen.Controls.BatteryStatusBar batteryStatusBar1;
        private Misafen.Controls.Sat sat1;
        /// <summary>
        /// Lock object that makes scanner reads run one at a time through laser1_GoodReadEvent.
        /// </summary>
        private object obj = new object();

		/// <summary>
		/// Builds the controls and opens the form maximized without scroll bars.
		/// </summary>
		public frmInventura2()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Scroll bar is not visible
            this.AutoScroll = false;
            this.WindowState = FormWindowState.Maximized;
		}        

        // Adds the information of the last entered article to the listview
        private void FillLastArticle(string Qnty, string Batch)
        {
            // Rebuilds the one-row "last article" list from txtBarkod as it is at call time and
            // from cUTmp. Callers therefore run it before EnableBarcodeBox clears the barcode box.
            // Sub-items follow the designer columns Barcode, Qnty, Naziv, Sifra, Cijena, Batch, JM
            // and Zaliha.
            lVLastArticle.Items.Clear();
            ListViewItem itm = new ListViewItem(txtBarkod.Text.Trim());
            itm.SubItems.Add(Qnty);
            itm.SubItems.Add(cUTmp.Naziv);
            itm.SubItems.Add(cUTmp.Sifra);
            // Working with Cijena
            if (Program.setfileSistemDef.IN_CIJENA_LEN > 0)
                itm.SubItems.Add(cUTmp.Cijena.ToString());
            else
            {
                // An empty sub-item keeps the later ones under their own headers
                lVLastArticle.Columns[4].Width = 0;
                itm.SubItems.Add(String.Empty);
            }
            // Working with batch
            if (Program.setfileSistemDef.OUT_BATCH_LEN > 0)
                itm.SubItems.Add(Batch);
            else
            {
                // No batch length is configured, so the Batch column is collapsed and a blank
                // keeps JM and Zaliha under their headers.
                lVLastArticle.Columns[5].Width = 0;
                itm.SubItems.Add(String.Empty);
            }
            // Working with JM
            if (Program.setfileSistemDef.IN_JM_LEN > 0)
                itm.SubItems.Add(cUTmp.Jedinica_mjere);
            else
            {
                // Same for JM: the column is collapsed and a blank placeholder is added.
                lVLastArticle.Columns[6].Width = 0;
                itm.SubItems.Add(String.Empty);
            }
            // Working with Zaliha
            if (Program.setfileSistemDef.IN_ZALIHA_LEN > 0)
                itm.SubItems.Add(cUTmp.Zaliha.ToString());
            else
                lVLastArticle.Columns[7].Width = 0;

            // The list is cleared first, so the new row is always the only one and sits at index
            // 0. Later handlers set that index's Tag.
            lVLastArticle.Items.Insert(0, itm);
        }
        private void frmInventura2_Load(object sender, System.EventArgs e)
        {
            // Sets the form up in a fixed order: check that the input file exists, open both
            // connections, verify or create the tables, apply the quantity mode, build the grid
            // styles, hide the batch controls when batches are off, reset the entry box, then
            // switch the scanner on. Any failed check closes the form before a later step runs.
            string sError = String.Empty;
            // Check if input file is present
            if (Program.setPostavke.Aplikacija.WorkWithDB == 1 && !File.Exists(Program.setPostavke.Paths.InFile1))
            {
                MessageBox.Show("Ne postoje ulazni podaci. Daljnji rad nije moguć !", "GREŠKA");
                this.Close();
                return;
            }
            // Both connections stay open until frmInventura2_Closing closes them. cIP is used
            // directly by the entry handlers.
            cUP.OpenUlazConn(Program.setPostavke.Paths.InFile1);
            cIP.OpenIzlazConn(Program.setPostavke.Paths.DBPath);
            // Check if input file for table input exists
            if (!cUP.CheckIfTableExists(m_InputTableName_1, ref sError))
            {
                Misafen.Common.MBox.MB("Rad nije moguć, problem s ulaznom bazom ne postoje tablice !\n\r" + sError, 2);
                this.Close();
                return;
            }
            // Check if output file exists
            if (!cIP.CheckIfTableExists(m_OutputTableName_1, ref sError))
            {
                if (!cIP.CreateFullDB(ref sError))
                {
                    Misafen.Common.MBox.MB("Rad nije moguć, problem s izlaznom bazom !\n\r" + sError, 2);
                    this.Close();
                    return;
                }
            }

            // With AllowQntyEntry 0 every article counts as one piece and the quantity box is
            // locked. Otherwise the quantity checkbox starts ticked, which fires
            // checkBoxQnty_CheckStateChanged and resets the entry box.
            if (Program.setPostavke.Aplikacija.AllowQntyEntry == 0)
            {
                txtKolicina.Text = "1";
                txtKolicina.Enabled = false;
                checkBoxQnty.CheckState = CheckState.Unchecked;
            }
            else
                checkBoxQnty.CheckState = CheckState.Checked;
            // Create and fill dataGrid Pregled
            CreateDataGridPregled();
            // Create and fill dataGrid Isti artikli
            CreateDataGridIstiArtikli();
            // Remove page MultiArticle from main tabControl
            tabControl1.TabPages.RemoveAt(2);
            // If BatchLen == 0 hide Batch box at the end of working screen
            if (Program.setfileSistemDef.OUT_BATCH_LEN == 0)
            {
                // Batches are turned off in the file definition, so the batch label, box and
                // checkbox are all hidden.
                checkBoxBatch.Visible = txtBoxBatch.Visible = lblBatch.Visible = false;
            }
            // Clears the entry boxes, shows the record count and focuses the barcode box. That
            // focus also runs txtBarkod_GotFocus.
            EnableBarcodeBox();
            // When GoodReadEvent fires MessageBox of TextBox is active so we activate laser when
            // we are on desired textbox
            laser1.ScannerEnabled = true;
        }

        // Create grid for isti artikli
        private void CreateDataGridIstiArtikli()
        {
            // Builds the ISTI grid's columns in the order Id, Barcode, Naziv, Sifra, Cijena.
            // dgIstiArtikli_DoubleClick reads cells by these positions, 0 to 4. Mapping names must
            // match the property names of the bound clsUlazniPodaci items.
            DataGridColumnStyle dgColId = new DataGridTextBoxColumn();
            DataGridColumnStyle dgColBC = new DataGridTextBoxColumn();
            DataGridColumnStyle dgColIntSif = new DataGridTextBoxColumn();
            DataGridColumnStyle dgColNaziv = new DataGridTextBoxColumn();
            DataGridColumnStyle dgColCijena = new DataGridTextBoxColumn();
          
            dgColId.MappingName = "Id";
            dgColId.HeaderText = "ID";
            // Id is kept at zero width so the double click can read it from column 0 without
            // showing it.
            dgColId.Width = 0;
            // Working with BC
            dgColBC.MappingName = "Barcode";
            dgColBC.HeaderText = "Barkod";
            dgColBC.Width = 90;
            // Working with Naziv
            dgColNaziv.MappingName = "Naziv";
            dgColNaziv.HeaderText = "Naziv";
            dgColNaziv.Width = 70;
            // Working with Sifra
            dgColIntSif.MappingName = "Sifra";
            dgColIntSif.HeaderText = "Šifra";
            dgColIntSif.Width = 70;
            // Working with Cijena
            if (Program.setfileSistemDef.IN_CIJENA_LEN > 0)
            {
                dgColCijena.MappingName = "Cijena";
                dgColCijena.HeaderText = "Cijena";
                dgColCijena.Width = 70;
            }
            else
            {
                // With no price length the Cijena column is still added but at zero width, so
                // column 4 keeps its position.
                dgColCijena.MappingName = "Cijena";
                dgColCijena.HeaderText = "Cijena";
                dgColCijena.Width = 0;
            }

            // The style is added to the grid first and filled with columns afterwards. The object
            // is the same, so the grid sees the columns either way.
            dgIstiArtikli.TableStyles.Add(tsIstiArtikli);
            tsIstiArtikli.GridColumnStyles.Add(dgColId);
            tsIstiArtikli.GridColumnStyles.Add(dgColBC);
            tsIstiArtikli.GridColumnStyles.Add(dgColNaziv);
            tsIstiArtikli.GridColumnStyles.Add(dgColIntSif);
            tsIstiArtikli.GridColumnStyles.Add(dgColCijena);
        }
        /// <summary>
        /// Hides the on-screen keyboard, closes both connections, disposes the clock and battery
        /// controls, and unhooks and shuts down the scanner.
        /// </summary>
        private void frmInventura2_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Hide SIP to enable access to windows
            Program.myDevice.SIPHideKeyboard();
            cUP.CloseUlazConn(Program.setPostavke.Paths.InFile1);
            cIP.CloseIzlazConn(Program.setPostavke.Paths.DBPath);
            // Dispose battery and SAT class objects
            sat1.Dispose();
            batteryStatus1.Dispose();

            // Dispose Laser class
            laser1.GoodReadEvent -= new Laser.LaserEventHandler(laser1_GoodReadEvent);
            // DeInit runs before Dispose, and the field is nulled so no later code uses the
            // released scanner.
            laser1.DeInit();
            laser1.Dispose();
            laser1 = null;

            return;
        }

        /// <summary>
        /// Reacts to every tab change, including those made in code by setting SelectedIndex. The
        /// action depends on the newly selected page's Name, so page removal at Load does not
        /// affect the matching.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Hide SIP to enable access to windows
            Program.myDevice.SIPHideKeyboard();

            // Pregled
            if (tabControl1.TabPages[tabControl1.SelectedIndex].Name == "tabPage_Pregled")
            {
                laser1.ScannerEnabled = false;
                if (Convert.ToInt32(cIP.GetNumberOfRecords()) > 0)
                {
                    FillPregledFromIzlazTable();
                }
                else
                {
                    // Setting the index here raises this handler again for the UNOS page.
                    tabControl1.SelectedIndex = 0;
                    lblBrojStavki.Text = "Broj stavki: 0";
                }
            }
            // Unos artikla
            else if (tabControl1.TabPages[tabControl1.SelectedIndex].Name == "tabPage_Unos")
            {
                // bUnosByNaziv comes from sortListViewNaziv_ItemActivate and is cleared here, so
                // the following Enter in the quantity box is a normal insert.
                if (bUnosByNaziv)
                {
                    EnableKolicinaBox();
                    bUnosByNaziv = false;
                }
                else if (bPregled && bIstiArtikal)
                {
                    EnableKolicinaBox();
                    bPregled = bIstiArtikal=false;
                }
                else
                {
                    // bPregled alone means a PREGLED double click chose a record, so the quantity
                    // box opens for editing and the flag stays set for txtKolicina_KeyPress.
                    if (!bPregled)
                        EnableBarcodeBox();
                    if (bPregled)
                        EnableKolicinaBox();
                }
            }
            // Trazi naziv
            else if (tabControl1.TabPages[tabControl1.SelectedIndex].Name == "tabPage_Naziv")
            {
                this.laser1.ScannerEnabled = false;
                this.txtBoxNaziv.Text = String.Empty;
                this.sortListViewNaziv.Items.Clear();
                this.txtBoxNaziv.Focus();
            }
            else if (tabControl1.TabPages[tabControl1.SelectedIndex].Name == "tabPage_MultiArticle")
            {
                laser1.ScannerEnabled = false;
                if(!bUsaoUDuplikate)
                    tabControl1.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Shows a salmon-coloured overlay message on one of the two message labels, matched by
        /// Name. DoEvents lets it paint before the slow query that follows.
        /// </summary>
        private void ShowUpozorenje(Label lbl,string sUpozoriMsg)
        {
            if (lbl.Name == this.lblMessage.Name)
            {
                this.lblMessage.Size = new Size(140, 50);
                this.lblMessage.Location = new Point(40, 70);
                this.lblMessage.Text = sUpozoriMsg;
                this.lblMessage.BackColor = Color.LightSalmon;
                this.lblMessage.Visible = true;
                
                this.lblMessage.BringToFront();
                Application.DoEvents();
            }
            if (lbl.Name == this.lblMessageNaziv.Name)
            {
                this.lblMessageNaziv.Size = new Size(140, 50);
                this.lblMessageNaziv.Location = new Point(40, 70);
                this.lblMessageNaziv.Text = sUpozoriMsg;
                this.lblMessageNaziv.BackColor = Color.LightSalmon;
                this.lblMessageNaziv.Visible = true;

                this.lblMessageNaziv.BringToFront();
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Hides the overlay label matched by Name and sends it behind the page's other controls.
        /// </summary>
        private void RestoreLabel(Label lbl)
        {
            if (lbl.Name == this.lblMessage.Name)
            {
                this.lblMessage.Visible = false;
                this.lblMessage.SendToBack();
            }
            if (lbl.Name == this.lblMessageNaziv.Name)
            {
                this.lblMessageNaziv.Visible = false;
                this.lblMessageNaziv.SendToBack();
            }
        }

        /// <summary>
        /// Looks up the text in barcode mode (0) or code mode (1), depending on the checked radio
        /// button. A null list gives false. A list of at most one with sError still "OK" loads that
        /// article into cUTmp and the description, then returns true. More than one with "OK" opens
        /// the ISTI grid, also returning true. sError is preset to "OK", so a lookup that leaves it
        /// unchanged counts as success.
        /// </summary>
        private bool FillDescription(string searchWhat,ref string sError)
        {
            sError = "OK";
            bool bRetVal = false;
            // This empty list is replaced by the lookup result before it is read.
            List<clsUlazniPodaci> IstiArtikli = new List<clsUlazniPodaci>();
            // BC
            if (rbBC.Checked)
            {
                // Mode 0 searches by barcode. Line breaks in the description keep Naziv, price and
                // code on separate lines of the read-only box.
                IstiArtikli = cUP.GetDataByBarcodeOrSifra(searchWhat, 0, ref sError);
                if (IstiArtikli != null)
                {                    
                    if (IstiArtikli.Count <= 1)
                    {
                        if (sError.ToUpper() == "OK")
                        {
                            foreach (clsUlazniPodaci itm in IstiArtikli)
                            {
                                // Starts empty, so nothing of the previous article is stored with this one
                                cUTmp = new clsUlazniPodaci();
                                // The box is overwritten with the article's own barcode. After a
                                // code search it therefore holds the barcode, which is what
                                // InsertNewRecord and FillLastArticle store and show.
                                txtBarkod.Text = itm.Barcode;
                                if (!String.IsNullOrEmpty(itm.Naziv))
                                {
                                    txtBoxDesc.Text = itm.Naziv.ToString().Trim();
                                    cUTmp.Naziv = itm.Naziv.ToString().Trim();
                                }
                                if (!String.IsNullOrEmpty(itm.Cijena))
                                {
                                    txtBoxDesc.Text = txtBoxDesc.Text + "\r\nCijena: " + itm.Cijena.ToString();
                                    cUTmp.Cijena = itm.Cijena.ToString().Trim();
                                }
                                if (!String.IsNullOrEmpty(itm.Sifra.ToString()))
                                {
                                    txtBoxDesc.Text = txtBoxDesc.Text + "\r\nIntŠif: " + itm.Sifra.ToString();
                                    cUTmp.Sifra = itm.Sifra.ToString().Trim();
                                }
                            }
                            bRetVal = true;
                        }
                        else
                            bRetVal = false;
                    }
                    else if (sError.ToUpper() == "OK")
                    {
                        // The flag must be set before the index change below. That change raises
                        // tabControl1_SelectedIndexChanged, which otherwise sends the user
                        // straight back to UNOS.
                        bUsaoUDuplikate = true;
                        // Index 2 is tabPage_MultiArticle once Load has removed the page that was
                        // at index 2.
                        this.tabControl1.SelectedIndex = 2;
                        FillIstiArtikli(IstiArtikli);
                        bRetVal = true;
                    }
                    else
                    {
                        bRetVal = false;
                    }
                    return bRetVal;
                }
                else
                    return false;
            }
            // Sifra
            if (rBSifra.Checked)
            {
                // Mode 1 searches by code. The rest of this branch loads the article the same way
                // as the barcode branch.
                IstiArtikli = cUP.GetDataByBarcodeOrSifra(searchWhat, 1, ref sError);
                if (IstiArtikli != null)
                {
                    if (IstiArtikli.Count <= 1)
                    {
                        if (sError.ToUpper() == "OK")
                        {
                            foreach (clsUlazniPodaci itm in IstiArtikli)
                            {
                                // Starts empty, so nothing of the previous article is stored with this one
                                cUTmp = new clsUlazniPodaci();
                                txtBarkod.Text = itm.Barcode;
                                if (!String.IsNullOrEmpty(itm.Naziv))
                                {
                                    txtBoxDesc.Text = itm.Naziv.ToString().Trim();
                                    cUTmp.Naziv = itm.Naziv.ToString().Trim();
                                }
                                if (!String.IsNullOrEmpty(itm.Cijena))
                                {
                                    txtBoxDesc.Text = txtBoxDesc.Text + "\r\nCijena: " + itm.Cijena.ToString();
                                    cUTmp.Cijena = itm.Cijena.ToString().Trim();
                                }
                                if (!String.IsNullOrEmpty(itm.Sifra.ToString()))
                                {
                                    txtBoxDesc.Text = txtBoxDesc.Text + "\r\nIntŠif: " + itm.Sifra.ToString();
                                    cUTmp.Sifra = itm.Sifra.ToString().Trim();
                                }
                            }
                            bRetVal = true;
                        }
                        else
                            bRetVal = false;
                    }
                    else if (sError.ToUpper() == "OK")
                    {
                        bUsaoUDuplikate = true;
                        this.tabControl1.SelectedIndex = 2;
                        FillIstiArtikli(IstiArtikli);
                        bRetVal = true;
                    }
                    else
                    {
                        bRetVal = false;
                    }
                }
                else
                    bRetVal = false;
            }
            // Reached from the code branch, or with false when neither radio button is checked.
            return bRetVal;
        }

        /// <summary>
        /// Adds up quantity times price over every output record, using its own clsIzlazniPodaci
        /// instance on DBPath. For example, records 2.5 × 4.00 and 1 × 3.50 give 13.5. Failures
        /// return negative codes: -1 for a lookup error, -2 for no data, -3 for an exception.
        /// txtBarkod_KeyDown shows only results of zero or more.
        /// </summary>
        private double SumOfPrices()
        {
            ShowUpozorenje(lblMessage,"~ Pričekajte,\n\rdohvaćam podatke ~");
            string _sError = "OK";
            double dZbrojPrice = 0;
            clsIzlazniPodaci local = new clsIzlazniPodaci();
            local.OpenIzlazConn(Program.setPostavke.Paths.DBPath);
            try
            {
                List<clsIzlazniPodaci> allData = local.GetAllIzlazniPodaci(ref _sError);
                if (allData != null)
                {
                    foreach (clsIzlazniPodaci m in allData)
                    {
                        // Stored with a decimal point whatever the device's culture
                        dZbrojPrice += Convert.ToDouble(m.Kolicina.ToString(), System.Globalization.CultureInfo.InvariantCulture) * Convert.ToDouble(m.Cijena.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    RestoreLabel(lblMessage);
                    return dZbrojPrice;
                }
                else if (_sError.ToUpper() != "OK")
                {
                    RestoreLabel(lblMessage);
                    MessageBox.Show(_sError, "GREŠKA");
                    return -1;
                }
                else
                {
                    RestoreLabel(lblMessage);
                    MessageBox.Show("Nema slogova koji zadovoljavaju upit", "INFO");
                    return -2;
                }
            }
            catch (Exception err)
            {
                RestoreLabel(lblMessage);
                MessageBox.Show(err.Message, "GREŠKA");
                Log.Add(err, "SumOfPrices()");
                return -3;
            }
        }
        // Create grid for pregled
        private void CreateDataGridPregled()
        {
            // Builds the PREGLED grid's columns in the order Id, Sifra, Kolicina, Naziv, Cijena,
            // Barcode, JM, Zaliha, Datum_unosa, Batch. dgPregled_DoubleClick reads cells by these
            // positions, 0 to 9, so a column added or moved here must be matched there.
            DataGridColumnStyle dgColumnId = new DataGridTextBoxColumn();
            DataGridColumnStyle dgColumnBarcode = new DataGridTextBoxColumn();
            DataGridColumnStyle dgColumnSifra = new DataGridTextBoxColumn();
            DataGridColumnStyle dgColumnNaziv = new DataGridTextBoxColumn();
            DataGridColumnStyle dgColumnCijena = new DataGridTextBoxColumn();
            DataGridColumnStyle dgColumnQnty = new DataGridTextBoxColumn();
            DataGridColumnStyle dgColumnJM = new DataGridTextBoxColumn();
            DataGridColumnStyle dgColumnZaliha = new DataGridTextBoxColumn();
            DataGridColumnStyle dgColumnTime = new DataGridTextBoxColumn();
            DataGridColumnStyle dgColumnBatch = new DataGridTextBoxColumn();

            dgColumnId.MappingName = "Id";
            dgColumnId.HeaderText = "ID";
            // Id stays hidden at zero width, but dgPregled_DoubleClick reads it as column 0 for
            // editing.
            dgColumnId.Width = 0;
            // Idex
            if (Program.setfileSistemDef.IN_INTSIF_LEN > 0)
            {
                dgColumnSifra.MappingName = "Sifra";
                dgColumnSifra.HeaderText = "Šifra";
                dgColumnSifra.Width = 80;
            }
            else
            {
                // Columns whose input length is zero are still added, only at zero width, so the
                // later columns keep their indexes.
                dgColumnSifra.MappingName = "Sifra";
                dgColumnSifra.HeaderText = "Sifra";
                dgColumnSifra.Width = 0;
            }
            //Qnty
            dgColumnQnty.MappingName = "Kolicina";
            dgColumnQnty.HeaderText = "Količina";
            dgColumnQnty.Width = 80;
            // Working with Naziv
            dgColumnNaziv.MappingName = "Naziv";
            dgColumnNaziv.HeaderText = "Naziv";
            dgColumnNaziv.Width = 80;
            // Working with Cijena
            if (Program.setfileSistemDef.IN_CIJENA_LEN > 0)
            {
                dgColumnCijena.MappingName = "Cijena";
                dgColumnCijena.HeaderText = "Cijena";
                dgColumnCijena.Width = 80;
            }
            else
            {
                dgColumnCijena.MappingName = "Cijena";
                dgColumnCijena.HeaderText = "Cijena";
                dgColumnCijena.Width = 0;
            }
            // BC
            dgColumnBarcode.MappingName = "Barcode";
            dgColumnBarcode.HeaderText = "Barkod";
            dgColumnBarcode.Width = 90;
            // Working with JM
            if (Program.setfileSistemDef.IN_JM_LEN > 0)
            {
                dgColumnJM.MappingName = "Jedinica_mjere";
                dgColumnJM.HeaderText = "JM";
                dgColumnJM.Width = 80;
            }
            else
            {
                dgColumnJM.MappingName = "Jedinica_mjere";
                dgColumnJM.HeaderText = "JM";
                dgColumnJM.Width = 0;
            }
            // Working with Zaliha
            if (Program.setfileSistemDef.IN_ZALIHA_LEN > 0)
            {
                dgColumnZaliha.MappingName = "Zaliha";
                dgColumnZaliha.HeaderText = "Zaliha";
                dgColumnZaliha.Width = 80;
            }
            else
            {
                dgColumnZaliha.MappingName = "Zaliha";
                dgColumnZaliha.HeaderText = "Zaliha";
                dgColumnZaliha.Width = 0;
            }
            // Time

            dgColumnTime.MappingName = "Datum_unosa";
            dgColumnTime.HeaderText = "Datum_unosa";
            dgColumnTime.Width = 80;

            // Batch
            if (Program.setfileSistemDef.OUT_BATCH_LEN > 0)
            {
                dgColumnBatch.MappingName = "Batch";
                dgColumnBatch.HeaderText = "Batch";
                dgColumnBatch.Width = 80;
            }
            else
            {
                dgColumnBatch.MappingName = "Batch";
                dgColumnBatch.HeaderText = "Batch";
                dgColumnBatch.Width = 0;
            }
            // The style is added to the grid before its columns are filled in. It is the same
            // object, so the columns still apply.
            dgPregled.TableStyles.Add(tsPregled);
            tsPregled.GridColumnStyles.Add(dgColumnId);
            tsPregled.GridColumnStyles.Add(dgColumnSifra);
            tsPregled.GridColumnStyles.Add(dgColumnQnty);
            tsPregled.GridColumnStyles.Add(dgColumnNaziv);
            tsPregled.GridColumnStyles.Add(dgColumnCijena);
            tsPregled.GridColumnStyles.Add(dgColumnBarcode);
            tsPregled.GridColumnStyles.Add(dgColumnJM);
            tsPregled.GridColumnStyles.Add(dgColumnZaliha);
            tsPregled.GridColumnStyles.Add(dgColumnTime);
            tsPregled.GridColumnStyles.Add(dgColumnBatch);
        }

        /// <summary>
        /// Reads all output records through a separate connection and binds them to the PREGLED
        /// grid. A null result shows either the lookup error or a "no records" note. Exceptions are
        /// shown and logged.
        /// </summary>
        private void FillPregledFromIzlazTable()
        {
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            string error = "OK";
            clsIzlazniPodaci local = new clsIzlazniPodaci();
            local.OpenIzlazConn(Program.setPostavke.Paths.DBPath);
            try
            {
                List<clsIzlazniPodaci> dgPregledData = local.GetAllIzlazniPodaci(ref error);
                if (dgPregledData != null)
                {
                    // Create mapping name and fill grid with data
                    tsPregled.MappingName = dgPregledData.GetType().Name.ToString();
                    dgPregled.DataSource = dgPregledData;
                    // Set focus to the data controll
                    dgPregled.Focus();
                    Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
                else if (error.ToUpper() != "OK")
                {
                    Cursor.Current = System.Windows.Forms.Cursors.Default;
                    MessageBox.Show(error, "GREŠKA");
                }
                else
                {
                    Cursor.Current = System.Windows.Forms.Cursors.Default;
                    MessageBox.Show("Nema slogova koji zadovoljavaju upit !", "INFO");
                }
            }
            catch (Exception err)
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                MessageBox.Show(err.Message, "GREŠKA");
                Log.Add(err, "FillListViewFromSql()");
            }
        }

        /// <summary>
        /// Binds the duplicate-article list to the ISTI grid and focuses it. error starts as "OK"
        /// and is not changed here, so a null list produces the INFO message.
        /// </summary>
        private void FillIstiArtikli(List<clsUlazniPodaci> istiArtikli)
        {
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            
            string error = "OK";
          
            try
            {
                if (istiArtikli!= null)
                {
                    // Create mapping name and fill grid with data
                    tsIstiArtikli.MappingName = istiArtikli.GetType().Name.ToString();
                    dgIstiArtikli.DataSource = istiArtikli;
                    // Set focus to the data control
                    dgIstiArtikli.Focus();
                    Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
                else if (error.ToUpper() != "OK")
                {
                    Cursor.Current = System.Windows.Forms.Cursors.Default;
                    MessageBox.Show(error, "GREŠKA");
                }
                else
                {
                    Cursor.Current = System.Windows.Forms.Cursors.Default;
                    MessageBox.Show("Nema slogova koji zadovoljavaju upit !", "INFO");
                }
            }
            catch (Exception err)
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                MessageBox.Show(err.Message, "GREŠKA");
                Log.Add(err, "FillIstiArtikli()");
            }
        }
        // Fill listview with found description
        private void FillFoundNaziv()
        {
            // Searches articles by name and fills the sort list. The typed text is trimmed and
            // uppercased. Mode 0 matches from the start of the name and mode 1 matches anywhere in
            // it. When neither radio button is checked, data stays null and error stays "OK", so
            // the "no records" note appears.
            ShowUpozorenje(lblMessageNaziv, "~ Pričekajte,\n\rdohvaćam podatke ~");
            string error = "OK";
            List<clsUlazniPodaci> data = null;
            
            try
            {
                // Clear removes the columns as well as the items, which is why the columns are
                // added again on every search.
                this.sortListViewNaziv.Clear();
                
                // Search from begining of description
                if (this.rbPocetak.Checked == true)
                    data = cUP.GetDataByNaziv(txtBoxNaziv.Text.Trim().ToUpper(), 0, ref error);
                // Search from any part of description
                if (this.rbUnutar.Checked == true)
                    data = cUP.GetDataByNaziv(txtBoxNaziv.Text.Trim().ToUpper(),1 , ref error);

                // Columns are Naziv and Barkod, then Cijena, JM and Zaliha only when their input
                // length is above zero, then Šifra last. sortListViewNaziv_ItemActivate works out
                // sub-item positions from the same rules.
                if (data != null)
                {
                    // setup columns
                        this.sortListViewNaziv.AddColumns("Naziv", 160, HorizontalAlignment.Left, true);                 
                        this.sortListViewNaziv.AddColumns("Barkod", 160, HorizontalAlignment.Left, true);
                    //Cijena
                    if (Program.setfileSistemDef.IN_CIJENA_LEN > 0)
                    {
                        this.sortListViewNaziv.AddColumns("Cijena", 80, HorizontalAlignment.Left, true);
                    }
                    // Jedinica mjere
                    if (Program.setfileSistemDef.IN_JM_LEN > 0)
                    {
                        this.sortListViewNaziv.AddColumns("JM", 50, HorizontalAlignment.Left, true);
                    }
                    // Zaliha
                    if (Program.setfileSistemDef.IN_ZALIHA_LEN > 0)
                    {
                        this.sortListViewNaziv.AddColumns("Zaliha", 80, HorizontalAlignment.Left, true);
                    }
                    this.sortListViewNaziv.AddColumns("Šifra", 160, HorizontalAlignment.Left, true);
                    // fill the list
                    sortListViewNaziv.BeginUpdate();
                    foreach (clsUlazniPodaci m in data)
                    {
                        ListViewItem itm = new ListViewItem(m.Naziv.ToString());
                        itm.SubItems.Add(m.Barcode.ToString());
                        // Add Cijena
                        if (Program.setfileSistemDef.IN_CIJENA_LEN > 0)
                        {
                            itm.SubItems.Add(m.Cijena.ToString());
                        }
                        // Add JM
                        if (Program.setfileSistemDef.IN_JM_LEN > 0)
                        {
                            itm.SubItems.Add(m.Jedinica_mjere.ToString());
                        }
                        // Add Zaliha
                        if (Program.setfileSistemDef.IN_ZALIHA_LEN > 0)
                        {
                            itm.SubItems.Add(m.Zaliha.ToString());
                        }
                        // Add Sifra
                        itm.SubItems.Add(m.Sifra.ToString());
                        // Each row is inserted at the top, so rows appear in the reverse of the
                        // lookup order until the list is sorted.
                        sortListViewNaziv.Items.Insert(0, itm);
                    }
                    sortListViewNaziv.EndUpdate();
                    RestoreLabel(lblMessageNaziv);
                    return;
                }
                else if (error.ToUpper() != "OK")
                {
                    RestoreLabel(lblMessageNaziv);
                    MessageBox.Show(error, "GREŠKA");
                }
                else
                {
                    RestoreLabel(lblMessageNaziv);
                    MessageBox.Show("Nema slogova koji zadovoljavaju upit", "INFO");
                }
            }
            catch (Exception err)
            {
                RestoreLabel(lblMessageNaziv);
                MessageBox.Show(err.Message, "GREŠKA");
                Log.Add(err, "FillFoundNaziv()");
            }
        }
        // Event
        private void sortListViewNaziv_ItemActivate(object sender, System.EventArgs e)
        {
            // Loads the chosen search row into cUTmp and the description, then returns to UNOS
            // with bUnosByNaziv set so the tab handler opens the quantity box. Price and stock of
            // "0" are stored but left out of the description.
            try
            {
                if (this.sortListViewNaziv.SelectedIndices.Count <= 0)
                {
                    MessageBox.Show("Prvo selektirajte stavku koju želite unjeti!", "Izaberite stavku");
                    return;
                }

                bUnosByNaziv = true;
                int nIndx = sortListViewNaziv.SelectedIndices[0];
                // Sub-items follow FillFoundNaziv's columns: Naziv, Barkod, then Cijena, JM and Zaliha
                // where their length is set, and Šifra last
                int nJM = Program.setfileSistemDef.IN_CIJENA_LEN > 0 ? 3 : 2;
                // Example: with Cijena and JM lengths set and Zaliha off, the sub-items are Naziv
                // 0, Barkod 1, Cijena 2, JM 3, Šifra 4, so nJM is 3 and nSifra is 4. With all
                // three off, nJM and nZaliha are both 2 and Šifra sits at 2.
                int nZaliha = Program.setfileSistemDef.IN_JM_LEN > 0 ? nJM + 1 : nJM;
                // Šifra is always the last sub-item, whatever optional columns come before it.
                int nSifra = sortListViewNaziv.Items[nIndx].SubItems.Count - 1;
                txtBarkod.Text = sortListViewNaziv.Items[nIndx].SubItems[1].Text;
                txtBoxDesc.Text = sortListViewNaziv.Items[nIndx].SubItems[0].Text;
                // The chosen article is the one stored with the quantity
                cUTmp = new clsUlazniPodaci();
                cUTmp.Naziv = sortListViewNaziv.Items[nIndx].SubItems[0].Text;
                cUTmp.Sifra = sortListViewNaziv.Items[nIndx].SubItems[nSifra].Text;

                // Cijena
                if (Program.setfileSistemDef.IN_CIJENA_LEN > 0)
                    cUTmp.Cijena = sortListViewNaziv.Items[nIndx].SubItems[2].Text;
                if (Program.setfileSistemDef.IN_CIJENA_LEN > 0 && sortListViewNaziv.Items[nIndx].SubItems[2].Text != "0")
                {
                    txtBoxDesc.Text = txtBoxDesc.Text + "\r\nCijena: " + sortListViewNaziv.Items[nIndx].SubItems[2].Text;
                }
                // JM
                if (Program.setfileSistemDef.IN_JM_LEN > 0)
                    cUTmp.Jedinica_mjere = sortListViewNaziv.Items[nIndx].SubItems[nJM].Text;
                if (Program.setfileSistemDef.IN_JM_LEN > 0 && !String.IsNullOrEmpty(sortListViewNaziv.Items[nIndx].SubItems[nJM].Text))
                {
                    txtBoxDesc.Text = txtBoxDesc.Text + "\r\nJM: " + sortListViewNaziv.Items[nIndx].SubItems[nJM].Text;
                }
                // Sifra
                if (!String.IsNullOrEmpty(sortListViewNaziv.Items[nIndx].SubItems[nSifra].Text))
                {
                    txtBoxDesc.Text = txtBoxDesc.Text + "\r\nIntŠif: " + sortListViewNaziv.Items[nIndx].SubItems[nSifra].Text;
                }
                // Zaliha
                if (Program.setfileSistemDef.IN_ZALIHA_LEN > 0)
                    cUTmp.Zaliha = sortListViewNaziv.Items[nIndx].SubItems[nZaliha].Text;
                if (Program.setfileSistemDef.IN_ZALIHA_LEN > 0 && sortListViewNaziv.Items[nIndx].SubItems[nZaliha].Text != "0")
                    txtBoxDesc.Text = txtBoxDesc.Text + "\r\nZaliha: " + sortListViewNaziv.Items[nIndx].SubItems[nZaliha].Text;

                // The barcode box is locked so the chosen barcode stays as it is until the
                // quantity is entered.
                txtBarkod.Enabled = false;
                txtKolicina.Enabled = true;
                txtKolicina.Focus();
                // Setting the index raises the tab handler. It sees bUnosByNaziv, calls
                // EnableKolicinaBox and clears the flag.
                tabControl1.SelectedIndex = 0;

            }
            catch (Exception err)
            {
                MBox.MB(err.Message, 2);
                Log.Add(err, "listView1_ItemActivate()");
            }
        }
        /// <summary>
        /// Chooses the next entry step. With the quantity checkbox ticked, it focuses the quantity
        /// box. With only the batch checkbox ticked, it fixes the quantity at 1 and focuses the
        /// batch box. With neither, it inserts the record at once with the current quantity and an
        /// empty batch, then resets to the barcode box. Any of these also clears bUsaoUDuplikate.
        /// </summary>
        private void EnableKolicinaBox()
        {
            bUsaoUDuplikate = false;
            if (checkBoxQnty.Checked)
            {
                txtBarkod.Enabled = false;
                txtKolicina.Enabled = true;

                if (String.IsNullOrEmpty(txtKolicina.Text))
                    txtKolicina.Text = String.Empty;

                txtKolicina.Focus();
            }
            else if (checkBoxBatch.Checked)
            {
                this.txtBarkod.Enabled = false;
                this.txtKolicina.Enabled = false;
                this.txtKolicina.Text = "1";
                this.txtBoxBatch.Enabled = true;
                this.txtBoxBatch.Focus();
            }
            else
            {
                // Callers set txtKolicina to "1" before reaching this branch, so a quick scan
                // counts one piece.
                string _sError = "OK";
                // If all is false just enter the data
                if (cIP.InsertNewRecord(this.txtBarkod.Text, this.txtKolicina.Text, cUTmp.Sifra, cUTmp.Naziv, cUTmp.Jedinica_mjere, cUTmp.Zaliha, cUTmp.Cijena, String.Empty, ref _sError))
                {
                    FillLastArticle(txtKolicina.Text.Trim(), txtBoxBatch.Text.Trim());
                    EnableBarcodeBox();
                }
                else
                {
                    MBox.MB("Unos novog sloga nije uspio !\n\r" + _sError, 2);
                }
                this.EnableBarcodeBox();
            }
        }
        /// <summary>
        /// Keeps the quantity already entered and moves focus to the batch box. Its GotFocus
        /// handler turns the scanner on, so the batch can be scanned.
        /// </summary>
        private void EnableBatchBox()
        {
            txtKolicina.Enabled = false;
            txtBoxBatch.Enabled = true;
            txtBoxBatch.Focus();
        }
        private void lVLastArticle_ItemActivate(object sender, System.EventArgs e)
        {
            // Deletes the record behind the row in the last-article list, then always resets to
            // the barcode box in finally. The MBox.MB call must return true before anything is
            // deleted.
            try
            {
                string error = "OK";
                if (lVLastArticle.SelectedIndices.Count <= 0)
                {
                    MessageBox.Show("Prvo selektirajte stavku koju želite promjeniti !", "Izaberite stavku");
                    return;
                }
                if (MBox.MB("", 3))
                {
                    // A row shown after an edit in PREGLED carries its record's id; any other row is the newest
                    object oId = lVLastArticle.Items[lVLastArticle.SelectedIndices[0]].Tag;
                    int Id = oId != null ? (int)oId : cIP.GetMaxRecId(ref error);
                    if (error.ToUpper() == "OK")
                    {
                        if (cIP.DeleteRecord(Id, ref error))
                        {
                            lVLastArticle.Items.Clear();
                        }
                        else
                        {
                            MBox.MB("Brisanje sloga neuspješno!\n\r" + error, 2);
                        }
                    }
                    else
                        MessageBox.Show("Greška izbora stavke.\n\r" + error, "GREŠKA");
                }
            }
            catch (Exception err)
            {
                MBox.MB(err.Message, 2);
                Log.Add(err, "lVLastArticle_ItemActivate()");
            }
            finally
            {
                EnableBarcodeBox();
            }
        }
        /// <summary>
        /// Both radio buttons share this handler. Only the button that has just become checked
        /// acts, so the event from the other button being unchecked is ignored. The label and
        /// colours show the active search mode.
        /// </summary>
        private void rbBC_CheckedChanged(object sender, System.EventArgs e)
        {
            if (sender is RadioButton)
            {
                RadioButton tmp = (sender as RadioButton);
                if (tmp.Checked)
                {
                    if (tmp.Name == "rbBC")
                    {
                        this.lblBarcode.Text = "BC:";
                        this.rbBC.BackColor = Color.LawnGreen;
                        this.rBSifra.BackColor = Color.LightSteelBlue;
                        this.txtBarkod.Focus();
                    }
                    if (tmp.Name == "rBSifra")
                    {
                        this.lblBarcode.Text = "Šifra:";
                        this.rBSifra.BackColor = Color.LawnGreen;
                        this.rbBC.BackColor = Color.LightSteelBlue;
                        this.txtBarkod.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Resets the entry screen: clears the last-article row when no records remain, refreshes
        /// the count, clears the barcode, quantity and description boxes, and locks the quantity
        /// and batch boxes. bPregled and bUsaoUDuplikate are also cleared, so the next Enter starts
        /// a fresh insert.
        /// </summary>
        private void EnableBarcodeBox()
        {
            // This is to check wether to hide listview or not
            if (Convert.ToInt32(cIP.GetNumberOfRecords()) <= 0)
            {
                lVLastArticle.Items.Clear();
            }
            lblBrojStavki.Text = "Broj stavki: " + cIP.GetNumberOfRecords();
            if (checkBoxQnty.CheckState == CheckState.Unchecked)
            {
                this.txtKolicina.Text = "1";
            }
            bUsaoUDuplikate = bPregled = false;
            // The chained assignment empties all three boxes, including a quantity set just above.
            this.txtBoxDesc.Text = this.txtBarkod.Text = this.txtKolicina.Text = String.Empty;
            this.txtBoxBatch.Enabled = this.txtKolicina.Enabled = false;
            this.txtBarkod.Enabled = true;
            // Focusing the barcode box runs txtBarkod_GotFocus, which switches the scanner back
            // on.
            this.txtBarkod.Focus();
        }
        /// <summary>
        /// Esc clears the box, or, if it is already empty, sets the form's DialogResult to Cancel.
        /// Enter accepts text only up to IN_BARCODE_LEN characters; longer text is ignored. A found
        /// article moves on to quantity, batch or an immediate insert, depending on AllowQntyEntry
        /// and OUT_BATCH_LEN.
        /// </summary>
        private void txtBarkod_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)27)
            {
                if (((TextBox)sender).Text != "")
                {
                    ((TextBox)sender).Text = "";
                }
                else
                {
                    DialogResult = DialogResult.Cancel;
                }
            }
            else
                if (e.KeyChar == (char)13)
                {
                    // Example: with IN_BARCODE_LEN 13, a 14-character entry does nothing on Enter
                    // and stays in the box.
                    if (txtBarkod.TextLength <= Program.setfileSistemDef.IN_BARCODE_LEN)
                    {
                        string _sError = "OK";
                        txtBarkod.Text = txtBarkod.Text.Trim();
                        // Search by code is active
                        if (rBSifra.Checked)
                            // Svaka sifra u bazi je upper case
                            txtBarkod.Text = txtBarkod.Text.ToUpper();
                        if (FillDescription(txtBarkod.Text, ref _sError))
                        {
                            txtKolicina.Text = "1";
                            // Quantity entry allowed
                            if (Program.setPostavke.Aplikacija.AllowQntyEntry == 1)
                            {
                                EnableKolicinaBox();
                            }
                            else
                            {
                                // With quantity entry disallowed but batches configured, the batch
                                // box opens whether or not the batch checkbox is ticked.
                                if (Program.setfileSistemDef.OUT_BATCH_LEN > 0)
                                {
                                    EnableBatchBox();
                                }
                                else
                                {
                                    // With the quantity box off this stores one piece at once
                                    EnableKolicinaBox();
                                }
                            }
                        }
                        else
                        {
                            // The lookup's message is shown first. Only that exact "not found"
                            // text can lead to adding a new article.
                            MessageBox.Show(_sError, "INFO");
                            if (_sError == "Ne postoji takav zapis !")
                            {
                                // Allow inserting new articles (due to operator mistake)
                                if (Program.setPostavke.Aplikacija.AllowNewArticle == 1)
                                {
                                    // The new article is only created if the MBox.MB call returns
                                    // true. Otherwise nothing else happens and the text stays in
                                    // the box.
                                    if (MBox.MB("", 3))
                                    {
                                        // Fill global temporary variable which will be used on button click
                                        cUTmp.Barcode = txtBarkod.Text.Trim();
                                        cUTmp.Naziv = "NOVI ARTIKAL";
                                        cUTmp.Jedinica_mjere = "KOM";
                                        cUTmp.Zaliha = "0";
                                        cUTmp.Cijena = "0.00";
                                        txtBoxDesc.Text = cUTmp.Naziv;
                                        // The code is the barcode cut to IN_INTSIF_LEN characters.
                                        // Example: with length 6, "3850123456789" gives "385012";
                                        // a barcode of 6 characters or fewer is used whole.
                                        if (txtBarkod.TextLength > Program.setfileSistemDef.IN_INTSIF_LEN)
                                        {
                                            cUTmp.Sifra = txtBarkod.Text.Substring(0, Program.setfileSistemDef.IN_INTSIF_LEN);
                                        }
                                        else
                                        {
                                            cUTmp.Sifra = txtBarkod.Text;
                                        }                                        
                                        txtKolicina.Text = "1";
                                        // Quantity entry allowed
                                        if (Program.setPostavke.Aplikacija.AllowQntyEntry == 1)
                                        {
                                            EnableKolicinaBox();
                                        }
                                        else if (Program.setfileSistemDef.OUT_BATCH_LEN > 0)
                                            EnableBatchBox();
                                        else
                                            EnableKolicinaBox();
                                    }
                                }
                                else
                                {
                                    // Adding new articles is off, so the entry resets to an empty
                                    // barcode box.
                                    EnableBarcodeBox();
                                }
                            }
                            else
                            {
                                EnableBarcodeBox();
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// F3 shows the total of quantity times price, but only when prices are configured. F7
        /// deletes all output records, once MBox.MB type 4 returns true, then refreshes the count
        /// and clears the last-article row. Both keys act only when the output database file
        /// exists.
        /// </summary>
        private void txtBarkod_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            string _sError = String.Empty;
            // Check cijena (key=F3)
            if (e.KeyCode == System.Windows.Forms.Keys.F3 && File.Exists(Program.setPostavke.Paths.DBPath.ToString()))
            {
                if (Program.setfileSistemDef.IN_CIJENA_LEN == 0)
                    return;
                double dOut = SumOfPrices();
                // Negative codes from SumOfPrices have already shown their own message, so only
                // real totals are shown here.
                if (dOut >= 0)
                {
                    MessageBox.Show("Zbroj je: \n\r" + dOut.ToString(), "INFO");
                }
            }
            // Clear table out (key=F7)
            if (e.KeyCode == System.Windows.Forms.Keys.F7 && File.Exists(Program.setPostavke.Paths.DBPath.ToString()))
            {
                if (MBox.MB("", 4))
                {
                    if (cIP.DeleteAllData(ref _sError))
                    {
                        lblBrojStavki.Text = "Broj stavki: " + cIP.GetNumberOfRecords();
                        lVLastArticle.Items.Clear();
                    }
                    else
                        MBox.MB("Brisanje svih podatka:\n\r" + _sError, 2);
                }
            }
        }

        /// <summary>
        /// Entering the barcode box turns the scanner on and empties the quantity, batch and
        /// description boxes, so any article half entered is dropped. SelectAll lets new typing
        /// replace the old barcode.
        /// </summary>
        private void txtBarkod_GotFocus(object sender, System.EventArgs e)
        {
            this.laser1.ScannerEnabled = true;
            this.txtBoxBatch.Text = this.txtBoxDesc.Text = this.txtKolicina.Text = String.Empty;
            this.txtBoxBatch.Enabled = this.txtKolicina.Enabled = false;
            txtBarkod.SelectAll();
            return;
        }

        /// <summary>
        /// Hides the on-screen keyboard when the name search box loses focus.
        /// </summary>
        private void txtBoxNaziv_LostFocus(object sender, EventArgs e)
        {
            Program.myDevice.SIPHideKeyboard();
        }

        /// <summary>
        /// Shows the on-screen keyboard for typing a name, since names are not scanned.
        /// </summary>
        private void txtBoxNaziv_GotFocus(object sender, EventArgs e)
        {
            Program.myDevice.SIPShowKeyboard();
        }

        private void txtKolicina_GotFocus(object sender, System.EventArgs e)
        {
            // Disable barcode scanner because it could occur in the middle of 
            // filling Qnty (produce wrong data)
            txtKolicina.SelectAll();
            laser1.ScannerEnabled = false;
        }

        /// <summary>
        /// Esc clears the box, or, if it is already empty, returns to the barcode box and ends any
        /// PREGLED edit. Enter turns a comma into a point and checks the value with
        /// IsPositiveDecimal against the configured integer and decimal digit counts. It then
        /// inserts a new record, or, when bPregled is set, updates or deletes cIP.Id.
        /// </summary>
        private void txtKolicina_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            string _sError = "OK";
            if (e.KeyChar == (char)27)
            {
                if (((TextBox)sender).Text != "")
                {
                    ((TextBox)sender).Text = "";
                }
                else
                {
                    // Leaving the quantity box also ends an edit started in PREGLED
                    bPregled = false;
                    txtKolicina.Enabled = false;
                    txtBarkod.Enabled = true;
                    txtBarkod.Focus();
                }
            }
            else
                if (e.KeyChar == (char)13)
            {
                if (txtKolicina.TextLength > 0)
                {
                    // Check if textbox has "," (confict with data storage)
                    int nRetPos = txtKolicina.Text.Trim().IndexOf(',');
                    if (nRetPos >= 0)
                    {
                        // Example: "2,5" becomes "2.5". The stored quantity always uses a point,
                        // which SumOfPrices reads with InvariantCulture.
                        txtKolicina.Text = txtKolicina.Text.Replace(',', '.');
                    }

                    if (Util.IsPositiveDecimal(txtKolicina.Text.Trim(), Program.setfileSistemDef.OUT_QNTY_INTEGER_LEN, Program.setfileSistemDef.OUT_QNTY_DECIMAL_LEN))
                    {
                        // The insert path runs for a fresh entry. bUnosByNaziv is normally already
                        // cleared by the tab handler by the time Enter is pressed.
                        if (!bPregled || bUnosByNaziv)
                        {
                            if (Convert.ToDouble(this.txtKolicina.Text) <= 0.0)
                            {
                                MBox.MB("", 1);
                                EnableKolicinaBox();
                            }
                            else if (this.checkBoxBatch.Checked)
                            {
                                EnableBatchBox();
                            }
                            else
                            {
                                if (cIP.InsertNewRecord(this.txtBarkod.Text, this.txtKolicina.Text, cUTmp.Sifra, cUTmp.Naziv, cUTmp.Jedinica_mjere, cUTmp.Zaliha, cUTmp.Cijena, String.Empty, ref _sError))
                                {
                                    FillLastArticle(txtKolicina.Text.Trim(), txtBoxBatch.Text.Trim());
                                    EnableBarcodeBox();
                                }
                                else
                                {
                                    MBox.MB("Unos novog sloga nije uspio !\n\r" + _sError, 2);
                                }
                                EnableBarcodeBox();
                            }
                        }
                        else
                        {
                            // The edit path clears bPregled first, so a later Enter cannot act on
                            // the same record again.
                            bPregled = false;
                            // A quantity of zero that IsPositiveDecimal accepted asks whether to
                            // delete the record; it is deleted only if MBox.MB returns true.
                            // Afterwards the last-article row is rebuilt without a quantity.
                            if (Convert.ToDouble(txtKolicina.Text) == 0.0)
                            {
                                if (MBox.MB("", 3))
                                {
                                    if (!cIP.DeleteRecord(cIP.Id, ref _sError))
                                    {
                                        MBox.MB("Brisanje sloga neuspješno!\n\r" + _sError, 2);
                                    }
                                }
                                this.EnableBarcodeBox();
                                FillLastArticle(String.Empty, String.Empty);
                                // The Tag lets lVLastArticle_ItemActivate delete this exact record
                                // instead of the newest one.
                                lVLastArticle.Items[0].Tag = cIP.Id;
                            }
                            else
                            {
                                // Only the quantity of the record is changed. Its barcode, article
                                // data and batch stay as stored.
                                if (cIP.UpdateRecordById(cIP.Id, txtKolicina.Text.Trim(), ref _sError))
                                {
                                    FillLastArticle(txtKolicina.Text.Trim(), txtBoxBatch.Text.Trim());
                                    lVLastArticle.Items[0].Tag = cIP.Id;
                                    EnableBarcodeBox();
                                }
                                else
                                {
                                    MBox.MB("Promjena sloga neuspješno!\n\r" + _sError, 2);
                                }
                            }
                        }
                    }
                    else
                    {
                        MBox.MB("", 1);
                        EnableKolicinaBox();
                    }
                }
            }
        }

        /// <summary>
        /// Selects the batch text so a scan or new typing replaces it, and turns the scanner on for
        /// batch barcodes.
        /// </summary>
        private void txtBoxBatch_GotFocus(object sender, System.EventArgs e)
        {
            this.txtBoxBatch.SelectAll();
            laser1.ScannerEnabled = true;
            return;
        }

        /// <summary>
        /// Esc clears the box, or, if it is already empty, goes back to the quantity box. Enter
        /// with an empty box does nothing. Otherwise a batch of up to OUT_BATCH_LEN characters is
        /// inserted together with the quantity. Example: with OUT_BATCH_LEN 10, an 11-character
        /// batch is rejected and the box is focused again.
        /// </summary>
        private void txtBoxBatch_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            string _sError = "OK";
            if (e.KeyChar == (char)27)
            {
                if (((TextBox)sender).Text != "")
                {
                    ((TextBox)sender).Text = "";
                }
                else
                {
                    txtBoxBatch.Enabled = false;
                    txtKolicina.Enabled = true;
                    txtKolicina.Focus();
                }
            }
            else
                if (e.KeyChar == (char)13)
            {
                if (txtBoxBatch.TextLength > 0)
                {
                    if (txtBoxBatch.TextLength <= Program.setfileSistemDef.OUT_BATCH_LEN)
                    {
                        if (cIP.InsertNewRecord(this.txtBarkod.Text, this.txtKolicina.Text, cUTmp.Sifra, cUTmp.Naziv, cUTmp.Jedinica_mjere, cUTmp.Zaliha, cUTmp.Cijena, this.txtBoxBatch.Text, ref _sError))
                        {
                            FillLastArticle(txtKolicina.Text.Trim(), txtBoxBatch.Text.Trim());
                            EnableBarcodeBox();
                        }
                        else
                            MBox.MB("Unos novog sloga nije uspio !\n\r" + _sError, 2);
                    }
                    else
                    {
                        MBox.MB("Kriva duljina batch-a !\n\r" + _sError, 2);
                        EnableBatchBox();
                    }

                }

            }
        }

        /// <summary>
        /// Esc clears the search text, or, if it is already empty, returns to UNOS. Enter runs the
        /// search only when some text was typed.
        /// </summary>
        private void txtBoxNaziv_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)27)
            {
                if (((TextBox)sender).Text != "")
                {
                    ((TextBox)sender).Text = "";
                }
                else
                {
                    this.tabControl1.SelectedIndex = 0;
                }
            }
            else
                if (e.KeyChar == (char)13)
                {
                    if (txtBoxNaziv.TextLength > 0)
                    {
                        FillFoundNaziv();
                    }
                }

        }

        /// <summary>
        /// Any change of the quantity checkbox resets the entry first. Unticked, it then locks the
        /// quantity at 1.
        /// </summary>
        private void checkBoxQnty_CheckStateChanged(object sender, System.EventArgs e)
        {
            this.EnableBarcodeBox();
            if (checkBoxQnty.CheckState == CheckState.Unchecked)
            {
                this.txtKolicina.Text = "1";
                this.txtKolicina.Enabled = false;
            }
        }

        /// <summary>
        /// Any change of the batch checkbox resets the entry. Unticked, it empties and locks the
        /// batch box.
        /// </summary>
        private void checkBoxBatch_CheckStateChanged(object sender, System.EventArgs e)
        {
            this.EnableBarcodeBox();
            if (checkBoxBatch.CheckState == CheckState.Unchecked)
            {
                this.txtBoxBatch.Text = String.Empty;
                this.txtBoxBatch.Enabled = false;
            }
        }
        /// <summary>
        /// Starts editing the double-clicked record. The row's cells are copied by column position,
        /// as built in CreateDataGridPregled: Id 0, Sifra 1, Kolicina 2, Naziv 3, Cijena 4, Barcode
        /// 5, JM 6, Zaliha 7, Batch 9. Then bPregled is set and the form returns to UNOS, where the
        /// tab handler opens the quantity box.
        /// </summary>
        private void dgPregled_DoubleClick(object sender, System.EventArgs e)
        {
            if (Convert.ToInt32(cIP.GetNumberOfRecords()) <= 0)
            {
                tabControl1.SelectedIndex = 0;
                return;
            }
            // An edit is only a new quantity typed into the quantity box, so editing is refused
            // while that box is turned off.
            if (checkBoxQnty.CheckState == CheckState.Unchecked)
            {
                MessageBox.Show("Da bi mogli izmjeniti slog nužno je omogućiti unos količine! Uključite checkbox za količinu.", "INFO");
                tabControl1.SelectedIndex = 0;
                return;
            }
            try
            {
                DataGridCell cell = this.dgPregled.CurrentCell;
                // Casting to int and string means the bound values must be of those types. Any
                // other value throws, and the catch shows and logs it.
                cIP.Id = (int)dgPregled[cell.RowNumber, 0];
                // The edited row is the article then shown as the last one
                cUTmp = new clsUlazniPodaci();
                cUTmp.Sifra = (string)dgPregled[cell.RowNumber, 1];
                cUTmp.Naziv = (string)dgPregled[cell.RowNumber, 3];
                cUTmp.Cijena = (string)dgPregled[cell.RowNumber, 4];
                cUTmp.Jedinica_mjere = (string)dgPregled[cell.RowNumber, 6];
                cUTmp.Zaliha = (string)dgPregled[cell.RowNumber, 7];
                txtBarkod.Text = (string)dgPregled[cell.RowNumber, 5];
                txtKolicina.Text = (string)dgPregled[cell.RowNumber, 2];
                txtBoxDesc.Text = (string)dgPregled[cell.RowNumber, 3];
                // Cijena
                if (Program.setfileSistemDef.IN_CIJENA_LEN > 0 && !String.IsNullOrEmpty((string)dgPregled[cell.RowNumber, 4]))
                {
                    txtBoxDesc.Text = txtBoxDesc.Text + "\r\nCijena: " + (string)dgPregled[cell.RowNumber, 4];
                }
                // IntSifra
                if (Program.setfileSistemDef.IN_INTSIF_LEN > 0 && !String.IsNullOrEmpty((string)dgPregled[cell.RowNumber, 1]))
                {
                    txtBoxDesc.Text = txtBoxDesc.Text + "\r\nIntŠif: " + (string)dgPregled[cell.RowNumber, 1];
                }
                // JM
                if (Program.setfileSistemDef.IN_JM_LEN > 0 && !String.IsNullOrEmpty((string)dgPregled[cell.RowNumber, 6]))
                {
                    txtBoxDesc.Text = txtBoxDesc.Text + "\r\nJM: " + (string)dgPregled[cell.RowNumber, 6];
                }
                // Zaliha
                if (Program.setfileSistemDef.IN_ZALIHA_LEN > 0 && !String.IsNullOrEmpty((string)dgPregled[cell.RowNumber, 7]))
                {
                    txtBoxDesc.Text = txtBoxDesc.Text + "\r\nZaliha: " + (string)dgPregled[cell.RowNumber, 7];
                }
                // Batch
                if (Program.setfileSistemDef.OUT_BATCH_LEN > 0 && !String.IsNullOrEmpty((string)dgPregled[cell.RowNumber, 9]))
                {
                    txtBoxBatch.Text = (string)dgPregled[cell.RowNumber, 9];
                }
                // Set after every cell has been read. An exception earlier leaves bPregled unset
                // and the form stays on PREGLED.
                bPregled = true;
                this.tabControl1.SelectedIndex = 0;
            }
            catch (Exception err)
            {
                MBox.MB(err.Message, 2);
                Log.Add(err, "dgPregled_DoubleClick()");
            }
        }

        /// <summary>
        /// Selects the whole row whenever the current cell moves, so the selection follows the row
        /// that a double click will edit.
        /// </summary>
        private void dgPregled_CurrentCellChanged(object sender, System.EventArgs e)
        {
            dgPregled.Select(this.dgPregled.CurrentRowIndex);
        }

        /// <summary>
        /// Esc in the PREGLED grid returns to the entry tab.
        /// </summary>
        private void dgPregled_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.tabControl1.SelectedIndex = 0;
            }
        }
        // Laser read
        private void laser1_GoodReadEvent(ScannerEngine sender)
        {
            // The lock keeps a second read from entering while the first is still doing its lookup
            // and insert.
            lock (this.obj)
            {
                if (dgPregled.Focused)
                {
                    return;
                }
                if (txtKolicina.Focused)
                {
                    return;
                }
                if (!String.IsNullOrEmpty(sender.BarcodeDataAsText) && (sender.BarcodeDataAsText.Length <= Program.setfileSistemDef.IN_BARCODE_LEN))
                    if (txtBarkod.Focused)
                    {
                        txtBarkod.Text = sender.BarcodeDataAsText;
                        txtBarkod_KeyPress(this.txtBarkod, new System.Windows.Forms.KeyPressEventArgs((char)13));
                        return;
                    }
                // Example: with OUT_BATCH_LEN 10, a 12-character scan while the batch box has
                // focus skips this branch and triggers the wrong-length message.
                if (!String.IsNullOrEmpty(sender.BarcodeDataAsText) && (sender.BarcodeDataAsText.Length <= Program.setfileSistemDef.OUT_BATCH_LEN))
                    if (txtBoxBatch.Focused)
                    {
                        txtBoxBatch.Text = sender.BarcodeDataAsText;
                        txtBoxBatch_KeyPress(this.txtBoxBatch, new System.Windows.Forms.KeyPressEventArgs((char)13));
                        return;
                    }
                // Ukoliko GoodRead nije tada je krivi barkod bio
                MessageBox.Show("KRIVA DULJINA BARCODA !", "INFO");
                this.EnableBarcodeBox();
            }
        }

        /// <summary>
        /// Esc in the ISTI grid returns to the entry tab.
        /// </summary>
        private void dgIstiArtikli_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.tabControl1.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Selects the whole row when the current cell moves, as for PREGLED.
        /// </summary>
        private void dgIstiArtikli_CurrentCellChanged(object sender, System.EventArgs e)
        {
            dgIstiArtikli.Select(this.dgIstiArtikli.CurrentRowIndex);
        }

        /// <summary>
        /// Takes the chosen duplicate row by position (Id 0, Barcode 1, Naziv 2, Sifra 3, Cijena 4)
        /// into txtBarkod, the description and a fresh cUTmp. It sets bIstiArtikal and bPregled
        /// together, so the tab handler opens the quantity box and clears both, and Enter then
        /// inserts a new record. Code and price are added only when present, and price only when
        /// configured.
        /// </summary>
        private void dgIstiArtikli_DoubleClick(object sender, System.EventArgs e)
        {
            try
            {
                DataGridCell cell = this.dgIstiArtikli.CurrentCell;
                cIP.Id = (int)dgIstiArtikli[cell.RowNumber, 0];
                txtBarkod.Text = (string)dgIstiArtikli[cell.RowNumber, 1];
                txtBoxDesc.Text = (string)dgIstiArtikli[cell.RowNumber, 2] + "\r\n";
                cUTmp = new clsUlazniPodaci();
                cUTmp.Naziv = (string)dgIstiArtikli[cell.RowNumber, 2];
                // Sifra
                if (!String.IsNullOrEmpty((string)dgIstiArtikli[cell.RowNumber, 3]))
                {
                    txtBoxDesc.Text = txtBoxDesc.Text + "IntŠif: " + (string)dgIstiArtikli[cell.RowNumber, 3] + "\r\n";
                    cUTmp.Sifra = (string)dgIstiArtikli[cell.RowNumber, 3];
                }
                // Cijena
                if (Program.setfileSistemDef.IN_CIJENA_LEN > 0 && !String.IsNullOrEmpty((string)dgIstiArtikli[cell.RowNumber, 4]))
                {
                    txtBoxDesc.Text = txtBoxDesc.Text + "Cijena: " + (string)dgIstiArtikli[cell.RowNumber, 4];
                    cUTmp.Cijena = (string)dgIstiArtikli[cell.RowNumber, 4];
                }

                this.bIstiArtikal = true;
                this.bPregled = true;
                // Change tab
                this.tabControl1.SelectedIndex = 0;
            }
            catch (Exception err)
            {
                // On failure the form stays on ISTI with bUsaoUDuplikate cleared, so switching
                // tabs can no longer return to this page.
                bUsaoUDuplikate = false;
                MBox.MB(err.Message, 2);
                Log.Add(err, "dgIstiArtikli_DoubleClick()");
            }
        }

        /// <summary>
        /// KeyPreview is on, so the form sees Esc before the focused control and can leave the ISTI
        /// page from any control on it.
        /// </summary>
        private void frmInventura2_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape && tabControl1.TabPages[tabControl1.SelectedIndex].Name == "tabPage_MultiArticle")
            {
                this.tabControl1.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Releases the designer's component container, then lets the base form dispose its
            // controls.
            if( disposing )
            {
                if (components != null) 
                {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Designer layout. The pages are added in the order Unos, Pregled, Naziv, MultiArticle,
        /// which fixes the indexes used in Load and in the tab changes. The scanner starts disabled
        /// with a 2500 ms scan timeout, and KeyPreview lets the form's KeyDown see keys first.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabPage_Pregled = new System.Windows.Forms.TabPage();
            this.dgPregled = new System.Windows.Forms.DataGrid();
            this.lblMessage = new System.Windows.Forms.Label();
            this.tabPage_Unos = new System.Windows.Forms.TabPage();
            this.checkBoxBatch = new System.Windows.Forms.CheckBox();
            this.txtBoxBatch = new System.Windows.Forms.TextBox();
            this.checkBoxQnty = new System.Windows.Forms.CheckBox();
            this.lblBatch = new System.Windows.Forms.Label();
            this.rBSifra = new System.Windows.Forms.RadioButton();
            this.rbBC = new System.Windows.Forms.RadioButton();
            this.txtBoxDesc = new System.Windows.Forms.TextBox();
            this.txtBarkod = new System.Windows.Forms.TextBox();
            this.lVLastArticle = new System.Windows.Forms.ListView();
            this.Barcode = new System.Windows.Forms.ColumnHeader();
            this.Qnty = new System.Windows.Forms.ColumnHeader();
            this.Naziv = new System.Windows.Forms.ColumnHeader();
            this.Sifra = new System.Windows.Forms.ColumnHeader();
            this.Cijena = new System.Windows.Forms.ColumnHeader();
            this.Batch = new System.Windows.Forms.ColumnHeader();
            this.JM = new System.Windows.Forms.ColumnHeader();
            this.Zaliha = new System.Windows.Forms.ColumnHeader();
            this.lblBrojStavki = new System.Windows.Forms.Label();
            this.txtKolicina = new System.Windows.Forms.TextBox();
            this.lblQnty = new System.Windows.Forms.Label();
            this.lblBarcode = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_Naziv = new System.Windows.Forms.TabPage();
            this.rbUnutar = new System.Windows.Forms.RadioButton();
            this.rbPocetak = new System.Windows.Forms.RadioButton();
            this.lblMessageNaziv = new System.Windows.Forms.Label();
            this.sortListViewNaziv = new SortListViewControl.SortListView();
            this.txtBoxNaziv = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage_MultiArticle = new System.Windows.Forms.TabPage();
            this.dgIstiArtikli = new System.Windows.Forms.DataGrid();
            this.menuItemObrisiStavku = new System.Windows.Forms.MenuItem();
            this.laser1 = new datalogic.datacapture.Laser();
            this.batteryStatus1 = new Misafen.Controls.BatteryStatusBar();
            this.batteryStatusBar1 = new Misafen.Controls.BatteryStatusBar();
            this.sat1 = new Misafen.Controls.Sat();
            this.tabPage_Pregled.SuspendLayout();
            this.tabPage_Unos.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage_Naziv.SuspendLayout();
            this.tabPage_MultiArticle.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPage_Pregled
            // 
            this.tabPage_Pregled.BackColor = System.Drawing.Color.LightBlue;
            this.tabPage_Pregled.Controls.Add(this.dgPregled);
            this.tabPage_Pregled.Controls.Add(this.lblMessage);
            this.tabPage_Pregled.Location = new System.Drawing.Point(4, 25);
            this.tabPage_Pregled.Name = "tabPage_Pregled";
            this.tabPage_Pregled.Size = new System.Drawing.Size(227, 239);
            this.tabPage_Pregled.Text = "PREGLED";
            // 
            // dgPregled
            // 
            this.dgPregled.BackgroundColor = System.Drawing.Color.LightBlue;
            this.dgPregled.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgPregled.Location = new System.Drawing.Point(0, 0);
            this.dgPregled.Name = "dgPregled";
            this.dgPregled.Size = new System.Drawing.Size(227, 239);
            this.dgPregled.TabIndex = 2;
            this.dgPregled.DoubleClick += new System.EventHandler(this.dgPregled_DoubleClick);
            this.dgPregled.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgPregled_KeyDown);
            this.dgPregled.CurrentCellChanged += new System.EventHandler(this.dgPregled_CurrentCellChanged);
            // 
            // lblMessage
            // 
            this.lblMessage.BackColor = System.Drawing.Color.DarkCyan;
            this.lblMessage.Location = new System.Drawing.Point(28, 166);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(177, 70);
            this.lblMessage.Text = "label1";
            this.lblMessage.Visible = false;
            // 
            // tabPage_Unos
            // 
            this.tabPage_Unos.BackColor = System.Drawing.Color.LightSteelBlue;
            this.tabPage_Unos.Controls.Add(this.checkBoxBatch);
            this.tabPage_Unos.Controls.Add(this.txtBoxBatch);
            this.tabPage_Unos.Controls.Add(this.checkBoxQnty);
            this.tabPage_Unos.Controls.Add(this.lblBatch);
            this.tabPage_Unos.Controls.Add(this.rBSifra);
            this.tabPage_Unos.Controls.Add(this.rbBC);
            this.tabPage_Unos.Controls.Add(this.txtBoxDesc);
            this.tabPage_Unos.Controls.Add(this.txtBarkod);
            this.tabPage_Unos.Controls.Add(this.lVLastArticle);
            this.tabPage_Unos.Controls.Add(this.lblBrojStavki);
            this.tabPage_Unos.Controls.Add(this.txtKolicina);
            this.tabPage_Unos.Controls.Add(this.lblQnty);
            this.tabPage_Unos.Controls.Add(this.lblBarcode);
            this.tabPage_Unos.Location = new System.Drawing.Point(4, 25);
            this.tabPage_Unos.Name = "tabPage_Unos";
            this.tabPage_Unos.Size = new System.Drawing.Size(227, 239);
            this.tabPage_Unos.Text = "UNOS";
            // 
            // checkBoxBatch
            // 
            this.checkBoxBatch.Location = new System.Drawing.Point(202, 146);
            this.checkBoxBatch.Name = "checkBoxBatch";
            this.checkBoxBatch.Size = new System.Drawing.Size(23, 20);
            this.checkBoxBatch.TabIndex = 3;
            this.checkBoxBatch.CheckStateChanged += new System.EventHandler(this.checkBoxBatch_CheckStateChanged);
            // 
            // txtBoxBatch
            // 
            this.txtBoxBatch.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.txtBoxBatch.Location = new System.Drawing.Point(59, 144);
            this.txtBoxBatch.Name = "txtBoxBatch";
            this.txtBoxBatch.Size = new System.Drawing.Size(139, 23);
            this.txtBoxBatch.TabIndex = 2;
            this.txtBoxBatch.Text = "txtBatch";
            this.txtBoxBatch.GotFocus += new System.EventHandler(this.txtBoxBatch_GotFocus);
            this.txtBoxBatch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxBatch_KeyPress);
            // 
            // checkBoxQnty
            // 
            this.checkBoxQnty.Location = new System.Drawing.Point(202, 117);
            this.checkBoxQnty.Name = "checkBoxQnty";
            this.checkBoxQnty.Size = new System.Drawing.Size(20, 20);
            this.checkBoxQnty.TabIndex = 2;
            this.checkBoxQnty.CheckStateChanged += new System.EventHandler(this.checkBoxQnty_CheckStateChanged);
            // 
            // lblBatch
            // 
            this.lblBatch.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblBatch.Location = new System.Drawing.Point(4, 144);
            this.lblBatch.Name = "lblBatch";
            this.lblBatch.Size = new System.Drawing.Size(58, 20);
            this.lblBatch.Text = "Batch:";
            // 
            // rBSifra
            // 
            this.rBSifra.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.rBSifra.Location = new System.Drawing.Point(186, 0);
            this.rBSifra.Name = "rBSifra";
            this.rBSifra.Size = new System.Drawing.Size(32, 20);
            this.rBSifra.TabIndex = 54;
            this.rBSifra.Text = "Š";
            this.rBSifra.CheckedChanged += new System.EventHandler(this.rbBC_CheckedChanged);
            // 
            // rbBC
            // 
            this.rbBC.BackColor = System.Drawing.Color.LawnGreen;
            this.rbBC.Checked = true;
            this.rbBC.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.rbBC.Location = new System.Drawing.Point(125, 0);
            this.rbBC.Name = "rbBC";
            this.rbBC.Size = new System.Drawing.Size(32, 20);
            this.rbBC.TabIndex = 53;
            this.rbBC.Text = "B";
            this.rbBC.CheckedChanged += new System.EventHandler(this.rbBC_CheckedChanged);
            // 
            // txtBoxDesc
            // 
            this.txtBoxDesc.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.txtBoxDesc.Location = new System.Drawing.Point(4, 51);
            this.txtBoxDesc.Multiline = true;
            this.txtBoxDesc.Name = "txtBoxDesc";
            this.txtBoxDesc.ReadOnly = true;
            this.txtBoxDesc.Size = new System.Drawing.Size(214, 60);
            this.txtBoxDesc.TabIndex = 42;
            this.txtBoxDesc.Text = "txtBoxDesc";
            // 
            // txtBarkod
            // 
            this.txtBarkod.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.txtBarkod.Location = new System.Drawing.Point(59, 23);
            this.txtBarkod.Name = "txtBarkod";
            this.txtBarkod.Size = new System.Drawing.Size(159, 23);
            this.txtBarkod.TabIndex = 37;
            this.txtBarkod.Text = "txtBarkod";
            this.txtBarkod.GotFocus += new System.EventHandler(this.txtBarkod_GotFocus);
            this.txtBarkod.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBarkod_KeyPress);
            this.txtBarkod.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBarkod_KeyDown);
            // 
            // lVLastArticle
            // 
            this.lVLastArticle.Columns.Add(this.Barcode);
            this.lVLastArticle.Columns.Add(this.Qnty);
            this.lVLastArticle.Columns.Add(this.Naziv);
            this.lVLastArticle.Columns.Add(this.Sifra);
            this.lVLastArticle.Columns.Add(this.Cijena);
            this.lVLastArticle.Columns.Add(this.Batch);
            this.lVLastArticle.Columns.Add(this.JM);
            this.lVLastArticle.Columns.Add(this.Zaliha);
            this.lVLastArticle.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lVLastArticle.ForeColor = System.Drawing.Color.SteelBlue;
            this.lVLastArticle.FullRowSelect = true;
            this.lVLastArticle.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lVLastArticle.Location = new System.Drawing.Point(2, 174);
            this.lVLastArticle.Name = "lVLastArticle";
            this.lVLastArticle.Size = new System.Drawing.Size(222, 62);
            this.lVLastArticle.TabIndex = 25;
            this.lVLastArticle.View = System.Windows.Forms.View.Details;
            this.lVLastArticle.ItemActivate += new System.EventHandler(this.lVLastArticle_ItemActivate);
            // 
            // Barcode
            // 
            this.Barcode.Text = "Barcode";
            this.Barcode.Width = 130;
            // 
            // Qnty
            // 
            this.Qnty.Text = "Količ.";
            this.Qnty.Width = 80;
            // 
            // Naziv
            // 
            this.Naziv.Text = "Naziv";
            this.Naziv.Width = 60;
            // 
            // Sifra
            // 
            this.Sifra.Text = "IntŠifra";
            this.Sifra.Width = 60;
            // 
            // Cijena
            // 
            this.Cijena.Text = "Cijena";
            this.Cijena.Width = 60;
            // 
            // Batch
            // 
            this.Batch.Text = "Batch";
            this.Batch.Width = 60;
            // 
            // JM
            // 
            this.JM.Text = "JM";
            this.JM.Width = 60;
            // 
            // Zaliha
            // 
            this.Zaliha.Text = "Zaliha";
            this.Zaliha.Width = 60;
            // 
            // lblBrojStavki
            // 
            this.lblBrojStavki.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblBrojStavki.Location = new System.Drawing.Point(3, 5);
            this.lblBrojStavki.Name = "lblBrojStavki";
            this.lblBrojStavki.Size = new System.Drawing.Size(134, 20);
            this.lblBrojStavki.Text = "Broj stavki:";
            // 
            // txtKolicina
            // 
            this.txtKolicina.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.txtKolicina.Location = new System.Drawing.Point(59, 117);
            this.txtKolicina.Name = "txtKolicina";
            this.txtKolicina.Size = new System.Drawing.Size(139, 23);
            this.txtKolicina.TabIndex = 16;
            this.txtKolicina.Text = "txtKolicina";
            this.txtKolicina.GotFocus += new System.EventHandler(this.txtKolicina_GotFocus);
            this.txtKolicina.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtKolicina_KeyPress);
            // 
            // lblQnty
            // 
            this.lblQnty.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblQnty.Location = new System.Drawing.Point(4, 120);
            this.lblQnty.Name = "lblQnty";
            this.lblQnty.Size = new System.Drawing.Size(36, 20);
            this.lblQnty.Text = "Kol:";
            // 
            // lblBarcode
            // 
            this.lblBarcode.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblBarcode.Location = new System.Drawing.Point(2, 28);
            this.lblBarcode.Name = "lblBarcode";
            this.lblBarcode.Size = new System.Drawing.Size(52, 19);
            this.lblBarcode.Text = "BC:";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage_Unos);
            this.tabControl1.Controls.Add(this.tabPage_Pregled);
            this.tabControl1.Controls.Add(this.tabPage_Naziv);
            this.tabControl1.Controls.Add(this.tabPage_MultiArticle);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(235, 268);
            this.tabControl1.TabIndex = 1;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage_Naziv
            // 
            this.tabPage_Naziv.Controls.Add(this.rbUnutar);
            this.tabPage_Naziv.Controls.Add(this.rbPocetak);
            this.tabPage_Naziv.Controls.Add(this.lblMessageNaziv);
            this.tabPage_Naziv.Controls.Add(this.sortListViewNaziv);
            this.tabPage_Naziv.Controls.Add(this.txtBoxNaziv);
            this.tabPage_Naziv.Controls.Add(this.label1);
            this.tabPage_Naziv.Location = new System.Drawing.Point(4, 25);
            this.tabPage_Naziv.Name = "tabPage_Naziv";
            this.tabPage_Naziv.Size = new System.Drawing.Size(227, 239);
            this.tabPage_Naziv.Text = "TRAŽI NAZ.";
            // 
            // rbUnutar
            // 
            this.rbUnutar.Location = new System.Drawing.Point(127, 28);
            this.rbUnutar.Name = "rbUnutar";
            this.rbUnutar.Size = new System.Drawing.Size(100, 20);
            this.rbUnutar.TabIndex = 5;
            this.rbUnutar.Text = "Unutar";
            // 
            // rbPocetak
            // 
            this.rbPocetak.Checked = true;
            this.rbPocetak.Location = new System.Drawing.Point(4, 28);
            this.rbPocetak.Name = "rbPocetak";
            this.rbPocetak.Size = new System.Drawing.Size(100, 20);
            this.rbPocetak.TabIndex = 4;
            this.rbPocetak.Text = "Od počet.";
            // 
            // lblMessageNaziv
            // 
            this.lblMessageNaziv.Location = new System.Drawing.Point(48, 133);
            this.lblMessageNaziv.Name = "lblMessageNaziv";
            this.lblMessageNaziv.Size = new System.Drawing.Size(120, 46);
            this.lblMessageNaziv.Text = "Msg";
            this.lblMessageNaziv.Visible = false;
            // 
            // sortListViewNaziv
            // 
            this.sortListViewNaziv.Location = new System.Drawing.Point(0, 51);
            this.sortListViewNaziv.Name = "sortListViewNaziv";
            this.sortListViewNaziv.Size = new System.Drawing.Size(224, 185);
            this.sortListViewNaziv.TabIndex = 2;
            this.sortListViewNaziv.View = System.Windows.Forms.View.Details;
            this.sortListViewNaziv.ItemActivate += new System.EventHandler(this.sortListViewNaziv_ItemActivate);
            // 
            // txtBoxNaziv
            // 
            this.txtBoxNaziv.Location = new System.Drawing.Point(48, 4);
            this.txtBoxNaziv.Name = "txtBoxNaziv";
            this.txtBoxNaziv.Size = new System.Drawing.Size(176, 23);
            this.txtBoxNaziv.TabIndex = 1;
            this.txtBoxNaziv.GotFocus += new System.EventHandler(this.txtBoxNaziv_GotFocus);
            this.txtBoxNaziv.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxNaziv_KeyPress);
            this.txtBoxNaziv.LostFocus += new System.EventHandler(this.txtBoxNaziv_LostFocus);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 20);
            this.label1.Text = "Naziv:";
            // 
            // tabPage_MultiArticle
            // 
            this.tabPage_MultiArticle.Controls.Add(this.dgIstiArtikli);
            this.tabPage_MultiArticle.Location = new System.Drawing.Point(4, 25);
            this.tabPage_MultiArticle.Name = "tabPage_MultiArticle";
            this.tabPage_MultiArticle.Size = new System.Drawing.Size(227, 239);
            this.tabPage_MultiArticle.Text = "ISTI";
            // 
            // dgIstiArtikli
            // 
            this.dgIstiArtikli.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
            this.dgIstiArtikli.Location = new System.Drawing.Point(0, 0);
            this.dgIstiArtikli.Name = "dgIstiArtikli";
            this.dgIstiArtikli.Size = new System.Drawing.Size(227, 236);
            this.dgIstiArtikli.TabIndex = 0;
            this.dgIstiArtikli.DoubleClick += new System.EventHandler(this.dgIstiArtikli_DoubleClick);
            this.dgIstiArtikli.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgIstiArtikli_KeyDown);
            this.dgIstiArtikli.CurrentCellChanged += new System.EventHandler(this.dgIstiArtikli_CurrentCellChanged);
            // 
            // menuItemObrisiStavku
            // 
            this.menuItemObrisiStavku.Text = "";
            // 
            // laser1
            // 
            this.laser1.ApplyDesignTimeConfiguration = false;
            this.laser1.ScannerEnabled = false;
            this.laser1.ScanTimeout = 2500;
            this.laser1.GoodReadEvent += new datalogic.datacapture.ScannerEngine.LaserEventHandler(this.laser1_GoodReadEvent);
            // 
            // batteryStatus1
            // 
            this.batteryStatus1.Location = new System.Drawing.Point(210, 310);
            this.batteryStatus1.Name = "batteryStatus1";
            this.batteryStatus1.Size = new System.Drawing.Size(200, 200);
            this.batteryStatus1.TabIndex = 0;
            // 
            // batteryStatusBar1
            // 
            this.batteryStatusBar1.Location = new System.Drawing.Point(132, 270);
            this.batteryStatusBar1.Name = "batteryStatusBar1";
            this.batteryStatusBar1.Size = new System.Drawing.Size(99, 18);
            this.batteryStatusBar1.TabIndex = 2;
            this.batteryStatusBar1.Text = "batteryStatusBar1";
            // 
            // sat1
            // 
            this.sat1.Location = new System.Drawing.Point(0, 270);
            this.sat1.Name = "sat1";
            this.sat1.Size = new System.Drawing.Size(126, 18);
            this.sat1.TabIndex = 3;
            // 
            // frmInventura2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.Controls.Add(this.sat1);
            this.Controls.Add(this.batteryStatusBar1);
            this.Controls.Add(this.tabControl1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInventura2";
            this.Text = "Inventura 2";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmInventura2_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmInventura2_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmInventura2_KeyDown);
            this.tabPage_Pregled.ResumeLayout(false);
            this.tabPage_Unos.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage_Naziv.ResumeLayout(false);
            this.tabPage_MultiArticle.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
