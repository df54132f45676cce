using System;

namespace Syrovio.Tools.DB
{
    /// <summary>
    /// Speichert anhand des Feldnamens den dazugehörigen aktuellen Wert.
    /// Damit der Feldwert innerhalb eines UpdateRecord-Statements aktualisiert werden kann.
    /// <br><i><b>Version:</b> 20.01.2011</i></br>.
    /// </summary>
    public class DataBaseFieldValue
    {
        /// <summary>
        /// The constructor overwrites this, so Name can be null if null is passed.
        /// </summary>
        private string name = string.Empty;
        /// <summary>
        /// May be null. The reference is stored as given, so later changes to a mutable object show
        /// up here.
        /// </summary>
        private object fieldValue;

        /// <summary>
        /// Setzt die Name-Eigenschaft und die des Feldwertes
        /// <br><i><b>Version:</b> 21.01.2011</i></br>
        /// </summary>
        public DataBaseFieldValue(string parName, object parFieldValue)
        {
            // No check on the name; callers must pass the field name exactly as it is in the
            // table.
            this.name = parName;
            this.fieldValue = parFieldValue;
        }

        /// <summary>
        /// Ruft den Feldnamen ab
        /// <br><i><b>Version:</b> 21.01.2011</i></br>
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Ruft den aktuellen Feldwert ab
        /// <br><i><b>Version:</b> 21.01.2011</i></br>
        /// </summary>
        public object FieldValue
        {
            get { return fieldValue; }
        }
    }
}
