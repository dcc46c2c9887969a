/*
 * Backs the property editor for a SimComponentReference that points to an existing target. It
 * shows the target's name and local id and lets the slot base and extension be edited. Slot and
 * Extension each write a new SimSlot into the reference, with IsSlotValid keeping slots unique
 * among the parent component's referenced components. Permission lookups go to the parent:
 * Component and the own tracker return null, and GetParentComponentTracker reads the parent's
 * AccessLocal for the user's role.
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
    public class ComponentReferencePropertyVM : ViewModelBase, IComponentAccessProvider
    {
        private SimUsersManager usersManager;
        private SimComponentReference reference;

        /// <summary>
        /// Owner of the reference. Its ReferencedComponents decide slot uniqueness and its
        /// AccessLocal supplies permissions, so it must be set for those calls.
        /// </summary>
        private SimComponent parentComponent;

        /// <summary>
        /// Creates a new <see cref="ComponentReferencePropertyVM"/>
        /// </summary>
        /// <param name="reference">The <see cref="SimComponentReference"/> to show</param>
        /// <param name="parentComponent">The parent <see cref="SimComponent"/></param>
        /// <param name="isReadOnly">TRUE if this reference cannot be modified</param>
        /// <param name="usersManager">The <see cref="SimUsersManager"/></param>
        public ComponentReferencePropertyVM(SimComponentReference reference, SimComponent parentComponent, bool isReadOnly, SimUsersManager usersManager)
        {
            // These checks guard TargetName and Id, which dereference Target without checking it
            // again.
            if (reference == null)
                throw new ArgumentNullException($"{nameof(reference)} may not be null");
            if (reference.Target == null)
                throw new ArgumentException($"{nameof(reference)} has to point to a valid target");

            this.reference = reference;
            this.usersManager = usersManager;
            this.parentComponent = parentComponent;
            // The read-only flag is fixed for this view model's lifetime, since IsReadOnly has no
            // setter.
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
            // A new selection view model is built on every read from the stored slot base target.
            get { return new TaxonomyEntriesSelectionVM(this.reference.Slot.SlotBase.Target); }
            set
            {
                // The slot base may not be cleared, so a selection without an entry throws.
                if (value.Entry == null) throw new Exception("The TaxonomyEntry of the ComponentReference Slot cannot be null");

                if (this.reference.Slot.SlotBase.Target != value.Entry)
                {
                    SimTaxonomyEntryReference slotBase = new SimTaxonomyEntryReference(value.Entry);
                    SimSlot newValue = new SimSlot(slotBase, this.reference.Slot.SlotExtension);
                    int cnt = 1;
                    // If the current extension clashes under the new base, a counter is appended
                    // until IsSlotValid accepts the slot. For example, extension "A" becomes "A1",
                    // then "A2", so the stored extension may change.
                    while (!IsSlotValid(newValue))
                    {
                        newValue = new SimSlot(slotBase, this.reference.Slot.SlotExtension + cnt.ToString());
                        cnt++;
                    }
                    this.reference.Slot = newValue;
                    // Both properties are announced because an appended counter may have changed
                    // the extension.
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
                    // A clashing extension is not stored and no error is raised. The notifications
                    // below still fire so bindings reread the unchanged slot.
                    if (this.IsSlotValid(newSlot))
                    {
                        this.reference.Slot = newSlot;
                    }
                    NotifyPropertyChanged(nameof(this.Slot));
                    NotifyPropertyChanged(nameof(Extension));
                }
            }
        }

        /// <summary>
        /// The name of the referenced <see cref="SimComponent"/>
        /// </summary>
        [Category("CM_PROP_COMPONENT_CATEGORY_REFERENCE")]
        [DisplayName("CM_PROP_REFERENCE_TARGETNAME")]
        [LogicalSortKey("A", "B")]
        [IgnorePermission(SimComponentAccessPrivilege.Read | SimComponentAccessPrivilege.Write)]
        [ReadOnly(true)]
        public string TargetName => this.reference.Target.Name;

        /// <summary>
        /// The id of the referenced <see cref="SimComponent"/>
        /// </summary>
        [Category("CM_PROP_DEBUGCATEGORY")]
        [DisplayName("CM_PROP_ID")]
        [DebugInfo]
        [LogicalSortKey("A", "Z")]
        [IsExpanded(false, true)]
        public int Id => (int)this.reference.Target.Id.LocalId;


        /// <summary>
        /// Indicates wheter the provided <see cref="SimSlot"/> is valid in the context of the current <see cref="SimComponentReference"/>
        /// </summary>
        /// <param name="slot">The slot to check</param>
        /// <returns>TRUE if the slot is valid</returns>
        private bool IsSlotValid(SimSlot slot)
        {
            // Holds when no other reference of the parent has a slot equal to the given one. The
            // reference itself is skipped, so its current slot counts as valid, and an empty list
            // accepts any slot.
            return this.parentComponent.ReferencedComponents.All(x => x.Slot != slot || x == this.reference);
        }

        #region IComponentAccessProvider
        /// <inheritdoc/>
        [Browsable(false)]
        public bool IsAutoGenerated => false;

        /// <inheritdoc/>
        [Browsable(false)]
        public bool IsReadOnly { get; }

        /// <inheritdoc/>
        public SimAccessProfileEntry GetComponentTracker(SimUser user)
        {
            // No own component is exposed, so there is no own tracker and access is judged through
            // the parent.
            return null;
        }

        /// <inheritdoc/>
        public SimAccessProfileEntry GetParentComponentTracker(SimUser user)
        {
            // Indexes the parent's local access profile by the user's role, so the parent passed
            // to the constructor and the user must both be set.
            return this.parentComponent.AccessLocal[user.Role];
        }

        /// <inheritdoc/>
        [Browsable(false)]
        public SimComponent Component => null;

        /// <inheritdoc/>
        [Browsable(false)]
        public SimComponent ParentComponent => this.parentComponent;
        #endregion
    }
}
