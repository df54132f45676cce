using System.Collections.Generic;
using System.Data.Common;

namespace Syrovio.Tools.DB
{
  /// <summary>
  /// Defines a data base table with its field values.
  /// </summary>
  public class DataBaseTableValue
  {
    /// <summary>
    /// Holds a table name and a flat list of field/value pairs.
    /// </summary>
    private string name = string.Empty;

    /// <summary>
    /// Rows inside this table
    /// </summary>
    private List<DataBaseFieldValue> rowList = new List<DataBaseFieldValue>();

    /// <summary>
    /// Initializes a new instance of the <see cref="DataBaseTableValue"/> class.
    /// </summary>
    /// <param name="tableName">Name of the table.</param>
    public DataBaseTableValue(string tableName)
    {
      // Clear also empties the name, so it must run before the name is assigned.
      this.Clear();
      this.name = tableName;
    }

    /// <summary>
    /// Gets the name of this table.
    /// </summary>
    /// <value>The name.</value>
    public string Name
    {
      get
      {
        return this.name;
      }
    }

    /// <summary>
    /// Gets the row list of this table.
    /// </summary>
    /// <value>The row list.</value>
    public List<DataBaseFieldValue> RowList
    {
      get
      {
        return this.rowList;
      }
    }

    #region methods
    /// <summary>
    /// Adds a new field value to the row list of this table.
    /// </summary>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="value">The value.</param>
    public void AddValue(string fieldName, object value)
    {
      // Duplicate field names are kept as separate entries.
      this.rowList.Add(new DataBaseFieldValue(fieldName, value));
    }

    /// <summary>
    /// Clears this instance.
    /// </summary>
    public void Clear()
    {
      // Name has no setter, so after Clear the name stays empty.
      this.name = string.Empty;
      this.rowList.Clear();
    }
    #endregion

  }
}
