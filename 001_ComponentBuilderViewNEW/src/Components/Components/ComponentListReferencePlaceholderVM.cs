using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.Components
{
    /// <summary>
    /// List item for a reference whose target is null: an empty slot that a component can be linked
    /// into. The constructor enforces this, and once a target is set the parent swaps this item for
    /// a ComponentListReferenceVM.
    /// </summary>
    public class ComponentListReferencePlaceholderVM : BaseComponentListVM
    {
        #region Translations

        /// <summary>
        /// Maps a reference property name to the list item properties that must be re-raised, and
        /// whether the parent must re-sort. A change to the reference's Slot re-raises Slot and
        /// re-sorts, because SortKey is built from the slot.
        /// </summary>
        private static readonly Dictionary<string, (List<string> updatedProperties, bool changesSortKey)> referencePropertyTranslation = new Dictionary<string, (List<string>, bool)>()
        {
            {nameof(SimComponentReference.Slot), (new List<string>() { nameof(Slot) }, true)},
        };

        #endregion

        private SimComponentReference reference;
        public SimComponentReference Reference
        {
            get => reference;

            // The handler is moved from the old reference to the new one, so only the current
            // reference can raise events on this item. Setting null, as Dispose does, detaches it
            // without attaching anything.
            set
            {
                if (reference != null) { reference.PropertyChanged -= Reference_PropertyChanged; }
                reference = value;
                if (reference != null) { reference.PropertyChanged += Reference_PropertyChanged; }

            }
        }

        /// <summary>
        /// Reaches through the reference owner, so it throws once Reference has been cleared by
        /// Dispose.
        /// </summary>
        private SimUsersManager UsersManager => Reference.Owner.Factory.ProjectData.UsersManager;
        public SimSlot Slot => Reference.Slot;
        /// <summary>
        /// A placeholder has no data object of its own, so it contributes nothing to the data
        /// collected for deletion.
        /// </summary>
        public override object Data => null;

        private readonly ComponentListComponentVM parentComponentVM;
        public SimComponent ParentComponent => parentComponentVM.Component;

        private SimTaxonomyEntry currentSlotTaxonomyEntry = null;

        /// <summary>
        /// Placeholders sort by slot text, including the extension, so two slots with the same base
        /// are ordered by their extension.
        /// </summary>
        public override string SortKey => SIMULTAN.UI.Converter.SlotWithExtensionToStringConverter.Convert(Slot);

        public bool IsReadOnly => !ParentComponent.HasAccess(UsersManager.CurrentUser, SimComponentAccessPrivilege.Write);

        /// <summary>
        /// Delete this component
        /// </summary>
        public ICommand DeleteCommand => ComponentListVM.DeleteCommand;

        /// <summary>
        /// Command to set a target component on this reference placeholder
        /// </summary>
        public ICommand SelectReferenceTargetCommand => ComponentListVM.SelectReferenceTargetCommand;

        public override BaseComponentListVM Parent => parentComponentVM;

        public ComponentListReferencePlaceholderVM(SimComponentReference reference,
            ComponentListComponentVM parentComponentVM,
            ComponentListVM componentListVM,
            IServicesProvider serviceProvider) 
            : base(componentListVM, serviceProvider)
        {
            // Placeholders only represent unset references. A reference that already has a target
            // must be shown by ComponentListReferenceVM instead.
            if (reference == null) { throw new ArgumentNullException($"{nameof(reference)} may not be null"); }
            if (reference.Target != null) { throw new ArgumentException($"{nameof(reference)} has to point to null"); }

            this.Reference = reference;
            this.parentComponentVM = parentComponentVM;

            // Registers this item under its slot's taxonomy entry, so that changes to that entry
            // (for example its localization) reach TaxonomyEntry_PropertyChanged. This must be
            // paired with the Remove calls on slot change and in Dispose.
            currentSlotTaxonomyEntry = Reference.Slot.SlotBase.Target;
            if (currentSlotTaxonomyEntry != null) { ComponentListVM.TaxonomyEntryVMLookup.Add(currentSlotTaxonomyEntry, this); }
        }

        #region Events

        /// <summary>
        /// Called when a TaxonomyEntry referenced by the list item changes a property. Applies the changes to the list item
        /// </summary>
        /// <param name="sender">The taxonomy entry</param>
        /// <param name="e">The event data</param>
        internal override void TaxonomyEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.TaxonomyEntry_PropertyChanged(sender, e);

            // The slot text shown depends on the entry's localized name, so a localization change
            // must refresh Slot.
            if (e.PropertyName == nameof(SIMULTAN.Data.Taxonomy.SimTaxonomyEntry.Localization))
            {
                NotifyPropertyChanged(nameof(Slot));
            }
        }

        /// <summary>
        /// Returns whether this Component List Item is a valid drop target for the data
        /// </summary>
        /// <param name="data">The dropped data</param>
        /// <returns></returns>
        public override (object vm, DragDropEffects validModes, string location) AcceptsDrop(IDataObject data)
        {
            // In a read-only list the placeholder never accepts drops itself. The parent component
            // item still decides.
            if (!ComponentListVM.IsReadOnlyList)
            {
                var resultThis = ComponentListReferencePlaceholderVM.AcceptsDrop(data, this.ParentComponent,
                                                                                        this.Slot.SlotBase.Target,
                                                                                        this.UsersManager.CurrentUser);
                // An invalid drop (no write access, wrong data or more than one component) falls
                // through to the parent, which may accept it as something else.
                if (resultThis.validDrop)
                    return (this, resultThis.effect, resultThis.errorMessage);
            }

            // If we cannot accept anything ourselves, defer to the parent
            return parentComponentVM.AcceptsDrop(data);
        }

        #endregion

        #region Code duplication

        /// <summary>
        /// Evaluation logic for drop-target functionality.
        /// Returns whether the <paramref name="data"/> can be dropped on to <paramref name="parentComponent"/> and how.
        /// </summary>
        /// <remarks>
        /// <para>This method exists to reduce code duplication.
        /// That it, itv has to be the exact same code block to compare the two results.
        /// If <see cref="ComponentListReferenceVM"/> and <see cref="ComponentListReferencePlaceholderVM"/> had a common baseclass, this method would be within that class.
        /// </para>
        /// <para>
        /// This method is static to better visualize that it does not depend on an instance of <see cref="ComponentListReferencePlaceholderVM"/>.
        /// </para>
        /// </remarks>
        /// <param name="data">The dropped data</param>
        /// <param name="parentComponent">The component on which will be dropped on</param>
        /// <param name="slotTaxonomyEntry">The taxonomy entry defining the slot of the references of <paramref name="parentComponent"/>.
        /// Only required if this is a reference placeholder</param>
        /// <param name="user">The user</param>
        /// <returns>(the indicated effect, (if accepted) error message, whether its an valid drop)</returns>
        public static (DragDropEffects effect, string errorMessage, bool validDrop) AcceptsDrop(IDataObject data, SimComponent parentComponent, SimTaxonomyEntry slotTaxonomyEntry, SimUser user)
        {
            // Without write access on the parent component nothing is accepted, whatever is
            // dragged.
            if (parentComponent.HasAccess(user, SimComponentAccessPrivilege.Write))
            {
                if (data.GetDataPresent(typeof(List<SimComponent>)))
                {
                    var d = (List<SimComponent>)data.GetData(typeof(List<SimComponent>));
                    // Only a single dragged component can be linked. A list of zero or two or more
                    // is rejected here and left to the parent.
                    if (d.Count == 1)
                    {
                        // Only enable this once per component (it should be on the matching taxonomy entry)
                        if (d[0].Slots.Any(t => t.Target == slotTaxonomyEntry))
                            return (DragDropEffects.Link, null, true);
                        else
                            return (DragDropEffects.None, SIMULTAN.Lang.CM_DROP_WRONG_SLOT, true);
                    }
                }
            }

            return (DragDropEffects.None, null, false);
        }

        /// <summary>
        /// Carries out the drop operation
        /// </summary>
        /// <param name="data">The dropped data</param>
        /// <param name="effect">The allowed drop effects</param>
        public override void Drop(IDataObject data, DragDropEffects effect)
        {
            // Re-evaluates instead of trusting the drag state. Effect None, for example a wrong
            // slot, does not change the reference. A link only happens when Link was requested.
            var resultThis = AcceptsDrop(data);
            if (resultThis.validModes != DragDropEffects.None && effect == DragDropEffects.Link)
            {
                var comp = ((List<SimComponent>)data.GetData(typeof(List<SimComponent>)))[0];
                // Setting Target raises Reference_PropertyChanged, which replaces this item in the
                // parent. After this line this instance should be treated as replaced.
                this.Reference.Target = comp;
            }
        }
        #endregion

        #region Selection

        public override void GetSelectedChildren(IList<BaseComponentListVM> resultList)
        {
            if (IsSelected) { resultList.Add(this); }
        }

        #endregion

        #region Delete

        /// <summary>
        /// Returns whether this item can be deleted
        /// </summary>
        /// <param name="user">The user</param>
        /// <returns></returns>
        public override bool CanDelete(SimUser user)
        {
            return ParentComponent.HasAccess(user, SimComponentAccessPrivilege.Write);
        }

        /// <summary>
        /// Checks whether this list item can be deleted. If yes, it removes the reference from the parent component.
        /// </summary>
        /// <param name="user">The user</param>
        public override void Delete(SimUser user)
        {
            if (CanDelete(user))
            {
                // Removes the whole reference slot from the parent component, not just the missing
                // target.
                ParentComponent.ReferencedComponents.Remove(this.Reference);
            }
        }

        /// <summary>
        /// Returns possible problems which could be created for other objects when this list item is deleted.
        /// </summary>
        /// <param name="allDeletingVMs">All list items that will be deleted</param>
        /// <param name="allDeletingData">All references that will be deleted</param>
        /// <returns>List (might be empty) with problems which might occur when deleting this item.</returns>
        public override IEnumerable<DeleteDialog.BaseProblemVM> GetDeleteProblems(IEnumerable<BaseComponentListVM> allDeletingVMs, HashSet<object> allDeletingData)
        {
            return Enumerable.Empty<DeleteDialog.BaseProblemVM>();
        }

        #endregion

        #region Errors

        /// <summary>
        /// Overridden with an empty body so errors never bubble up to the parent from this leaf
        /// item.
        /// </summary>
        protected override void OnErrorsChanged(bool notifyParent)
        {
            //Stop notifyParent to propagate up (causing infinite recursion), since we have no child items
        }

        #endregion

        #region Misc

        public override void OnParentAccessChanged()
        {
            base.OnParentAccessChanged();
            // Write access on the parent component controls IsReadOnly, so it has to be re-read
            // whenever the parent's access changes.
            this.NotifyPropertyChanged(nameof(IsReadOnly));
        }

        #endregion

        #region IDisposable Support

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // Clearing Reference goes through the setter, which detaches the PropertyChanged
                // handler.
                Reference = null; // To properly unregister the property changed events

                // Balances the Add in the constructor and in the slot-change handler, so the
                // lookup keeps no disposed items.
                if (currentSlotTaxonomyEntry != null) { ComponentListVM.TaxonomyEntryVMLookup.Remove(currentSlotTaxonomyEntry, this); }

            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Called when a reference changes a property. Applies the changes to the list item
        /// </summary>
        /// <param name="sender">The reference</param>
        /// <param name="e">The event data</param>
        private void Reference_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A target being set means this is no longer a placeholder. The parent builds the
            // proper reference item in its place.
            if (e.PropertyName == nameof(SimComponentReference.Target) && Reference.Target != null)
            {
                this.parentComponentVM.ChangeReference(this, this.Reference); // Info: This will create a new ComponentListReferenceVM object
            }

            if (e.PropertyName == nameof(SimComponentReference.Slot))
            {
                // The old entry is removed before the new one is added, so the lookup never holds
                // this item under a stale slot entry.
                if (currentSlotTaxonomyEntry != null) { ComponentListVM.TaxonomyEntryVMLookup.Remove(currentSlotTaxonomyEntry, this); }

                currentSlotTaxonomyEntry = Reference.Slot.SlotBase.Target;
                if (currentSlotTaxonomyEntry != null) { ComponentListVM.TaxonomyEntryVMLookup.Add(currentSlotTaxonomyEntry, this); }
            }

            // Runs after the lookup update, so listeners that react to Slot see the new
            // registration.
            if (referencePropertyTranslation.TryGetValue(e.PropertyName, out var props))
            {
                props.updatedProperties.ForEach(x => NotifyPropertyChanged(x));
                if (props.changesSortKey)
                    Parent?.OnChildSortKeyChanged();
            }
        }
    }
}
