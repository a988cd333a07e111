/*
 * Wraps one SQLite connection and a shared command to create a database file with its table and
 * index, bulk-import article rows from a text file, and run scalar and non-query statements. It
 * also reads results as readers, adapters, DataTables or single-value lookups. Most methods open
 * the connection themselves and close it before returning, reporting failure through the ref
 * sError string and a null, false or 0 result instead of throwing. Readers opened with
 * CloseConnection leave the connection open until the caller closes the reader. Replacing
 * Connection through SetConnectionStringbyPath or the property redirects every later call to that
 * database, and AppConfig supplies the create, import and file-layout settings.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;

using Misafen.Log;
using Misafen.Data.Sqlite;
using BusinessLogic.HelperClasses;

namespace Misafen.Data.Sqlite
{
    public class SqliteHelper
    {
        #region Properties

        /// <summary>
        /// Set only by BeginTransaction and used by CommitTransaction and RollBackTransaction; it
        /// stays null until BeginTransaction runs.
        /// </summary>
        private System.Data.SQLite.SQLiteTransaction myTransaction;
        private string identity = "";
        private System.Data.SQLite.SQLiteConnection myConnection = new System.Data.SQLite.SQLiteConnection();
        /// <summary>
        /// Shared by ExeScalar, CreateTable, CreateIndex and FastInsertFromASCIIFile; each call
        /// overwrites its text, and the import swaps in a new object.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand mySqliteCommand = new System.Data.SQLite.SQLiteCommand();

        /// <summary>
        /// Supplies the create-table and create-index SQL, the import statement and the layout
        /// settings of the import file.
        /// </summary>
        AppConfig app = new AppConfig();
        #endregion
        public SqliteHelper()
        {
        }

        #region Setters, Getters, Initializers
        public void SetConnectionStringbyPath(string sDbName)
        {
            // Builds a new connection object rather than changing the old one's string, so the
            // previous connection is left as it was; the path is placed unquoted after Data
            // Source=.
            Connection = new System.Data.SQLite.SQLiteConnection("Data Source= " + sDbName);
        }
        #endregion
        #region DB Exec

        /// <summary>
        /// Returns the first column of the first row. On any failure it returns null and puts the
        /// message in sError; success sets sError to "OK". The parameter array replaces the shared
        /// command's parameters.
        /// </summary>
        public object ExeScalar(string sqlStr, CommandType ct, System.Data.SQLite.SQLiteParameter[] parameter, ref string sError)
        {
            try
            {
                // The shared command is re-pointed at the current connection on every call,
                // because Connection may have been replaced since the last one.
                mySqliteCommand.Connection = myConnection;

                mySqliteCommand.CommandText = sqlStr;
                mySqliteCommand.CommandType = ct;
                // Clearing first keeps parameters from an earlier call from being bound again.
                mySqliteCommand.Parameters.Clear();
                if (parameter != null)
                    mySqliteCommand.Parameters.AddRange(parameter);
                myConnection.Open();

                // With no rows the provider returns null, which looks like a failure unless the
                // caller checks sError for OK.
                object retVal = mySqliteCommand.ExecuteScalar();

                sError = "OK";


                if (myConnection.State != System.Data.ConnectionState.Closed)
                {
                    myConnection.Close();
                }

                return retVal;
            }
            catch (System.Data.SQLite.SQLiteException sqlex)
            {
                sError = sqlex.Message;
                if (myConnection.State != System.Data.ConnectionState.Closed)
                {
                    myConnection.Close();
                }
                return null;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                if (myConnection.State != System.Data.ConnectionState.Closed)
                {
                    myConnection.Close();
                }
                return null;
            }
        }

        public object ExeScalar(string sqlStr, ref string sError)
        {
            // Runs as plain text with no parameters; Parameters.Clear still runs, so earlier
            // bindings are dropped.
            return ExeScalar(sqlStr, CommandType.Text, null, ref sError);
        }

        public bool createEverythigSQLite(string sqliteDBName, ref string sError)
        {
            // Each step below writes sError only on failure, so OK survives when all three
            // succeed.
            sError = "OK";
            bool returnValue = CreateDb(sqliteDBName, ref sError);

            if (returnValue == true)
            {
                // Points the helper at the new file before the table is created. Each step runs
                // only if the one before returned true, and the first failure returns false with
                // that step's message.
                SetConnectionStringbyPath(sqliteDBName);
                returnValue = CreateTable(app._createTable, ref sError);
                if (returnValue == true)
                {
                    // Builds a fresh connection to the same file for CreateIndex; CreateTable has
                    // already closed the previous one in its finally block.
                    SetConnectionStringbyPath(sqliteDBName);
                    returnValue = CreateIndex(app._createIndex, ref sError);
                    if (returnValue == true)
                    {
                        return true;
                    }
                    else
                        return false;
                }
                else
                    return false;

            }
            else
                return false;
        }

        public bool CreateDb(string sqliteDBName, ref string sError)
        {
            bool returnValue = true;

            try
            {
                // Closed first so the current connection does not hold a database open while the
                // file is created.
                if (Connection.State != System.Data.ConnectionState.Closed)
                {
                    Connection.Close();
                }
                System.Data.SQLite.SQLiteConnection.CreateFile(sqliteDBName);
                Misafen.Log.Log.Add(Level.Message, "Created db: " + sqliteDBName);
            }
            catch (Exception ex)
            {
                Misafen.Log.Log.Add(ex, "CreateDb()");

                sError = ex.Message;
                returnValue = false;
            }

            return returnValue;
        }

        public bool CreateTable(string sSQLCreate, ref string sError)
        {
            try
            {
                // Opens, runs one statement and closes in finally, so the connection ends closed
                // whether the statement succeeded or threw.
                mySqliteCommand.Connection = myConnection;
                myConnection.Open();

                mySqliteCommand.CommandText = sSQLCreate;

                mySqliteCommand.ExecuteNonQuery();

                // The whole statement text goes into the log on success.
                Misafen.Log.Log.Add(Level.Message, "Created table: " + sSQLCreate);

                return true;
            }
            catch (Exception ex)
            {

                Misafen.Log.Log.Add(ex, "CreateTable(): " + sSQLCreate);

                sError = ex.Message;

                return false;

            }
            finally
            {
                if (myConnection.State == ConnectionState.Open)
                {
                    myConnection.Close();
                }
            }
        }

        public bool CreateIndex(string sSQLIndex, ref string sError)
        {
            try
            {
                mySqliteCommand.Connection = myConnection;
                myConnection.Open();

                mySqliteCommand.CommandText = sSQLIndex;

                // Unlike CreateTable, this method logs only failures, not successes.
                mySqliteCommand.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                Misafen.Log.Log.Add(ex, "CreateIndex(): " + sSQLIndex);

                sError = ex.Message;

                return false;

            }
            finally
            {
                if (myConnection.State == ConnectionState.Open)
                {
                    myConnection.Close();
                }
            }
        }
        public bool FastInsertFromASCIIFile(string ASCIIImportFile, int CodePage, ref string sError, ref int counter)
        {
            // counter starts at 1 and rises after each inserted line, so on failure it holds the
            // 1-based number of the failing line: two lines inserted and the third throwing leaves
            // 3 in the error text.
            counter = 1;
            string line = string.Empty;

            // The INSERT text comes from AppConfig, and its placeholders receive the four
            // parameters created below.
            string sqlStrSQLite = app._FastImportString;

            string sCijenaRobe = string.Empty;

            System.Data.SQLite.SQLiteParameter sqlParameter_artikl_id, sqlParameter_artikl_naziv, sqlParameter_artikl_mpc, sqlParameter_artikl_barcode;

            try
            {
                mySqliteCommand.Connection = myConnection;
                myConnection.Open();

                // All inserts share one transaction. An exception leaves the using block before
                // Commit, and disposing an uncommitted transaction rolls it back, so a failed
                // import keeps none of its rows.
                using (System.Data.SQLite.SQLiteTransaction transaction = myConnection.BeginTransaction())
                {
                    // From here on, the mySqliteCommand field refers to this new command, which is
                    // disposed when the using block ends; the finally block gives the field a new
                    // command for later calls.
                    using (System.Data.SQLite.SQLiteCommand cmd = mySqliteCommand = myConnection.CreateCommand())
                    {

                        // The parameters have no names and are added in the order id, naziv, mpc,
                        // barcode, so the placeholders in the import statement are matched by
                        // position in that order.
                        sqlParameter_artikl_id = mySqliteCommand.CreateParameter();
                        mySqliteCommand.Parameters.Add(sqlParameter_artikl_id);

                        sqlParameter_artikl_naziv = mySqliteCommand.CreateParameter();
                        mySqliteCommand.Parameters.Add(sqlParameter_artikl_naziv);

                        sqlParameter_artikl_mpc = mySqliteCommand.CreateParameter();
                        mySqliteCommand.Parameters.Add(sqlParameter_artikl_mpc);

                        sqlParameter_artikl_barcode = mySqliteCommand.CreateParameter();
                        mySqliteCommand.Parameters.Add(sqlParameter_artikl_barcode);

                        // The text is set once; each loop pass only changes the parameter values
                        // and runs the same statement again.
                        mySqliteCommand.CommandText = sqlStrSQLite;

                        // CodePage goes to Encoding.GetEncoding, so a number with no matching
                        // encoding throws here and is reported with counter still at 1.
                        using (StreamReader sr = new StreamReader(ASCIIImportFile, System.Text.Encoding.GetEncoding(CodePage)))
                        {
                            // Only the exact values YES and NO select a format; any other value
                            // reads no line, commits an empty transaction and returns true.
                            if (app._FormulaLegacy == "YES")
                            {
                                while ((line = sr.ReadLine()) != null)
                                {
                                    // A line containing ARTIKLI ends the import; that line and any
                                    // after it are not inserted.
                                    if (line.IndexOf("ARTIKLI") >= 0)
                                    {
                                        break;
                                    }

                                    // Fixed-width layout: barcode, name, price and an optional
                                    // code follow one another, with lengths from AppConfig. With a
                                    // 13-character barcode and a 30-character name, the name is
                                    // read from offset 13 and the price from offset 43; a line too
                                    // short for a field throws and stops the import.
                                    sqlParameter_artikl_barcode.Value = line.Substring(0, app._BarcodeFieldLen);
                                    sqlParameter_artikl_naziv.Value = line.Substring(app._BarcodeFieldLen, app._NazivFieldLen);

                                    //Citanje iz statickog formata s fiksnim duljinama polja

                                    sCijenaRobe = line.Substring(app._BarcodeFieldLen + app._NazivFieldLen, app._CijenaFieldLen);
                                    // A price given without a decimal point is divided by 100:
                                    // 0001250 becomes 12.5 and is stored as the text 12.5.
                                    if (app._CijenaBezDecTocke == "YES")
                                    {
                                        // Stored with a decimal point, as the delimited file gives it, whatever the PC's culture
                                        sCijenaRobe = Convert.ToString(Convert.ToDouble(sCijenaRobe) / 100, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    sqlParameter_artikl_mpc.Value = sCijenaRobe;

                                    // A code length of 0 or less means the file has no code
                                    // column, so the id is stored as NULL.
                                    if (app._SifraFieldLen > 0)
                                        sqlParameter_artikl_id.Value = line.Substring(app._BarcodeFieldLen + app._NazivFieldLen + app._CijenaFieldLen, app._SifraFieldLen);
                                    else
                                    {
                                        sqlParameter_artikl_id.Value = System.DBNull.Value;
                                    }
                                    mySqliteCommand.ExecuteNonQuery();
                                    counter = counter + 1;

                                } //end while
                            } //end if YES

                            if (app._FormulaLegacy == "NO")
                            {

                                while ((line = sr.ReadLine()) != null)
                                {
                                    //Citanje normalnog txt file-a (CSV)

                                    string[] values = line.Split(app._ImportFileDelimiter.ToCharArray());
                                 
                                    // A line needs at least four fields; fewer throws and rolls
                                    // back the whole import. Id and name are trimmed and
                                    // upper-cased, price and barcode only trimmed, and any field
                                    // after the fourth is ignored.
                                    sqlParameter_artikl_id.Value = values[0].Trim().ToUpper();
                                    sqlParameter_artikl_naziv.Value = values[1].Trim().ToUpper();
                                    sqlParameter_artikl_mpc.Value = values[2].Trim();
                                    sqlParameter_artikl_barcode.Value = values[3].Trim();

                                    mySqliteCommand.ExecuteNonQuery();
                                    counter = counter + 1;
                                }
                            }//end if NO
                        }//end using
                    }
                    transaction.Commit();
                }
                // Lower-case ok here, unlike the OK that ExeScalar and DataAdapterDBWS set.
                sError = "ok";
                return true;
            }
            catch (Exception ex)
            {
                // The counter is appended straight after the message text, e.g. message M with
                // counter 3 gives MLinija: 3.
                sError = ex.Message + "Linija: "  + counter ;
                return false;
            }
            finally
            {
                mySqliteCommand = new System.Data.SQLite.SQLiteCommand();
                if (myConnection.State != System.Data.ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }

        }

        /// <summary>
        /// Builds a new command for each call, so the shared command and its parameters are left
        /// untouched.
        /// </summary>
        public int ExecuteNonQuery(string sqlStr, CommandType ct, System.Data.SQLite.SQLiteParameter[] parameter, ref string sError)
        {
            int retVal = 0;
            try
            {
                System.Data.SQLite.SQLiteCommand myCommand = new System.Data.SQLite.SQLiteCommand();
                myCommand.Connection = this.Connection;
                myCommand.CommandType = ct;
                myCommand.CommandText = sqlStr;
                // The passed parameter objects are added to this command; null means a statement
                // with no parameters.
                if (parameter != null)
                    myCommand.Parameters.AddRange(parameter);

                Connection.Open();

                // Returns the number of rows changed. If the statement fails, 0 is returned, so
                // only sError tells a failure from a success that touched no rows.
                retVal = myCommand.ExecuteNonQuery();

                // Success is signalled by null here, not by OK as in ExeScalar.
                sError = null;

                Connection.Close();

                return retVal;
            }
            catch (System.Data.SQLite.SQLiteException sqlex)
            {
                sError = sqlex.Message;

                Misafen.Log.Log.Add(sqlex, "ExecuteNonQuery(): " + sqlStr);

                Connection.Close();
                return retVal;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "ExecuteNonQuery(): " + sqlStr);

                Connection.Close();
                return retVal;
            }
        }

        public int ExecuteNonQuery(string sqlStr)
        {
            // The error text is discarded; only the row count reaches the caller.
            string sError = string.Empty;
            return ExecuteNonQuery(sqlStr, CommandType.Text, null, ref sError);
        }
        public int ExecuteNonQuery(string sqlStr, ref string sError)
        {
            return ExecuteNonQuery(sqlStr, CommandType.Text, null, ref sError);
        }

        /// <summary>
        /// SQLite has no stored procedures, so the statement runs as text with the parameter
        /// array bound.
        /// </summary>
        public int ExecuteNonQuery(string strSProc, System.Data.SQLite.SQLiteParameter[] parameter, ref string sError)
        {
            return ExecuteNonQuery(strSProc, CommandType.Text, parameter, ref sError);
        }
        #endregion
        public System.Data.SQLite.SQLiteDataAdapter DataAdapterDBWS(string sqlStr, ref string sError)
        {
            try
            {
                // Only builds the adapter on the current connection; nothing is opened or run
                // here, so SQL errors surface when the caller fills from it, not in sError.
                System.Data.SQLite.SQLiteDataAdapter myAdapter = new System.Data.SQLite.SQLiteDataAdapter(sqlStr, Connection);
                sError = "OK";          
                return myAdapter;   
            }
            catch (System.Data.SQLite.SQLiteException ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "DataAdapterDBWS(): " + sqlStr);
                return null;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "DataAdapterDBWS(): " + sqlStr);

                return null;
            }
        }

        /// <summary>
        /// Copies a reader's schema and rows into a new DataTable, keeping only the first column
        /// when a name appears twice. On any exception it logs and returns null. The reader is read
        /// to its end but not closed here.
        /// </summary>
        private DataTable GetTable(System.Data.SQLite.SQLiteDataReader dataReader)
        {
            try
            {
                DataTable schemaDataTable = dataReader.GetSchemaTable();
                DataTable returnDataTable = new DataTable();
                DataColumn newDataColumn;
                DataRow row;

                ArrayList ColumnNameList = new ArrayList();

                for (int i = 0; i < schemaDataTable.Rows.Count; i++)
                {
                    newDataColumn = new DataColumn();

                    if (returnDataTable.Columns.Contains(schemaDataTable.Rows[i]["ColumnName"].ToString()) == false)
                    {
                        newDataColumn.ColumnName = schemaDataTable.Rows[i]["ColumnName"].ToString();
                        // IsUnique may be empty in the schema table; an empty value is read as
                        // false, and any other value is converted to a bool.
                        newDataColumn.Unique = Convert.ToBoolean(schemaDataTable.Rows[i]["IsUnique"].ToString() == "" ? "false" : schemaDataTable.Rows[i]["IsUnique"]);
                        newDataColumn.AllowDBNull = Convert.ToBoolean(schemaDataTable.Rows[i]["AllowDBNull"]);
                        newDataColumn.ReadOnly = Convert.ToBoolean(schemaDataTable.Rows[i]["IsReadOnly"]);
                        newDataColumn.DataType = (Type)schemaDataTable.Rows[i]["DataType"];

                        ColumnNameList.Add(newDataColumn.ColumnName);

                        returnDataTable.Columns.Add(newDataColumn);
                    }
                }
                while (dataReader.Read())
                {
                    row = returnDataTable.NewRow();

                    for (int i = 0; i < ColumnNameList.Count; i++)
                    {
                        // Values are copied by column name, so each kept column takes the reader's
                        // value for that name.
                        row[(string)ColumnNameList[i]] = dataReader[(string)ColumnNameList[i]];
                    }

                    returnDataTable.Rows.Add(row);
                }
                return returnDataTable;
            }
            catch (Exception ex)
            {
                Misafen.Log.Log.Add(ex, "GetTable(): ");
                return null;
            }
        }

        public System.Data.SQLite.SQLiteDataReader DataReaderSP(string sqlStr, ref string sError)
        {
            try
            {
                System.Data.SQLite.SQLiteCommand myCommand = new System.Data.SQLite.SQLiteCommand();
                myCommand.Connection = this.Connection;
                myCommand.CommandType = System.Data.CommandType.Text;
                myCommand.CommandText = sqlStr;
                Connection.Open();

                // With CloseConnection the connection stays open until the caller closes the
                // returned reader.
                System.Data.SQLite.SQLiteDataReader myReader = myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                sError = "ok";
                return myReader;
            }
            catch (System.Data.SQLite.SQLiteException ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "DataReaderSP(): " + sqlStr);                 
                return null;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "DataReaderSP(): " + sqlStr);             

                return null;
            }
        }

        public System.Data.SQLite.SQLiteDataReader GetDataReader(string DBPath, string sqlStr, ref string sError)
        {
            try
            {
                System.Data.SQLite.SQLiteCommand myCommand = new System.Data.SQLite.SQLiteCommand();
                myCommand.Connection = this.Connection;
                myCommand.CommandType = System.Data.CommandType.Text;
                myCommand.CommandText = sqlStr;

                // DBPath is only checked for existence; the query runs against whatever database
                // Connection points at.
                if (System.IO.File.Exists(DBPath))
                    Connection.Open();
                else
                {
                    sError = "GetDataReader() - File " + DBPath + " doesn't exist !";
                    Misafen.Log.Log.Add(Level.Error, "GetDataReader() - File " + DBPath + " doesn't exist !");
                    return null;
                }


                System.Data.SQLite.SQLiteDataReader myReader = myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                sError = "ok";
                return myReader;
            }
            catch (System.Data.SQLite.SQLiteException ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "GetDataReader(): " + sqlStr);             
                return null;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "GetDataReader(): " + sqlStr);         

                return null;
            }
          

        }

        public string FindNazivByBarcode(string sqlStr, ref string sError)
        {
            

             try
            {
                // Stays BAD when no row has the barcode; with several matches, the name from the
                // last row wins.
                string naziv = "BAD";

                System.Data.SQLite.SQLiteCommand myCommand = new System.Data.SQLite.SQLiteCommand();
                myCommand.Connection = this.Connection;
                myCommand.CommandType = System.Data.CommandType.Text;

                // sqlStr holds the barcode here and is bound before the variable is reused for the
                // SELECT text, so an exception after that point logs the SELECT, not the barcode.
                myCommand.Parameters.AddWithValue("@barcode", sqlStr);
                sqlStr = @"SELECT naziv from artikli WHERE barcode = @barcode";
                myCommand.CommandText = sqlStr;

                Connection.Open();

                System.Data.SQLite.SQLiteDataReader myReader = myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);


                while (myReader.Read())
                {
                    naziv = myReader["naziv"].ToString();
                }
                // Closing the reader also closes the connection because of CloseConnection; the
                // finally block closes it as well if it is still open.
                myReader.Close();

                // sError is left unchanged on success.
                return naziv;
            }
            catch (System.Data.SQLite.SQLiteException ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "FindNazivByBarcode(): " + sqlStr);         
                return null;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "FindNazivByBarcode(): " + sqlStr);     

                return null;
            }
            finally
            {
                if (Connection.State == System.Data.ConnectionState.Open)
                {
                    Connection.Close();
                }
            }
        }

        public string FindKolicinaByBarcode(string sqlWhere, ref string sError)
        {
            string sqlStr = string.Empty;

            try
            {
                // Null both when no row matches and on error; only sError, which is written only
                // on error, tells the two apart.
                string kolicina = null;

                System.Data.SQLite.SQLiteCommand myCommand = new System.Data.SQLite.SQLiteCommand();
                myCommand.Connection = this.Connection;
                myCommand.CommandType = System.Data.CommandType.Text;

                sqlStr = @"SELECT kolicina from artikli WHERE barcode = @barcode";
                myCommand.Parameters.AddWithValue("@barcode", sqlWhere);
                myCommand.CommandText = sqlStr;

                Connection.Open();

                System.Data.SQLite.SQLiteDataReader myReader = myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                while (myReader.Read())
                {
                    kolicina = myReader["kolicina"].ToString();
                }
                myReader.Close();

                return kolicina;
            }

            catch (System.Data.SQLite.SQLiteException ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "FindKolicinaByBarcode(): " + sqlStr);         
                return null;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "FindKolicinaByBarcode(): " + sqlStr);         
                return null;
            }
            finally
            {
                if (Connection.State == System.Data.ConnectionState.Open)
                {
                    Connection.Close();
                }
            }
        }

        public string FindByNazivPocetak(string sqlStr, ref string sError)
        {
            try
            {
                string naziv = "BAD";
                string sNazivi = string.Empty;

                System.Data.SQLite.SQLiteCommand myCommand = new System.Data.SQLite.SQLiteCommand();
                myCommand.Connection = this.Connection;
                myCommand.CommandType = System.Data.CommandType.Text;

                // Prefix match: the input is upper-cased and gets a trailing %, so ab becomes AB%.
                myCommand.Parameters.AddWithValue("@naziv", sqlStr.ToUpper() + "%");
                sqlStr = @"SELECT naziv from artikli WHERE naziv LIKE @naziv";
                myCommand.CommandText = sqlStr;

                Connection.Open();

                System.Data.SQLite.SQLiteDataReader myReader = myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);


                while (myReader.Read())
                {
                    naziv = myReader["naziv"].ToString();
                    // Names are joined with a trailing comma: rows ABC and ABD give ABC,ABD, and
                    // no rows give an empty string.
                    sNazivi = sNazivi + naziv +  ",";
                }
                myReader.Close();

                return sNazivi;
            }

            catch (System.Data.SQLite.SQLiteException ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "FindByNazivPocetak(): " + sqlStr);         
                return null;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "FindByNazivPocetak(): " + sqlStr);             
                return null;
            }
            finally
            {
                if (Connection.State == System.Data.ConnectionState.Open)
                {
                    Connection.Close();
                }
            }
        }

        /// <summary>
        /// Unlike DataReaderSP, this method does not open the connection;
        /// GetDataTableWithDataReader opens it before calling here.
        /// </summary>
        public System.Data.SQLite.SQLiteDataReader DataReaderSPNoConn(string sqlStr, ref string sError)
        {
            try
            {
                System.Data.SQLite.SQLiteCommand myCommand = new System.Data.SQLite.SQLiteCommand();
                myCommand.Connection = this.Connection;
                myCommand.CommandType = System.Data.CommandType.Text;
                myCommand.CommandText = sqlStr;

                System.Data.SQLite.SQLiteDataReader myReader = myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                sError = "ok";
                return myReader;
            }
            catch (System.Data.SQLite.SQLiteException ex)
            {
                sError = ex.Message;

                Misafen.Log.Log.Add(ex, "DataReaderSPNoConn(): " + sqlStr);         

                return null;

            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "DataReaderSPNoConn(): " + sqlStr);         

                return null;
            }
        }

        public DataTable GetDataTableWithDataReader(string sqlStr, ref string sError)
        {
            DataTable myDataTable 		= new DataTable();

            try
            {
                string sErrorReader="";
                // Opened here because DataReaderSPNoConn does not open the connection itself.
                this.Connection.Open();				
                System.Data.SQLite.SQLiteDataReader myReader = DataReaderSPNoConn(sqlStr, ref sErrorReader);

                // DataReaderSPNoConn reports a lower-case ok, so the comparison is made in upper
                // case.
                if (sErrorReader.ToUpper() == "OK")
                {
                    // GetTable reads every row before returning, so the finally block closes the
                    // connection only after the data is copied; a null from GetTable is passed on
                    // with sError untouched.
                    myDataTable = GetTable(myReader);
                    return myDataTable;
                }
                else
                {
                    sError = sErrorReader;
                    return null;
                }
            }
			
            catch (System.Data.SQLite.SQLiteException sqlex)
            {
                sError = sqlex.Message;
                Misafen.Log.Log.Add(sqlex, "GetDataTableWithDataReader(): " + sqlStr);         

                return null;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Misafen.Log.Log.Add(ex, "GetDataTableWithDataReader(): " + sqlStr);         

                return null;
            }

            finally
            {
                this.Connection.Close();	
            }
        }

        #region Locks

        /// <summary>
        /// The setter stores the new connection without closing the old one; every method that uses
        /// this property or the field then works on the new database.
        /// </summary>
        public System.Data.SQLite.SQLiteConnection Connection
        {
            get { return myConnection; }
            set
            {
                if (myConnection != value)
                {
                    myConnection = value;
                }
            }
        }
        public string Identity
        {
            get { return identity; }
            set { identity = value; }
        }

        public void BeginTransaction()
        {
            myConnection.Open();
            // The connection stays open for the life of the transaction; CommitTransaction and
            // RollBackTransaction neither close it nor clear myTransaction.
            myTransaction = myConnection.BeginTransaction();
        }

        public void CommitTransaction()
        {
            if (myTransaction != null)
            {
                myTransaction.Commit();
            }
        }

        public void RollBackTransaction()
        {
            if (myTransaction != null)
            {
                myTransaction.Rollback();
            }
        }
        #endregion Locks
        #region Task Processing

        public string CreateDelete(string tableName, ref string sError)
        {
            // Returns SQL text only and runs nothing; the table name is inserted as given, and
            // sError is not used.
            return "DELETE FROM " + tableName;
        }

        /// <summary>
        /// Builds an INSERT for one row from its table and column names. For table artikli with
        /// columns a and b holding x and O'Neil, the result is INSERT INTO artikli (a, b) VALUES
        /// ('x', 'O''Neil') followed by a space.
        /// </summary>
        public string CreateInsertCE(DataRow dr, ref string sError)
        {
            string ColumnInsert = "";
            string DataInsert = " (";

            for (int i = 0; i < dr.Table.Columns.Count; i++)
            {
                ColumnInsert += dr.Table.Columns[i].ColumnName;
				
                // Every value, numbers included, is written as a quoted string literal.
                if (dr.Table.Columns[i].DataType != typeof(System.DateTime))
                {
                    DataInsert += "'" + EscapeLiteral(dr[i]) + "'";
                }
                else if (dr[i] != System.DBNull.Value)
                {							
                    // A non-null date is written as month.day.year with a four-digit year and
                    // 24-hour time, with no leading zeros on month or day.
                    DataInsert += "'" + Convert.ToDateTime(dr[i]).ToString("M.d.yyyy HH:mm:ss") + "'";
                }
                else
                {	
                    // A DBNull date becomes '' through EscapeLiteral, the same as a DBNull in any
                    // other column.
                    DataInsert += "'" + EscapeLiteral(dr[i]) + "'";
                }
				
                // The last column closes both lists with ') ', so the final concatenation adds no
                // closing bracket of its own.
                if (i < dr.Table.Columns.Count - 1)
                {
                    ColumnInsert += ", ";
                    DataInsert += ", ";
                }
                else
                {
                    ColumnInsert += ") ";
                    DataInsert += ") ";
                }
            }
            return "INSERT INTO " + 
                @dr.Table.TableName + 
                " (" + 
                ColumnInsert + 
                "VALUES" + 
                DataInsert;
        }

        private static string EscapeLiteral(object value)
        {
            // Doubling each single quote is how SQL writes one inside a literal; a null value
            // gives empty text.
            string text = value == null ? string.Empty : value.ToString();
            return text.Replace("'", "''");
        }
        #endregion Task Processing
    }
}
