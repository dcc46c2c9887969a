/*
 * Edits a taxonomy-entry value shared by a group of enum parameter view-models. The allowed
 * choices come from the first entry. The group counts as read-only if any entry is read-only, or
 * if the entries' enum parameters do not share the same parent taxonomy entry, so one list of
 * choices fits them all. Writes give every entry its own new reference to the chosen entry. Entry
 * changes to Value or Items are re-raised on this control. Drops are never accepted.
 */
using ComponentBuilder.ViewNEW.Components.Parameters.ParamEditorControls;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI;
using SIMULTAN.UI.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    public class EnumParameterValueEditorControl : BaseParameterValueEditorControl<EnumParameterValuePropertyVM, SimTaxonomyEntryReference>
    {
        #region Properties

        /// <summary>
        /// Hidden from property grids through Browsable(false).
        /// </summary>
        [Browsable(false)]
        public LCommand SelectParentTaxonomyCommand { get; set; }
        [Browsable(false)]
        public LCommand UnsetValueCommand { get; set; }

        /// <summary>
        /// The choices offered to the user come from the first entry, so they are only valid for
        /// the group because IsReadOnly blocks groups with differing parents.
        /// </summary>
        public IEnumerable<SimTaxonomyEntry> Items
        {
            get
            {
                List<EnumParameterValuePropertyVM> tmp = ValuesTyped.ToList();
                // With no entries this is null, not an empty sequence.
                return tmp.Any() ? tmp.First().Items : null;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                // Without Values nothing can be edited, so the group reports read-only.
                if (Values == null) { return true; }

                // The first entry whose parameter is a SimEnumParameter becomes the reference that
                // every other entry's parent taxonomy entry is compared against.
                EnumParameterValuePropertyVM toTest = ValuesTyped.FirstOrDefault(t => t.Parameter is SimEnumParameter);
                //if any of the entries is readonly, the whole group is readonly!
                foreach (var val in ValuesTyped)
                {
                    if (val.IsValueReadonly) { return true; }

                    if (val is EnumParameterValuePropertyVM param)
                    {
                        // Parents are compared by Target.Id; e.g. entries whose parents have ids 4
                        // and 7 make the whole group read-only.
                        if ((param.Parameter as SimEnumParameter).ParentTaxonomyEntryRef.Target.Id != (toTest.Parameter as SimEnumParameter).ParentTaxonomyEntryRef.Target.Id) { return true; }
                    }
                }
                return false;
            }
        }

        public override SimTaxonomyEntryReference Value
        {
            get
            {
                if (Values == null) { return null; }

                var multiTrans = ValuesTyped.ToList();
                return multiTrans.Any() ? multiTrans.First().Value : null;
            }
            set
            {
                if (!IsReadOnly)
                {
                    foreach (var val in ValuesTyped)
                    {
                        // A new SimTaxonomyEntryReference is built from value for each entry, so
                        // the entries do not share one reference object.
                        val.Value = new SimTaxonomyEntryReference(value);
                    }

                }
            }
        }
        #endregion

        #region Command Logic
        protected override void Value_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Value_PropertyChanged(sender, e);

            if (e.PropertyName == nameof(EnumParameterValuePropertyVM.Value))
            {
                NotifyPropertyChanged(nameof(Value));
                // Values is raised as well as Value, so bindings on the collection also refresh
                // when an entry's selection changes.
                NotifyPropertyChanged(nameof(Values));
                ValuePointerChanged();
            }
            // Items changes are forwarded so the list of choices follows the first entry.
            if (e.PropertyName == nameof(EnumParameterValuePropertyVM.Items))
            {
                NotifyPropertyChanged(nameof(Items));
            }
        }
        #endregion

        #region Helper

        /// <inheritdoc/>
        protected override bool CompareValues(EnumParameterValuePropertyVM value1, EnumParameterValuePropertyVM value2)
        {
            // Compares the references with ==, whatever equality SimTaxonomyEntryReference defines
            // for it.
            return value1.Value == value2.Value;
        }
        #endregion

        protected override bool CanDrop(IDataObject data)
        {
            //In theory, this could be allowed, but currently unsupported
            return false;
        }
    }
}
