/*
 * View model that connects a log view to an IDataProvider. Assigning DataProvider subscribes to
 * its NewDataArrived event and fills the filter column and operator lists from it. Reading
 * LogEntries reloads all rows from the provider. Each arriving entry is added to the provider's
 * view through AddLogEntry and then re-raised as NewLogEntry. The commands clear the sort, clear
 * the filter or apply the chosen filter through the provider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Syrovio.Tools.Mvvm;
using Syrovio.Wpf.Controls.LogViewerGui.DataProvider;

namespace Syrovio.Wpf.Controls.LogViewerGui.ViewModel
{
    public class LogViewerVM : BaseViewModel     {
        #region public event
        public event EventHandler<LogGuiEventArgs> NewLogEntry;
        public event EventHandler InitializeData;
        public event EventHandler ResetSort;
        #endregion
        #region internal fields

        /// <summary>
        /// Must be assigned through DataProvider before Sort, AddLogEntry or any command runs. Only
        /// LogEntries and GetColumnMetaData handle it being unset.
        /// </summary>
        IDataProvider dataProvider;
        List<string> filterColumns = new List<string>();
        List<string> filterOperators = new List<string>();

        RelayCommand resetSortCommand;
        RelayCommand resetFilterCommand;
        RelayCommand setFilterCommand;

        string selectedFilterColumn;
        string filterText;
        string selectedFilterOperator;
     
        #endregion

        #region properties

        /// <summary>
        /// Each read runs a new query through GetData, which replaces the provider's view and
        /// discards queued entries. Returns null before a provider is set.
        /// </summary>
        public IEnumerable LogEntries
        {
            get
            {
                if (dataProvider == null)
                    return null;

                return dataProvider.GetData();
            }
        }

        public IDataProvider DataProvider
        {
            get
            {
                return dataProvider;
            }
            set
            {
                // Unsubscribes from the old provider so its new rows no longer reach this view
                // model.
                if (dataProvider != null)
                {
                    dataProvider.NewDataArrived -= DataProvider_NewDataArrived;
                }
                dataProvider = value;
                dataProvider.NewDataArrived += DataProvider_NewDataArrived;
                // Fills the filter lists from the new provider's column metadata and operators.
                InitDataProvider();
            }
        }

        public ICommand ResetSortCommand
        {
            get
            {
                // Each command is created on the first read of its property and reused after that.
                // Its CanExecute check always returns true.
                if (this.resetSortCommand == null)
                {
                    resetSortCommand = new RelayCommand((x) =>
                    {
                        HandleResetSortCommand();
                    },
                    (x) =>
                    {
                        return CanHandleResetSortCommand();
                    });
                }
                return resetSortCommand;
            }
        }

        public ICommand ResetFilterCommand
        {
            get
            {
                if (this.resetFilterCommand == null)
                {
                    resetFilterCommand = new RelayCommand((x) =>
                    {
                        HandleResetFilterCommand();
                    },
                    (x) =>
                    {
                        return CanHandleResetFilterCommand();
                    });
                }
                return resetFilterCommand;
            }
        }

        public ICommand SetFilterCommand
        {
            get
            {
                if (this.setFilterCommand == null)
                {
                    setFilterCommand = new RelayCommand((x) =>
                    {
                        HandleSetFilterCommand();
                    },
                    (x) =>
                    {
                        return CanHandleSetFilterCommand();
                    });
                }
                return setFilterCommand;
            }
        }

        /// <summary>
        /// Holds each column's BindingElementName in metadata order: ID, LogTime, LogCategory,
        /// LogModule, LogMessage, LogParameter with SampleDataProvider.
        /// </summary>
        public List<string> FilterColumns
        {
            get { return filterColumns; }
        }

        public string SelectedFilterOperator
        {
            get { return selectedFilterOperator; }
            set
            {
                selectedFilterOperator = value;
                RaisePropertyChanged("SelectedFilterColumn");
            }
        }

        public string SelectedFilterColumn
        {
            get { return selectedFilterColumn; }
            set
            {
                selectedFilterColumn = value;
                RaisePropertyChanged("SelectedFilterOperator");
            }
        }

        public string FilterText
        {
            get { return filterText; }
            set
            {
                filterText = value;
                RaisePropertyChanged("FilterText");
            }
        }


        public List<string> FilterOperators
        {
            get { return filterOperators; }
        }
        #endregion




        /// <summary>
        /// Returns null while the provider is still queuing entries; otherwise it returns the added
        /// row.
        /// </summary>
        public object AddLogEntry(Dictionary<string, ILogEntry> logEntry)
        {
            return dataProvider.AddLogEntry(logEntry);
        }

        /// <summary>
        /// A NullReferenceException, including the one thrown when no provider is set, yields an
        /// empty list.
        /// </summary>
        public List<ColMetaData> GetColumnMetaData()
        {
            try
            {
                return dataProvider.GetColumnMetaData();
            }
            catch (NullReferenceException)
            {
                return new List<ColMetaData>();
            }
        }
        public void Sort(string colName, SortDirection sortDir)
        {
            dataProvider.Sort(colName, sortDir);
        }

        public void HandleResetSortCommand()
        {
            dataProvider.ResetSort();

            // ResetSort is raised only after the provider's view has had its sort cleared.
            if (ResetSort != null)
                ResetSort(this, new EventArgs());
        }

        public bool CanHandleResetSortCommand()
        {
            return true;
        }
        /// <summary>
        /// Only raises InitializeData and loads no data itself.
        /// </summary>
        public void InitData()
        {
            if (InitializeData != null)
                InitializeData(this, new EventArgs());
        }
        public void HandleResetFilterCommand()
        {
            // Clearing FilterText raises its change notification before the view's RowFilter is
            // cleared.
            FilterText = string.Empty;
            dataProvider.ResetFilter();
        }

        public bool CanHandleResetFilterCommand()
        {
            return true;
        }

        public void HandleSetFilterCommand()
        {
            // FilterText is passed even when empty. For example, column LogModule with = and empty
            // text filters to LogModule = '', while a null FilterText leaves the filter as it was.
            dataProvider.Filter(selectedFilterColumn, selectedFilterOperator, FilterText);
        }

        public bool CanHandleSetFilterCommand()
        {
            return true;
        }

        private void InitDataProvider()
        {
            // Both lists are cleared before refilling, so switching providers does not mix their
            // entries.
            filterColumns.Clear();
            var metaList = dataProvider.GetColumnMetaData();

            foreach (var row in metaList)
            {
                filterColumns.Add(row.BindingElementName);
            }

            filterOperators.Clear();
            foreach (var row in dataProvider.GetFilterOperatorList())
            {
                filterOperators.Add(row);
            }
        }


        /// <summary>
        /// First hands the entry to the provider, which adds it to the view or queues it. The event
        /// is then forwarded with the provider as sender.
        /// </summary>
        private void DataProvider_NewDataArrived(object sender, LogGuiEventArgs e)
        {
            AddLogEntry(e.LogEntry);
            if (NewLogEntry != null)
            {
                NewLogEntry(sender, e);
            }
        }
    }
}
