using System;

namespace Syrovio.Tools.Report
{
    /// <summary>
    /// Kapselt einen Eintrag (Zelle) einer Zeile innerhalb einer Reportsection.
    /// <br><i><b>Version:</b> 24.02.2011</i></br>
    /// </summary>
    public class ReportSectionRowEntry
    {
        private string text = string.Empty;
        private EntryStyle style;

        /// <summary>
        /// Style dfür Textformatierung
        /// <br><i><b>Version:</b> 24.02.2011</i></br>
        /// </summary>
        public enum EntryStyle
        {
            /// <summary>
            /// kein
            /// </summary>
            none = 0,
            /// <summary>
            /// Fett
            /// </summary>
            bold = 1,
            /// <summary>
            /// Trennlinie
            /// </summary>
            seperator = 2,
        }
        /// <summary>
        /// Erzeugt einen Eintrag mit Text und Style.
        /// <br><i><b>Version:</b> 24.02.2011</i></br>
        /// </summary>
        public ReportSectionRowEntry(string parText, EntryStyle parStyle)
        {
            // Text is stored as given, including null and multi-line text.
            text = parText;
            // No validation. Only the bold bit is read back by this class.
            style = parStyle;
        }

        /// <summary>
        /// Text, kann mehrzeilig sein.
        /// <br><i><b>Version:</b> 24.02.2011</i></br>
        /// </summary>
        public string Text
        {
            get { return this.text; }
        }

        /// <summary>
        /// Gibt true zurück wenn der Text formatiert = Fett sein soll, sonst false.
        /// <br><i><b>Version:</b> 24.02.2011</i></br>
        /// </summary>
        public bool IsBold()
        {
            // Tests the bold bit, not equality. Example: bold (1) & 1 == 1 gives true, while none
            // (0) and seperator (2) give 0, which is false.
            return (style & EntryStyle.bold) == EntryStyle.bold;
        }
    }
}
