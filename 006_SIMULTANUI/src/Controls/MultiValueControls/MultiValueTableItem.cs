using ParameterStructure.Component;
using ParameterStructure.Values;
using SIMULTAN.Util;
using System;
using System.ComponentModel;

namespace SIMULTAN.UI.Controls.MultiValueControls
{
    /// <summary>
    /// Represents an element of a <see cref="MultiValueTable"/>
    /// </summary>
    public class MultiValueTableItem : INotifyPropertyChanged, IDisposable
    {
        private int x;
        private int y;

        private MultiValueTable table;
        private MultiValueTableControl control;

        private int tabIndex;
        private bool isMouseOverXY;

        /// <summary>
        /// Raised when a public property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The row index of the item
        /// </summary>
        public int Row { get { return y; } }

        /// <summary>
        /// The column index of the item
        /// </summary>
        public int Column { get { return x; } }

        /// <summary>
        /// The TabIndex. Required to make the tablekeyboard navigation work
        /// </summary>
        public int TabIndex
        {
            get { return tabIndex; }
            set
            {
                // Notifies only on an actual change, so setting the same index raises no event.
                if (tabIndex != value)
                {
                    tabIndex = value;
                    this.NotifyPropertyChanged("TabIndex");
                }
            }
        }

        /// <summary>
        /// The value of the item
        /// </summary>
        public double Value
        {
            get
            {
                // Rows are counted from the top but stored from the bottom, so the row index is
                // flipped. With NrY = 5, row 0 reads stored y 4 and row 4 reads stored y 0. A
                // position with no entry in the selected layer reads as 0.
                IntIndex3D iIndex = new IntIndex3D(x, (table.NrY - y) - 1, control.SelectedZIndex);
                if (table.Field.ContainsKey(iIndex)) { return table.Field[iIndex]; }
                return 0;
            }
            set
            {
                IntIndex3D iIndex = new IntIndex3D(x, (table.NrY - y) - 1, control.SelectedZIndex);
                // Only an existing entry is overwritten. Writing to a position without an entry
                // changes nothing, and the value still reads as 0.
                if (table.Field.ContainsKey(iIndex)) { table.Field[iIndex] = value; }
            }
        }

        /// <summary>
        /// Is true if the mouse is over the row or column of this item
        /// </summary>
        public bool IsMouseOverXY
        {
            get { return isMouseOverXY; }
            set
            {
                if (isMouseOverXY != value)
                {
                    isMouseOverXY = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsMouseOverXY"));
                }
            }
        }

        /// <summary>
        /// Creates a new <see cref="MultiValueTableItem"/>
        /// </summary>
        /// <param name="table">The table</param>
        /// <param name="control">The parent control</param>
        /// <param name="x">The column index</param>
        /// <param name="y">The row index</param>
        public MultiValueTableItem(MultiValueTable table, MultiValueTableControl control, int x, int y)
        {
            this.table = table;
            this.control = control;
            this.control.PropertyChanged += this.Control_PropertyChanged;

            this.x = x;
            this.y = y;
            this.IsMouseOverXY = false;

            this.AttachEvents();
        }

        private void Table_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change to the field may affect this cell, so Value is re-read.
            if (e.PropertyName == "Field") { this.NotifyPropertyChanged("Value"); }
        }

        private void Control_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A different layer is selected, so the same position now reads another value.
            if (e.PropertyName == "SelectedZIndex") { this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value")); }
            if (e.PropertyName == "MouseOverX" || e.PropertyName == "MouseOverY")
            {
                // The item is highlighted when the hovered column or the hovered row matches, so a
                // whole cross of cells lights up.
                this.IsMouseOverXY = control.MouseOverX == this.x || control.MouseOverY == this.y;
            }
        }

        private void NotifyPropertyChanged(string prop)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Was this object already disposed?
        /// </summary>
        protected bool IsDisposed { get; private set; }

        /// <summary>
        /// Attach the change events
        /// </summary>
        public void AttachEvents()
        {
            ((SimObject)table).PropertyChanged += Table_PropertyChanged;
        }

        /// <summary>
        /// Detach the change events
        /// </summary>
        public void DetachEvents()
        {
            ((SimObject)table).PropertyChanged -= Table_PropertyChanged;
        }

        /// <summary>
        /// Disposes the managed/unmanaged objects used
        /// </summary>
        public void Dispose()
        {
            // This guard stops the table handler from being detached a second time on repeated
            // calls.
            if (!IsDisposed)
            {
                this.DetachEvents();
                this.control.PropertyChanged -= this.Control_PropertyChanged;
                IsDisposed = true;
            }
        }
    }
}
