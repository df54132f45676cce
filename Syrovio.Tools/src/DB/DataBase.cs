/*
 * Turns a provider-specific subclass into a file-backed database connection. The subclass supplies
 * the connection-string formats, the file extension, a FieldType-to-SQL-type map, and factories
 * for ADO.NET command, parameter, connection and adapter objects. Connect derives the file path
 * and both connection strings, closes any earlier connection, creates the file through
 * CreateDataBase when it is missing, and opens the connection in read-write mode. Write and
 * CreateTable then run against that connection. Write builds a parameterised INSERT from a
 * DataBaseTableValue and raises OnWrite with the identity value it reads back. CreateTable runs
 * the table's CREATE text only when TableExists reports the table absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Windows;

namespace Syrovio.Tools.DB
{
    /// <summary>
    /// Subclasses must set the connection formats, DataBaseFileExtension and FieldTypeList in their
    /// constructor. Connect reads the formats and extension to build the path and strings, and
    /// CreateTable hands FieldTypeList to the table definition.
    /// </summary>
    public abstract class DataBase : IDataBase, IDisposable
    {
        #region Field types
        /// <summary>
        /// Provider-neutral column kinds; a subclass maps each one to its SQL type name in
        /// FieldTypeList, and that map is what DataBaseTableCreate.CmdCreate receives.
        /// </summary>
        public enum FieldType
        {
            TypeInteger,
            TypeTimeStamp,
            TypeText,
            TypeBinary,
            TypeSmallInt,
            TypeTinyInt
        }
        #endregion

        #region abstract functions
        /// <summary>
        /// Called by Connect only when no file exists at the full path (extension included), and
        /// before the connection is opened.
        /// </summary>
        public abstract void CreateDataBase( string dataBase2Create );
        public abstract DbCommand GetObjectDbCommand();
        public abstract DbParameter GetObjectDbParameter();
        public abstract DbConnection GetObjectDbConnection();
        public abstract DbDataAdapter GetObjectDbDataAdapter();
        /// <summary>
        /// Called from the private CreateTable only while the connection is open; a true result
        /// skips the CREATE command.
        /// </summary>
        protected abstract bool TableExists( string tableName );
        #endregion

        #region fields
        private string dataBaseFileExtension = string.Empty;
        private string tmpFileExtension = string.Empty;
        /// <summary>
        /// Composite format strings whose {0} is replaced by the full database file path in
        /// Connect.
        /// </summary>
        private string dataBaseConnectionFormatReadWrite = string.Empty;
        private string dataBaseConnectionFormatReadOnly = string.Empty;
        /// <summary>
        /// Full path including extension, set by Connect; empty until then.
        /// </summary>
        private string dataBaseFullName = string.Empty;
        private string dataBaseConnectionStringReadWrite = string.Empty;
        private string dataBaseConnectionStringReadOnly = string.Empty;
        private DbConnection dataBaseConnection = null;
        /// <summary>
        /// Filled by the subclass constructor and passed unchanged to CmdCreate by CreateTable.
        /// </summary>
        private Dictionary<FieldType, string> fieldTypeList = new Dictionary<FieldType, string>();

        #endregion

        #region Delegates and Events
        // event def
        private Action<string, decimal> onWrite;
        public event Action<string, decimal> OnWrite
        {
            add
            {
                // Add a delegate handler to the event in a method that's safe
                // for multithreaded environments.
                Action<string, decimal> stat = this.onWrite;
                Action<string, decimal> setVar;
                do
                {
                    setVar = stat; ;
                    Action<string, decimal> setVar1 = ( Action<string, decimal> )Delegate.Combine( setVar, value );
                    // CompareExchange stores the combined delegate only if onWrite still holds the
                    // snapshot setVar. If another thread changed it meanwhile, stat receives the
                    // newer value and the loop retries, so a concurrent subscription is not
                    // overwritten.
                    stat = System.Threading.Interlocked.CompareExchange<Action<string, decimal>>( ref this.onWrite, setVar1, setVar );
                }
                while ( ( object )stat != ( object )setVar );
            }
            remove
            {
                // Remove a delegate handler to the event in a method that's safe
                // for multithreaded environments.
                Action<string, decimal> stat = this.onWrite;
                Action<string, decimal> setVar;
                do
                {
                    setVar = stat; ;
                    Action<string, decimal> setVar1 = ( Action<string, decimal> )Delegate.Remove( setVar, value );
                    // Same compare-and-retry as in add; removing a handler that is not subscribed
                    // leaves the invocation list unchanged.
                    stat = System.Threading.Interlocked.CompareExchange<Action<string, decimal>>( ref this.onWrite,
                                      setVar1,
                                      setVar );
                }
                while ( ( object )stat != ( object )setVar );
            }
        }
        #endregion

        #region getter / setter
        public string DataBaseFullName
        {
            get { return this.dataBaseFullName; }
        }
        /// <summary>
        /// Null before Connect, after a successful Disconnect, and when the subclass factory
        /// returns null.
        /// </summary>
        public DbConnection DataBaseConnection
        {
            get { return this.dataBaseConnection; }
        }
        public string DataBaseConnectionStringReadWrite
        {
            get { return this.dataBaseConnectionStringReadWrite; }
        }
        public string DataBaseConnectionStringReadOnly
        {
            get { return this.dataBaseConnectionStringReadOnly; }
        }
        public string DataBaseFileExtension
        {
            get { return this.dataBaseFileExtension; }
            protected set { this.dataBaseFileExtension = value; }
        }
        public string TmpFileExtension
        {
            get { return this.tmpFileExtension; }
            protected set { this.tmpFileExtension = value; }
        }
        protected string DataBaseConnectionFormatReadWrite
        {
            set { this.dataBaseConnectionFormatReadWrite = value; }
        }
        protected Dictionary<FieldType, string> FieldTypeList
        {
            get { return this.fieldTypeList; }
        }
        protected string DataBaseConnectionFormatReadOnly
        {
            set { this.dataBaseConnectionFormatReadOnly = value; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Null or empty arguments fall back to the temp directory and a random name plus a
        /// timestamp. Disconnect runs before the field is replaced, so a connection from an earlier
        /// Connect is closed rather than left open.
        /// </summary>
        public void Connect( string dataBasePath, string dataBaseNameWithoutExtension )
        {
            if ( string.IsNullOrEmpty( dataBasePath ) )
            {
                dataBasePath = Path.GetTempPath();
            }
            if ( string.IsNullOrEmpty( dataBaseNameWithoutExtension ) )
            {
                dataBaseNameWithoutExtension = string.Format( "{0}_{1}", Path.GetRandomFileName(), DateTime.Now.ToString( "yyyy_MM_dd-HH_mm_ss" ) );
            }
            // create file name for database file
            this.dataBaseFullName = Path.Combine( dataBasePath, dataBaseNameWithoutExtension );
            // Example: Connect(C:\data, log) with extension mdb gives C:\data\log.mdb.
            // ChangeExtension also replaces an extension already in the name, so log.v1 becomes
            // log.mdb as well.
            this.dataBaseFullName = Path.ChangeExtension( this.dataBaseFullName, this.dataBaseFileExtension );
            // create read write connection string
            this.dataBaseConnectionStringReadWrite = string.Format( this.dataBaseConnectionFormatReadWrite, this.dataBaseFullName );
            // create read only connection string
            this.dataBaseConnectionStringReadOnly = string.Format( this.dataBaseConnectionFormatReadOnly, this.dataBaseFullName );

            // disconnect
            Disconnect();

            // create connection
            this.dataBaseConnection = GetObjectDbConnection();
            // A null from the factory skips file creation and opening; Connect then returns
            // without an open connection and without an error.
            if ( this.DataBaseConnection != null )
            {
                // Runs before Open so that the file named in the connection string exists; its
                // failures surface from Connect as a DataBaseException with ErrorCreatingDataBase.
                CreateDataBaseIfNotExists();

                // connect in readwrite mode
                this.dataBaseConnection.ConnectionString = this.dataBaseConnectionStringReadWrite;
                this.dataBaseConnection.Open();
            }
        }

        /// <summary>
        /// Exceptions from Close are dropped; in that case the field keeps the old connection,
        /// because the null assignment is skipped.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                // close connection
                if ( this.dataBaseConnection != null )
                {
                    this.dataBaseConnection.Close();
                    this.dataBaseConnection = null;
                }
            }
            catch ( Exception )
            {
            }
        }
        public void Dispose()
        {
            Disconnect();
        }
        public void Write( DataBaseTableValue tableValue )
        {
            try
            {
                // create command
                DbCommand cmd = GetObjectDbCommand();
                cmd.Connection = dataBaseConnection;

                string fieldEntry = string.Empty;
                string str = string.Empty;
                string strCounter = string.Empty;
                if ( cmd.Connection != null && tableValue != null && tableValue.RowList.Count != 0 && tableValue.Name != null )
                {
                    str += "insert into ";
                    str += tableValue.Name;
                    str += "(";

                    // insert cmd
                    for ( int i = 0; i < tableValue.RowList.Count; i++ )
                    {
                        // Parameter names are @val plus the column name, so two rows with the same
                        // name produce duplicate parameter names.
                        fieldEntry = "@val";
                        fieldEntry += tableValue.RowList[ i ].Name;

                        // create parameter
                        DbParameter par = GetObjectDbParameter();
                        par.ParameterName = fieldEntry;
                        par.Value = tableValue.RowList[ i ].FieldValue;

                        // add parameter to command
                        cmd.Parameters.Add( par );

                        // construct insert
                        strCounter += fieldEntry;
                        str += tableValue.RowList[ i ].Name;
                        // Separators go only between entries, which keeps the column list and the
                        // placeholder list the same length and in the same order.
                        if ( i < tableValue.RowList.Count - 1 )
                        {
                            str += ",";
                            strCounter += ",";
                        }
                    }
                    str += ") values (";
                    str += strCounter;
                    str += ")";
                    cmd.CommandText = str;
                    cmd.ExecuteNonQuery();

                    // find primary key and call event
                    try
                    {
                        // The identity lookup has its own try, so a failure here does not report
                        // the completed insert as failed; the only effect is that OnWrite is not
                        // raised. Exceptions thrown by OnWrite handlers are swallowed here too.
                        cmd = GetObjectDbCommand();
                        cmd.Connection = dataBaseConnection;
                        // @@IDENTITY is read on the same connection as the insert. A DBNull result
                        // makes Convert.ToDecimal throw, which again only skips the event.
                        cmd.CommandText = "SELECT @@IDENTITY";
                        object res = cmd.ExecuteScalar();
                        decimal primaryKey = Convert.ToDecimal( res );

                        CallOnWrite( tableValue.Name, primaryKey );
                    }
                    catch
                    {
                    }
                }
            }
            catch ( Exception ex )
            {
                throw new DataBaseException( DataBaseException.ExceptionDetail.ErrorWriting, ex );
            }
        }
        /// <summary>
        /// Does nothing for a null table or empty CREATE text. Errors from the private overload
        /// (the existence check or the CREATE itself) are swallowed, so only a failing CmdCreate
        /// reaches the caller, as ErrorCreatingTable.
        /// </summary>
        public void CreateTable( DataBaseTableCreate table )
        {
            try
            {
                string cmdCrt = string.Empty;
                if ( table != null )
                {
                    cmdCrt = table.CmdCreate( this.fieldTypeList );
                    if ( cmdCrt.Length != 0 )
                    {
                        try
                        {
                            CreateTable( table.Name, cmdCrt );
                        }
                        catch ( Exception )
                        {
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                throw new DataBaseException( DataBaseException.ExceptionDetail.ErrorCreatingTable, ex );
            }
        }
        #endregion

        #region helper functions
        /// <summary>
        /// Returns an unexecuted command bound to the given connection; the caller runs it.
        /// </summary>
        protected DbCommand GetDbCommand( string cmdText, DbConnection connection )
        {
            DbCommand cmd = null;

            // create command
            cmd = GetObjectDbCommand();
            cmd.CommandText = cmdText;
            cmd.Connection = connection;

            return cmd;
        }
        /// <summary>
        /// Copies the delegate to a local first, so a handler removed on another thread between the
        /// null test and the call cannot leave it null.
        /// </summary>
        private void CallOnWrite( string tableName, decimal primaryKey )
        {
            Action<string, decimal> handler = this.onWrite;
            if ( handler != null )
            {
                handler( tableName, primaryKey );
            }
        }
        /// <summary>
        /// Creates the parent directory first, because the provider's CreateDataBase writes a file
        /// into it; an existing file is reused untouched.
        /// </summary>
        private void CreateDataBaseIfNotExists()
        {
            try
            {
                // create path for the database file
                string path = Path.GetDirectoryName( this.dataBaseFullName );
                if ( !Directory.Exists( path ) )
                {
                    Directory.CreateDirectory( path );
                }
                // check if database does already exists
                if ( !File.Exists( this.dataBaseFullName ) )
                {
                    CreateDataBase( this.dataBaseFullName );
                }
            }
            catch ( Exception ex )
            {
                throw new DataBaseException( DataBaseException.ExceptionDetail.ErrorCreatingDataBase, ex );
            }
        }
        /// <summary>
        /// Runs only on an open connection; otherwise it returns silently, and the public
        /// CreateTable does not report that either.
        /// </summary>
        private void CreateTable( string tableName, string sqlCmd )
        {
            if ( this.dataBaseConnection != null && this.dataBaseConnection.State == ConnectionState.Open )
            {
                bool libExist = TableExists( tableName );
                if ( !libExist )
                {
                    DbCommand cmd = GetDbCommand( sqlCmd, this.dataBaseConnection );
                    cmd.ExecuteNonQuery();
                }
            }
        }
        #endregion
    }
}
