/*
 * Serves both as the record type for rows of the artikli_ulaz table and as the service that
 * queries it through SqliteHelper. A caller opens the database with OpenUlazConn, runs lookups on
 * that same instance, then calls CloseUlazConn. Each lookup doubles single quotes in the search
 * text, builds SQL for the chosen nMode, reads rows through the myDataReader field into new
 * instances and closes the reader in finally. Failures return a null list with the message in
 * sError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using Misafen.Data.Sqlite;
using System.Windows.Forms;
using Misafen.Configuration;


namespace Misafen.clsUlazniPodaci
{
    public class clsUlazniPodaci
    {
        /// <summary>
        /// Each instance, including every record built by the lookups, constructs its own helper;
        /// lookups use this instance's helper, so it must be the one opened by OpenUlazConn.
        /// </summary>
        SqliteHelper dh = new SqliteHelper();
        /// <summary>
        /// Shared by both lookups and set back to null in their finally blocks, so no reader is
        /// kept between calls.
        /// </summary>
        SQLiteDataReader myDataReader;
        string sifraArtikla=string.Empty;
        string barcodeArtikla=string.Empty;
        string nazivArtikla=string.Empty;
        string jedinicaMjere=string.Empty;
        string zaliha=string.Empty;
        string cijenaArtikla=string.Empty;
        List<clsUlazniPodaci> lstUlazPodaci = new List<clsUlazniPodaci>();
        int iRecId;
    /// <summary>
    /// Must run before either lookup, since they use dh without opening it.
    /// </summary>
    public void OpenUlazConn(string dbFile)
    {
        dh.SetSqliteHelperDB(dbFile);
        dh.OpenConn();
    }
    public void CloseUlazConn(string dbFile)
    {
        dh.CloseConn();
    }
    public clsUlazniPodaci()
        {
        }

        #region Properties
        public int Id { get => iRecId; set => iRecId = value; }
        public string Sifra { get => sifraArtikla; set => sifraArtikla = value; }
        public string Barcode { get => barcodeArtikla; set => barcodeArtikla = value; }
        public string Naziv { get => nazivArtikla; set => nazivArtikla = value; }
        public string Jedinica_mjere { get => jedinicaMjere; set => jedinicaMjere = value; }
        public string Zaliha { get => zaliha; set => zaliha = value; }
        public string Cijena { get => cijenaArtikla; set => cijenaArtikla = value; }


        #endregion Properties
        /// <summary>
        /// sError starts as OK and the helper may overwrite it; the return value is the helper's
        /// answer.
        /// </summary>
        public bool CheckIfTableExists(string tableName, ref string sError)
        {
            sError = "OK";
            return dh.CheckIfTableExist(tableName, ref sError);

        }
        //Funkcija dohvaćanja podatka prema bacodu/šifri u količinu i cijenu Primka
        public List<clsUlazniPodaci>   GetDataByBarcodeOrSifra(string searchString, int nMode, ref string sError)
        {
            sError = "OK";
            string sql = string.Empty;
            // Null becomes empty, and each ' is doubled so the text stays inside the SQL literal:
            // ab'c becomes ab''c.
            string safeSearch = (searchString ?? string.Empty).Replace("'", "''");
            List<clsUlazniPodaci> lstUlazPodaci = new List<clsUlazniPodaci>();

            // Mode 0 matches barcode and sorts by name, mode 1 matches sifraArtikla unsorted; any
            // other value leaves sql empty, and that is what DataReader receives.
            if (nMode == 0)  //pretraga po barkodu
            {
                sql = "SELECT id, sifraArtikla, barcodeArtikla,nazivArtikla, cijenaArtikla " +
                    "from artikli_ulaz WHERE barcodeArtikla ='" + safeSearch + "' ORDER BY nazivArtikla";
            }
            if (nMode == 1)  //pretraga po šifri
            {
                sql = "SELECT id, sifraArtikla, barcodeArtikla,nazivArtikla, cijenaArtikla " +
                   "from artikli_ulaz WHERE sifraArtikla ='" + safeSearch + "'";
            }
            try
            {
                myDataReader = dh.DataReader(sql, ref sError);
                // Compared case-insensitively; a helper error returns null, unlike the empty list
                // returned when nothing matches.
                if (sError.ToUpper() != "OK")
                {
                    return null;
                }
                else   // Ako je query izvršen a da se funkcija nije vratila sa return dole ispod reader se pročita
                {
                    if (myDataReader.HasRows)
                    {
                        while (myDataReader.Read())
                        {
                            clsUlazniPodaci clsU = new clsUlazniPodaci();
                            // Convert.ToInt32 throws on a non-numeric or empty id, which the catch
                            // turns into a null result; Jedinica_mjere and Zaliha are not read and
                            // stay empty.
                            clsU.Id = Convert.ToInt32(myDataReader["id"].ToString());
                            clsU.Barcode = myDataReader["barcodeArtikla"].ToString();
                            clsU.Sifra = myDataReader["sifraArtikla"].ToString();
                            clsU.Naziv = myDataReader["nazivArtikla"].ToString();
                            clsU.Cijena = myDataReader["cijenaArtikla"].ToString();
                            lstUlazPodaci.Add(clsU);
                        }
                    }
                    return lstUlazPodaci;
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                return null;
            }
            finally
            { 
                // Runs after the return value is formed, so the list is complete before the reader
                // closes on any exit path.
                if (myDataReader != null)
                {
                    if (!myDataReader.IsClosed)
                    {
                        myDataReader.Close();
                    }
                    myDataReader = null;
                }
            }
        }
        /// <summary>
        /// Mode 0 is a prefix match and mode 1 a substring match: ab gives LIKE 'ab%' or '%ab%'; %
        /// and _ typed by the user act as LIKE wildcards.
        /// </summary>
        public List<clsUlazniPodaci> GetDataByNaziv(string searchString, int nMode, ref string sError)
        {
            sError = "OK";
            string sql = string.Empty;
            string safeSearch = (searchString ?? string.Empty).Replace("'", "''");
            List<clsUlazniPodaci> lstUlazPodaci = new List<clsUlazniPodaci>();
            if (nMode == 0)  //pretraga po počeku naziva
            {
                // id is not selected, so Id stays 0 in these results.
                sql = "SELECT sifraArtikla, barcodeArtikla,nazivArtikla, cijenaArtikla " +
                    "FROM artikli_ulaz WHERE nazivArtikla LIKE '" + safeSearch + "%'";
            }
            if (nMode == 1)  //pretraga po bilo kojem dijelu naziva
            {
                sql = "SELECT sifraArtikla, barcodeArtikla,nazivArtikla, cijenaArtikla " +
                   "FROM artikli_ulaz WHERE nazivArtikla LIKE '%" + safeSearch + "%'";
            }
            try
            {
                // sError from the helper is not inspected here; an exception while reading is
                // caught below and its message replaces sError.
                myDataReader = dh.DataReader(sql, ref sError);
                if (myDataReader.HasRows)
                {
                    while (myDataReader.Read())
                    {
                        clsUlazniPodaci clsU = new clsUlazniPodaci();
                        clsU.Barcode = myDataReader["barcodeArtikla"].ToString();
                        clsU.Sifra = myDataReader["sifraArtikla"].ToString();
                        clsU.Naziv = myDataReader["nazivArtikla"].ToString();
                        clsU.Cijena = myDataReader["cijenaArtikla"].ToString();
                        lstUlazPodaci.Add(clsU);
                    }
                    return lstUlazPodaci;
                }
                else  //DataReader ima 0 redova
                {
                    // No match yields null here, the same as a failure, so callers tell them apart
                    // by sError.
                    return null;
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                return null;
            }
            finally
            {
                if (myDataReader != null)
                {
                    if (!myDataReader.IsClosed)
                    {
                        myDataReader.Close();
                    }
                    myDataReader = null;
                }
            }
        }



    }
}
