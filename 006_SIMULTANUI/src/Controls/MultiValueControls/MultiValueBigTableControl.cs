/*
 * Shows and edits a SimMultiValueBigTable through three data providers. One serves the cell
 * values; the other two serve the column headers (axis 1) and row headers (axis 0). All three are
 * rebuilt whenever Value changes. The provider setters unload the old provider and load the new
 * one only while the control is loaded, and the Loaded and Unloaded handlers load and unload all
 * three. Those handlers also attach and detach the table's PropertyChanged, which keeps MVName
 * current. The template's value table reports focus into ActiveRow and ActiveColumn and raises
 * ValueDoubleClick on a double click. Two commands append one row or one column through the header
 * providers.
 */
using SIMULTAN.UI.Controls.VirtualizingTable;
using SIMULTAN.Data.MultiValues;
using System;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;

namespace SIMULTAN.UI.Controls.MultiValueControls
{
    public class MultiValueBigTableControl : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Setting Value runs Value_Changed, which moves the event subscription to the new table
        /// and rebuilds all three providers.
        /// </summary>
        public SimMultiValueBigTable Value
        {
            get { return (SimMultiValueBigTable)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(SimMultiValueBigTable), typeof(MultiValueBigTableControl), new PropertyMetadata(null, Value_Changed));
        /// <summary>
        /// CellWidth and CellHeight default to 100 and 50. This class only stores them and has no
        /// change callback.
        /// </summary>
        public double CellWidth
        {
            get { return (double)GetValue(CellWidthProperty); }
            set { SetValue(CellWidthProperty, value); }
        }
        public static readonly DependencyProperty CellWidthProperty =
            DependencyProperty.Register("CellWidth", typeof(double), typeof(MultiValueBigTableControl), new PropertyMetadata(100.0));
        public double CellHeight
        {
            get { return (double)GetValue(CellHeightProperty); }
            set { SetValue(CellHeightProperty, value); }
        }
        public static readonly DependencyProperty CellHeightProperty =
            DependencyProperty.Register("CellHeight", typeof(double), typeof(MultiValueBigTableControl), new PropertyMetadata(50.0));
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(MultiValueBigTableControl), new PropertyMetadata(false));
        /// <summary>
        /// ActiveRow and ActiveColumn stay -1 until set. Inside this class, only
        /// ValueTable_FocusChanged sets them, from the table's focus reports.
        /// </summary>
        public int ActiveRow
        {
            get { return (int)GetValue(ActiveRowProperty); }
            set { SetValue(ActiveRowProperty, value); }
        }
        public static readonly DependencyProperty ActiveRowProperty =
            DependencyProperty.Register("ActiveRow", typeof(int), typeof(MultiValueBigTableControl), new PropertyMetadata(-1));

        public int ActiveColumn
        {
            get { return (int)GetValue(ActiveColumnProperty); }
            set { SetValue(ActiveColumnProperty, value); }
        }
        public static readonly DependencyProperty ActiveColumnProperty =
            DependencyProperty.Register("ActiveColumn", typeof(int), typeof(MultiValueBigTableControl), new PropertyMetadata(-1));
        public bool ShowName
        {
            get { return (bool)GetValue(ShowNameProperty); }
            set { SetValue(ShowNameProperty, value); }
        }
        public static readonly DependencyProperty ShowNameProperty =
            DependencyProperty.Register("ShowName", typeof(bool), typeof(MultiValueBigTableControl), new PropertyMetadata(true));

        private MultiValueBigTableDataProvider tableDataProvider;
        public MultiValueBigTableDataProvider TableDataProvider
        {
            get { return tableDataProvider; }
            // The old provider is always unloaded before it is replaced. A new provider is loaded
            // here only if the control is already loaded; otherwise
            // MultiValueBigTableControl_Loaded loads it later.
            private set
            {
                if (tableDataProvider != null) // remove old handler 
                    tableDataProvider.Unload();
                tableDataProvider = value;
                if (tableDataProvider != null && this.IsLoaded) // add new handler
                    tableDataProvider.Load();
                NotifyPropertyChanged(nameof(TableDataProvider));
            }
        }

