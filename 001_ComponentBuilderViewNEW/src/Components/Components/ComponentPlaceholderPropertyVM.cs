/*
 * Exposes a child component entry's slot, meaning its taxonomy entry and its extension, as
 * editable properties in the property editor, while keeping slots unique among the parent's
 * entries. Both setters build a new SimSlot and test it with IsSlotValid against all of the
 * parent's Components. The Slot setter appends a growing number to the extension until the slot is
 * unique, while the Extension setter ignores a value that would duplicate a slot. The constructor
 * subscribes to the entry's PropertyChanged, and Dispose unsubscribes. Access is reported through
 * the parent component, since the entry itself has no component.
 */
using ComponentBuilder.ViewNEW;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using SIMULTAN.UI.Converter;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Controls.TypeEditors;
using SIMULTAN.UI.Utils;
using System;
using System.ComponentModel;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Components.Components
{
    /// <summary>
    /// Property Editor ViewModel for component placeholders
    /// </summary>
    public class ComponentPlaceholderPropertyVM : SIMULTAN.UI.ViewModelBase, IComponentAccessProvider
    {
        /// <summary>
        /// Assumed non-null: the constructor subscribes to it without a check.
        /// </summary>
        private SimChildComponentEntry placeholder;

        /// <summary>
        /// Creates a new Property Editor ViewModel for component placeholders
        /// </summary>
        /// <param name="placeholder">The placeholder of the component</param>
        /// <param name="isReadOnly">Specifies whether the component is readonly</param>
        public ComponentPlaceholderPropertyVM(SimChildComponentEntry placeholder, bool isReadOnly)
        {
            this.placeholder = placeholder;
            this.IsReadOnly = isReadOnly;
            // Removed again in Dispose. Without that, the entry would keep this view model alive.
            this.placeholder.PropertyChanged += Placeholder_PropertyChanged;
        }

        #region Property Changed

        /// <summary>
        /// Called when a property of the placeholder was changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Property Change Event Args</param>
        private void Placeholder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every change raises both properties, since both are derived from placeholder.Slot.
            NotifyPropertyChanged(nameof(Slot));
            NotifyPropertyChanged(nameof(Extension));
        }

        #endregion

        #region Properties

        /// <summary>
        /// The slot (taxonomy entry) of the placeholder
        /// </summary>
        [EditorTemplate("TaxonomyEntry_NoName_SelectionControl", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        [Category("CM_PROP_COMPONENT_CATEGORY_GENERAL")]
        [DisplayName("CM_PROP_COMPONENT_SLOT")]
        [LogicalSortKey("B", "A")]
        [IgnorePermission(SimComponentAccessPrivilege.Read | SimComponentAccessPrivilege.Write)]
        [RequiresParentPermission(SimComponentAccessPrivilege.Write, SimComponentAccessPrivilege.Write)]
        [RequiresParentPermission(SimComponentAccessPrivilege.Read, SimComponentAccessPrivilege.None)]
        public TaxonomyEntriesSelectionVM Slot
        {
            // A new selection view model is created on every read, wrapping the current slot's
            // taxonomy entry.
            get { return new SIMULTAN.UI.Controls.TypeEditors.TaxonomyEntriesSelectionVM(placeholder.Slot.SlotBase.Target); }
            set
            {
                // A slot needs a taxonomy entry, so clearing the selection is rejected with an
                // exception.
                if (value.Entry is null)
                    throw new Exception($"The TaxonomyEntry of the ComponentPlaceholder Slot cannot be null");

                // The current extension is kept and only the taxonomy entry is replaced.
                var taxonomy = new SimTaxonomyEntryReference(value.Entry);
                SimSlot newSlot = new SimSlot(taxonomy, placeholder.Slot.SlotExtension);
                if (IsSlotValid(newSlot))
                {
                    placeholder.Slot = newSlot;
                }
                else
                {
                    // Suffix search starting at 1. Each candidate is the entry's current extension
                    // plus the counter. For example, with extension "A" and slots "A" and "A1"
                    // already used, it tries "A", then "A1", then settles on "A2".
                    int i = 1;
                    newSlot = new SimSlot(newSlot.SlotBase, newSlot.SlotExtension + i.ToString());
                    while (!IsSlotValid(newSlot))
                    {
                        i++;
                        newSlot = new SimSlot(newSlot.SlotBase, placeholder.Slot.SlotExtension + i.ToString());
                    }
                    placeholder.Slot = newSlot;
                }
                // Raised after the assignment so the editor shows the slot actually stored,
                // including any added suffix.
                NotifyPropertyChanged(nameof(Slot));
                NotifyPropertyChanged(nameof(Extension));
            }
        }

        /// <summary>
        /// The extension to the slot (taxonomy entry) of the placeholder
        /// </summary>
        [Category("CM_PROP_COMPONENT_CATEGORY_GENERAL")]
        [DisplayName("CM_PROP_COMPONENT_EXTENSION")]
        [LogicalSortKey("C", "A")]
        [IgnorePermission(SimComponentAccessPrivilege.Read | SimComponentAccessPrivilege.Write)]
        [RequiresParentPermission(SimComponentAccessPrivilege.Write, SimComponentAccessPrivilege.Write)]
        [RequiresParentPermission(SimComponentAccessPrivilege.Read, SimComponentAccessPrivilege.None)]
        public string Extension
        {
            get { return placeholder.Slot.SlotExtension; }
            set
            {
                // A duplicate extension is silently dropped. The notifications below still fire,
                // so the editor re-reads and shows the stored extension.
                var newSlot = new SimSlot(placeholder.Slot.SlotBase, value);
                if (IsSlotValid(newSlot))
                    placeholder.Slot = newSlot;
                NotifyPropertyChanged(nameof(Slot));
                NotifyPropertyChanged(nameof(Extension));
            }
        }

        /// <inheritdoc/>
        [Browsable(false)]
        public bool IsAutoGenerated => false;

        /// <inheritdoc/>
        [Browsable(false)]
        public bool IsReadOnly { get; }

        /// <inheritdoc/>
        public SimAccessProfileEntry GetComponentTracker(SimUser user)
        {
            // There is no component behind an entry, so there is no component-level tracker and no
            // Component.
            return null;
        }

        /// <inheritdoc/>
        public SimAccessProfileEntry GetParentComponentTracker(SimUser user)
        {
            // Access comes from the parent component's local access profile for the user's role.
            return placeholder.Parent.AccessLocal[user.Role];
        }

        /// <inheritdoc/>
        [Browsable(false)]
        public SimComponent Component
        {
            get { return null; }
        }

        /// <inheritdoc/>
        [Browsable(false)]
        public SimComponent ParentComponent
        {
            get { return placeholder.Parent; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Tests whether a slot is not yet defined on any placeholder on the parent component
        /// </summary>
        /// <param name="slot">The slot to test</param>
        /// <returns></returns>
        private bool IsSlotValid(SimSlot slot)
        {
            // Valid only when no child entry of the parent has an equal slot, compared with
            // SimSlot's != operator.
            return this.placeholder.Parent.Components.All(x => x.Slot != slot);
        }

        #endregion

        #region IDisposable
        protected override void Dispose(bool disposing)
        {
            // Unsubscribes only once, and the base still disposes on every call.
            if (!base.IsDisposed)
            {
                placeholder.PropertyChanged -= Placeholder_PropertyChanged;
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
