/*
 * Disposable database contract exposing a name, read-write and read-only connection strings, a
 * string-and-decimal event, and ADO.NET connection, command, parameter and adapter factories.
 */
using System;
using System.Data.Common;
namespace Syrovio.Tools.DB
{
  public interface IDataBase : IDisposable
  {
    event Action<string, decimal> OnWrite;

    string DataBaseFullName { get; }
    string DataBaseConnectionStringReadWrite { get; }
    string DataBaseConnectionStringReadOnly { get; }
    DbCommand GetObjectDbCommand();
    DbParameter GetObjectDbParameter();
    DbConnection GetObjectDbConnection();
    DbDataAdapter GetObjectDbDataAdapter();
  }
}
