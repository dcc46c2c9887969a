/*
 * Edits a filter whose value is a SimSlot by splitting it into a taxonomy entry and an extension
 * string. The slot is replaced rather than changed in place, so each setter builds a new SimSlot
 * that keeps the other half of the old one. A change to the filter value refreshes the entry, the
 * extension and the tooltip together.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.DataMapping;
using SIMULTAN.UI.Controls.TypeEditors;
using SIMULTAN.Utils;
using System;
using Lang = SIMULTAN.Lang;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Filter
{
    public class FilterValueEditorSlotVM : FilterValueEditorVM
    {
        public SimTaxonomyEntry TaxonomyEntry
        {
            get
            {
                if (Filter.Value != null)
                    return ((SimSlot)Filter.Value).SlotBase.Target;
                return null;
            }
            set
            {
                // With no current slot, the new slot gets an empty extension.
                string oldExt = "";
                if (Filter.Value != null)
                    oldExt = ((SimSlot)Filter.Value).SlotExtension;
                Filter.Value = new SimSlot(new SimTaxonomyEntryReference(value), oldExt);
            }
        }

        public string Extension
        {
            get
            {
                if (Filter.Value != null)
                    return ((SimSlot)Filter.Value).SlotExtension;
                return null;
            }
            set
            {
                // An extension can only be set once a slot exists, because the taxonomy entry is
                // taken from the current slot.
                if (Filter.Value != null)
                    Filter.Value = new SimSlot(((SimSlot)Filter.Value).SlotBase.Target, value);
            }
        }

        public string ExtensionTooltip
        {
            get
            {
                // Inserts the current extension into the localized tooltip format; the plain
                // tooltip text is used when there is no slot.
                if (Filter.Value != null)
                    return String.Format(Lang.CM_DMEDTITOR_EXTENSIONTOOLTIPFORMAT, ((SimSlot)Filter.Value).SlotExtension);
                return Lang.CM_DMEDTITOR_EXTENSIONTOOLTIP;
            }
        }

        public FilterValueEditorSlotVM(SimDataMappingFilterBase filter, IServicesProvider serviceProvider) : base(filter, serviceProvider)
        {
        }

        protected override void OnValueChanged()
        {
            NotifyPropertyChanged(nameof(TaxonomyEntry));
            NotifyPropertyChanged(nameof(Extension));
            NotifyPropertyChanged(nameof(ExtensionTooltip));
        }
    }
}
