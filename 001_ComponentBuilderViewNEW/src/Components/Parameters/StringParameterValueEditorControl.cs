/*
 * Edits one string value shared by a group of string parameter view-models, using an empty string
 * when there is nothing to read. Writes go to every entry unless the control is read-only, and an
 * entry's Value change is re-raised as this control's Value followed by ValuePointerChanged. Null
 * and empty strings compare as equal. A drop is accepted only for a non-empty list of multi values
 * from this application whose first item is a big table, and only when every entry can take a
 * value field.
 */
using ComponentBuilder.ViewNEW.Components.Parameters.ParamEditorControls;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// Logic for String parameter value Editor
    /// </summary>
    public class StringParameterValueEditorControl : BaseParameterValueEditorControl<StringParameterValuePropertyVM, string>
    {
        #region Properties

        public override string Value
        {
            get
            {
                // Nothing to read shows as an empty string rather than null.
                if (Values == null) { return string.Empty; }

                List<StringParameterValuePropertyVM> tmp = ValuesTyped.ToList();
                // Only the first entry is shown when several are grouped, e.g. "a" and "b" shows
                // "a".
                return tmp.Any() ? tmp.First().Value : string.Empty;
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
            if (e.PropertyName == nameof(StringParameterValuePropertyVM.Value))
            {
                NotifyPropertyChanged(nameof(Value));
                ValuePointerChanged();
            }
        }
        #endregion

        #region Helper

        /// <inheritdoc/>
        protected override bool CompareValues(StringParameterValuePropertyVM value1, StringParameterValuePropertyVM value2)
        {
            // && binds tighter than ||, so this means equal, or both null or empty; e.g. null
            // against "" gives true.
            return value1.Value == value2.Value || string.IsNullOrEmpty(value1.Value) && string.IsNullOrEmpty(value2.Value);
        }
        #endregion

        protected override bool CanDrop(IDataObject data)
        {
            var allowed = DragDropUtils.IsFromCurrentApplication(data) && data.GetDataPresent(typeof(List<SimMultiValue>));

            if (!allowed) { return false; }

            var first = ((List<SimMultiValue>)data.GetData(typeof(List<SimMultiValue>)));
            if (!first.Any()) { return false; }

            // Only the first dropped item's type is checked; a list starting with any other multi
            // value type is rejected.
            if(first.First() is SimMultiValueBigTable)
            {
                return ValuesTyped.All(x => x.CanAssignValueField());
            }

            return false;
        }
    }
}
