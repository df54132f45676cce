using System;
using System.IO;


namespace Syrovio.Tools.Zip
{
    /// <summary>
    /// Informationen über eine Datei, welche in die .zip Datei zu speichern ist.
    /// <br><i><b>Version:</b> 03.02.2011</i></br>
    /// </summary>
    public class ZipFileEntry
    {
        private string filePath = string.Empty;
        private string pathInZip = string.Empty;
        private string fileName = string.Empty;
        private EntryType fileEntryType = EntryType.Normal;

        /// <summary>
        /// Art des Files-Eintrages
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        [FlagsAttribute]
        public enum EntryType
        {
            /// <summary>
            /// Normale files
            /// </summary>
            Normal = 0x0001,
            /// <summary>
            /// Projekt
            /// </summary>
            ProjectFile = 0x0002,
            /// <summary>
            /// System-Info
            /// </summary>
            SystemInfo = 0x0004,
            /// <summary>
            /// Windows EventLog
            /// </summary>
            WindowsEventLog = 0x0008,
            /// <summary>
            /// Windows-Systeminfo
            /// </summary>
            WindowsSystemInfo = 0x0010,
            /// <summary>
            /// Files of the product
            /// </summary>
            ProductSpecific = 0x0020,
            /// <summary>
            /// Trace and log files
            /// </summary>
            Trace = 0x0040,
            /// <summary>
            /// The files a diagnosis needs: the default types with the product's files and traces
            /// </summary>
            BestPractice = Normal | ProjectFile | SystemInfo | ProductSpecific | Trace
        }

        /// <summary>
        /// Art des Files-Eintrages
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public EntryType FileEntryType
        {
            get { return fileEntryType; }
            set { fileEntryType = value; }
        }

        private bool includeSubDirectories;
        /// <summary>
        /// Rekursiv, alle Sub-Unterverzeichnisse mit beachten (nur gültig wenn FilePath einen
        /// Verzeichnisnamen "d:\Documents and Settings\*" enthalten wird.)
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public bool IncludeSubDirectories
        {
            get { return includeSubDirectories; }
            set { includeSubDirectories = value; }
        }

        private bool deleteAfterZip;
        /// <summary>
        /// Löscht Datei nach dem Einpacken der Datei.
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public bool DeleteAfterZip
        {
            get { return deleteAfterZip; }
            set { deleteAfterZip = value; }
        }

        /// <summary>
        /// Dateiname (ohne den Pfad).
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        /// <summary>
        /// Der Ordner, wohin in der .zip Datei abgelegt werden soll. 
        /// Beispiel "c:\zipfile.zip\Ordner".
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public string PathInZip
        {
            get { return pathInZip; }
            set { pathInZip = value; }
        }

        /// <summary>
        /// Der Ordner, wo sich der File befindet. 
        /// Beispiel "c:\Quelldatei.txt"
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        /// <summary>
        /// Informationen über eine Datei, welche in die .zip Datei zu speichern ist, initialisieren.
        /// <br><i><b>Version:</b> 03.02.2011</i></br>
        /// </summary>
        public ZipFileEntry() { }

        /// <summary>
        /// Objekte auf Gleichheit überprüfen
        /// <br><i><b>Version:</b> 04.02.2011</i></br>
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj is ZipFileEntry)
            {
                ZipFileEntry file = obj as ZipFileEntry;
                return (fileName == file.fileName
                    && filePath == file.filePath
                    && pathInZip == file.pathInZip);
            }
            else
            {
                return base.Equals(obj);
            }
        }

        /// <summary>
        /// HashCode vom davon abgeleiteten Objekt erzeugen
        /// <br><i><b>Version:</b> 04.02.2011</i></br>
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + (fileName == null ? 0 : fileName.GetHashCode());
                hash = hash * 31 + (filePath == null ? 0 : filePath.GetHashCode());
                hash = hash * 31 + (pathInZip == null ? 0 : pathInZip.GetHashCode());
                return hash;
            }
        }
    }
}
