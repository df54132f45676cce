using System;
using System.Collections.Generic;

namespace Syrovio.Tools.Report
{
    /// <summary>
    /// Kapselt eine Zeile innerhalb eines Reports bzw. einer Reportsection.
    /// In einer Zeile können n Spalten enthalten sein.
    /// Ein Textteil (value) könnte auch eine Spalte bilden.
    /// Beispiel Reportsection mit Tabellengröße von 3 Spalten sind enthalten:
    ///  Row[1] --> Spalte[1] Value 11, Spalte[2] Value 12, Spalte[3] Value 13
    ///  Row[2] --> Spalte[1] Value 21, Spalte[2] Value 22, Spalte[3] Value 23
    /// <br><i><b>Version:</b> 11.02.2011</i></br>
    /// </summary>
    public class ReportSectionRow
    {
        /// <summary>
        /// Liste aller Zellen einer Zeile
        /// <br><i><b>Version:</b> 24.02.2011</i></br>
        /// </summary>
        public List<ReportSectionRowEntry> RowEntryList
        {
            // Returns the live list, so entries added directly bypass the Add methods and can have
            // any style.
            get { return this.rowEntryList; }
        }
        /// <summary>
        /// Eine neue Trennlinie hinzufügen.
        /// <br><i><b>Version:</b> 24.02.2011</i></br>
        /// </summary>
        public void AddSeperator()
        {
            // A separator carries empty text. IsBold reports false for it, because its style value
            // 2 does not contain the bold bit.
            ReportSectionRowEntry entry = new ReportSectionRowEntry(string.Empty, ReportSectionRowEntry.EntryStyle.seperator);
            this.rowEntryList.Add(entry);
        }
        /// <summary>
        /// Anlegen eines neuen Textes.
        /// <br><i><b>Version:</b> 24.02.2011</i></br>
        /// </summary>
        public void AddText(string parText)
        {
            // Plain text. Null is stored as null, not as an empty string.
            ReportSectionRowEntry entry = new ReportSectionRowEntry(parText, ReportSectionRowEntry.EntryStyle.none);
            this.rowEntryList.Add(entry);
        }
        /// <summary>
        /// Anlegen eines neuen Textes.
        /// <br><i><b>Version:</b> 24.02.2011</i></br>
        /// </summary>
        public void AddText(string parText, bool parBold)
        {
            // With parBold false this produces the same entry as AddText(parText).
            ReportSectionRowEntry entry = new ReportSectionRowEntry(parText, parBold ? ReportSectionRowEntry.EntryStyle.bold : ReportSectionRowEntry.EntryStyle.none);
            this.rowEntryList.Add(entry);
        }

        /// <summary>
        /// Initialized at its declaration, which runs before any constructor. The list therefore
        /// exists even though it is declared after the methods that use it.
        /// </summary>
        private List<ReportSectionRowEntry> rowEntryList = new List<ReportSectionRowEntry>();
    }
}
