using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI.Utils;
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace SIMULTAN.UI.Controls.MultiValueControls
{
    /// <summary>
    /// Shows and edits a <see cref="SimMultiValueField3D"/>: its name, one Z layer as a table (a row per Y axis value, a
    /// column per X axis value) and a <see cref="MultiValueAxisSlider"/> over the Z axis that chooses the layer and inserts
    /// Z axis values
    /// </summary>
    public class MultiValueField3DControl : Control, IAxisSliderParentControl
    {
        #region Nested types

        /// <summary>
        /// One row (Y axis value) of the shown Z layer; the indexer reads and writes the value at an X index
        /// </summary>
        public class LayerRow
        {
            private SimMultiValueField3D field;
            private int y, z;

            /// <summary>
            /// The Y axis value of the row
            /// </summary>
            public double Header => this.field.YAxis[this.y];

            /// <summary>
            /// The value at an X index
            /// </summary>
            /// <param name="x">The X index</param>
            /// <returns>The value</returns>
            public double this[int x]
            {
                get { return this.field[x, this.y, this.z]; }
                set { this.field[x, this.y, this.z] = value; }
            }

            /// <summary>
            /// Creates a new <see cref="LayerRow"/>
            /// </summary>
            /// <param name="field">The value field</param>
            /// <param name="y">The Y index of the row</param>
            /// <param name="z">The Z index of the layer</param>
            public LayerRow(SimMultiValueField3D field, int y, int z)
            {
                this.field = field;
                this.y = y;
                this.z = z;
            }
        }

        /// <summary>
        /// A Z axis value on the layer slider, placed by the slider
        /// </summary>
        public class AxisEntry : IAxisSliderElement, INotifyPropertyChanged
        {
            private double value, offset;

            /// <inheritdoc />
            public double Offset
            {
                get { return this.offset; }
                set
                {
                    this.offset = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Offset)));
                }
            }

            /// <inheritdoc />
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Creates a new <see cref="AxisEntry"/>
            /// </summary>
            /// <param name="value">The Z axis value</param>
            public AxisEntry(double value)
            {
                this.value = value;
            }

            /// <inheritdoc />
            public override string ToString()
            {
                return NumberUtils.ToDisplayString(this.value, null);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The value field
        /// </summary>
        public SimMultiValueField3D Value
        {
            get { return (SimMultiValueField3D)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="Value"/>
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(SimMultiValueField3D), typeof(MultiValueField3DControl),
                new PropertyMetadata(null, (d, e) => ((MultiValueField3DControl)d).OnValueChanged()));

        /// <summary>
        /// Whether the values can be edited
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="IsReadOnly"/>
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(MultiValueField3DControl), new PropertyMetadata(false));

        #endregion

        private DockPanel root;
        private DTTextBox nameBox;
        private MultiValueAxisSlider layerSlider;
        private DataGrid grid;

        /// <summary>
        /// Creates a new <see cref="MultiValueField3DControl"/>
        /// </summary>
        public MultiValueField3DControl()
        {
            this.nameBox = new DTTextBox();
            DockPanel.SetDock(this.nameBox, Dock.Top);
            this.nameBox.SetBinding(DTTextBox.IsReadOnlyProperty, new Binding(nameof(IsReadOnly)) { Source = this });
            this.nameBox.ValueChanged += (s, e) => { if (this.Value != null) this.Value.Name = e.NewValue; };

            this.layerSlider = new MultiValueAxisSlider { Control = this };
            DockPanel.SetDock(this.layerSlider, Dock.Bottom);
            this.layerSlider.SetBinding(MultiValueAxisSlider.IsReadOnlyProperty, new Binding(nameof(IsReadOnly)) { Source = this });
            DependencyPropertyDescriptor.FromProperty(MultiValueAxisSlider.SelectedIndexProperty, typeof(MultiValueAxisSlider))
                .AddValueChanged(this.layerSlider, (s, e) => ShowLayer());

            this.grid = new DataGrid
            {
                AutoGenerateColumns = false,
                CanUserAddRows = false,
                CanUserDeleteRows = false,
                CanUserSortColumns = false,
            };
            this.grid.SetBinding(DataGrid.IsReadOnlyProperty, new Binding(nameof(IsReadOnly)) { Source = this });

            this.root = new DockPanel();
            this.root.Children.Add(this.nameBox);
            this.root.Children.Add(this.layerSlider);
            this.root.Children.Add(this.grid);
            AddVisualChild(this.root);
            AddLogicalChild(this.root);
        }

        private void OnValueChanged()
        {
            var field = this.Value;
            this.nameBox.Value = field?.Name;
            this.layerSlider.Values = field?.ZAxis.Select(z => new AxisEntry(z)).ToList();
            this.layerSlider.Visibility = field != null ? Visibility.Visible : Visibility.Collapsed;

            this.grid.Columns.Clear();
            if (field != null)
            {
                this.grid.Columns.Add(new DataGridTextColumn { Header = field.UnitY, Binding = new Binding(nameof(LayerRow.Header)), IsReadOnly = true });
                for (int x = 0; x < field.XAxis.Count; x++)
                {
                    this.grid.Columns.Add(new DataGridTextColumn
                    {
                        Header = NumberUtils.ToDisplayString(field.XAxis[x], null),
                        Binding = new Binding("[" + x.ToString(CultureInfo.InvariantCulture) + "]"),
                    });
                }
            }
            ShowLayer();
        }

        private void ShowLayer()
        {
            var field = this.Value;
            int z = this.layerSlider.SelectedIndex;
            this.grid.ItemsSource = field != null && field.ZAxis.Count > 0 ?
                Enumerable.Range(0, field.YAxis.Count).Select(y => new LayerRow(field, y, z)).ToList() : null;
        }

        /// <inheritdoc />
        public void InsertAxis(SimMultiValueField3D.Axis axis, int index)
        {
            this.Value.InsertAxisEntry(axis, index);
            OnValueChanged();
        }

        /// <summary>
        /// Moves the keyboard focus into the name box
        /// </summary>
        public void FocusName()
        {
            this.nameBox.DTFocus();
        }

        #region Visual child

        /// <inheritdoc />
        protected override int VisualChildrenCount => 1;

        /// <inheritdoc />
        protected override System.Windows.Media.Visual GetVisualChild(int index)
        {
            return this.root;
        }

        /// <inheritdoc />
        protected override IEnumerator LogicalChildren => new object[] { this.root }.GetEnumerator();

        /// <inheritdoc />
        protected override Size MeasureOverride(Size constraint)
        {
            this.root.Measure(constraint);
            return this.root.DesiredSize;
        }

        /// <inheritdoc />
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            this.root.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        #endregion
    }
}
