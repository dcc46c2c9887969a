/*
 * A scrollable grid that creates cell presenters only for the rows and columns inside the current
 * viewport and gets their content from an IVirtualizingTableDataProvider. The provider gives the
 * grid size through Count(0) for rows and Count(1) for columns, fills cells through
 * RequestElementAt, and is told through ReleaseElementAt when a cell leaves view. Scroll calls
 * only change the stored offsets and invalidate arrange. ArrangeOverride then works out the
 * visible range, recycles presenters that left it, loads the strips that are new compared with
 * loadedMin/loadedMax, and positions every presenter. The focus helpers scroll a cell into view,
 * force an arrange if its presenter does not exist yet, and raise FocusChanged when keyboard focus
 * enters a cell.
 */
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace SIMULTAN.UI.Controls.VirtualizingTable
{
    /// <summary>
    /// A virtualizing table that loads items on demand.
    /// Bind the <code>DataProvider</code> to an instance of type <code>VirtualizingTableDataProvider</code>
    /// and set the <code>ItemsTemplate</code> to define the content of a cell.
    /// </summary>
    public class VirtualizingTable : Canvas, IScrollInfo
    {
        /// <summary>
        /// Presenters that currently show a cell, each tagged with its Row and Column; the order is
        /// not meaningful. Presenters dropped from this list and not reused in the same arrange are
        /// also removed from Children.
        /// </summary>
        private List<VirtualizingContentPresenter> controls;
        private Size viewport;
        private double verticalOffset;
        private double horizontalOffset;
        private ScrollViewer scrollOwner;
        /// <summary>
        /// Top-left (row, column) corner of the block loaded by the previous arrange; (-1, -1)
        /// means nothing is loaded. ArrangeOverride compares the new visible range with this corner
        /// and loadedMax to load only the newly exposed strips.
        /// </summary>
        private (int, int) loadedMin;
        private (int, int) loadedMax;

        #region Dependency properties

        //
        // DataProvider
        //
        public static readonly DependencyProperty DataProviderProperty = DependencyProperty.Register(nameof(DataProvider), typeof(object), typeof(VirtualizingTable),
            new PropertyMetadata(null, new PropertyChangedCallback(ItemsSource_Changed)));
        public object DataProvider
        {
            get => GetValue(DataProviderProperty);
            set => SetValue(DataProviderProperty, value);
        }

        //
        // CellWidth
        //
        public static readonly DependencyProperty CellWidthProperty = DependencyProperty.Register(nameof(CellWidth), typeof(double), typeof(VirtualizingTable),
            new PropertyMetadata(100.0, new PropertyChangedCallback(CellSize_Changed)));
        public double CellWidth
        {
            get { return (double)GetValue(CellWidthProperty); }
            set { SetValue(CellWidthProperty, value); }
        }

        //
        // CellHeight
        //
        public static readonly DependencyProperty CellHeightProperty = DependencyProperty.Register(nameof(CellHeight), typeof(double), typeof(VirtualizingTable),
            new PropertyMetadata(22.0, new PropertyChangedCallback(CellSize_Changed)));
        public double CellHeight
        {
            get { return (double)GetValue(CellHeightProperty); }
            set { SetValue(CellHeightProperty, value); }
        }

        //
        // ItemsTemplate
        //
        /// <summary>
        /// The Item template that is used to visualize the cell.
        /// </summary>
        public DataTemplate ItemsTemplate { get; set; }

        /// <summary>
        /// Rows come from the provider's Count(0); the value is 0 when DataProvider is null or does
        /// not implement IVirtualizingTableDataProvider.
        /// </summary>
        private int RowCount
        {
            get
            {
                if (DataProvider == null) return 0;
                if (DataProvider is IVirtualizingTableDataProvider provider)
                {
                    return provider.Count(0);
                }
                return 0;
            }
        }

        /// <summary>
        /// Columns come from the provider's Count(1), with the same fallback to 0.
        /// </summary>
        private int ColumnCount
        {
            get
            {
                if (DataProvider == null) return 0;
                if (DataProvider is IVirtualizingTableDataProvider provider)
                {
                    return provider.Count(1);
                }
                return 0;
            }
        }

        #endregion

        /// <summary>
        /// Starting with an empty loaded range (-1, -1) makes the first arrange see every visible
        /// row as lying below loadedMax, so the bottom-strip loop loads the whole visible block.
        /// </summary>
        public VirtualizingTable()
        {
            this.controls = new List<VirtualizingContentPresenter>();
            this.loadedMax = new(-1, -1);
            this.loadedMin = new(-1, -1);
        }

        #region Size Measurement

        /// <summary>
        /// Under an infinite constraint, the viewport becomes the full extent (count times cell
        /// size). The method returns the viewport size rather than the extent, and it forces every
        /// live presenter to exactly one cell.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            base.MeasureOverride(constraint);

            Size viewportSize = constraint;
            if (double.IsPositiveInfinity(viewportSize.Width)) viewportSize.Width = ExtentWidth;
            if (double.IsPositiveInfinity(viewportSize.Height)) viewportSize.Height = ExtentHeight;

            // The scroll owner is told only when the viewport actually changes, so its scroll bars
            // pick up the new ViewportWidth/ViewportHeight.
            if (viewportSize.Width != viewport.Width || viewportSize.Height != viewport.Height)
            {
                viewport = viewportSize;
                this.ScrollOwner?.InvalidateScrollInfo();
            }

            Size cellSize = new Size(CellWidth, CellHeight);
            foreach (var control in this.controls)
            {
                control.Width = CellWidth;
                control.Height = CellHeight;
                control.Measure(cellSize);
            }

            return viewportSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            if (arrangeBounds.Width != viewport.Width || arrangeBounds.Height != viewport.Height)
            {
                viewport = arrangeBounds;
                this.ScrollOwner?.InvalidateScrollInfo();
            }

            var provider = this.DataProvider as IVirtualizingTableDataProvider;
            if (provider != null)
            {
                //Update loaded items
                int minColumn = (int)(this.HorizontalOffset / this.CellWidth);
                // The -1 keeps a viewport that ends exactly on a cell border from taking in the
                // next cell. Example with CellWidth 100: offset 250 and width 300 give columns 2
                // to (549/100)=5, while offset 0 and width 300 give columns 0 to 2.
                int maxColumn = (int)((this.HorizontalOffset + this.ViewportWidth - 1) / this.CellWidth);
                minColumn = minColumn.Clamp(0, this.ColumnCount - 1);
                maxColumn = maxColumn.Clamp(0, this.ColumnCount - 1);
                int minRow = (int)(this.VerticalOffset / this.CellHeight);
                int maxRow = (int)((this.VerticalOffset + this.ViewportHeight - 1) / this.CellHeight);
                minRow = minRow.Clamp(0, this.RowCount - 1);
                maxRow = maxRow.Clamp(0, this.RowCount - 1);

                //Check if table visible an any elements are present.
                //Also, remove all elements if this is the case.
                if (RowCount == 0 || ColumnCount == 0)
                {
                    minRow = -1; maxRow = -1; minColumn = -1; maxColumn = -1;
                }

                // Pool of presenters that left the visible range. Their cells are released to the
                // provider right away, and GetControl reuses them for newly exposed cells; any
                // still left here at the end are detached.
                List<VirtualizingContentPresenter> removedElements = new List<VirtualizingContentPresenter>();
                //Remove all old elements
                for (int i = 0; i < this.controls.Count; i++)
                {
                    var control = this.controls[i];
                    if (control.Row < minRow || control.Row > maxRow || control.Column < minColumn || control.Column > maxColumn)
                    {
                        removedElements.Add(control);
                        provider.ReleaseElementAt(control.Row, control.Column);
                        // Stepping i back makes up for RemoveAt shifting the list, so the element
                        // that moves into slot i is still checked.
                        this.controls.RemoveAt(i); i--;
                    }
                }

                //Add new elements
                if (minRow >= 0 && minColumn >= 0)
                {
                    //Load top region
                    if (minRow < this.loadedMin.Item1)
                    {
                        // Rows above the old block, across the full current column span, capped at
                        // maxRow in case the scroll jumped past the whole old block. Example:
                        // loaded rows 10..20, now visible 7..17, so rows 7..9 are loaded for every
                        // column.
                        for (int i = minRow; i <= Math.Min(loadedMin.Item1 - 1, maxRow); i++)
                        {
                            for (int j = minColumn; j <= maxColumn; j++)
                            {
                                var control = GetControl(removedElements, i, j);
                                control.Content = provider.RequestElementAt(i, j);
                            }
                        }
                    }

                    //Load bottom region
                    if (maxRow > this.loadedMax.Item1)
                    {
                        // Rows below the old block, starting no earlier than minRow so a long jump
                        // does not load rows that are out of view.
                        for (int i = Math.Max(loadedMax.Item1 + 1, minRow); i <= maxRow; i++)
                        {
                            for (int j = minColumn; j <= maxColumn; j++)
                            {
                                var control = GetControl(removedElements, i, j);
                                control.Content = provider.RequestElementAt(i, j);
                            }
                        }
                    }

                    //Load left region
                    if (minColumn < this.loadedMin.Item2)
                    {
                        // Only rows that were loaded before and are still visible are used here.
                        // The top and bottom strips already covered full width for new rows, so no
                        // corner cell is requested twice. Example: old rows 10..20 and columns
                        // 5..9, now rows 12..22 and columns 3..7: the bottom strip loads rows
                        // 21..22 and columns 3..7, and this loop loads rows 12..20 and columns
                        // 3..4.
                        for (int i = Math.Max(loadedMin.Item1, minRow); i <= Math.Min(loadedMax.Item1, maxRow); i++)
                        {
                            for (int j = minColumn; j <= Math.Min(maxColumn, loadedMin.Item2 - 1); j++)
                            {
                                var control = GetControl(removedElements, i, j);
                                control.Content = provider.RequestElementAt(i, j);
                            }
                        }
                    }

                    //Load right region
                    if (maxColumn > this.loadedMax.Item2)
                    {
                        // Mirror of the left strip: the same row intersection, with columns to the
                        // right of the old block.
                        for (int i = Math.Max(loadedMin.Item1, minRow); i <= Math.Min(loadedMax.Item1, maxRow); i++)
                        {
                            for (int j = Math.Max(minColumn, loadedMax.Item2 + 1); j <= maxColumn; j++)
                            {
                                var control = GetControl(removedElements, i, j);
                                control.Content = provider.RequestElementAt(i, j);
                            }
                        }
                    }
                }

                //Update loaded region
                this.loadedMin = (minRow, minColumn);
                this.loadedMax = (maxRow, maxColumn);

                //Remove old elements
                foreach (var element in removedElements)
                {
                    this.Children.Remove(element);
                    element.Visibility = Visibility.Collapsed;
                    element.DataContext = null;
                    element.Content = null;
                    element.ContentTemplate = null;
                }
            }


            //Update layout
            foreach (var presenter in this.controls)
            {
                // Cells are placed in extent coordinates shifted by the scroll offsets. Example:
                // column 3, CellWidth 100, horizontal offset 250 gives x = 50.
                presenter.Arrange(new Rect(presenter.Column * CellWidth - horizontalOffset, presenter.Row * CellHeight - verticalOffset, CellWidth, CellHeight));
            }

            //Calculate extent
            Size extent = new Size(ExtentWidth, ExtentHeight);
            if (extent.Width > arrangeBounds.Width) extent.Width = arrangeBounds.Width;
            if (extent.Height > arrangeBounds.Height) extent.Height = arrangeBounds.Height;
            return extent;
        }

        /// <summary>
        /// Reuses the last pooled presenter (last in, first out) and points it at the new cell.
        /// Otherwise it creates one with ItemsTemplate, hooks its focus handler and adds it to
        /// Children. Either way the presenter joins controls, and the caller sets Content.
        /// </summary>
        private VirtualizingContentPresenter GetControl(List<VirtualizingContentPresenter> removedElements, int row, int column)
        {
            VirtualizingContentPresenter control = null;
            if (removedElements.Count > 0)
            {
                control = removedElements[removedElements.Count - 1];
                removedElements.RemoveAt(removedElements.Count - 1);
                control.Row = row; control.Column = column;
                control.Measure(new Size(CellWidth, CellHeight));
            }
            else
            {
                control = new VirtualizingContentPresenter()
                {
                    Width = CellWidth, Height = CellHeight, Row = row, Column = column,
                    ContentTemplate = this.ItemsTemplate,
                };
                control.GotKeyboardFocus += ContentPresenter_GotKeyboardFocus;
                this.Children.Add(control);
                control.Measure(new Size(CellWidth, CellHeight));
            }
            this.controls.Add(control);
            return control;
        }
        #endregion

        #region Change listener

        /// <summary>
        /// Detaching the old provider releases every loaded cell, removes the presenters and resets
        /// the loaded range, so the next arrange starts from scratch. The new provider gets a
        /// back-reference to this table and its count notifications.
        /// </summary>
        private static void ItemsSource_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is VirtualizingTable table)
            {
                if (e.OldValue is IVirtualizingTableDataProvider oldProvider)
                {
                    foreach (var control in table.controls)
                    {
                        oldProvider.ReleaseElementAt(control.Row, control.Column);
                        table.Children.Remove(control);
                    }
                    table.controls.Clear();
                    table.loadedMin = (-1, -1);
                    table.loadedMax = (-1, -1);
                    oldProvider.Control = null;
                    oldProvider.CountInvalidated -= table.DataProvider_CountInvalidated;
                }
                table.ScrollOwner?.InvalidateScrollInfo();
                table.InvalidateMeasure();

                if (e.NewValue is IVirtualizingTableDataProvider newProvider)
                {
                    newProvider.Control = table;
                    newProvider.CountInvalidated += table.DataProvider_CountInvalidated;
                }
            }
        }

        /// <summary>
        /// A change in the provider's counts changes the extent, so the scroll owner and measure
        /// must both be refreshed.
        /// </summary>
        private void DataProvider_CountInvalidated(object sender, EventArgs e)
        {
            this.ScrollOwner?.InvalidateScrollInfo();
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Shared by CellWidth and CellHeight, since either one changes the extent and the cell
        /// ranges.
        /// </summary>
        private static void CellSize_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is VirtualizingTable table)
            {
                table.ScrollOwner?.InvalidateScrollInfo();
                table.InvalidateMeasure();
            }
        }

        /// <summary>
        /// GotKeyboardFocus is a routed event, so focus landing on an element inside a cell also
        /// reaches this handler, which reports that cell's row and column.
        /// </summary>
        private void ContentPresenter_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (sender is VirtualizingContentPresenter presenter)
            {
                this.NotifyFocusChanged(presenter.Row, presenter.Column);
            }
        }

        #endregion

        #region IScrollInfo

        public bool CanVerticallyScroll { get; set; }
        public bool CanHorizontallyScroll { get; set; }

        /// <summary>
        /// Extent is count times cell size; for example 50 columns of width 100 give 5000.
        /// </summary>
        public double ExtentWidth => this.ColumnCount * this.CellWidth;
        public double ExtentHeight => this.RowCount * this.CellHeight;

        public double ViewportWidth => viewport.Width;
        public double ViewportHeight => viewport.Height;

        public double HorizontalOffset => horizontalOffset;
        public double VerticalOffset => verticalOffset;

        public ScrollViewer ScrollOwner
        {
            get => this.scrollOwner;
            set => this.scrollOwner = value;
        }

        /// <summary>
        /// Line moves scroll by one cell, page moves by one viewport, and the mouse-wheel moves
        /// below use a fixed 10 units regardless of cell size.
        /// </summary>
        public void LineUp()
        {
            SetVerticalOffset(VerticalOffset - this.CellHeight);
        }

        public void LineDown()
        {
            SetVerticalOffset(VerticalOffset + this.CellHeight);
        }

        public void LineLeft()
        {
            SetHorizontalOffset(HorizontalOffset - this.CellWidth);
        }

        public void LineRight()
        {
            SetHorizontalOffset(HorizontalOffset + this.CellWidth);
        }

        public void PageUp()
        {
            SetVerticalOffset(VerticalOffset - viewport.Height);
        }

        public void PageDown()
        {
            SetVerticalOffset(VerticalOffset + viewport.Height);
        }

        public void PageLeft()
        {
            SetHorizontalOffset(HorizontalOffset - viewport.Width);
        }

        public void PageRight()
        {
            SetHorizontalOffset(HorizontalOffset + viewport.Width);
        }

        public void MouseWheelUp()
        {
            SetVerticalOffset(VerticalOffset - 10);
        }

        public void MouseWheelDown()
        {
            SetVerticalOffset(VerticalOffset + 10);
        }

        public void MouseWheelLeft()
        {
            SetHorizontalOffset(HorizontalOffset - 10);
        }

        public void MouseWheelRight()
        {
            SetHorizontalOffset(HorizontalOffset + 10);
        }

        /// <summary>
        /// Clamps the offset into [0, ExtentWidth - viewport width], and forces 0 when the viewport
        /// is wider than the extent. Example: extent 5000, viewport 300, request 4800 gives 4700.
        /// Only arrange is invalidated, because cell sizes are unchanged and ArrangeOverride
        /// reloads cells.
        /// </summary>
        public void SetHorizontalOffset(double offset)
        {
            //Check offset
            if (offset < 0 || this.viewport.Width > this.ExtentWidth)
            {
                offset = 0;
            }
            else if ((offset + this.viewport.Width) >= this.ExtentWidth)
            {
                offset = this.ExtentWidth - this.viewport.Width;
            }

            //Set offset
            this.horizontalOffset = offset;
            this.ScrollOwner?.InvalidateScrollInfo();
            InvalidateArrange();
        }

        /// <summary>
        /// Same clamping as the horizontal setter, using heights.
        /// </summary>
        public void SetVerticalOffset(double offset)
        {
            //Check offset
            if (offset < 0 || this.viewport.Height > this.ExtentHeight)
            {
                offset = 0;
            }
            else if ((offset + this.viewport.Height) >= this.ExtentHeight)
            {
                offset = this.ExtentHeight - this.viewport.Height;
            }

            //Set offset
            this.verticalOffset = offset;
            this.ScrollOwner?.InvalidateScrollInfo();
            InvalidateArrange();
        }

        /// <summary>
        /// Walks outward from the visual past presenters whose Parent is some other element,
        /// stopping at one whose Parent is this table or null, then scrolls that presenter's cell
        /// into view. The returned rectangle sits at the origin, with the requested size capped by
        /// the viewport.
        /// </summary>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            //Find presenter
            VirtualizingContentPresenter presenter = XamlUtils.FindParent<VirtualizingContentPresenter>(visual);
            while (presenter != null && presenter.Parent != null && presenter.Parent != this)
                presenter = XamlUtils.FindParent<VirtualizingContentPresenter>(presenter.Parent);

            if (presenter != null)
            {
                Rect rect = new Rect(presenter.Column * CellWidth, presenter.Row * CellHeight, CellWidth, CellHeight);
                MakeVisible(rect);
            }

            return new Rect(0, 0, Math.Min(rectangle.Width, ViewportWidth), Math.Min(rectangle.Height, ViewportHeight));
        }

        /// <summary>
        /// The cell rectangle is in extent coordinates, before any scroll offset.
        /// </summary>
        public void MakeVisible(int row, int column)
        {
            Rect rect = new Rect(column * CellWidth, row * CellHeight, CellWidth, CellHeight);
            MakeVisible(rect);
        }

        /// <summary>
        /// The right and bottom edges are checked before the left and top ones, so for a cell
        /// larger than the viewport its left and top edges end up visible. Example: viewport width
        /// 300, offset 0, cell spanning 400..500 sets the offset to 200.
        /// </summary>
        private void MakeVisible(Rect rect)
        {
            if (rect.Right > this.HorizontalOffset + ViewportWidth) this.SetHorizontalOffset(rect.Right - ViewportWidth);
            if (rect.Left < HorizontalOffset) this.SetHorizontalOffset(rect.Left);
            if (rect.Bottom > this.VerticalOffset + ViewportHeight) this.SetVerticalOffset(rect.Bottom - ViewportHeight);
            if (rect.Top < VerticalOffset) this.SetVerticalOffset(rect.Top);
        }

        #endregion

        #region Focus

        /// <summary>
        /// Scrolling only invalidates arrange, so the target cell may not have a presenter yet.
        /// ArrangeOverride is then called directly with the current viewport to create it.
        /// </summary>
        public void Focus(int row, int column)
        {
            this.MakeVisible(row, column);

            var presenter = this.controls.FirstOrDefault(x => x.Row == row && x.Column == column);
            if (presenter == null)
            {
                this.ArrangeOverride(new Size(this.ViewportWidth, this.ViewportHeight));
                presenter = this.controls.FirstOrDefault(x => x.Row == row && x.Column == column);
            }

            if (presenter != null)
            {
                var contentInputElement = XamlUtils.FindFirstMatch<IInputElement>(presenter, x => x.Focusable);
                if (contentInputElement != null) //Don't focus the presenter itself -> might be removed if element is virtualized
                {
                    // Focusing is queued on the dispatcher at Normal priority, so it runs after
                    // this call returns instead of inside it.
                    this.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        contentInputElement.Focus();
                    }), System.Windows.Threading.DispatcherPriority.Normal);
                }
            }
        }

        /// <summary>
        /// Wraps across row ends. Example with 10 columns: row 3, column 9, direction +1 gives row
        /// 4, column 0. Moving left from row 0, column 0 stays at column 0, and moving right past
        /// the last row's end stays on its last column. At most one row is crossed, so steps are
        /// expected to be no larger than ColumnCount.
        /// </summary>
        public void MoveColumnFocus(int currentRow, int currentColumn, int direction)
        {
            int newColumn = currentColumn + direction;
            int newRow = currentRow;
            if (newColumn < 0)
            {
                if (newRow > 0)
                {
                    newRow--;
                    newColumn = this.ColumnCount + newColumn;
                }
                else newColumn = 0;
            }
            else if (newColumn >= this.ColumnCount)
            {
                if (newRow < RowCount - 1)
                {
                    newRow++;
                    newColumn = newColumn - ColumnCount;
                }
                else newColumn = ColumnCount - 1;
            }
            Focus(newRow, newColumn);
        }

        /// <summary>
        /// The row is clamped to the table and the column is kept unchanged, so moving past the
        /// first or last row stays on it.
        /// </summary>
        public void MoveRowFocus(int currentRow, int currentColumn, int direction)
        {
            int newColumn = currentColumn;
            int newRow = currentRow + direction;
            newRow = newRow.Clamp(0, this.RowCount - 1);
            Focus(newRow, newColumn);
        }

        public delegate void FocusChangedEventHandler(object sender, FocusChangedEventArgs args);
        public event FocusChangedEventHandler FocusChanged;

        /// <summary>
        /// Called from the presenter focus handler; it is protected so derived tables can raise the
        /// event too.
        /// </summary>
        protected void NotifyFocusChanged(int row, int column)
        {
            this.FocusChanged?.Invoke(this, new FocusChangedEventArgs(row, column));
        }

        #endregion
    }
}
