using System;

namespace Syrovio.Tools.DB
{
	/// <summary>
	///	 Speichert anhand des Feldtype den dazugehörigen Datenbanktyp.
	/// Damit werden bei der Erstellung der Tabellen passende Typen erzeugt.
	/// <br><i><b>Version:</b> 20.01.2011</i></br>.
	/// </summary>
	public class DataBaseFieldCreate
	{
		/// <summary>
		/// Stays empty until the constructor runs; the constructor can replace it with null.
		/// </summary>
		private string name = string.Empty;
		/// <summary>
		/// Default used only until the constructor overwrites it with parType.
		/// </summary>
		private DataBase.FieldType type = DataBase.FieldType.TypeText;
		private object param;

		/// <summary>
		/// Setzt die Name- und die Type-Eigenschaft 
		/// <br><i><b>Version:</b> 21.01.2011</i></br>
		/// </summary>
		public DataBaseFieldCreate(string parName, DataBase.FieldType parType, object parparam)
		{
			name = parName;
			type = parType;
			// Kept with the field; this class gives no way to read it back.
			param = parparam;
		}

		/// <summary>
		/// Ruft den FeldNamen ab
		/// <br><i><b>Version:</b> 21.01.2011</i></br>
		/// </summary>
		public string Name { get { return name; } }
		/// <summary>
		/// Ruft den Feldtyp ab
		/// <br><i><b>Version:</b> 21.01.2011</i></br>
		/// </summary>
		public DataBase.FieldType Type { get { return type; } }
	}
}
