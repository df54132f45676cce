using System;
using System.Collections.Generic;

namespace Syrovio.Tools.Report
{
    /// <summary>
    /// Kapselt einen Report-Abschnitt.
    /// <br><i><b>Version:</b> 03.02.2011</i></br>
    /// </summary>
    public class ReportSection
    {
        /// <summary>
        /// Style für Formatierung 
        /// <br><i><b>Version:</b> 14.06.2011</i></br>
        /// </summary>
        public enum SectionStyle
        {
            /// <summary>
            /// Standardsection ohne Tabellenformat.
            /// </summary>
            none = 0,
            /// <summary>
            /// Tabellenformat mit Rahmen.
            /// </summary>
            Table = 1,
            /// <summary>
            /// Tabellenformat ohne Rahmen.
            /// </summary>
            TableWithoutBorder = 2
        }

        /// <summary>
        /// Set only by the constructors, because SecStyle has no setter.
        /// </summary>
        private SectionStyle secStyle;
        private bool tableOfContents;
        /// <summary>
        /// Also fixed by the constructor. It stays false unless the overload with
        /// parEmptyLineAfterSection is used.
        /// </summary>
        private bool emptyLineAfterSection;
        private bool titleWithNumber;
        /// <summary>
        /// 0 by default, which keeps the section out of the table of contents. Any int, including
        /// negatives, is accepted without a check.
        /// </summary>
        private int tableOfContentsDepth;
        /// <summary>
        /// Empty by default. The Title setter also accepts null.
        /// </summary>
        private string title = string.Empty;
        private string titlePreFix = string.Empty;
        /// <summary>
        /// Both lists are created here and never replaced, so RowList and SubSectionList are never
        /// null.
        /// </summary>
        private List<ReportSectionRow> rowList = new List<ReportSectionRow>();
        private List<ReportSection> subSectionList = new List<ReportSection>();
        /// <summary>
        /// Erstellt ein default Abschnitt der nicht in einem
        /// Inhaltsverzeichnis aufgeführt wird. Die Tiefe des Verzeichnisses
        /// wird auf 0 gesetzt.
        /// In diesen Abschnitt kann eine Überschrift eingegeben werden (Title)
        /// welch dann im Bericht erscheint.
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public ReportSection()
        {
            // The enum's default is already none; this sets it explicitly.
            secStyle = SectionStyle.none;
        }

