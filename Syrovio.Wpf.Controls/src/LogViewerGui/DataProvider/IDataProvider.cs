namespace Syrovio.Wpf.Controls.LogViewerGui.DataProvider
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Sort order of a log column.
    /// </summary>
    public enum SortDirection
    {
        Ascending,
        Descending
    }

    /// <summary>
    /// One value of a log entry, keyed in the entry by its column name.
    /// </summary>
    public interface ILogEntry
    {
        string ColumnName { get; set; }

        Type LogEntryType { get; set; }

        object EntryValue { get; set; }
    }

    /// <summary>
    /// Source of the log entries the log viewer shows: reads, sorts and filters them and reports
    /// new entries.
    /// </summary>
    public interface IDataProvider
    {
        event EventHandler<LogGuiEventArgs> NewDataArrived;

        IEnumerable GetData();

        object AddLogEntry(Dictionary<string, ILogEntry> logEntry);

        List<ColMetaData> GetColumnMetaData();

        void Sort(string colName, SortDirection sortDir);

        void ResetSort();

        List<string> GetFilterOperatorList();

        void Filter(string colName, string op, object filterValue);

        void ResetFilter();
    }
}
