using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Syrovio.Tools.DB
{
  /// <summary>
  /// Defines a data base table with the fields to create.
  /// </summary>
  public class DataBaseTableCreate
  {

    private string name = string.Empty;

    /// <summary>
    /// Rows inside this table
    /// </summary>
    private List<DataBaseFieldCreate> rowList = new List<DataBaseFieldCreate>();

    /// <summary>
    /// Initializes a new instance of the <see cref="DataBaseTableCreate"/> class.
    /// </summary>
    /// <param name="tableName">Name of the table.</param>
    public DataBaseTableCreate
      (
      string tableName
      )
    {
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

    #region methods

   

    /// <summary>
    /// The optional param is stored with the field. CmdCreate does not use it.
    /// </summary>
    public void AddField
      (
      string fieldName,
      DataBase.FieldType type,
      object param = null
      )
    {
      this.rowList.Add(new DataBaseFieldCreate(fieldName, type, param));
    }

    /// <summary>
    /// Clears this instance.
    /// </summary>
    public void Clear()
    {
      this.name = string.Empty;
      this.rowList.Clear();
    }

    /// <summary>
    /// Returns an empty string when there are no fields or the name is null. An identity primary
    /// key named ID always comes first. Fields whose type is missing from fieldTypeList are
    /// skipped. Example: fields A and B mapped to "int" and "ntext" give "Create Table T(ID int
    /// identity(1, 1) PRIMARY KEY,A int,B ntext)".
    /// </summary>
    public string CmdCreate(Dictionary<DataBase.FieldType, string> fieldTypeList)
    {
      string result = string.Empty;

      if (this.rowList.Count != 0 && this.name != null)
      {
        result += "Create Table ";
        // The table name and field names are inserted into the command text as given.
        result += this.Name;
        result += "(";
        result += "ID int identity(1, 1) PRIMARY KEY,";
        for (int i = 0; i < this.rowList.Count; i++)
        {
          if (fieldTypeList.ContainsKey(this.rowList[i].Type))
          {
            result += string.Format("{0} {1}", new object[]{
                 this.rowList[i].Name,
                  fieldTypeList[this.rowList[i].Type]
                  });

            if (i < this.rowList.Count - 1) result += ",";
          }
        }
        result = result.TrimEnd(',');
        result += ")";

      }

      return result;


    }
    #endregion

  }
}