        /// <summary>
        /// Erstellt ein default Abschnitt der nicht in einem
        /// Inhaltsverzeichnis aufgeführt wird. Die Tiefe des Verzeichnisses
        /// wird auf 0 gesetzt.
        /// In diesen Abschnitt kann eine Überschrift eingegeben werden (Title)
        /// welche dann im Bericht erscheint.
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public ReportSection(bool parIsTable)
            : this(parIsTable ? SectionStyle.Table : SectionStyle.none)
        {
            // The chained constructor has already set the same style.
            this.secStyle = parIsTable ? SectionStyle.Table : SectionStyle.none;
        }
        /// <summary>
        /// Erstellt ein konfigurierbarer Abschnitt.
        /// In diesen Abschnitt kann eine Überschrift eingegeben werden (Title),
        /// welch dann im Bericht erscheint. Wird die Überschrift nicht spezifiziert
        /// so wird dieser Abschnitt ohne Überschrift eingefügt. Mit SectionDepth
        /// kann angegeben werden in welche Tiefe der Abschnitt im Inhaltsverzeichnis
        /// angedruckt wird. Bei angabe von 0 wird der Abschnitt nicht im Inhaltsverzeichnis
        /// angezeigt.
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public ReportSection(SectionStyle parSectionStyle)
        {
            // Any SectionStyle value is stored unchecked, including values outside the three named
            // ones.
            secStyle = parSectionStyle;
        }
        /// <summary>
        /// Erstellt ein default Abschnitt der nicht in einem
        /// Inhaltsverzeichnis aufgeführt wird. Die Tiefe des Verzeichnisses
        /// wird auf 0 gesetzt.
        /// In diesen Abschnitt kann eine Überschrift eingegeben werden (Title)
        /// welch dann im Bericht erscheint.
        /// Der Parameter parEmptyLineAfterSection fügt eine Leerzeile im Bericht
        /// ein (nach dem Abschnitt, nur wenn es kein Tabellenformat sprich IsTable-Param. ist).
        /// <br><i><b>Version:</b> 14.06.2011</i></br>
        /// </summary>
        public ReportSection(bool parIsTable, bool parEmptyLineAfterSection)
            : this(parIsTable ? SectionStyle.Table : SectionStyle.none, parEmptyLineAfterSection)
        {
            // The chained constructor has already set both values; these lines assign them again.
            this.secStyle = parIsTable ? SectionStyle.Table : SectionStyle.none;
            this.emptyLineAfterSection = parEmptyLineAfterSection;
        }
        /// <summary>
        /// Erstellt ein konfigurierbarer Abschnitt.
        /// In diesen Abschnitt kann eine Überschrift eingegeben werden (Title),
        /// welch dann im Bericht erscheint. Wird die Überschrift nicht spezifiziert
        /// so wird dieser Abschnitt ohne Überschrift eingefügt.
        /// Der Parameter parEmptyLineAfterSection fügt eine Leerzeile im Bericht
        /// ein (nach dem Abschnitt, nur wenn es kein Tabellenformat sprich IsTable-Param. ist).
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public ReportSection(SectionStyle parSectionStyle, bool parEmptyLineAfterSection)
        {
            secStyle = parSectionStyle;
            emptyLineAfterSection = parEmptyLineAfterSection;
        }
        /// <summary>
        /// Mit dieser Eigenschaft kann die Tiefe des Diagramms im Inhaltsverzeichnis
        /// angegeben werden.
        /// Bsp.:
        ///		vom Report->Abschnitt->Unterabschnitt->...die Tiefe sei x angegeben
        ///      	Mit Tiefe = 0 wird dieser Abschnitt im Inhaltsverzeichnis nicht angezeigt
        ///      	Mit Tiefe = 1 wird dieser Abschnitt im Inhaltsverzeichnis nicht angezeigt
        ///			  der Unterabschnitt aber schon ( x = 2 )
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public int TableOfContentsDepth
        {
            get { return this.tableOfContentsDepth; }
            // Stored as given. How the depth is interpreted is left to whatever renders the
            // report.
            set { this.tableOfContentsDepth = value; }
        }
        /// <summary>
        /// Mit dieser Eigenschaft kann angegeben werden das
        /// ein Inhaltsverzeichnis beim analogen Drucken auf irgendeinem
        /// Blatt ausgegeben werden kann. Diesem Abschnitt wird die Tiefe
        /// des Inhaltsverzeichnisses mitgegeben.
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public bool TableOfContents
        {
            get { return this.tableOfContents; }
            set { this.tableOfContents = value; }
        }
        /// <summary>
        /// Mit dieser Eigenschaft kann angegeben werden das
        /// ein Sektionstitle Überschrifen mit vorgestellten Nummern erhalten soll
        /// Bei true wird dieser benutzt
        /// <br><i><b>Version:</b> 14.06.2011</i></br>
        /// </summary>
        public bool TitleWithNumber
        {
            get { return this.titleWithNumber; }
            set { this.titleWithNumber = value; }
        }
        /// <summary>
        /// Eigenschaft zum setzen einer möglichen Überschrift für
        /// diesen Abschnitt. Der Titel wird im Bericht angezeigt.
        /// Hat diese Eigenschaft den Wert null, dann wird im Bericht
        /// diese Sektion nicht angezeigt.
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public string Title
        {
            get { return this.title; }
            // Null and empty are kept as given, with no conversion between them.
            set { this.title = value; }
        }
        /// <summary>
        /// Eigenschaft zum setzen einer möglichen Überschrift für
        /// diesen Abschnitt. Der Titel wird im Bericht angezeigt.
        /// Hat diese Eigenschaft true, dann liegt es sich um eine Tabellenformatierte
        /// Sektion. Bei false um eine normale.
        /// <br><i><b>Version:</b> 14.06.2011</i></br>
        /// </summary>
        public SectionStyle SecStyle
        {
            get { return this.secStyle; }
        }
        /// <summary>
        /// Eigenschaft die angibt ob nach dem Abschnitt
        /// eine Leerzeile im Bericht eingefügt werden soll.
        /// <br><i><b>Version:</b> 14.06.2011</i></br>
        /// </summary>
        public bool EmptyLineAfterSection
        {
            get { return this.emptyLineAfterSection; }
        }
        /// <summary>
        /// Eigenschaft zum setzen eines möglichen Praefix für
        /// diesen Abschnitt. Der Prefix wird im Bericht angezeigt sofern
        /// auch der Titel des Abschnitts im Bericht angezeigt wird.
        /// Ist der titel diese Abschnitts auf null gsetzt
        /// dann wird der Abschnitt nicht im Bericht gedruckt.
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public string TitlePreFix
        {
            get { return titlePreFix; }
            // Null is accepted. The default is an empty string.
            set { titlePreFix = value; }
        }
        /// <summary>
        /// Liste aller Zeilen im Abschnitt.
        /// <br><i><b>Version:</b> 11.02.2011</i></br>
        /// </summary>
        public List<ReportSectionRow> RowList
        {
            // Returns the live list, so adding to it has the same effect as AddRow.
            get { return this.rowList; }
        }
        /// <summary>
        /// Mit dieser Eigenschaft kann auf die Unterabschnitte
        /// dieses Abschnitts zugegriffen oder diesem neue Abschnitte
        /// hinzugefügt werden
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public List<ReportSection> SubSectionList
        {
            // Returns the live list. Subsections added here keep their insertion order, and
            // nothing prevents adding the same section twice or the section to itself.
            get { return subSectionList; }
        }
        /// <summary>
        /// Diese Funktion erlaubt das hinzufügen eines neuen Rows in diese Section.
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public void AddRow(ReportSectionRow parRow)
        {
            // Null is not rejected. Rows keep the order in which they were added.
            rowList.Add(parRow);
        }
        /// <summary>
        /// Diese Funktion erlaubt das hinzufügen eines neuen Unterabschnitts
        /// zu dieser Sektion.
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public void AddSubSection(ReportSection parSubSection)
        {
            // Null is not rejected. This appends to the same list that SubSectionList exposes.
            subSectionList.Add(parSubSection);
        }
    }
}
