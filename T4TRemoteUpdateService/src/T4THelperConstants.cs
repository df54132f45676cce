/*
 * Fixed names for the per-user folder path and the saved file-name list, plus the default severity
 * tooltip texts the update helper falls back on.
 */
namespace T4TRemoteUpdateService
{
    public static class T4THelperConstants
    {
        public const string CompanyName = "SYROVIO";
        public const string T4TDevelopmentApplicationPath = "T4T Development";
        public const string ChangeSetFileNamesListFileName = "ChangeSetFileNamesList.xml";
        public const string DefaultCriticalUpdateToolTip = "Critical updates: Update will impact T4T-P.\nProduction may halt!";
        public const string DefaultNormalUpdateToolTip = "Normal updates";
    }
}
