namespace Syrovio.Wpf.Controls.LogViewerGui.DataProvider
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// LogGuiEventArgs Class
    /// </summary>
    public class LogGuiEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets LogEntry
        /// </summary>
        public Dictionary<string, ILogEntry> LogEntry { get; set; }
    }
}
