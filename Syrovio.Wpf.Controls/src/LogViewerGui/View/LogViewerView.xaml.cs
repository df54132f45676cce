using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Threading;
using Syrovio.Wpf.Controls.LogViewerGui.DataProvider;
using Syrovio.Wpf.Controls.LogViewerGui.ViewModel;


namespace Syrovio.Wpf.Controls.LogViewerGui.View
{
	/// <summary>
	/// Interaction logic for LogViewerView.xaml
	/// </summary>
	public partial class LogViewerView : UserControl, IDisposable
	{
		#region constants

		/// <summary>
		/// Exception text for invalid VM
		/// </summary>
		private const string InvalidVM = "Wrong or missing ViewModel. Expected: LogViewerVM";

		#endregion constants
		

		#region fields
		/// <summary>
		/// gridview the cols are added to
		/// </summary>
		private GridView logGridView;

		/// <summary>
		/// specifies auto scroll option
		/// </summary>
		private bool autoScrollEnabled;

		/// <summary>
		/// the view model
		/// </summary>
		private LogViewerVM viewModel;

		/// <summary>
		/// the background worker thread
		/// </summary>
		private BackgroundWorker retrieveLogEntriesWorker;

		/// <summary>
		/// last clicked header
		/// </summary>
		private GridViewColumnHeader lastHeaderClicked;

		/// <summary>
		/// last sort direction
		/// </summary>
		private ListSortDirection lastDirection;

		/// <summary>
		/// current sort adorner
		/// </summary>
		private SortAdorner currentAdorner;

		/// <summary>
		/// gui cache used when no vm set
		/// </summary>
		private List<Dictionary<string, ILogEntry>> logEntryCache = new List<Dictionary<string, ILogEntry>>();

		/// <summary>
		/// clicked headers list
		/// </summary>
		private List<GridViewColumnHeader> clickedHeaders = new List<GridViewColumnHeader>();

		/// <summary>
		/// a rebuild was requested while the worker was busy
		/// </summary>
		private bool reloadPending;
		#endregion fields

		#region properties
		/// <summary>
		/// Data provider accessible in the view - used for binding
		/// </summary>
		public static readonly DependencyProperty DataProviderProperty =
			  DependencyProperty.Register("DataProvider",
				  typeof(IDataProvider),
				  typeof(LogViewerView),
				  new PropertyMetadata(null,
						(o, e) =>
						{
							// The provider is forwarded to the DataContext when it is a LogViewerVM,
							// and anything not an IDataProvider is passed as null.
							LogViewerView me = o as LogViewerView;
							LogViewerVM vm = me.DataContext as LogViewerVM;
							if (vm == null)
							{
								return;
							}
							vm.DataProvider = 
								e.NewValue is IDataProvider ? 
												e.NewValue as IDataProvider : 
												null;
						}
					));

		/// <summary>
		/// Data provider accessible in the view
		/// </summary>
		public IDataProvider DataProvider
		{
			get { return (IDataProvider)GetValue(DataProviderProperty); }
			set { SetValue(DataProviderProperty, value); }
		}
		#endregion properties

		#region constructor and destructor
		/// <summary>
		/// constructor
		/// </summary>
		public LogViewerView()
		{
			InitializeComponent();			
		}

		/// <summary>
		/// dispose
		/// </summary>
		public void Dispose()
		{
			// Only the worker is released; view model event handlers remain attached.
			if (retrieveLogEntriesWorker != null)
			{
				retrieveLogEntriesWorker.Dispose();
			}
		}
		#endregion constructor and destructor
		
