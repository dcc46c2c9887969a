/*
 * Presents a component reference that already has a target as a list item. It follows both the
 * reference and its target component, turning their property changes into its own change
 * notifications, and keeps its entry in the list's taxonomy-entry lookup in step with the
 * reference's slot. It also flags when the target does not carry the reference's slot. When the
 * target is set to null, it hands itself to the parent item through ChangeReference, which swaps
 * it for a placeholder item. Dropping a single component relinks the target, using the static
 * check it shares with the placeholder item. Dispose clears the reference, which drops both
 * subscriptions and the lookup entry.
 */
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
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.Components
{
    public class ComponentListReferenceVM : BaseComponentListVM
    {
        #region Translations

        /// <summary>
        /// Maps a target component property name to the item properties to raise again, and says
        /// whether the parent must re-sort. For example, a Name change raises Name and SortKey and
        /// calls OnChildSortKeyChanged, because SortKey is the target's Name. A Slots change only
        /// raises Slot.
        /// </summary>
        private static readonly Dictionary<string, (List<string> updatedProperties, bool changesSortKey)> componentPropertyTranslation = new Dictionary<string, (List<string>, bool)>()
        {
            { nameof(SIMULTAN.Data.Components.SimComponent.Name), (new List<string>(){nameof(Name), nameof(SortKey)}, true) },
            { nameof(SIMULTAN.Data.Components.SimComponent.Slots), (new List<string>(){nameof(Slot)}, false) },
            { nameof(SIMULTAN.Data.Components.SimComponent.Description), (new List<string>(){nameof(Description), nameof(DescriptionFirstLine)}, false) },
        };

        /// <summary>
        /// Only Slot is mapped for the reference itself, with no re-sort flag, because the sort key
        /// comes from the target's Name and not from the slot.
        /// </summary>
        private static readonly Dictionary<string, List<string>> referencePropertyTranslation = new Dictionary<string, List<string>>()
        {
            {nameof(SimComponentReference.Slot), new List<string>(){ nameof(Slot) } },
        };

        #endregion

        private SimComponentReference reference;

        #region Properties

        /// <summary>
        /// The setter first detaches the old reference's handler and lookup entry, then attaches
        /// the new one. Doing it in this order means reassigning never leaves a stale handler or a
        /// second lookup registration behind.
        /// </summary>
        public SimComponentReference Reference
        {
            get => reference;
            set
            {
                if (reference != null) { reference.PropertyChanged -= Reference_PropertyChanged; }
                // currentSlotTaxonomyEntry still holds the entry this item was registered under.
                // Removal therefore matches the earlier Add even if the reference's slot has
                // changed since then.
                if (currentSlotTaxonomyEntry != null) { ComponentListVM.TaxonomyEntryVMLookup.Remove(currentSlotTaxonomyEntry, this); }

                reference = value;
                if (reference != null)
                {
                    reference.PropertyChanged += Reference_PropertyChanged;
                    this.ReferencedComponent = reference.Target;
                    // When the slot has no taxonomy entry, currentSlotTaxonomyEntry becomes null
                    // and the item is left out of the lookup.
                    currentSlotTaxonomyEntry = reference.Slot.SlotBase.Target;
                    if (currentSlotTaxonomyEntry != null) ComponentListVM.TaxonomyEntryVMLookup.Add(currentSlotTaxonomyEntry, this);
                }
                else
                {
                    this.ReferencedComponent = null;
                    currentSlotTaxonomyEntry = null;
                }
            }
        }

        private SimUsersManager UsersManager => Reference.Owner.Factory.ProjectData.UsersManager;

        public override object Data => Reference;

        private SimComponent referencedComponent;
        /// <summary>
        /// The setter does nothing when the value is unchanged. Otherwise it moves the
        /// PropertyChanged subscription to the new component. Display properties are raised again
        /// only when the new value is non-null.
        /// </summary>
        private SimComponent ReferencedComponent
        {
            get => referencedComponent;
            set
            {
                if (referencedComponent != value)
                {
                    if (referencedComponent != null) { referencedComponent.PropertyChanged -= Component_PropertyChanged; }

                    referencedComponent = value;

                    if (referencedComponent != null)
                    {
                        referencedComponent.PropertyChanged += Component_PropertyChanged;
                        NotifyPropertyChanged(nameof(Name));
                        NotifyPropertyChanged(nameof(Description));
                        NotifyPropertyChanged(nameof(DescriptionFirstLine));
                        NotifyPropertyChanged(nameof(Slot));
                    }
                }
            }
        }

        private readonly ComponentListComponentVM parentComponentVM;
        public SimComponent ParentComponent => parentComponentVM.Component;

        /// <summary>
        /// These read Reference.Target directly, so they assume a non-null target. The constructor
        /// enforces this, and a target changing to null replaces the item instead of leaving it in
        /// place.
        /// </summary>
        public string Name => Reference.Target.Name;
        public string Description => Reference.Target.Description;
        /// <summary>
        /// Splits into at most two parts on Environment.NewLine and keeps the first. For example,
        /// "Wall" + NewLine + "Load-bearing" gives "Wall". A null or empty description gives an
        /// empty string.
        /// </summary>
        public string DescriptionFirstLine => String.IsNullOrEmpty(Reference.Target.Description) ? string.Empty
                                                                                                  : Reference.Target.Description.Split(new string[] { Environment.NewLine }, 2, StringSplitOptions.RemoveEmptyEntries).First();

        public SimSlot Slot => Reference.Slot;

        private SimTaxonomyEntry currentSlotTaxonomyEntry = null;

        #endregion

        #region Commands

        /// <summary>
        /// Assigned once in the constructor. It jumps to the currently referenced component.
        /// </summary>
        public ICommand GoToCommand { get; private set; }

        /// <summary>
        /// Delete this list item
        /// </summary>
        public ICommand DeleteCommand => ComponentListVM.DeleteCommand;

        public ICommand RemoveReferenceCommand => ComponentListVM.RemoveReferenceCommand;

        /// <summary>
        /// Command to set a target component on this reference placeholder
        /// </summary>
        public ICommand SelectReferenceTargetCommand => ComponentListVM.SelectReferenceTargetCommand;
        #endregion

        /// <summary>
        /// The list is sorted by the target's name. Renaming the target re-sorts the list through
        /// Component_PropertyChanged.
        /// </summary>
        public override string SortKey => Name;
        /// <summary>
        /// Depends on the current user's write access to the parent component, not to the target.
        /// OnParentAccessChanged raises it again.
        /// </summary>
        public bool IsReadOnly => !ParentComponent.HasAccess(UsersManager.CurrentUser, SimComponentAccessPrivilege.Write);

        public override BaseComponentListVM Parent => parentComponentVM;

        #region Ctor

        /// <summary>
        /// Only for references with a target. References that point to null are shown by
        /// ComponentListReferencePlaceholderVM.
        /// </summary>
        public ComponentListReferenceVM(SimComponentReference reference,                         
                                        ComponentListComponentVM parentComponent,
                                        ComponentListVM componentListVM,
                                        IServicesProvider serviceProvider)
            : base(componentListVM, serviceProvider)
        {
            if (reference == null) { throw new ArgumentNullException($"{nameof(reference)} may not be null"); }
            if (reference.Target == null) { throw new ArgumentException($"{nameof(reference)} must point to an existing reference"); }

            // The setter runs before parentComponentVM is assigned. It only needs ComponentListVM,
            // which the base constructor has already set.
            this.Reference = reference;
            this.parentComponentVM = parentComponent;

            this.GoToCommand = new LCommand((x) => OnGoToCommand());
        }

        #endregion

        #region Events

        /// <summary>
        /// Fires for the current target only, because the ReferencedComponent setter moves the
        /// subscription. Mapped changes also re-run UpdateErrors, since a change to the target's
        /// Slots can make or break the slot match.
        /// </summary>
        private void Component_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (componentPropertyTranslation.TryGetValue(e.PropertyName, out var props))
            {
                props.updatedProperties.ForEach(prop => NotifyPropertyChanged(prop));
                if (props.changesSortKey)
                    Parent?.OnChildSortKeyChanged();
                UpdateErrors();
            }
        }


        /// <summary>
        /// Called when a reference changes a property. Applies the changes to the list item
        /// </summary>
        /// <param name="sender">The reference</param>
        /// <param name="e">The event data</param>
        private void Reference_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null target means this item can no longer show the reference, so it gives up its
            // lookup entry and lets the parent swap it out. A new non-null target simply moves the
            // subscription.
            if (e.PropertyName == nameof(SimComponentReference.Target))
            {
                if (Reference.Target == null)
                {
                    // Removed before ChangeReference so the lookup does not keep pointing at this
                    // item after it is replaced.
                    if (currentSlotTaxonomyEntry != null) { ComponentListVM.TaxonomyEntryVMLookup.Remove(currentSlotTaxonomyEntry, this); }
                    this.parentComponentVM.ChangeReference(this, this.Reference); // Info: This will create a new ComponentListReferencePlaceholderVM object
                }
                else
                {
                    ReferencedComponent = Reference.Target;
                }
            }

            // Re-registers under the new slot's taxonomy entry and re-checks whether the target
            // still carries that slot.
            if (e.PropertyName == nameof(SimComponentReference.Slot))
            {
                if (currentSlotTaxonomyEntry != null) { ComponentListVM.TaxonomyEntryVMLookup.Remove(currentSlotTaxonomyEntry, this); }

                currentSlotTaxonomyEntry = Reference.Slot.SlotBase.Target;
                if (currentSlotTaxonomyEntry != null) { ComponentListVM.TaxonomyEntryVMLookup.Add(currentSlotTaxonomyEntry, this); }

                UpdateErrors();
            }

            // Runs after the slot bookkeeping above, so bindings that re-read Slot see the updated
            // state.
            if (referencePropertyTranslation.TryGetValue(e.PropertyName, out var props))
            {
                props.ForEach((x) => NotifyPropertyChanged(x));
            }
        }

        /// <summary>
        /// Called when a TaxonomyEntry referenced by the list item changes a property. Applies the changes to the list item
        /// </summary>
        /// <param name="sender">The taxonomy entry</param>
        /// <param name="e">The event data</param>
        internal override void TaxonomyEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A Localization change on the slot's taxonomy entry raises Slot, so bindings re-read
            // the slot.
            base.TaxonomyEntry_PropertyChanged(sender, e);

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
            // In a read-only list the item skips its own check and passes the question straight to
            // the parent.
            if (!ComponentListVM.IsReadOnlyList)
            {
                // The shared check only counts as valid when the user has write access to the
                // parent component and exactly one component is dragged. The effect is Link if
                // that component has a slot matching this reference's slot entry. Otherwise it is
                // None with a wrong-slot message, but still valid, so the parent is not asked.
                var resultThis = ComponentListReferencePlaceholderVM.AcceptsDrop(data, this.ParentComponent, 
                                                                                     this.Slot.SlotBase.Target,
                                                                                     this.UsersManager.CurrentUser);
                if (resultThis.validDrop)
                    return (this, resultThis.effect, resultThis.errorMessage);
            }

            // If we cannot accept anything ourselves, defer to the parent
            return parentComponentVM.AcceptsDrop(data);
        }

        /// <summary>
        /// Carries out the drop operation
        /// </summary>
        /// <param name="data">The dropped data</param>
        /// <param name="effect">The allowed drop effects</param>
        public override void Drop(IDataObject data, DragDropEffects effect)
        {
            // Re-evaluates AcceptsDrop and links only when the effect is not None and the
            // requested effect is Link. Setting Target then raises Reference_PropertyChanged,
            // which moves the subscription to the dropped component.
            var resultThis = AcceptsDrop(data);
            if (resultThis.validModes != DragDropEffects.None && effect == DragDropEffects.Link)
            {
                var comp = ((List<SimComponent>)data.GetData(typeof(List<SimComponent>)))[0];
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
            // Deleting a reference changes the parent component, so write access on the parent is
            // what counts.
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
                // Removing the reference from the parent component's list is the whole deletion.
                // This item does not dispose itself here.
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
            // Removing a reference reports no problems for other items.
            return Enumerable.Empty<DeleteDialog.BaseProblemVM>();
        }

        #endregion

        #region Errors

        /// <summary>
        /// Deliberately empty, so errors are not passed up through this path. UpdateErrors notifies
        /// the parent directly instead.
        /// </summary>
        protected override void OnErrorsChanged(bool notifyParent)
        {
            //Stop notifyParent to propagate up (causing infinite recursion), since we have no child items
        }

        #endregion

        public override void OnParentAccessChanged()
        {
            base.OnParentAccessChanged();
            this.NotifyPropertyChanged(nameof(IsReadOnly));
        }

        #region IDisposable Support

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // The Reference setter unsubscribes from the reference and its target, removes the
                // lookup entry and clears currentSlotTaxonomyEntry.
                Reference = null; // To properly unregister the property changed events
                if (currentSlotTaxonomyEntry != null) { ComponentListVM.TaxonomyEntryVMLookup.Remove(currentSlotTaxonomyEntry, this); }
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Rebuilds the error list from scratch. An entry is added when none of the target's slots
        /// has the reference's slot entry. For example, with a reference slot entry X, target slots
        /// [Y] give ErrorState Error, while [Y, X] give None.
        /// </summary>
        public override void UpdateErrors()
        {
            this.Errors.Clear();

            if (!Reference.Target.Slots.Any(t => t.Target == Reference.Slot.SlotBase.Target))
            {
                this.Errors.Add(new ViewNEW.Components.Errors.ComponentListErrorVM(ViewNEW.Errors.ListItemErrorState.Warning,
                        string.Format(SIMULTAN.Lang.CM_REFERENCE_NONMATCHINGSLOT_ERROR_MESSAGE, SIMULTAN.UI.Utils.TaxonomyLocalizationUtils.GetDisplayName(Slot.SlotBase.Target)),
                        this,
                        ComponentListVM));
                ErrorState = ViewNEW.Errors.ListItemErrorState.Error;
            }
            else
            {
                ErrorState = ViewNEW.Errors.ListItemErrorState.None;
            }

            // The parent is notified explicitly because the empty OnErrorsChanged override stops
            // notifications from propagating.
            base.UpdateErrors();
            this.Parent.NotifyErrorsChanged();
            this.NotifyErrorsChanged();
        }

        #region Commands

        private void OnGoToCommand()
        {
            // Uses the cached ReferencedComponent, which matches Reference.Target while the
            // reference has a target.
            ServiceProvider.GetService<IJumpToService>().JumpTo(ReferencedComponent);
        }
        #endregion

    }
}