        private MultiValueBigTableHeaderDataProvider columnDataProvider;
        public MultiValueBigTableHeaderDataProvider ColumnDataProvider
        {
            get { return columnDataProvider; }
            // Same unload, replace, conditional-load pattern as TableDataProvider, here for the
            // column headers.
            private set
            {
                if (columnDataProvider != null) // remove old handler 
                    columnDataProvider.Unload();
                columnDataProvider = value;
                if (columnDataProvider != null && this.IsLoaded) // add new handler
                    columnDataProvider.Load();
                NotifyPropertyChanged(nameof(ColumnDataProvider));
            }
        }

        private MultiValueBigTableHeaderDataProvider rowDataProvider;
        public MultiValueBigTableHeaderDataProvider RowDataProvider
        {
            get { return rowDataProvider; }
            // Same pattern again, for the row headers.
            private set
            {
                if (rowDataProvider != null) // remove old handler 
                    rowDataProvider.Unload();
                rowDataProvider = value;
                if (rowDataProvider != null && this.IsLoaded) // add new handler
                    rowDataProvider.Load();
                NotifyPropertyChanged(nameof(RowDataProvider));
            }
        }

        private double verticalOffset;
        /// <summary>
        /// A plain property with change notification, so bindings can share the scroll position.
        /// Notification is raised only when the value actually changes, as with HorizontalOffset.
        /// </summary>
        public double VerticalOffset
        {
            get { return verticalOffset; }
            set
            {
                if (verticalOffset != value)
                {
                    verticalOffset = value;
                    NotifyPropertyChanged(nameof(VerticalOffset));
                }
            }
        }

        private double horizontalOffset;
        public double HorizontalOffset
        {
            get { return horizontalOffset; }
            set
            {
                if (horizontalOffset != value)
                {
                    horizontalOffset = value;
                    NotifyPropertyChanged(nameof(HorizontalOffset));
                }
            }
        }

        /// <summary>
        /// Forwards to Value.Name. It reads as an empty string when Value is null, and a write
        /// without a Value is dropped.
        /// </summary>
        public string MVName
        {
            get { return this.Value != null ? this.Value.Name : ""; }
            set { if (this.Value != null) this.Value.Name = value; }
        }

        /// <summary>
        /// UnitX and UnitY follow the same forwarding as MVName. Their change notification is
        /// raised only from UpdateData, not from Table_PropertyChanged.
        /// </summary>
        public string UnitX
        {
            get { return this.Value != null ? this.Value.UnitX : ""; }
            set { if (this.Value != null) this.Value.UnitX = value; }
        }