		#region methods
		/// <summary>
		/// lv log view click event
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">args</param>
		private void LvLogView_Click(object sender, RoutedEventArgs e)
		{
			GridViewColumnHeader column = e.OriginalSource as GridViewColumnHeader;
			if (column != null
				&& column.Role != GridViewColumnHeaderRole.Padding)
			{
				ListSortDirection direction = SetSortDirection(column);

				// The sort key is the binding path of the column, not its display text, so every
				// column must be built with a Binding as DisplayMemberBinding, as
				// CreateGridViewColumn does.
				string header = (column.Column.DisplayMemberBinding as Binding).Path.Path;
				Sort(header, direction);

				if (currentAdorner != null)
				{
					// Only one adorner exists at a time, so the previous arrow is removed before
					// the new one is added.
					AdornerLayer.GetAdornerLayer(column).Remove(currentAdorner);
				}

				// Headers are remembered so a ResetSort from the view model can strip the arrow
				// from every header that may carry it.
				if (!clickedHeaders.Contains(column))
				{
					clickedHeaders.Add(column);
				}
				currentAdorner = new SortAdorner(column, direction);
				AdornerLayer.GetAdornerLayer(column).Add(currentAdorner);

				if (lastHeaderClicked != null
					&& lastHeaderClicked != column)
				{
					lastHeaderClicked.Column.HeaderTemplate = null;
				}

				lastHeaderClicked = column;
				lastDirection = direction;
			}
		}

		/// <summary>
		/// set sort direction
		/// </summary>
		/// <param name="headerClicked">header clicked</param>
		/// <returns>set sort direction</returns>
		private ListSortDirection SetSortDirection(GridViewColumnHeader headerClicked)
		{
			ListSortDirection direction;

			// A different header always starts ascending; clicking the same header again flips the
			// last direction, e.g. Ascending -> Descending -> Ascending.
			if (headerClicked != lastHeaderClicked)
			{
				direction = ListSortDirection.Ascending;
			}
			else
			{
				if (lastDirection == ListSortDirection.Ascending)
				{
					direction = ListSortDirection.Descending;
				}
				else
				{
					direction = ListSortDirection.Ascending;
				}
			}
			return direction;
		}

		/// <summary>
		/// view model init data
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">args</param>
		private void ViewModel_InitData(object sender, EventArgs e)
		{
			BuildListView();
		}

		/// <summary>
		/// reset sort columns
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">args</param>
		private void ViewModel_ResetSort(object sender, EventArgs e)
		{
			foreach (GridViewColumnHeader column in clickedHeaders)
			{
				AdornerLayer myAdornerLayer = AdornerLayer.GetAdornerLayer(column);
				if (myAdornerLayer != null)
				{
					// Removes the single current adorner from each remembered header's layer;
					// headers that are no longer in the visual tree have no layer and are skipped.
					myAdornerLayer.Remove(currentAdorner);
				}
			}
			
			clickedHeaders.Clear();
		}
		
		/// <summary>
		/// sort the column by a given direction
		/// </summary>
		/// <param name="sortBy">sort by this</param>
		/// <param name="direction">sort direction</param>
		private void Sort(string sortBy, ListSortDirection direction)
		{
			SortDirection sd;
			if (direction == ListSortDirection.Ascending)
			{
				sd = SortDirection.Ascending;

			}
			else
			{
				sd = SortDirection.Descending;
			}
			viewModel.Sort(sortBy, sd);
		}

		/// <summary>
		/// "publish to view" api: causes the listview to update
		/// </summary>
		public void ShowLogs()
		{
			BuildListView();
		}

