/*
 * Connects the generic DataBase layer to SQL Server Compact. The constructor sets the
 * connection-string formats, the file extension and the map from field types to column types, and
 * the factory overrides return SqlCe command, parameter, connection and adapter objects.
 * CreateDataBase builds the database through SqlCeEngine. TableExists queries INFORMATION_SCHEMA
 * over the shared DataBaseConnection with a bound parameter.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.IO;

namespace Syrovio.Tools.DB
{
    /// <summary>
    /// Implementation der Datenbankzugriffe auf Mictrosoft SQL-Server Compact.
    /// <br><i><b>Version:</b> 07.06.2010</i></br>
    /// </summary>
    public class SqlServerCompact : DataBase
    {
        /// <summary>
        /// Initialisiert die SQL-Server-Compact-Datenbank.
        /// <br><i><b>Version:</b> 07.06.2010</i></br>
        /// </summary>
        public SqlServerCompact()
        {
            // Only the read-only format gets this part, which names the system temp folder as the
            // engine's temp path; the read-write format opens the file in shared-read mode
            // instead.
            string tempPath = string.Format("Temp Path={0};", System.IO.Path.GetTempPath());

            // The {0} placeholder stays open for the data source value, so these are formats
            // rather than finished connection strings.
            DataBaseConnectionFormatReadWrite = "DataSource={0};File Mode=Shared Read;flush interval=1;";
            DataBaseConnectionFormatReadOnly = "DataSource={0};File Mode=Read Only;flush interval=1;" + tempPath;

            DataBaseFileExtension = "sdf";

            // Clearing first replaces whatever entries the list already holds, so each field type
            // ends up with exactly one column type here, for example TypeText becomes ntext and
            // TypeTimeStamp becomes datetime.
            FieldTypeList.Clear();
            FieldTypeList.Add(DataBase.FieldType.TypeBinary, "image");
            FieldTypeList.Add(DataBase.FieldType.TypeInteger, "integer");
            FieldTypeList.Add(DataBase.FieldType.TypeSmallInt, "smallint");
            FieldTypeList.Add(DataBase.FieldType.TypeText, "ntext");
            FieldTypeList.Add(DataBase.FieldType.TypeTimeStamp, "datetime");
            FieldTypeList.Add(DataBase.FieldType.TypeTinyInt, "tinyint");
        }
        /// <summary>
        /// Erstellt eine Datenbank.
        /// <br><i><b>Version:</b> 07.06.2010</i></br>
        /// </summary>
        public override void CreateDataBase(string dataBase2Create)
        {
            // The engine takes the read-write connection string, since creating a database needs
            // write access to the file.
            SqlCeEngine engine = new SqlCeEngine(DataBaseConnectionStringReadWrite);
            engine.CreateDatabase();
        }
        /// <summary>
        /// Erzeugt ein DbCommand-Instanz.
        /// <br><i><b>Version:</b> 07.06.2010</i></br>
        /// </summary>
        public override DbCommand GetObjectDbCommand()
        {
            return new SqlCeCommand();
        }
        /// <summary>
        /// Erzeugt eine DbParameter-Instanz.
        /// <br><i><b>Version:</b> 07.06.2010</i></br>
        /// </summary>
        public override DbParameter GetObjectDbParameter()
        {
            return new SqlCeParameter();
        }
        /// <summary>
        /// Erzeugt eine DbConnection-Instanz.
        /// <br><i><b>Version:</b> 07.06.2010</i></br>
        /// </summary>
        public override DbConnection GetObjectDbConnection()
        {
            return new SqlCeConnection();
        }
        /// <summary>
        /// Erzeugt einen DbDataAdapter.
        /// <br><i><b>Version:</b> 07.06.2010</i></br>
        /// </summary>
        public override DbDataAdapter GetObjectDbDataAdapter()
        {
            return new SqlCeDataAdapter();
        }
        /// <summary>
        /// Überprüft ob die Tabelle in der Datenbank vorhanden ist.
        /// <br><i><b>Version:</b> 07.06.2010</i></br>
        /// </summary>
        protected override bool TableExists(string tableName)
        {
            bool found = false;
            try
            {
                // The table name is bound as a parameter rather than placed into the SQL text.
                string strSQL = string.Format("SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @tableName", tableName);
                using (DbCommand command = GetDbCommand(strSQL, DataBaseConnection))
                {
                    command.Connection = DataBaseConnection;
                    command.CommandText = strSQL;

                    DbParameter parameterName = GetObjectDbParameter();
                    parameterName.ParameterName = "@tableName";
                    parameterName.Value = tableName;
                    command.Parameters.Add(parameterName);

                    command.CommandType = CommandType.Text;

                    // SingleRow is enough because only whether any row exists matters: one
                    // matching row makes Read return true.
                    DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow);
                    found = reader.Read();
                }
            }
            catch
            {
            }
            // An exception before the read completes lands in the empty catch, so found stays
            // false and the table counts as missing.
            return found;
        }
    }
}
