/*
 * Shows an enum parameter whose allowed values are taxonomy entries listed in the parameter's
 * Items. Items holds entry view models rebuilt from the parameter. ValueTaxonomyEntry is the
 * selected item, and it is kept in step with the parameter's Value in both directions. While it
 * has a parent entry, the view model registers itself in the list's TaxonomyEntryVMLookup under
 * that entry. It moves that registration when the parent reference changes and removes it on
 * Dispose. When the current parent's Children change, Items is rebuilt. Drops are never accepted
 * and no type-specific errors are added.
 */
using ComponentBuilder.ViewNEW.Components.Errors;
using ComponentBuilder.ViewNEW.Errors;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    public class ComponentListEnumParameterVM : BaseComponentListParameterVM<SimTaxonomyEntryReference>
    {
        /// <summary>
        /// A change of Value raises ValueTaxonomyEntry. A change of the parent reference raises
        /// Items.
        /// </summary>
        private static Dictionary<string, List<string>> propertyTranslations = new Dictionary<string, List<string>>()
        {
            { nameof(SIMULTAN.Data.Components.SimEnumParameter.Value), new List<string>() { nameof(ValueTaxonomyEntry) }},
            { nameof(SIMULTAN.Data.Components.SimEnumParameter.ParentTaxonomyEntryRef), new List<string>() { nameof(Items) }}
        };

        /// <summary>
        /// Holds the key this view model is registered under in the lookup. It is stored so the old
        /// key can still be removed after the parameter already points to a new parent.
        /// </summary>
        private SimTaxonomyEntry currentParentEntry;

        private SIMULTAN.Data.Components.SimEnumParameter TypedParameter => (SIMULTAN.Data.Components.SimEnumParameter)Parameter;

        public override string ValueTooltip
        {
            get
            {
                // With no value, the tooltip shows a localised no-value text. Otherwise it shows
                // the display name of the referenced entry.
                if (TypedParameter.Value == null)
                    return SIMULTAN.Lang.CM_ENUMPARAM_NOVALUE;
                else
                    return TaxonomyLocalizationUtils.GetDisplayName(TypedParameter.Value.Target, null);
            }
        }

        /// <summary>
        /// UpdateItems replaces this list as a whole, with new entry view models each time.
        /// </summary>
        public List<SimTaxonomyEntryVM> Items { get; set; }
        private SimTaxonomyEntryVM valueTaxonomyEntry;
        public SimTaxonomyEntryVM ValueTaxonomyEntry
        {
            get => valueTaxonomyEntry;
            set
            {
                // Assigning null does nothing, so the field and the parameter's value both stay
                // unchanged.
                if (value != null)
                {
                    valueTaxonomyEntry = value;
                    // A new reference is written only when the chosen entry differs from the
                    // current target. This avoids writing the value back when the change came from
                    // the parameter itself.
                    if (TypedParameter.Value == null || value.Entry != TypedParameter.Value.Target)
                        TypedParameter.Value = new SimTaxonomyEntryReference(value.Entry);
                    NotifyPropertyChanged();
                }
            }
        }

        public ICommand SetParentTaxonomyEntry { get; set; }
        public ICommand UnsetValueCommand { get; set; }

        public ComponentListEnumParameterVM(SIMULTAN.Data.Components.SimEnumParameter parameter,
            ComponentListVM componentListVM, Components.ComponentListComponentVM componentVM,
            IServicesProvider servicesProvider) : base(parameter, componentListVM, componentVM, servicesProvider)
        {
            // Registers under the parent entry only when the parameter has a parent reference.
            if (parameter.ParentTaxonomyEntryRef != null)
            {
                this.currentParentEntry = parameter.ParentTaxonomyEntryRef.Target;
                ComponentListVM.TaxonomyEntryVMLookup.Add(this.currentParentEntry, this);
            }

            // Both commands come from the list view model and are shared, not created per row.
            SetParentTaxonomyEntry = componentListVM.SetEnumParentTaxonomyCommand;
            UnsetValueCommand = componentListVM.UnsetValueCommand;

            NotifyErrorsChanged();
            // Items must exist before the selection lookup below, because that lookup searches
            // Items.
            UpdateItems();

            if (TypedParameter.Value != null)
                ValueTaxonomyEntry = Items.FirstOrDefault(t => t.Entry.Id == TypedParameter.Value.TaxonomyEntryId);
        }

        private void UpdateItems()
        {
            // A new list is built instead of editing the old one, so raising Items makes bindings
            // pick up the new list.
            Items = new List<SimTaxonomyEntryVM>();
            foreach (var item in TypedParameter.Items)
                Items.Add(new SimTaxonomyEntryVM(item));
            NotifyPropertyChanged(nameof(Items));
        }

        public override void Parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Parameter_PropertyChanged(sender, e);
            // A value set to null leaves the current selection as it is.
            if (e.PropertyName == nameof(TypedParameter.Value) && TypedParameter.Value != null)
            {
                // The selection is looked up again only when the Id differs, which keeps the
                // setter and this handler from triggering each other over and over.
                if (TypedParameter.Value.TaxonomyEntryId != this.ValueTaxonomyEntry?.Entry.Id)
                    ValueTaxonomyEntry = Items.FirstOrDefault(t => t.Entry.Id == TypedParameter.Value.TaxonomyEntryId);
            }
            if (propertyTranslations.TryGetValue(e.PropertyName, out var translation))
                translation.ForEach(x => NotifyPropertyChanged(x));

            // A new parent means the view model is removed under the stored old entry, Items is
            // rebuilt, and it is registered again under the new entry. This order depends on
            // currentParentEntry still holding the old entry at the moment of removal.
            if (e.PropertyName == nameof(TypedParameter.ParentTaxonomyEntryRef))
            {
                if (currentParentEntry != null)
                {
                    ComponentListVM.TaxonomyEntryVMLookup.Remove(currentParentEntry, this);
                }
                currentParentEntry = TypedParameter.ParentTaxonomyEntryRef.Target;
                UpdateItems();
                if (currentParentEntry != null)
                {
                    ComponentListVM.TaxonomyEntryVMLookup.Add(currentParentEntry, this);
                }
            }
        }

        internal override void TaxonomyEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.TaxonomyEntry_PropertyChanged(sender, e);

            // Items is rebuilt only when the Children of the current parent change. Items is
            // raised for every taxonomy change that arrives here.
            if (sender == currentParentEntry && e.PropertyName == nameof(SimTaxonomyEntry.Children))
                UpdateItems();

            NotifyPropertyChanged(nameof(Items));
        }


        protected override (BaseComponentListVM targetVM, DragDropEffects allowedEffects, string hintText, bool accepts) AcceptsDropLocal(IDataObject data)
        {
            // Enum rows never take drops.
            return (null, DragDropEffects.None, null, false);
        }

        protected override (bool hasError, bool hasWarning) AddTypeSpecificErrors()
        {
            return (false, false);
        }

        protected override void Dispose(bool disposing)
        {
            // Skips removing from the lookup when the object is already disposed.
            if (!IsDisposed)
            {
                if (currentParentEntry != null)
                {
                    ComponentListVM.TaxonomyEntryVMLookup.Remove(currentParentEntry, this);
                }
            }
            base.Dispose(disposing);
        }
    }
}
