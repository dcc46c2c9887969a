/*
 * Edits one double value shared by a group of double parameter view-models, using NaN to mean that
 * no value is available. Writes go to every entry unless the control is read-only. When an entry's
 * Value changes, the control raises its own Value change and calls ValuePointerChanged. Unlike the
 * bool, integer and string editors, it accepts a drop of any non-empty multi value list from this
 * application, as long as every entry can take a value field.
 */
using ComponentBuilder.ViewNEW.Components.Parameters.ParamEditorControls;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI;
using SIMULTAN.UI.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// Logic for double parameter value Editor
    /// </summary>
    public class DoubleParameterValueEditorControl : BaseParameterValueEditorControl<DoubleParameterValuePropertyVM, double>
    {
        #region Properties

        public override double Value
        {
            get
            {
                // NaN marks the case where no Values are set; an empty entry list also gives NaN.
                if (Values == null) { return double.NaN; }

                List<DoubleParameterValuePropertyVM> tmp = ValuesTyped.ToList();
                // With several entries only the first is shown, e.g. 2.5 and 3.0 shows 2.5.
                return tmp.Any() ? tmp.First().Value : double.NaN;
            }
            set
            {
                if (!IsReadOnly)
                {
                    foreach (var val in ValuesTyped)
                    {
                        val.Value = value;
                    }
                }
            }
        }

        #endregion

        #region Command Logic
        protected override void Value_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Value_PropertyChanged(sender, e);

            // Other property names are left to the base handler.
            if (e.PropertyName == nameof(DoubleParameterValuePropertyVM.Value))
            {
                NotifyPropertyChanged(nameof(Value));
                ValuePointerChanged();
            }
        }
        #endregion

        #region Helper

        /// <inheritdoc/>
        protected override bool CompareValues(DoubleParameterValuePropertyVM value1, DoubleParameterValuePropertyVM value2)
        {
            // Under IEEE rules NaN never equals NaN, so two unset entries would otherwise count as
            // different; with both values NaN this returns true.
            return value1.Value == value2.Value || (double.IsNaN(value1.Value) && double.IsNaN(value2.Value));
        }
        #endregion

        protected override bool CanDrop(IDataObject data)
        {
            var allowed = DragDropUtils.IsFromCurrentApplication(data) && data.GetDataPresent(typeof(List<SimMultiValue>));

            if (!allowed) { return false; }

            var first = ((List<SimMultiValue>)data.GetData(typeof(List<SimMultiValue>)));
            if (!first.Any()) { return false; }

            // The type of the dropped multi value is not checked here, only that the list holds at
            // least one item.
            return ValuesTyped.All(x => x.CanAssignValueField());
        }
    }
}
