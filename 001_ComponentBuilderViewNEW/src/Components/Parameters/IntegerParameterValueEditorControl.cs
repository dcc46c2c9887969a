/*
 * Edits one integer value shared by a group of integer parameter view-models, using -1 when there
 * is nothing to read. Writes go to every entry unless the control is read-only, and an entry's
 * Value change is re-raised as this control's Value followed by ValuePointerChanged. A drop is
 * accepted only for a non-empty list of multi values from this application whose first item is a
 * big table, and only when every entry can take a value field.
 */
using ComponentBuilder.ViewNEW.Components.Parameters.ParamEditorControls;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// Logic for Integer parameter value Editor
    /// </summary>
    public class IntegerParameterValueEditorControl : BaseParameterValueEditorControl<IntegerParameterValuePropertyVM, int>
    {
        #region Properties

        public override int Value
        {
            get
            {
                // No Values set gives -1; an empty entry list gives -1 as well.
                if (Values == null) { return -1; }

                List<IntegerParameterValuePropertyVM> tmpCalcProps = ValuesTyped.ToList();
                // Only the first entry is shown, e.g. entries holding 3 and 8 display 3.
                return tmpCalcProps.Any() ? tmpCalcProps.First().Value : -1;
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

            // Other property names are handled only by the base handler.
            if (e.PropertyName == nameof(IntegerParameterValuePropertyVM.Value))
            {
                NotifyPropertyChanged(nameof(Value));
                ValuePointerChanged();
            }
        }
        #endregion

        #region Helper

        /// <inheritdoc/>
        protected override bool CompareValues(IntegerParameterValuePropertyVM value1, IntegerParameterValuePropertyVM value2)
        {
            // Plain integer equality of the wrapped values.
            return value1.Value == value2.Value;
        }
        #endregion

        protected override bool CanDrop(IDataObject data)
        {
            var allowed = DragDropUtils.IsFromCurrentApplication(data) && data.GetDataPresent(typeof(List<SimMultiValue>));

            if (!allowed) { return false; }

            var first = ((List<SimMultiValue>)data.GetData(typeof(List<SimMultiValue>)));
            if (!first.Any()) { return false; }

            // Only the first dropped item's type decides; other multi value types are rejected.
            if (first.First() is SimMultiValueBigTable)
            {
                return ValuesTyped.All(x => x.CanAssignValueField());
            }

            return false;
        }
    }
}
