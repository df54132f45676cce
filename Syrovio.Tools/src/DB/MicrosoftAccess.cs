/*
 * Supplies the Jet OLE DB 4.0 provider to DataBase. Its constructor sets identical read-write and
 * read-only connection formats, the mdb and ldb extensions, and the Jet SQL type names. The
 * factories return OleDb objects, a new database is made by copying a template file, and
 * TableExists queries the OLE DB schema.
 */
using System;
using System.IO;
using System.Data.OleDb;
using System.Data;

namespace Syrovio.Tools.DB
{
    public class MicrosoftAccess : DataBase
    {
        #region Fields
        /// <summary>
        /// Template file, looked up in the process's current working directory each time
        /// CreateDataBase runs.
        /// </summary>
        private const string EmptyDbName = "EmptyDB.mdb";
        #endregion

        #region Constructor
        public MicrosoftAccess()
        {
            this.DataBaseConnectionFormatReadWrite = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Jet OLEDB:Engine Type=5";
            this.DataBaseConnectionFormatReadOnly = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Jet OLEDB:Engine Type=5";
            this.DataBaseFileExtension = "mdb";
            this.TmpFileExtension = "ldb";

            // create field log types
            this.FieldTypeList.Clear();
            this.FieldTypeList.Add( FieldType.TypeBinary, "VARBINARY" );
            this.FieldTypeList.Add( FieldType.TypeInteger, "LONG" );
            this.FieldTypeList.Add( FieldType.TypeSmallInt, "SHORT" );
            this.FieldTypeList.Add( FieldType.TypeText, "TEXT" );
            this.FieldTypeList.Add( FieldType.TypeTimeStamp, "DATETIME" );
            this.FieldTypeList.Add( FieldType.TypeTinyInt, "UNSIGNED BYTE" );
        }
        #endregion

        #region public methods
        /// <summary>
        /// When the template is absent or File.Copy fails, no file is created and no error is
        /// raised here. File.Copy fails, for example, when the target already exists, since
        /// overwrite is not requested.
        /// </summary>
        public override void CreateDataBase( string dataBase2Create )
        {
            string emptyDBName = Path.Combine( Directory.GetCurrentDirectory(), EmptyDbName );

            // copy an existing empty database
            if ( File.Exists( emptyDBName ) )
            {
                // copy empty database in current location
                try
                {
                    File.Copy( emptyDBName, dataBase2Create );
                }
                catch
                {
                }
            }
        }
        public override System.Data.Common.DbCommand GetObjectDbCommand()
        {
            return new OleDbCommand();
        }
        public override System.Data.Common.DbParameter GetObjectDbParameter()
        {
            return new OleDbParameter();
        }
        public override System.Data.Common.DbConnection GetObjectDbConnection()
        {
            return new OleDbConnection();
        }
        public override System.Data.Common.DbDataAdapter GetObjectDbDataAdapter()
        {
            return new OleDbDataAdapter();
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Any exception, or a connection that is not an OleDbConnection, yields false, which makes
        /// CreateTable attempt the CREATE.
        /// </summary>
        protected override bool TableExists( string tableName )
        {
            bool tableExists = false;

            try
            {
                OleDbConnection conn = this.DataBaseConnection as OleDbConnection;
                if ( conn != null )
                {
                    // The restrictions are catalog, schema, table name and table type; TABLE
                    // limits the match to user tables, so a view with that name is not counted.
                    DataTable tblTablesList = conn.GetOleDbSchemaTable( OleDbSchemaGuid.Tables, new object[] { null, null, tableName, "TABLE" } );
                    if ( tblTablesList != null )
                    {
                        tableExists = tblTablesList.Rows.Count != 0;
                    }
                }
            }
            catch ( Exception )
            {
            }
            return tableExists;
        }
        #endregion
    }
}
