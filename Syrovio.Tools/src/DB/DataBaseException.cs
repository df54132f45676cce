using System;

namespace Syrovio.Tools.DB
{
    /// <summary>
    /// Fehler eines Datenbankzugriffs; die Meldung nennt den fehlgeschlagenen Schritt, InnerException warum.
    /// </summary>
    public class DataBaseException : Exception
    {
        /// <summary>
        /// Der fehlgeschlagene Schritt.
        /// </summary>
        public enum ExceptionDetail
        {
            ErrorCreatingDataBase,
            ErrorCreatingTable,
            ErrorWriting
        }

        public DataBaseException( ExceptionDetail parDetail, Exception innerException )
            : base( parDetail.ToString(), innerException )
        {
        }
    }
}