        public string UnitY
        {
            get { return this.Value != null ? this.Value.UnitY : ""; }
            set { if (this.Value != null) this.Value.UnitY = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string prop)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Raised with this control as sender and empty args when the value table receives a double
        /// left click.
        /// </summary>
        public event EventHandler ValueDoubleClick;

        private VirtualizingTable.VirtualizingTable valueTable;
        private DTTextBox PART_NameBox;

        /// <summary>
        /// Order matters: detach from the old table first, then rebuild the providers, then attach
        /// to the new table. AttachDataEvents subscribes only while the control is loaded;
        /// otherwise the Loaded handler does it.
        /// </summary>
        private static void Value_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MultiValueBigTableControl x)
            {
                x.DetachDataEvents(e.OldValue as SimMultiValueBigTable);
                x.UpdateData();
                x.AttachDataEvents(e.NewValue as SimMultiValueBigTable);
            }
        }

        /// <summary>
        /// Only Name changes are forwarded, as MVName. The table's other property changes are
        /// ignored here.
        /// </summary>
        private void Table_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SimMultiValueBigTable.Name))
            {
                this.NotifyPropertyChanged(nameof(MVName));
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Disable tab key
            DependencyObject dependencyObject = e.OriginalSource as DependencyObject;
            // Tab is swallowed only when the key came from an element with
            // MultiValueBigTableControlValueBoxBehaviour enabled; Tab elsewhere moves focus
            // normally. The base handler still runs in both cases.
            if (dependencyObject is not null && e.Key == Key.Tab && MultiValueBigTableControlValueBoxBehaviour.GetIsEnabled(dependencyObject))
            {
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        private void ValueTable_FocusChanged(object sender, FocusChangedEventArgs args)
        {
            this.ActiveRow = args.FocusedRow;
            this.ActiveColumn = args.FocusedColumn;
        }

        private void ValueTable_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Runs in the preview phase and does not set Handled, so the table still processes the
            // click after the event is raised.
            if (e.ClickCount == 2)
                ValueDoubleClick?.Invoke(this, EventArgs.Empty);
        }

        public MultiValueBigTableControl()
        {
            this.Loaded += MultiValueBigTableControl_Loaded;
            this.Unloaded += MultiValueBigTableControl_Unloaded;

            // Both commands ignore their parameter.
            this.AddColumnCommand = new LCommand((x) => { this.OnAddColumnCommand(); });
            this.AddRowCommand = new LCommand((x) => { this.OnAddRowCommand(); });
        }

        /// <summary>
        /// WPF can raise Loaded and Unloaded more than once for the same control. Pairing the
        /// attach and load steps here with the detach and unload steps in the Unloaded handler ties
        /// subscriptions and provider loading to the time the control is in the visual tree.
        /// </summary>
        private void MultiValueBigTableControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.AttachDataEvents(this.Value);

            RowDataProvider?.Load();
            ColumnDataProvider?.Load();
            TableDataProvider?.Load();
        }

        private void MultiValueBigTableControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.DetachDataEvents(this.Value);

            RowDataProvider?.Unload();
            ColumnDataProvider?.Unload();
            TableDataProvider?.Unload();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The value table's handlers are hooked without a null check. FocusName checks
            // PART_NameBox for null before use.
            this.valueTable = base.GetTemplateChild("PART_VirtualizingTable_Values") as VirtualizingTable.VirtualizingTable;
            this.valueTable.FocusChanged += this.ValueTable_FocusChanged;
            this.valueTable.PreviewMouseLeftButtonDown += this.ValueTable_PreviewMouseLeftButtonDown;
            this.PART_NameBox = base.GetTemplateChild("PART_NameBox") as DTTextBox;
        }

        private void UpdateData()
        {
            if (this.Value != null)
            {
                // Assigning through the property setters unloads the previous providers. The
                // column provider gets axis 1 and the row provider axis 0, matching the axes used
                // by the add commands.
                this.TableDataProvider = new MultiValueBigTableDataProvider(this.Value, 50);
                this.ColumnDataProvider = new MultiValueBigTableHeaderDataProvider(this.Value, 1, 50);
                this.RowDataProvider = new MultiValueBigTableHeaderDataProvider(this.Value, 0, 50);

                // Name and units are read through Value, so bindings must be told to fetch them
                // again for the new table.
                this.NotifyPropertyChanged(nameof(this.MVName));
                this.NotifyPropertyChanged(nameof(UnitX));
                this.NotifyPropertyChanged(nameof(UnitY));
            }
            else
            {
                // Setting null still runs the setters, which unload the previous providers.
                this.TableDataProvider = null;
                this.ColumnDataProvider = null;
                this.RowDataProvider = null;
            }
        }

        public void FocusName()
        {
            if (this.PART_NameBox != null)
                this.PART_NameBox.DTFocus();
        }

        private void AttachDataEvents(SimMultiValueBigTable table)
        {
            // Skips subscription while not loaded; MultiValueBigTableControl_Loaded attaches
            // later, so the handler is added only once per load.
            if (table != null && this.IsLoaded)
                table.PropertyChanged += Table_PropertyChanged;
        }

        private void DetachDataEvents(SimMultiValueBigTable table)
        {
            if (table != null)
                table.PropertyChanged -= Table_PropertyChanged;
        }

        #region Commands
        public ICommand AddColumnCommand { get; }
        public ICommand AddRowCommand { get; }

        private void OnAddColumnCommand()
        {
            // Appends one entry at the end of axis 1, the columns; the row command does the same
            // on axis 0. Both do nothing while Value is unset, because the providers exist only then.
            this.ColumnDataProvider?.InsertAxis(1, this.ColumnDataProvider.Count(1), 1);
        }

        private void OnAddRowCommand()
        {
            this.RowDataProvider?.InsertAxis(0, this.RowDataProvider.Count(0), 1);
        }
        #endregion
    }
}
