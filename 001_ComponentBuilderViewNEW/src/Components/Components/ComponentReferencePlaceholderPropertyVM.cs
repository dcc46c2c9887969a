/*
 * Backs the property editor for a SimComponentReference held by a parent component, letting its
 * slot base and slot extension be edited. Slot and Extension each write a new SimSlot into the
 * reference, and IsSlotValid keeps slots unique among the parent's referenced components. Access
 * is judged through the parent: Component and the own tracker return null, while
 * GetParentComponentTracker reads the parent's AccessLocal for the user's role.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Controls.TypeEditors;
using System;
using System.ComponentModel;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Components.Components
{
    /// <summary>
    /// This VM provides data for the property editor when a <see cref="SimComponentReference"/> is selected
    /// </summary>
    public class ComponentReferencePlaceholderPropertyVM : ViewModelBase, IComponentAccessProvider
    {
        private SimComponent parent;
        private SimComponentReference reference;

        /// <summary>
        /// Creates a new <see cref="ComponentReferencePlaceholderPropertyVM"/>
        /// </summary>
        /// <param name="reference">The <see cref="SimComponentReference"/> to show</param>
        /// <param name="parent">The parent <see cref="SimComponent"/></param>
        /// <param name="isReadOnly">TRUE if this reference cannot be modified</param>
        public ComponentReferencePlaceholderPropertyVM(SimComponentReference reference, SimComponent parent, bool isReadOnly)
        {
            this.reference = reference;
            this.parent = parent;
            this.IsReadOnly = isReadOnly;
        }

        /// <summary>
        /// The <see cref="SimSlot"/> of the <see cref="SimComponentReference"/>, providing the SlotBase and SlotExtension
        /// </summary>
        [EditorTemplate("TaxonomyEntry_NoName_SelectionControl", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        [Category("CM_PROP_COMPONENT_CATEGORY_GENERAL")]
        [DisplayName("CM_PROP_COMPONENT_SLOT")]
        [LogicalSortKey("B", "A")]
        [IgnorePermission(SimComponentAccessPrivilege.Read | SimComponentAccessPrivilege.Write)]
        [RequiresParentPermission(SimComponentAccessPrivilege.Read, SimComponentAccessPrivilege.None)]
        [RequiresParentPermission(SimComponentAccessPrivilege.Write, SimComponentAccessPrivilege.Write)]
        public TaxonomyEntriesSelectionVM Slot
        {
            // Each read builds a new selection view model from the currently stored slot base
            // target, so the editor reflects the stored slot.
            get { return new TaxonomyEntriesSelectionVM(this.reference.Slot.SlotBase.Target); }
            set 
            {
                // A slot must have a taxonomy entry, so a selection without an entry throws
                // instead of storing an empty base.
                if (value.Entry == null) throw new Exception("The TaxonomyEntry of the ComponentPlaceholder Slot cannot be null");

                if (this.reference.Slot.SlotBase.Target != value.Entry)
                {
                    SimTaxonomyEntryReference slotBase = new SimTaxonomyEntryReference(value.Entry);
                    SimSlot newValue = new SimSlot(slotBase, this.reference.Slot.SlotExtension);
                    int cnt = 1;
                    // The current extension is kept if possible; on a clash a counter is appended
                    // until the slot is free. Example: base X with extension "2" already used by
                    // another reference gives "21", then "22", and so on.
                    while(!IsSlotValid(newValue))
                    {
                        newValue = new SimSlot(slotBase, this.reference.Slot.SlotExtension + cnt.ToString());
                        cnt++;
                    }
                    this.reference.Slot = newValue;
                    // Extension is announced too, because the counter may have changed it.
                    NotifyPropertyChanged(nameof(this.Slot));
                    NotifyPropertyChanged(nameof(this.Extension));
                }                
            }
        }

        /// <summary>
        /// The <see cref="SimSlot"/> extension of the <see cref="SimComponentReference"/>
        /// </summary>
        [Category("CM_PROP_COMPONENT_CATEGORY_GENERAL")]
        [DisplayName("CM_PROP_COMPONENT_EXTENSION")]
        [LogicalSortKey("C", "A")]
        [IgnorePermission(SimComponentAccessPrivilege.Read | SimComponentAccessPrivilege.Write)]
        [RequiresParentPermission(SimComponentAccessPrivilege.Read, SimComponentAccessPrivilege.None)]
        [RequiresParentPermission(SimComponentAccessPrivilege.Write, SimComponentAccessPrivilege.Write)]
        public string Extension
        {
            get { return this.reference.Slot.SlotExtension; }
            set
            {
                if (this.reference.Slot.SlotExtension != value)
                {
                    var newSlot = new SimSlot(this.reference.Slot.SlotBase, value);
                    // A clashing extension is not stored. Both notifications are still raised so
                    // that bindings reread the unchanged slot.
                    if(this.IsSlotValid(newSlot))
                    {
                        this.reference.Slot = newSlot;
                    }
                    NotifyPropertyChanged(nameof(this.Slot));
                    NotifyPropertyChanged(nameof(Extension));
                }
            }
        }

        #region IComponentAccessProvider

        /// <inheritdoc/>
        [Browsable(false)]
        public bool IsAutoGenerated => false;

        /// <inheritdoc/>
        [Browsable(false)]
        public bool IsReadOnly { get; }

        /// <inheritdoc/>
        [Browsable(false)]
        public SimComponent Component => null;

        /// <inheritdoc/>
        [Browsable(false)]
        public SimComponent ParentComponent => this.parent;

        /// <inheritdoc/>
        public SimAccessProfileEntry GetComponentTracker(SimUser user)
        {
            // This view model exposes no component of its own, so there is no own tracker and
            // access comes from the parent tracker.
            return null;
        }

        /// <inheritdoc/>
        public SimAccessProfileEntry GetParentComponentTracker(SimUser user)
        {
            // Looks up the parent's local access entry for the user's role, so both parent and
            // user must be set.
            return this.parent.AccessLocal[user.Role];
        }
        #endregion


        /// <summary>
        /// Indicates wheter the provided <see cref="SimSlot"/> is valid in the context of the current <see cref="SimComponentReference"/>
        /// </summary>
        /// <param name="slot">The slot to check</param>
        /// <returns>TRUE if the slot is valid</returns>
        private bool IsSlotValid(SimSlot slot)
        {
            // True when no other reference of the parent holds a slot equal to the given one. The
            // reference itself is skipped, so keeping its own slot stays valid. A parent with no
            // references accepts any slot.
            return this.parent.ReferencedComponents.All(x => x.Slot != slot || x == this.reference);
        }
    }
}
