using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Windows;

namespace SIMULTAN.UI.Controls.FastTreeView
{
    /// <summary>
    /// Columns with the same ColumnKey share one width through a static store, so resizing one
    /// resizes all loaded columns with that key.
    /// </summary>
    public class ColumnDefinition : System.Windows.Controls.ColumnDefinition
    {
        /// <summary>
        /// Gets or sets the column key.
        /// </summary>
        /// <value>The column key.</value>
        public string ColumnKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to handle the property changed event
        /// </summary>
        /// <value><c>true</c> if same width; otherwise, <c>false</c>.</value>
        protected bool HandlePropertyChanged { get; set; } = true;

        /// <summary>
        /// A class that stores the column stuff
        /// </summary>
        private class ColumnData
        {
            /// <summary>
            /// Occurs when [width changed].
            /// </summary>
            public event EventHandler<EventArgs> WidthChanged;

            /// <summary>
            /// Gets or sets the width.
            /// </summary>
            /// <value>The width.</value>
            public double Width
            {
                get => this.width;
                set
                {
                    this.width = value;
                    this.WidthChanged?.Invoke(this, EventArgs.Empty);
                }
            }

            /// <summary>
            /// The width
            /// </summary>
            private double width;
        }

        /// <summary>
        /// Static and never cleared: entries live for the whole process and are shared across all
        /// grids.
        /// </summary>
        private static Dictionary<string, ColumnData> columnData = new Dictionary<string, ColumnData>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnDefinition"/> class.
        /// </summary>
        public ColumnDefinition()
        {
            this.Loaded += ColumnDefinition_Loaded;
            this.Unloaded += ColumnDefinition_Unloaded;
        }

        /// <summary>
        /// Called when initialized.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        /// <summary>
        /// Handles the Unloaded event of the ColumnDefinition control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ColumnDefinition_Unloaded(object sender, RoutedEventArgs e)
        {
            // Assumes Loaded already ran for this key; a null or unknown ColumnKey throws here.
            columnData[this.ColumnKey].WidthChanged -= this.Data_WidthChanged;
        }

        /// <summary>
        /// Handles the Loaded event of the ColumnDefinition control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ColumnDefinition_Loaded(object sender, RoutedEventArgs e)
        {
            // The first column loaded for a key seeds the shared width; later ones adopt it
            // instead of their own Width.
            if (!columnData.TryGetValue(this.ColumnKey, out ColumnData data))
            {
                // Width.Value ignores the unit, so a star width of 2* is stored as 2.
                data = new ColumnData() { Width = this.Width.Value };
                columnData.Add(this.ColumnKey, data);
            }

            this.OnLoad(data.Width);
            // Subscribing after OnLoad means the seeding assignment above raises no callback for
            // this column.
            data.WidthChanged += this.Data_WidthChanged;
        }

        /// <summary>
        /// Handles the WidthChanged event of the Data control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Data_WidthChanged(object sender, EventArgs e)
        {
            // Suppresses OnPropertyChanged while applying the shared width; otherwise setting
            // Width would write back to the store and notify every column again.
            this.HandlePropertyChanged = false;
            double newWidth = this.WidthFromData(columnData[this.ColumnKey].Width);
            // Clamped because GridLength rejects negative values, which an overridden
            // WidthFromData could produce.
            if (newWidth < 0) newWidth = 0;
            this.Width = new GridLength(newWidth);
            this.HandlePropertyChanged = true;
        }

        /// <summary>
        /// Called when dependency property is changed.
        /// </summary>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // The Loaded constructor handler is not the only writer: Width set in XAML before
            // Loaded also reaches here, and is skipped if the key has no entry yet, since Loaded
            // seeds it from Width.
            if (this.ColumnKey != null && this.HandlePropertyChanged && e.Property.Name == nameof(Width)
                && columnData.TryGetValue(this.ColumnKey, out ColumnData data))
            {
                // Setting the shared width raises WidthChanged, which also calls back into this
                // column, where the flag keeps it from looping.
                data.Width = this.DataFromWidth(this.Width.Value);
            }
        }

        /// <summary>
        /// Computes the width from the set width value
        /// </summary>
        /// <param name="dataWidth"></param>
        /// <returns></returns>
        protected virtual double WidthFromData(double dataWidth)
        {
            return dataWidth;
        }

        /// <summary>
        /// Computes set value from actual width
        /// </summary>
        /// <param name="width"></param>
        /// <returns></returns>
        protected virtual double DataFromWidth(double width)
        {
            return width;
        }

        /// <summary>
        /// Called to compute the min width
        /// </summary>
        /// <returns></returns>
        protected virtual double GetMinWidth()
        {
            return 0d;
        }

        /// <summary>
        /// Hook receiving the shared width when the column loads, before it is subscribed to
        /// changes.
        /// </summary>
        protected virtual void OnLoad(double width) { }
    }
}
