/*
 * Supplies log rows to a WPF log viewer from a database table named Logs. It keeps those rows in a
 * DataView, and later sorting, filtering and row inserts all act on that view. GetData must run
 * first: it fills the view, and until then AddLogEntry only queues incoming entries. When the
 * attached IDataBase reports a write, NewLogEntry reads that row by ID and raises NewDataArrived.
 * LogViewerVM's handler passes the entry back through AddLogEntry, which appends it to the view on
 * the dispatcher thread. The column metadata names the same six columns the queries select.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Windows;
using Syrovio.Tools.DB;

namespace Syrovio.Wpf.Controls.LogViewerGui.DataProvider
{
   public class SampleDataProvider : DependencyObject,IDataProvider
    {
        List<ColMetaData> colMetaData = new List<ColMetaData>();
        /// <summary>
        /// Entries received before GetData has filled cacheData. Once data exists they are appended
        /// ahead of the next incoming entry, and GetData discards them.
        /// </summary>
        List<Dictionary<string, ILogEntry>> logEntryCache = new List<Dictionary<string, ILogEntry>>();

        #region dependencyProperty

        /// <summary>
        /// The change callback sends each new value, including one set through a binding, to
        /// DataAccess so the OnWrite subscription follows the property.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
           DependencyProperty.Register("DataSource", typeof(IDataBase), typeof(SampleDataProvider),
           new PropertyMetadata(null, (o, e) =>
           {
               var dp = o as SampleDataProvider;
               dp.DataAccess = e.NewValue as IDataBase;
           }));

        #endregion
        #region internal fields
        /// <summary>
        /// Used by the full select and the single-row select. NewLogEntry also splits it on commas
        /// to copy each column.
        /// </summary>
        const string ColumnNames = "ID,LogTime,LogCategory,LogModule,LogMessage,LogParameter";
        string[] columnNamesList;
        string tableName = "Logs";
        IDataBase dal = null;

        /// <summary>
        /// Null until GetData runs, then the DefaultView of the loaded table. Sort, filter and
        /// reset calls do nothing while it is not a DataView.
        /// </summary>
        object cacheData = null;
        List<string> filterOperatorList = new List<string>();
        #endregion

        #region public event
        public event EventHandler<LogGuiEventArgs> NewDataArrived;
        #endregion

        #region properties
        /// <summary>
        /// Detaches NewLogEntry from the previous database's OnWrite before attaching it to the new
        /// one. Only the current database raises new-entry events, and reassigning the same
        /// instance still leaves one subscription.
        /// </summary>
        public IDataBase DataAccess
        {
            get
            {
                return this.dal;
            }
            set
            {
                if (dal != null)
                {
                    dal.OnWrite -= new Action<string, decimal>(NewLogEntry);
                }
                dal = value;
                if (dal != null)
                {
                    dal.OnWrite += new Action<string, decimal>(NewLogEntry);
                }
            }
        }

        public IDataBase DataSource
        {
            get { return (IDataBase)GetValue(SampleDataProvider.DataSourceProperty); }
            set
            {
                SetValue(SampleDataProvider.DataSourceProperty, value);
                // The change callback may already have set DataAccess; setting it again detaches
                // and reattaches the same handler, so one subscription remains.
                this.DataAccess = value;
            }
        }
        #endregion
        #region ctor
        public SampleDataProvider()
		{
			columnNamesList = ColumnNames.Split(',');
			BuildFilterOperatorList();
		}

		/// <summary>
		/// Returns null while the entry is only queued. Otherwise queued entries are appended
		/// first, to keep arrival order, and the DataRowView that AddLogRaw made for this entry is
		/// returned.
		/// </summary>
		public object AddLogEntry(Dictionary<string, ILogEntry> logEntry)
		{
			if (cacheData == null)
			{//data not initialized, cache the value
				logEntryCache.Add(logEntry);
			}
			else
			{//data was read, add the log entry
				//first add the cached entries
				foreach (Dictionary<string, ILogEntry> logEntry2 in logEntryCache)
				{
					AddLogRaw(logEntry2);
				}

				logEntryCache.Clear();
				return AddLogRaw(logEntry);
			}
			return null;

		}

		public IEnumerable GetData()
		{
			// Queued entries are dropped rather than appended on top of the freshly read rows.
			logEntryCache.Clear();

			try
			{     //select 
				DataSet ds = null;

				using (DbConnection conn = dal.GetObjectDbConnection())
				{
					// Reads use the read-only connection string, as NewLogEntry does.
					conn.ConnectionString = dal.DataBaseConnectionStringReadOnly;
					conn.Open();
					DbCommand cmd = dal.GetObjectDbCommand();
					string ssql = string.Format("Select {0} from {1}", ColumnNames, tableName);

					cmd.CommandText = ssql;
					cmd.Connection = conn;

					//create a data adapter
					DbDataAdapter da = dal.GetObjectDbDataAdapter();
					da.SelectCommand = cmd;
					ds = new DataSet(tableName);
					da.Fill(ds);
				}

				// Calling GetData again replaces this view with one built from a fresh query,
				// dropping any sort or filter set on the old one.
				cacheData = ds.Tables[0].DefaultView;

				return (IEnumerable)cacheData;
			}

			catch (Exception exc)
			{
				// The original exception stays as InnerException; its message is copied into the
				// new text.
				throw new Exception(string.Format("Error occured in DataProvider.GetData: {0}", exc.Message), exc);
			}
		}
        #endregion
		public List<ColMetaData> GetColumnMetaData()
		{
			colMetaData.Clear();
			colMetaData.Add(new ColMetaData() { BindingElementName = "ID", DisplayName = "ID", ElementWidth = 50 });
			colMetaData.Add(new ColMetaData() { BindingElementName = "LogTime", DisplayName = "Time", ElementWidth = 150 });
			colMetaData.Add(new ColMetaData() { BindingElementName = "LogCategory", DisplayName = "Category", ElementWidth = 70 });
			colMetaData.Add(new ColMetaData() { BindingElementName = "LogModule", DisplayName = "Module", ElementWidth = 100 });
			colMetaData.Add(new ColMetaData() { BindingElementName = "LogMessage", DisplayName = "Message", ElementWidth = 80 });
			colMetaData.Add(new ColMetaData() { BindingElementName = "LogParameter", DisplayName = "Parameter", ElementWidth = 300 });
			return colMetaData;
		}

		public void ResetSort()
		{
			if (cacheData is DataView)
			{
				DataView dv = cacheData as DataView;
				dv.Sort = string.Empty;
			}
		}

		public void Sort(string colName, SortDirection sortDir)
		{
			if (cacheData is DataView)
			{
				DataView dv = cacheData as DataView;
				// For example, Sort("LogTime", SortDirection.Descending) sets "LogTime DESC". Any
				// direction other than Ascending sorts descending.
				dv.Sort = colName + (sortDir == SortDirection.Ascending ? " ASC" : " DESC");
			}
		}

		public void ResetFilter()
		{
			if (cacheData is DataView)
			{
				DataView dv = cacheData as DataView;
				dv.RowFilter = string.Empty;
			}
		}

		public List<string> GetFilterOperatorList()
		{
			return filterOperatorList;
		}

		public void Filter(string colName, string op, object filterValue)
		{
			if (cacheData is DataView)
			{
				DataView dv = cacheData as DataView;
				if (filterValue != null)
				{
					// Only IN gets parentheses, and single quotes in the value are doubled. Column
					// LogCategory with IN and Error gives LogCategory IN ('Error'); LogMessage
					// with = and it's gives LogMessage = 'it''s'. A null value leaves the current
					// filter unchanged.
					dv.RowFilter = string.Format(op == "IN" ? "{0} {1} ('{2}')" : "{0} {1} '{2}'", colName, op, filterValue.ToString().Replace("'", "''"));
				}
			}
		}

		protected virtual void OnNewDataArrived(LogGuiEventArgs e)
		{
			if (NewDataArrived != null)
			{
				NewDataArrived(this, e);
			}
		}

		/// <summary>
		/// Handler for the database's OnWrite. It loads the row with the given ID from the Logs
		/// table held in the field and builds a dictionary with one entry per column. It then
		/// raises NewDataArrived once the connection scope has ended.
		/// </summary>
		private void NewLogEntry(string tableName, decimal logEntryId)
		{
			Dictionary<string, ILogEntry> logEntryDict = new Dictionary<string, ILogEntry>();

			using (DbConnection conn = dal.GetObjectDbConnection())
			{
				conn.ConnectionString = dal.DataBaseConnectionStringReadOnly;
				conn.Open();
				//create sql query for field list
				string ssql = string.Format("Select ID,{0} from {1} where ID=@logId", ColumnNames, this.tableName);

				using (DbCommand cmd = dal.GetObjectDbCommand())
				{
					cmd.Connection = conn;
					cmd.CommandText = ssql;
					DbParameter p = dal.GetObjectDbParameter();
					p.ParameterName = "@logId";
					p.Value = logEntryId;
					cmd.Parameters.Add(p);

					cmd.CommandType = System.Data.CommandType.Text;

					// SingleRow asks for one record, and the single Read call positions the reader
					// on it before the columns are read.
					DbDataReader dbReader = cmd.ExecuteReader(System.Data.CommandBehavior.SingleRow);
					dbReader.Read();
					Type fieldType;
					foreach (string colNameRaw in columnNamesList)
					{
						string colName = colNameRaw.Trim();
						// Only ID is typed int. Every other column is typed as the value the reader
						// returns, so a database null or the LogTime date passes the getter as is.
						if (colName == "ID")
						{
							fieldType = typeof(int);
						}
						else
						{
							fieldType = dbReader[colName].GetType();
						}
						logEntryDict.Add(colName, new LogEntry() { LogEntryType = fieldType, EntryValue = dbReader[colName], ColumnName = colName });

					}
				}
				conn.Close();
			}
			OnNewDataArrived(new LogGuiEventArgs() { LogEntry = logEntryDict });
		}

		#region private methods
		/// <summary>
		/// LogViewerVM copies these eight operators, in this order, into its FilterOperators list.
		/// </summary>
		private void BuildFilterOperatorList()
		{
			filterOperatorList.Add("<");
			filterOperatorList.Add(">");
			filterOperatorList.Add("<=");
			filterOperatorList.Add(">=");
			filterOperatorList.Add("<>");
			filterOperatorList.Add("=");
			filterOperatorList.Add("IN");
			filterOperatorList.Add("LIKE");
		}

		/// <summary>
		/// Requires GetData to have run first; otherwise it throws InvalidCastException.
		/// </summary>
		private object AddLogRaw(Dictionary<string, ILogEntry> logEntryDict)
		{
			DataView dv = cacheData as DataView;
			if (dv == null)
				throw new InvalidCastException("Error getting data container. container must be DataView");

			DataRowView newRow = null;
			lock (this)
			{
				// The row is added on the thread that owns this DependencyObject. Send priority
				// places the call ahead of other queued dispatcher work.
				System.Windows.Threading.DispatcherOperation operation = this.Dispatcher.BeginInvoke(new Action(() =>
					{
						newRow = dv.AddNew();

						foreach (KeyValuePair<string, ILogEntry> keyVal in logEntryDict)
						{
							ILogEntry logEntry = keyVal.Value;
							newRow[keyVal.Key] = logEntry.EntryValue;
						}
						newRow.EndEdit();

					}), System.Windows.Threading.DispatcherPriority.Send);
				// Waits at most one second. If the action has not run by then, newRow is still
				// null and null is returned.
				operation.Wait(new TimeSpan(0, 0, 1));
			}

			return newRow;
		}
		#endregion
	}
}
