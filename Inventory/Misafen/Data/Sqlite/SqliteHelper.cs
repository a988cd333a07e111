/*
 * Runs SQL against one SQLite file through a single SQLiteConnection field, which
 * SetSqliteHelperDB must point at the file before the other methods are useful. Each call builds
 * its command into the shared mySqliteCommand field and opens the connection on demand. Most calls
 * close the connection again in a finally block. ExeScalar and ExecuteNonQuery leave it open while
 * BeginTransaction's transaction is active, and DataReader hands the closing to the returned
 * reader. createEverythigSQLite chains CreateDb, CreateTable and CreateIndex to set up a fresh
 * database. Failures come back through the ref sError string and the log instead of as exceptions.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SQLite;
using Misafen.Log;
using Misafen.Common;
namespace Misafen.Data.Sqlite
{
	public class SqliteHelper
	{
			#region Set Variables
			/// <summary>
			/// Non-null only between BeginTransaction and CommitTransaction or RollBackTransaction.
			/// ExeScalar and ExecuteNonQuery test it to decide whether to close the connection.
			/// </summary>
			private SQLiteTransaction myTransaction;
			private SQLiteCommand mySqliteCommand;
			/// <summary>
			/// Created without a connection string, so opening it fails until SetSqliteHelperDB or
			/// the Connection setter replaces it.
			/// </summary>
			private SQLiteConnection myConnection = new SQLiteConnection();
			private SQLiteDataReader myDataReader;
			private string identity = "";
			/// <summary>
			/// Used both as the file path for File.Exists, CreateFile and Delete and as the Data
			/// Source of the connection, so the two always name the same file unless the Connection
			/// setter swaps the connection.
			/// </summary>
			private string m_DataBaseName = string.Empty;

			public SqliteHelper()
			{
				
			}
			#endregion

		//===================================================
		//===================================================
		//Metoda koja služi za inicijalizaciju i rad sa bazom
		//===================================================
		//===================================================

			public bool SetSqliteHelperDB(string DBName)
			{
				try
				{
					// A null or empty name returns false and keeps the previous connection and
					// name.
					if(!String.IsNullOrEmpty(DBName))
					{
					//inicijaliziranje sa pripadajucom bazom
						this.m_DataBaseName=DBName;
						// Only builds the connection object without opening it, so the file does
						// not have to exist yet; CreateDb can create it afterwards.
						this.myConnection = new SQLiteConnection("Data Source="+this.m_DataBaseName);
						return true;
					}
					else
						return false;
				}
				catch (Exception)
				{
					return false;
				}
			}
			#region Connection
		
		//===================================
		//===================================
		//otvaranje i zatvaranje konekcije
		//===================================
		//===================================		
		public void OpenConn()
			{
				// Does nothing when there is no connection or it is already open, so repeated
				// calls are harmless.
				if(this.myConnection !=null)
				{
					if(this.myConnection.State != ConnectionState.Open)
					{
						this.myConnection.Open();
					}
				}
			}
			public void CloseConn()
			{
				if (this.myConnection != null)
				{
					if (this.myConnection.State == ConnectionState.Open)
					{
						this.myConnection.Close();
					}
				}
			}
			#endregion
			#region Scalar Query
		
		
		//===================================
		//===================================
		//EXEC SCALAR  metode
		//VRACA JEDNU VREDNOST-PROCITANU IZ BAZE
		//===================================
		//===================================		
		public object ExeScalar(string sqlStr, CommandType ct, SQLiteParameter[] parameter, ref string sError)
			{
				// Parameters are attached before the connection is opened. Each SQLiteParameter
				// joins this new command's collection.
				try
				{
					this.mySqliteCommand = new SQLiteCommand(sqlStr, this.myConnection);
						this.mySqliteCommand.CommandType = ct;
						if (parameter != null)
							this.mySqliteCommand.Parameters.AddRange(parameter);

						if (this.myConnection != null)
						{
							if (this.myConnection.State != ConnectionState.Open)
							{
								this.myConnection.Open();
							}
						}
						else
						{
							// With no connection the method returns null and leaves sError as the
							// caller passed it.
							return null;
						}


						// Yields the first column of the first row, or null when the query returns
						// no rows. A null result therefore only means failure when sError is not
						// "OK".
						object obj = this.mySqliteCommand.ExecuteScalar();
						sError = "OK";
						return obj;
				}
				catch (SQLiteException sqlEx)
				{
					sError = sqlEx.Message;
					Log.Log.Add(Log.Level.Error, "ExeScalar()" + sError);
					return null;
				}
				catch (Exception ex)
				{
					sError = ex.Message;
					Log.Log.Add(Log.Level.Error, "ExeScalar()" + sError);
					return null;
				}
				finally
				{
					// The connection stays open only inside a transaction started by
					// BeginTransaction.
					if (this.myConnection != null && this.myTransaction == null)
					{
						if (this.myConnection.State == ConnectionState.Open)
						{
							this.myConnection.Close();
						}
					}
				}
			}
			/// <summary>
		
		//===================================
		//===================================
		//EXEC SCALAR  metode
		//VRACA JEDNU VREDNOST-PROCITANU IZ BAZE
		//===================================
		//===================================		
			/// </summary>
			/// <param name="sqlStr">SQL Query ili procedura kojom citamo</param>
			/// <param name="sError">Error</param>
			/// <returns>object</returns>
			public object ExeScalar(string sqlStr, ref string sError)
			{
				// Shorthand for a plain text query without parameters.
				return ExeScalar(sqlStr, CommandType.Text, null, ref sError);
			}

			public bool createEverythigSQLite(string sSQLCreate,string sSQLCreateInBazaIndex, ref string sError)
			{
				sError = "OK";
				// Each step runs only if the one before succeeded, and the first failure is
				// returned as false with its message in sError.
				bool bVariable = CreateDb(ref sError);
					if (bVariable)
					{
						bVariable = CreateTable(sSQLCreate, ref sError);
						if (bVariable)
						{
							// The index script runs only when the application's SumQnty setting is
							// 0; for any other value the table alone counts as success.
							if (Inventory.Program.setPostavke.Aplikacija.SumQnty == 0)
							{
								bVariable = CreateIndex(sSQLCreateInBazaIndex, ref sError);
								if (bVariable)
									return true;
								else
								{
									// A failed index removes the whole database file, so the next
									// setup starts from an empty file. A failed table leaves the
									// file in place.
									System.IO.File.Delete(this.m_DataBaseName);
									return false;
								}
							}
							else return true;
						}
						else
							return false;						
					}
				else return false;			
			}

			//===================================
			//===================================
			//Metoda koja napravi bazu
			//DatabaseName - string
			//===================================
			//===================================
			public bool CreateDb(ref string sError)
			{
				sError = "OK";
				bool flag = true;
				try
				{
						// A missing file is created empty. The connection is closed first so that
						// no open handle holds the file.
						if (System.IO.File.Exists(this.m_DataBaseName) == false)
						{
							if (this.Connection.State != ConnectionState.Closed)
								this.Connection.Close();

							SQLiteConnection.CreateFile(this.m_DataBaseName);
							Log.Log.Add(Log.Level.Message, "Created db: " + this.m_DataBaseName);
							return true;
						}
						else
						{
							if (this.Connection.State != ConnectionState.Closed)
								this.Connection.Close();
							//==============================
							//file size
							//==============================
							System.IO.FileInfo fi = new System.IO.FileInfo(this.m_DataBaseName);
							// An existing file smaller than 2500 bytes is recreated as an empty
							// file, while a larger one is kept as it is. Both paths return true.
							if (fi.Length < 2500)
							{
								SQLiteConnection.CreateFile(this.m_DataBaseName);
								Log.Log.Add(Log.Level.Message, "Created db: " + this.m_DataBaseName);
								return true;
							}
							return true;
						}
				}				
				catch (Exception exc)
				{
						// Unlike the other methods, this one also shows the error in a message box
						// before reporting it through sError.
						MBox.MB("CreateDb():" + exc.Message, 2);
						sError = exc.Message;
						flag = false;
				}
						return flag;
			}



			//===================================
			//===================================
			//Metoda koja napravi tabelu
			//Command - SQL Create Database/ table - string
			//DatabaseName - string
			//===================================
			//===================================
			public bool CreateTable(string sSQLCreate, ref string sError)
			{
				try
				{

					//==============================
					/// <summary>
					/// Preko this.mySqliteCommand mozemo da mijenjamo strukturu baze
					/// </summary>
					//==============================
					if (System.IO.File.Exists(this.m_DataBaseName) == true)
					{
						if (this.myConnection != null)
						{ 
							if (this.myConnection.State != ConnectionState.Open)
							{
								this.myConnection.Open();
							}
						}
					}
					else
					{
						sError = "CreateTable() - File " + this.m_DataBaseName + " doesn't exist !";
						Log.Log.Add(Log.Level.Error, " CreateTable() - File " + this.m_DataBaseName + " doesn't exist !");
						return false;
					}

					// Runs whatever statement text is passed, not only CREATE TABLE. The finally
					// block below closes the connection even when a transaction is active.
					this.mySqliteCommand = new SQLiteCommand(sSQLCreate, this.myConnection);
					this.mySqliteCommand.ExecuteNonQuery();
					Log.Log.Add(Log.Level.Message, "Created table: " + sSQLCreate);
					return true;
				}
				catch (Exception ex)
				{
					// Logs the failing statement and shows it in a message box; CreateIndex below
					// only logs.
					Log.Log.Add(ex, "CreateTable(): " + sSQLCreate);
					MBox.MB("CreateTable():" + ex.Message, 2);
					sError = ex.Message;
					return false;
				}
				finally
				{
					//==============================
					//Zatvara konekciju
					//==============================
					if (this.myConnection != null)
					{
						if (this.myConnection.State == ConnectionState.Open)
						{
							this.myConnection.Close();
						}
					}
				}

			}

		public bool CreateIndex(string sSQLIndex, ref string sError)
		{
			try
			{

				//==============================
				/// <summary>
				/// Preko this.mySqliteCommand mozemo da mijenjamo strukturu baze
				/// </summary>
				//==============================
				if (System.IO.File.Exists(this.m_DataBaseName) == true)
				{
						if (this.myConnection.State != ConnectionState.Open)
						{
							this.myConnection.Open();
						}
				}
				else
				{
					sError = "CreateIndex() - File " + this.m_DataBaseName + " doesn't exist !";
					Log.Log.Add(Log.Level.Error, "CreateIndex() - File " + this.m_DataBaseName + " doesn't exist !");
					return false;
				}

				this.mySqliteCommand = new SQLiteCommand(sSQLIndex, this.myConnection);
				this.mySqliteCommand.ExecuteNonQuery();
				return true;
			}
			catch (Exception ex)
			{
				Log.Log.Add(ex, "CreateIndex(): " + sSQLIndex);
				sError = ex.Message;
				return false;
			}
			finally
			{
				//==============================
				//Zatvara konekciju
				//==============================
				if (this.myConnection != null)
				{
					if (this.myConnection.State == ConnectionState.Open)
					{
						this.myConnection.Close();
					}
				}
			}
	}

			#endregion
			#region NonQuery
		//===================================
		//===================================
		//metode za izvrsavanje tipa query koji ne vraca rezultat
		//INSERT UPDATE DELETE CREATE 
		//===================================
		//===================================

			/// <summary>
			/// Generalna metoda
			/// Sve NonQuery SQl Naredbe
			/// </summary>
			/// <param name="sqlStr">SQL String</param>
			/// <param name="ct">Command Type</param>
			/// <returns></returns>
			public int ExecuteNonQuery(string sqlStr, CommandType ct, SQLiteParameter[] parameter, ref string sError)
			{
				// i stays 0 when anything fails before execution, so a failure returns 0, the same
				// count as a statement that changed no rows; sError is what tells them apart.
				int i = 0;
				try
				{
					this.mySqliteCommand = new SQLiteCommand(sqlStr, this.myConnection);
					this.mySqliteCommand.CommandType = ct;
					if (parameter != null)
						this.mySqliteCommand.Parameters.AddRange(parameter);
						if (this.myConnection.State != ConnectionState.Open)
						{
							this.myConnection.Open();
						}

						i = this.mySqliteCommand.ExecuteNonQuery();

						// Success sets sError to null, not to "OK" as the other methods do, so
						// callers should test it for null.
						sError = null;
						return i;

				}
				catch (SQLiteException SqlDsEx)
				{
					sError = SqlDsEx.Message;
					Log.Log.Add(SqlDsEx, "ExecuteNonQuery(): " + sqlStr);
					return i;
				}
				catch (Exception ex)
				{
					sError = ex.Message;
					Log.Log.Add(ex, "ExecuteNonQuery(): " + sqlStr);
					return i;
				}
				finally
				{
					// Inside a transaction started by BeginTransaction the connection stays open, so
					// the statement is held in it.
					if (this.myConnection != null && this.myTransaction == null)
					{
						if (this.myConnection.State == ConnectionState.Open)
						{
							this.myConnection.Close();
						}
					}
					
				}

			}
			public int ExecuteNonQuery(string sqlStr)
			{
				// The error text is discarded, so the caller sees only the row count, with 0 also
				// standing for failure.
				string sError = string.Empty;
				return ExecuteNonQuery(sqlStr, CommandType.Text, null, ref sError);
			}

			public int ExecuteNonQuery(string sqlStr, ref string sError)
			{
				return ExecuteNonQuery(sqlStr, CommandType.Text, null, ref sError);

			}
			/// <summary>
			/// SQLite has no stored procedures, so the statement runs as text with the parameters
			/// bound.
			/// </summary>
			public int ExecuteNonQuery(string strSProc, SQLiteParameter[] parameter, ref string sError)
			{
				return ExecuteNonQuery(strSProc, CommandType.Text, parameter, ref sError);
			}
			#endregion
			#region DataReader adapter DataSet
		//===================================
		//===================================
		//				DATA ADAPTER
		//===================================
		//===================================
			//=======================================
			/// <summary>
			/// Generalna Data Reader metoda
			/// </summary>
			/// <param name="sqlStr">SQL String</param>
			/// <param name="sError">String u kojem se nalazi Greska - Error</param>
			/// <returns>SQLiteDataAdapter</returns>
			public SQLiteDataAdapter DataAdapterDBWS(string sqlStr, ref string sError)
			{
				try
				{

					// Only builds the adapter and does not run the query. A bad SQL string
					// therefore surfaces when the caller fills from it, and "OK" here means only
					// that the adapter exists.
					SQLiteDataAdapter ds = new SQLiteDataAdapter(sqlStr, this.myConnection);
						sError = "OK";
						return ds;
				}
				catch (SQLiteException sqlDsEx)
				{
					sError = sqlDsEx.Message;
					Log.Log.Add(sqlDsEx, "DataAdapterDBWS(): " + sqlStr);
					return null;
				}
				catch (Exception ex)
				{
					sError = ex.Message;
					Log.Log.Add(ex, "DataAdapterDBWS(): " + sqlStr);
					return null;
				}
			}
			/// <summary>
			/// Copies every row of an already executed reader into a new DataTable whose columns
			/// follow the reader's schema, and returns null if any step throws.
			/// </summary>
			private DataTable GetTable(SQLiteDataReader dataReader)
			{
				/// <summary>
				//Ova metoda se koristi da popunimo DataTable sa definisanom strukturom
				/// </summary>
				//Sluzi nam u situacijama kada nam u query-ju nije direktno vezana tabela u bazi, kao sto je to sluccaj sa StatusNalogaOprema.cs ili sa drugim 
				//query-jima koji su zavisni od odredjene vrednosti.
				try
				{
					#region Initialize DataTable and filling with Schema from DataReader
					// The schema table holds one row per result column, with its name, type and
					// flags.
					DataTable dt = dataReader.GetSchemaTable();
					DataTable tablica = new DataTable();
					DataColumn myDataColumn;
					DataRow myDataRow;
					// Records the names of the columns actually added, in order, so that the row
					// copy below reads exactly those columns.
					System.Collections.ArrayList alstrCName = new System.Collections.ArrayList();
					for (int i = 0; i < dt.Rows.Count; i++)
					{
						myDataColumn = new DataColumn();
						// When two result columns share a name, for example id from two joined
						// tables, only the first becomes a column.
						if (!tablica.Columns.Contains(dt.Rows[i]["ColumnName"].ToString()))
						{
							myDataColumn.ColumnName = dt.Rows[i]["ColumnName"].ToString();
							// An empty IsUnique value is read as false instead of being converted.
							myDataColumn.Unique = Convert.ToBoolean((dt.Rows[i]["IsUnique"].ToString() == "") ? "false" : dt.Rows[i]["IsUnique"]);
							myDataColumn.AllowDBNull = Convert.ToBoolean(dt.Rows[i]["AllowDBNull"]);
							myDataColumn.ReadOnly = Convert.ToBoolean(dt.Rows[i]["IsReadOnly"]);
							// The source column's own type from the schema row.
							myDataColumn.DataType = (Type)dt.Rows[i]["DataType"];
							alstrCName.Add(myDataColumn.ColumnName);
							tablica.Columns.Add(myDataColumn);
						}
					}
					#endregion

					#region While dataReader.Read() tablica.Row.Add
					// This loop consumes the reader to its end but does not close it; closing
					// stays with the caller.
					while (dataReader.Read())
					{
						myDataRow = tablica.NewRow();
						for (int i = 0; i < alstrCName.Count; i++)
						{
							myDataRow[(string)alstrCName[i]] = dataReader[(string)alstrCName[i]];
						}
						tablica.Rows.Add(myDataRow);
					}
					#endregion
					return tablica;
				}
				catch (Exception ex)
				{
					Log.Log.Add(ex, "GetTable(): ");
					// Any failure, including one partway through the rows, returns null rather
					// than a partly filled table.
					return null;
				}
			}			
			#endregion
			#region DataReader
		//===================================
		//===================================
		//				DATA READER
		//Generalna metoda
		//===================================
		//===================================
			public SQLiteDataReader DataReader(string sqlStr, ref string sError)
			{
				try
				{
					this.mySqliteCommand = new SQLiteCommand(sqlStr, this.myConnection);
						this.mySqliteCommand.CommandType = CommandType.Text;
						if (this.myConnection.State != ConnectionState.Open)
						{
							this.myConnection.Open();
						}
						// With CloseConnection, closing the returned reader also closes the
						// connection. No finally block closes it here, so the caller must close
						// the reader.
						this.myDataReader = this.mySqliteCommand.ExecuteReader(CommandBehavior.CloseConnection);

						if (this.myDataReader.HasRows)
						{
							sError = "ok";
							return this.myDataReader;
						}
						else
						{
							// An empty result still returns the open reader, with sError set to a
							// message instead of the lowercase "ok" given for rows.
							sError = "Ne postoji takav zapis !";
							return this.myDataReader;
						}
				}

				catch (SQLiteException SqlDsEx)
				{
					sError = SqlDsEx.Message;
					Log.Log.Add(SqlDsEx, "DataReader(): " + sqlStr);
					// No reader will close the connection opened above
					this.CloseConn();
					return null;
				}
				catch (Exception ex)
				{
					sError = ex.Message;
					Log.Log.Add(ex, "DataReader(): " + sqlStr);
					this.CloseConn();
					return null;
				}
			}
			#endregion
			#region CheckIfDatabaseExist
		public bool CheckIfTableExist(string table_name, ref string sError)
		{
			sError = "OK";
			string name = string.Empty;
			// sqlite_master lists indexes, views and triggers as well as tables, so any schema
			// object with this name matches.
			string CheckIfTableExistStacion = "SELECT name FROM sqlite_master WHERE name = @name";

			try
			{


				// A missing file returns false with its name in sError, without opening a
				// connection that could create the file.
				if (System.IO.File.Exists(this.m_DataBaseName) == false)
				{
					sError = "Ne postoji file: " + this.m_DataBaseName;
					return false;
				}

				this.mySqliteCommand = new SQLiteCommand(CheckIfTableExistStacion, this.myConnection);
				this.mySqliteCommand.CommandType = CommandType.Text;
				this.mySqliteCommand.Parameters.Add(new SQLiteParameter("@name", table_name));

				if (this.myConnection != null)
				{
					if (this.myConnection.State != ConnectionState.Open)
					{
						this.myConnection.Open();
					}
				}
				else
				{
					// With no connection the method returns false while sError still reads "OK".
					return false;
				}

				this.myDataReader = this.mySqliteCommand.ExecuteReader(CommandBehavior.CloseConnection);

				if (this.myDataReader.HasRows)
				{
					// Keeps the last row's name. The comparison below is exact, so it fails for a
					// name that differs only in letter case.
					while (this.myDataReader.Read())
					{
						name = this.myDataReader["name"].ToString();
					}
					if (name == table_name)
						return true;
					else
						return false;
				}
				else
				{
					return false;
				}
			}

			catch (SQLiteException SqlDsEx)
			{
				sError = SqlDsEx.Message;
				Log.Log.Add(SqlDsEx, "CheckIfTableExist(): " + CheckIfTableExistStacion);
				return false;
			}
			catch (Exception ex)
			{
				sError = ex.Message;
				Log.Log.Add(ex, "CheckIfTableExist(): " + CheckIfTableExistStacion);
				return false;
			}
			finally
			{
				// Closing the reader also closes the connection because of CloseConnection. The
				// explicit close after it covers the paths where no reader was created.
				if (this.myDataReader != null)
					this.myDataReader.Close();
				if (this.myConnection != null)
				{
					if (this.myConnection.State == ConnectionState.Open)
					{
						this.myConnection.Close();
					}
				}

			}	
		}
		#endregion
			
			#region Properties
			/// <summary>
			/// Public property für die Connection, falls in den entsprechenden Klassen noch Ergänzungen 
			/// mit Datenbankverbindung benötigt werden
			/// </summary>
			public SQLiteConnection Connection
			{
				get
				{
					return myConnection;
				}
				set
				{
					// Replacing the connection neither closes the old one nor changes
					// m_DataBaseName, so the file checks still use the old path.
					if (myConnection != value)
					{
						myConnection = value;
					}
				}
			}
			/// <summary>
			/// Eigener Querystring, falls in den entsprechenden Klassen noch Ergänzungen 
			/// mit Datenbankverbindung benötigt werden
			/// </summary>
			public string Identity
			{
				get
				{
					// Only stored and returned; no method in this class reads it.
					return identity;
				}
				set
				{
					identity = value;
				}
			}
			#endregion


			#region Transactions
		public void BeginTransaction()
			{
				// Checks the database path from the application settings, not m_DataBaseName. A
				// missing file logs an error and returns with no transaction, so later calls keep
				// closing the connection after each statement.
				if (System.IO.File.Exists(Inventory.Program.setPostavke.Paths.DBPath) == false)
				{
					Log.Log.Add(Log.Level.Error, " BeginTransaction() - File " + Inventory.Program.setPostavke.Paths.DBPath + " doesn't exist !");
					return;
				}

				// Open is called unconditionally, so calling this while the connection is already
				// open, inside another transaction, raises an exception.
				this.myConnection.Open();
				// While this is set, ExeScalar and ExecuteNonQuery leave the connection open
				// between statements.
				this.myTransaction = this.myConnection.BeginTransaction();
			}
			public void CommitTransaction()
			{
				// Does nothing when no transaction is active, so a stray commit is harmless.
				if (this.myTransaction != null)
				{
					// The transaction ends and its connection is closed, so BeginTransaction can
					// start the next one.
					this.myTransaction.Commit();
					this.myTransaction = null;
					this.CloseConn();
				}
			}
			public void RollBackTransaction()
			{
				if (this.myTransaction != null)
				{
					// Undoes the transaction's statements, then clears the field and closes the
					// connection, just as the commit does.
					this.myTransaction.Rollback();
					this.myTransaction = null;
					this.CloseConn();
				}
			}
			#endregion

	}

}
