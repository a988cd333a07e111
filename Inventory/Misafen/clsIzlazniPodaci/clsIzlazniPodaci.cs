/*
 * Stores outgoing article rows in the SQLite table artikli_izlaz, and the same class also serves
 * as the row object that reads return. OpenIzlazConn points the shared SqliteHelper at a database
 * file and opens it, and the insert, update, delete and read methods all go through that helper.
 * Each method reports through a ref error string, set to "ok" or "OK" on success, together with a
 * bool, count or id result that is negative, false or null on failure. Text values are put into
 * SQL strings after their single quotes are doubled, and every column except id is stored as text.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using Misafen.Data.Sqlite;
using Misafen.Log;
using System.Windows.Forms;

namespace Misafen.clsIzlazniPodaci
{
    public class clsIzlazniPodaci
    {
                /// <summary>
                /// Reader shared by the read methods. Each method assigns it, then closes and nulls
                /// it in its finally block, so two reads on one instance must not overlap.
                /// </summary>
                private SQLiteDataReader myDataReader;

        private int iRecId;
        SqliteHelper dh = new SqliteHelper();
        /// <summary>
        /// Row values are kept as strings, empty until set, to mirror the table's text columns.
        /// </summary>
        private string barcodeArtikla = string.Empty;
        private string kolicina = string.Empty;
        private string nazivArtikla = string.Empty;
        private string cijena = string.Empty;
        private string sifraArtikla = string.Empty;
        private string jedinicaMjere = string.Empty;
        private string zaliha = string.Empty;
        private string datumUnosa = string.Empty;
        private string batch = string.Empty;

        /// <summary>
        /// Used by the create statements and by the existence check in InsertNewRecord. The other
        /// statements write the name out literally, so a rename must change them too.
        /// </summary>
        private static string m_OutputTableName_1 = "artikli_izlaz";
        public string sSQLCreate_1 = "CREATE TABLE " + m_OutputTableName_1 + "(id integer PRIMARY KEY AUTOINCREMENT, sifra text , 'barcode' text, 'naziv' text,  'jedinica_mjere' text, 'kolicina' text,  'datum_unosa' text, 'zaliha' text, 'cijena' text, 'batch' text);";
        /// <summary>
        /// Index bc orders by barcode, then sifra, which serves the barcode lookups and updates
        /// below.
        /// </summary>
        public string sSQLCreateInBazaIndex_1 = "CREATE INDEX bc ON " + m_OutputTableName_1 + "(   barcode ASC,   sifra   ASC );";
        /// <summary>
        /// Replaced on each GetAllIzlazniPodaci call, so the returned list holds only that call's
        /// rows.
        /// </summary>
        private List<clsIzlazniPodaci> lstIzlazniPodaci = new List<clsIzlazniPodaci>();

        public clsIzlazniPodaci()
        {
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside its quoted SQL literal, e.g. 12'A becomes
        /// 12''A. Null stays null, and concatenating null yields an empty literal ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public void OpenIzlazConn(string dbFile)
        {
            dh.SetSqliteHelperDB(dbFile);
            dh.OpenConn();
        }

        public void CloseIzlazConn(string dbFile)
        {
            dh.CloseConn();
        }

        /// <summary>
        /// Barcode and quantity joined by a space, e.g. "385001 3".
        /// </summary>
        public override string ToString()
        {
            return this.Barcode + " " + this.Kolicina;
        }

        public int Id
        {
            get { return iRecId; }
            set { iRecId = value; }
        }

        public string Sifra
        {
            get { return sifraArtikla; }
            set { sifraArtikla = value; }
        }

        public string Barcode
        {
            get { return barcodeArtikla; }
            set { barcodeArtikla = value; }
        }

        public string Naziv
        {
            get { return nazivArtikla; }
            set { nazivArtikla = value; }
        }

        public string Jedinica_mjere
        {
            get { return jedinicaMjere; }
            set { jedinicaMjere = value; }
        }

        public string Kolicina
        {
            get { return kolicina; }
            set { kolicina = value; }
        }

        public string Zaliha
        {
            get { return zaliha; }
            set { zaliha = value; }
        }

        public string Cijena
        {
            get { return cijena; }
            set { cijena = value; }
        }

        public string Datum_unosa
        {
            get { return datumUnosa; }
            set { datumUnosa = value; }
        }

        public string Batch
        {
            get { return batch; }
            set { batch = value; }
        }

        public bool CreateFullDB(ref string sError)
        {
            return dh.createEverythigSQLite(sSQLCreate_1, sSQLCreateInBazaIndex_1, ref sError);
        }

        /// <summary>
        /// Presets "OK" before the helper runs, since the helper may overwrite it.
        /// </summary>
        public bool CheckIfTableExists(string tableName, ref string sError)
        {
            sError = "OK";
            return dh.CheckIfTableExist(tableName, ref sError);
        }

        /// <summary>
        /// Creates the table and index when the table is missing, before any validation, so even a
        /// rejected call can create the table. The result of the create is not checked, so a failed
        /// create shows up through the INSERT failing. Only Naziv and the quantity are required,
        /// and the other values may be null or empty.
        /// </summary>
        public bool InsertNewRecord(string sBarcode, string sQnty, string Sifra, string Naziv, string JM, string Zaliha, string Cijena, string BATCH, ref string sError)
        {
            try
            {
                if (!CheckIfTableExists(m_OutputTableName_1, ref sError))
                {
                    CreateFullDB(ref sError);
                }
                if (string.IsNullOrEmpty(Naziv) || string.IsNullOrEmpty(sQnty))
                {
                    sError = "Naziv ili količina ne mogu biti prazni !\n\rMolim provjerite podatke !";
                    return false;
                }

                // In the timestamp format, '/' is the current culture's date separator, so the
                // stored text follows that culture.
                string sSQL = "INSERT INTO artikli_izlaz (barcode, kolicina, datum_unosa, sifra, zaliha, cijena, naziv,jedinica_mjere, batch ) VALUES ('" + EscapeSql(sBarcode) + "','" + EscapeSql(sQnty) + "','" + System.DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "','" + EscapeSql(Sifra) + "','" + EscapeSql(Zaliha) + "','" + EscapeSql(Cijena) + "','" + EscapeSql(Naziv) + "','" + EscapeSql(JM) + "','" + EscapeSql(BATCH) + "')";
                // Success means exactly one row was inserted. Otherwise sError keeps whatever the
                // helper wrote.
                if (dh.ExecuteNonQuery(sSQL, ref sError) == 1)
                {
                    sError = "ok";
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Log.Log.Add(ex, "InsertNewRecord()");
                return false;
            }
        }

        /// <summary>
        /// Returns the count of rows with a non-null kolicina as text. It returns "-1" when the
        /// scalar is null and "-2" after a logged exception.
        /// </summary>
        public string GetNumberOfRecords()
        {

            try
            {
                string sSQL = "SELECT COUNT(*) from artikli_izlaz where kolicina IS NOT NULL";
                string sError = string.Empty;
                object oScalar = dh.ExeScalar(sSQL, ref sError);
                if (oScalar != null)
                {
                    sError = "ok";
                    return Convert.ToString(oScalar);
                }
                return "-1";

            }
            catch (Exception ex)
            {
                Log.Log.Add(ex, "GetNumberOfRec()");
                return "-2";
            }
        }

        /// <summary>
        /// Any non-negative affected count counts as success, including 0 on an empty table.
        /// Because id is AUTOINCREMENT, later inserts do not reuse the deleted ids.
        /// </summary>
        public bool DeleteAllData(ref string sError)
        {
            try
            {
                string sSQL = "DELETE FROM artikli_izlaz";
                int iOk = dh.ExecuteNonQuery(sSQL, ref sError);
                if (iOk >= 0)
                {
                    sError = "ok";
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "DeleteAllData()");
                return false;
            }
        }

        /// <summary>
        /// Returns true only when exactly one row changed, so an id that does not exist gives
        /// false.
        /// </summary>
        public bool UpdateRecordById(int iRecId, string sQnty, ref string sError)
        {
            try
            {
                string sSQL = "UPDATE artikli_izlaz SET kolicina= '" + EscapeSql(sQnty) + "' WHERE id = " + iRecId;
                if (dh.ExecuteNonQuery(sSQL, ref sError) == 1)
                {
                    sError = "ok";
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Log.Log.Add(ex, "UpdateRecordById()");
                return false;
            }
        }

        /// <summary>
        /// Returns true only when exactly one row matched. With two rows sharing the barcode, both
        /// get the new quantity and the method returns false.
        /// </summary>
        public bool UpdateRecordByBarcode(string sBarcode, string sQnty, ref string sError)
        {
            try
            {
                string sSQL = "UPDATE artikli_izlaz SET kolicina= '" + EscapeSql(sQnty) + "' WHERE barcode = '" + EscapeSql(sBarcode) + "'";
                if (dh.ExecuteNonQuery(sSQL, ref sError) == 1)
                {
                    sError = "ok";
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "UpdateRecordByBarcode()");
                return false;
            }
        }

        public bool DeleteRecord(int iRecId, ref string sError)
        {
            try
            {
                string sSQL = "DELETE FROM artikli_izlaz  WHERE id = " + iRecId;
                if (dh.ExecuteNonQuery(sSQL, ref sError) == 1)
                {
                    sError = "ok";
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Log.Log.Add(ex, "DeleteRecord()");

                return false;
            }
        }


        /// <summary>
        /// Reads every matching row and keeps the last kolicina read. With no matching row, sKol
        /// keeps the value passed in, so the caller should pass an empty string to get "0" and
        /// false on a miss. An empty quantity also gives "0" and false.
        /// </summary>
        public bool GetQntyForBarcode(string sBarcode, ref string sKol, ref string sError)
        {
            string sQuery = "SELECT kolicina from artikli_izlaz WHERE barcode = '" + EscapeSql(sBarcode) + "'";

            myDataReader = dh.DataReader(sQuery, ref sError);
            try
            {
                if (myDataReader.HasRows)
                {
                    while (myDataReader.Read())
                    {
                        sKol = myDataReader["kolicina"].ToString();

                    }
                }
                // A helper error overrides any value read and resets the quantity to "0".
                if (sError.ToUpper() != "OK")
                {

                    sKol = "0";
                    return false;
                }

                if (sKol != null && sKol != "")
                {
                    return true;
                }
                else
                {
                    sKol = "0";
                    return false;
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "GetQnyForBarcode()");
                sKol = "0";
                return false;
            }
            finally
            {
                // Closes and clears the shared reader on every path, including after an exception.
                if (myDataReader != null && !myDataReader.IsClosed)
                {
                    myDataReader.Close();
                    myDataReader = null;
                }
            }
        }

        /// <summary>
        /// Returns the highest id, e.g. 7 for ids 3, 7 and 5. It returns -1 for an empty table or a
        /// helper error and -2 after a logged exception. After DeleteAllData it returns -1, yet the
        /// next insert still gets an id above the old maximum.
        /// </summary>
        public int GetMaxRecId(ref string sError)
        {
            string sSQL = string.Empty;
            int iId = -1;
            try
            {
                sSQL = "SELECT id FROM artikli_izlaz ORDER BY ID DESC LIMIT 1";
                myDataReader = dh.DataReader(sSQL, ref sError);
                if (myDataReader.HasRows)
                {
                    while (myDataReader.Read())
                    {
                        iId = Convert.ToInt32(myDataReader["id"].ToString());
                    }
                }
                if (iId >= 0 && sError.ToUpper() == "OK")
                {
                    return iId;
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "GetRecId()");
                return -2;
            }
            finally
            {
                if (myDataReader != null && !myDataReader.IsClosed)
                {
                    myDataReader.Close();
                    myDataReader = null;
                }
            }
        }


        /// <summary>
        /// Returns rows newest first. An empty table gives null with a message in sError, and an
        /// exception gives null with its message, without logging. Each row object builds its own
        /// SqliteHelper through the field initializer, though only its properties are set.
        /// </summary>
        public List<clsIzlazniPodaci> GetAllIzlazniPodaci(ref string sError)
        {
            sError = "OK";
            // A new list each call, so a second read does not repeat the rows of the first
            lstIzlazniPodaci = new List<clsIzlazniPodaci>();
            string sSQL = "SELECT id, barcode,kolicina,naziv,cijena, sifra,jedinica_mjere,zaliha,datum_unosa, batch from artikli_izlaz ORDER by id desc";
            myDataReader = dh.DataReader(sSQL, ref sError);
            try
            {
                if (myDataReader.HasRows)
                {
                    while (myDataReader.Read())
                    {
                        clsIzlazniPodaci ciz = new clsIzlazniPodaci();
                        // The ordinals follow the SELECT column order (0 id, 1 barcode, 2
                        // kolicina, 3 naziv, 4 cijena, 5 sifra, 6 jedinica_mjere, 7 zaliha, 8
                        // datum_unosa, 9 batch), not the property order. Editing the SELECT list
                        // means updating them.
                        ciz.Id = Convert.ToInt32(myDataReader[0]);
                        ciz.Sifra = myDataReader[5].ToString();
                        ciz.Kolicina = myDataReader[2].ToString();
                        ciz.Naziv = myDataReader[3].ToString();
                        ciz.Cijena = myDataReader[4].ToString();
                        ciz.Barcode = myDataReader[1].ToString();
                        ciz.Jedinica_mjere = myDataReader[6].ToString();
                        ciz.Zaliha = myDataReader[7].ToString();
                        ciz.Datum_unosa = myDataReader[8].ToString();
                        ciz.Batch = myDataReader[9].ToString();
                        lstIzlazniPodaci.Add(ciz);

                    }
                    return lstIzlazniPodaci;
                }
                else
                {
                    sError = "Ne postoje podaci.";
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
                if (myDataReader != null && !myDataReader.IsClosed)
                {
                    myDataReader.Close();
                    myDataReader = null;
                }
            }
        }

    }
}
