/*
 * Wraps a SQLite command and connection, keeping the command's Connection pointed at the held
 * connection whenever either one is set. FillParameters copies the values of a DataRow into the
 * command's parameters by column name. The caller first adds one parameter per column, named
 * exactly as the column. The same command can then be filled and run once per row.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace Misafen.Data.Sqlite
{
    /// <summary>
    /// Allows parameter based command.
    /// All parameters name must be same as name of column to set
    /// </summary>
    public class QueryWithParameter
    {

        #region Attributs
        private SQLiteCommand sqlComm;
        private SQLiteConnection sqlConn;
        private string insertQuery = "";
        #endregion
    

        #region Constructor
        public QueryWithParameter()
        {
            // Every constructor starts here, so both fields hold fresh objects before any argument
            // replaces them.
            InitializeFields();
        }

        public QueryWithParameter(SQLiteCommand comm)
        {
            InitializeFields();
            // Only the command is replaced here; the blank connection made by InitializeFields is
            // not attached to it.
            sqlComm = comm;
        }

        public QueryWithParameter(SQLiteConnection conn)
        {
            InitializeFields();
            sqlConn = conn;
            sqlComm.Connection = sqlConn;
        }

        public QueryWithParameter(SQLiteConnection conn, SQLiteCommand comm)
        {
            InitializeFields();
            sqlComm = comm;
            sqlConn = conn;
            sqlComm.Connection = sqlConn;
        }
    
        private void InitializeFields()
        {
            sqlComm                             = new SQLiteCommand();
            sqlConn                             = new SQLiteConnection();
        }

        #region Accessor
        /// <summary>
        /// Defines connection
        /// </summary>
        public SQLiteConnection SQLConnection
        {
			
            get
            {
                return sqlConn;
            }
            set
            {
                sqlConn = value;
                if (sqlComm != null)
                {
                    sqlComm.Connection = sqlConn;
                }
            }            
        }
		
        /// <summary>
        /// Defines command
        /// </summary>
        public SQLiteCommand SQLCommand
        {
            get
            {
                return sqlComm;
            }
            set
            {
                sqlComm = value;
                if (sqlConn != null)
                {
                    sqlComm.Connection = sqlConn;
                }
            }
        }
        #endregion

		#region Methods

        public bool FillParameters(DataRow dr)
        {
            // A count mismatch returns false before any parameter is written, so a row is never
            // half copied; matching counts alone do not check that the names agree.
            if (dr.Table.Columns.Count != sqlComm.Parameters.Count)
                return false;
            foreach (DataColumn dc in dr.Table.Columns)
            {
                // Parameters are looked up by column name, so a table with columns id and naziv
                // needs parameters named id and naziv; DBNull cells are passed on as they are.
                sqlComm.Parameters[dc.ColumnName].Value = dr[dc];
            }
            return true;
        }

		#endregion
		#endregion
		
	}
}