		/// <summary>
		/// viewmodel new log entry event - triggers an update in the gui
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">new log entry event args</param>
		private void ViewModel_NewLogEntry(object sender, LogGuiEventArgs e)
		{
			// asynch update will lead to an exception here - therefore the waiting - at least until the item is added
			// http://social.msdn.microsoft.com/Forums/vstudio/en-US/bd22bc1a-855d-4adf-9e9a-b0ba8ef7658c/newcollectionchange-with-add-action-from-background-thread-caused-exception-when-realizecontainer?forum=wpf            
			Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
			{
                // Runs at Send priority and the caller blocks up to one second so the scroll
                // happens while the added item is in place; a background add racing container
                // realization otherwise throws. After the timeout the caller continues without
                // waiting further.
                if (autoScrollEnabled && lvLogView.Items.Count > 0) { lvLogView.ScrollIntoView(lvLogView.Items.GetItemAt(lvLogView.Items.Count - 1)); }
            })).Wait(new TimeSpan(0, 0, 1));
		}

		/// <summary>
		/// when a new item is selected auto scroll will be disabled
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">eventargs</param>
		private void LvLogView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			//when an item is selected disable autoscroll
			autoScrollEnabled = false;
			// Unchecking raises the Unchecked handler, which sets the same flag again.
			chkAutoscroll.IsChecked = false;
		}

		/// <summary>
		/// GridView column
		/// </summary>
		/// <param name="elementName">element name</param>
		/// <param name="displayName">display name</param>
		/// <param name="colWidth">columnwidth</param>
		/// <returns>GridViewColumn</returns>
		private GridViewColumn CreateGridViewColumn(string elementName, String displayName, double colWidth)
		{
			GridViewColumn gvc = new GridViewColumn();
			Binding bind = new Binding(elementName);
			gvc.DisplayMemberBinding = bind;
			gvc.Header = displayName;
			gvc.Width = colWidth;
			return gvc;
		}

		/// <summary>
		/// Builds the listview
		/// </summary>
		private void BuildListView()
		{
			logGridView.AllowsColumnReorder = true;
			logGridView.ColumnHeaderToolTip = "Log Data";
			logGridView.Columns.Clear();
			List<ColMetaData> metaData = viewModel.GetColumnMetaData();
            
			foreach (ColMetaData cmd in metaData)
			{
                logGridView.Columns.Add(CreateGridViewColumn(cmd.BindingElementName, cmd.DisplayName, cmd.ElementWidth));
			}

			// RunWorkerAsync throws if the worker is still busy, so a rebuild triggered by
			// InitializeData or ShowLogs while a previous load is running is queued and
			// started again when that load completes.
			if (retrieveLogEntriesWorker.IsBusy)
			{
				reloadPending = true;
				return;
			}
			retrieveLogEntriesWorker.RunWorkerAsync();
		}

		/// <summary>
		/// background thread ended
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">args</param>
		private void GetDataWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (reloadPending)
			{
				reloadPending = false;
				retrieveLogEntriesWorker.RunWorkerAsync();
				return;
			}
			if (e.Error != null)
			{
				return;
			}
            // On error the previous items and view stay as they were. ItemsSource is set before
            // View so the grid columns built earlier apply to the new data.
            lvLogView.ItemsSource = e.Result as System.Collections.IEnumerable;
			lvLogView.View = logGridView;
			// After a load the list always jumps to the last entry, regardless of the autoscroll
			// setting.
			if (lvLogView.Items.Count > 0) { lvLogView.ScrollIntoView(lvLogView.Items.GetItemAt(lvLogView.Items.Count - 1)); }
		}

		/// <summary>
		/// background thread
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
		private void GetDataWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on the worker thread; only the reference to the entries is handed back, and
			// binding happens in the completed handler on the UI thread.
			e.Result = viewModel.LogEntries;			
		}

		private void AutoscrollCheckBox_Unchecked(object sender, RoutedEventArgs e)
		{
			autoScrollEnabled = false;
		}

		private void AutoscrollCheckBox_Checked(object sender, RoutedEventArgs e)
		{
			autoScrollEnabled = true;
		}

		private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			//this is no VM - do not initialize
			viewModel = e.NewValue as LogViewerVM;
			if (viewModel == null)
			{
				//null is allowed since it is applied from outside and vm is not created at first
				return;
			} 			

			//set handler for new log entries - in order to be able to update the gui
			viewModel.NewLogEntry += ViewModel_NewLogEntry;
			viewModel.InitializeData += ViewModel_InitData;
			viewModel.ResetSort += ViewModel_ResetSort;

			//create gridview, and list view.
			logGridView = new GridView();
			retrieveLogEntriesWorker = new BackgroundWorker();
            retrieveLogEntriesWorker.DoWork += GetDataWorker_DoWork;                        
			retrieveLogEntriesWorker.RunWorkerCompleted += GetDataWorker_RunWorkerCompleted;

			// Any selection turns autoscroll off and unchecks the box, so following new entries
			// stops as soon as the user picks a row.
			lvLogView.SelectionChanged += LvLogView_SelectionChanged;
            BuildListView();
		}
		#endregion methods

		
    }
}
