/*
 * Edits one boolean value shared by a group of bool parameter view-models. Reading shows the first
 * entry's value, and writing pushes the same value to every entry unless the control is read-only.
 * When an entry reports a change to its Value, the control raises its own Value change and calls
 * ValuePointerChanged. A drop is accepted only for a non-empty list of multi values from this
 * application whose first item is a big table, and only when every entry can take a value field.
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
    public class BoolParameterValueEditorControl : BaseParameterValueEditorControl<BoolParameterValuePropertyVM, System.Boolean>
    {
        public override bool Value
        {
            get
            {
                // With no Values set there is nothing to read, so the editor shows false.
                if (Values == null) { return false; }

                List<BoolParameterValuePropertyVM> tmp = ValuesTyped.ToList();
                // False is also returned for an empty list; with mixed entries the first one wins,
                // e.g. first true and second false shows true.
                return tmp.Any() && tmp.First().Value;
            }
            set
            {
                if (!IsReadOnly)
                {
                    // The same value goes to all entries, so after a write the group is uniform.
                    foreach (var val in ValuesTyped)
                    {
                        val.Value = value;
                    }
                }
            }
        }

        #region Command Logic


        protected override void Value_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Value_PropertyChanged(sender, e);

            // Changes to other entry properties are handled only by the base handler.
            if (e.PropertyName == nameof(BoolParameterValuePropertyVM.Value))
            {

                NotifyPropertyChanged(nameof(Value));
                ValuePointerChanged();
            }
        }
        #endregion

        #region Helper

        protected override bool CompareValues(BoolParameterValuePropertyVM value1, BoolParameterValuePropertyVM value2)
        {
            // Entries are equal when their wrapped bools match.
            return value1.Value == value2.Value;
        }

        #endregion

        protected override bool CanDrop(IDataObject data)
        {
            var allowed = DragDropUtils.IsFromCurrentApplication(data) && data.GetDataPresent(typeof(List<SimMultiValue>));

            if (!allowed) { return false; }

            var first = ((List<SimMultiValue>)data.GetData(typeof(List<SimMultiValue>)));
            if (!first.Any()) { return false; }

            // Only the type of the first dropped item is checked; the rest of the list is not
            // inspected.
            if (first.First() is SimMultiValueBigTable)
            {
                return ValuesTyped.All(x => x.CanAssignValueField());
            }

            return false;
        }
    }
}
