using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using SIMULTAN.UI;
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
    /// ViewModel representing a placeholder for a component entry in which the component is not defined.
    /// </summary>
    /// <seealso cref="ComponentBuilder.ViewNEW.Components.BaseComponentListVM" />
    public class ComponentListComponentPlaceholderVM : BaseComponentListVM
    {
        private ExtendedProjectData projectData;

        private ComponentListComponentVM parentComponentVM;

        private SimTaxonomyEntry currentSlotTaxonomyEntry;

        /// <summary>
        /// Gets the primary data object wrapped by this ViewModel.
        /// </summary>
        public SimChildComponentEntry ChildEntry { get; private set; }

        /// <summary>
        /// Gets the component containing the <see cref="ChildEntry"/>.
        /// </summary>
        public SimComponent ParentComponent { get { return this.parentComponentVM.Component; } }

        /// <summary>
        /// Indicates whether the component is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return !this.ParentComponent.HasAccess(this.projectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.ReadWrite); }
        }

        /// <summary>
        /// The command to delete the component entry from the tree
        /// </summary>
        public ICommand DeleteCommand
        {
            get { return this.ComponentListVM.DeleteCommand; }
        }

        /// <summary>
        /// The command to create a new <see cref="SimComponent"/>, assign it to the entry and open up the component editor.
        /// </summary>
        public ICommand CreateComponentCommand { get; private set; }

        /// <summary>
        /// Gets the slot which will be assigned to the newly created component.
        /// </summary>
        public SimSlot Slot { get { return this.ChildEntry.Slot; } }

        /// <summary>
        /// Gets the view model containing this one.
        /// </summary>
        public override BaseComponentListVM Parent { get { return this.parentComponentVM; } }

        /// <summary>
        /// The text used for sorting components in the user interface.
        /// </summary>
        public override string SortKey
        {
            get { return SIMULTAN.UI.Converter.SlotWithExtensionToStringConverter.Convert(this.Slot); }
        }

        /// <summary>
        /// Gets the primary data object represented by this ViewModel. 
        /// In this case, it is <c>null</c>.
        /// </summary>
        public override object Data { get { return null;  } }
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentListComponentPlaceholderVM" /> class.
        /// </summary>
        /// <param name="entry">The entry represented by this ViewModel.</param>
        /// <param name="parentComponent">The VM for the component containing the entry.</param>
        /// <param name="componentList">The component list containing all VMs.</param>
        /// <param name="projectData">The project data.</param>
        /// <param name="servicesProvider">The services provider.</param>
        /// <exception cref="System.ArgumentException">Placeholder vm needs an empty entry - entry</exception>
        public ComponentListComponentPlaceholderVM(SimChildComponentEntry entry, ComponentListComponentVM parentComponent, 
            ComponentListVM componentList, ExtendedProjectData projectData, IServicesProvider servicesProvider)
            : base(componentList, servicesProvider)
        {
            // A placeholder only stands for an empty slot; once a component is assigned, a
            // different VM represents it.
            if (entry.Component != null) { throw new ArgumentException("Placeholder vm needs an empty entry"); }

            this.ChildEntry = entry;
            this.currentSlotTaxonomyEntry = ChildEntry.Slot.SlotBase.Target;
            // Registered by slot taxonomy entry so a change to that entry reaches this VM; every
            // Add must be matched by a Remove on slot change or dispose.
            if (this.currentSlotTaxonomyEntry != null) { ComponentListVM.TaxonomyEntryVMLookup.Add(this.currentSlotTaxonomyEntry, this); }
            this.parentComponentVM = parentComponent;
            this.projectData = projectData;
            
            this.ChildEntry.PropertyChanged += ChildEntry_PropertyChanged;

            this.CreateComponentCommand = new LCommand((x) => OnCreateComponentCommand(), (x) => OnCreateComponentCommand_CanExecute());
        }
        #endregion

        #region Logic
        private void ChildEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ChildEntry.Slot))
            {
                // The lookup is keyed by the old target, so it is removed before the new slot's
                // target is read.
                if (this.currentSlotTaxonomyEntry != null) { ComponentListVM.TaxonomyEntryVMLookup.Remove(this.currentSlotTaxonomyEntry, this); }

                this.currentSlotTaxonomyEntry = ChildEntry.Slot.SlotBase.Target;
                if (this.currentSlotTaxonomyEntry != null) { ComponentListVM.TaxonomyEntryVMLookup.Add(this.currentSlotTaxonomyEntry, this); }
            }

            if (this.propertyTranslation.TryGetValue(e.PropertyName, out var propertyMap))
            {
                propertyMap.Item1.ForEach(x => NotifyPropertyChanged(x));
                if (propertyMap.Item2)
                {
                    // A slot change alters SortKey, so the parent must re-sort its children.
                    this.Parent.OnChildSortKeyChanged();
                }
            }
        }

        internal override void TaxonomyEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.TaxonomyEntry_PropertyChanged(sender, e);
            if (e.PropertyName == nameof(SimTaxonomyEntry.Localization))
            {
                // The slot's displayed text depends on the taxonomy localization, so bindings to
                // Slot are refreshed.
                this.NotifyPropertyChanged(nameof(Slot));
            }
        }

        private readonly Dictionary<string, (List<string>, bool)> propertyTranslation = new Dictionary<string, (List<string>, bool)>()
        {
            { nameof(ChildEntry.Slot), (new List<string> { nameof(Slot) }, true) },
        };

        #region Drag/Drop
        /// <summary>
        /// Checks if a drag-drop operation of the given data is allowed on this component.
        /// If the data object cannot be dropped on this VM, this operation gets forwarded to the parent VM.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>
        /// A bool indicating whether the data can be dropped
        /// </returns>
        public override (object, DragDropEffects, string) AcceptsDrop(System.Windows.IDataObject data)
        {
            var res = this.AcceptsDropThis(data);
            // Item4 means this VM decided the drop itself; otherwise the decision falls back to
            // the parent component.
            if (res.Item4) { return (res.Item1, res.Item2, res.Item3); }
            return this.parentComponentVM.AcceptsDrop(data);
        }

        private (BaseComponentListVM, DragDropEffects, string, bool) AcceptsDropThis(System.Windows.IDataObject data)
        {
            if (!this.ComponentListVM.IsReadOnlyList && ParentComponent.HasAccess(projectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.ReadWrite) &&
                data.GetDataPresent(typeof(List<SimComponent>)))
            {
                var dataList = (List<SimComponent>)data.GetData(typeof(List<SimComponent>));
                // Only a single dropped component can fill a slot; multiple components fall
                // through to the parent.
                if (dataList.Count == 1)
                {
                    var comp = dataList[0];
                    var subtreeAccess = comp.HasSubtreeAccess(projectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.ReadWrite);

                    // The component must carry a slot with the same taxonomy target as the empty
                    // entry, or the drop is rejected with a message.
                    var slotMatches = comp.Slots.Any(t => t.Target == this.ChildEntry.Slot.SlotBase.Target);
                    if (!slotMatches) { return (this, DragDropEffects.None, SIMULTAN.Lang.CM_DROP_WRONG_SLOT, true); }

                    // Moving needs write access to the whole subtree of the dropped component, not
                    // just its root.
                    if (!subtreeAccess) { return (null, DragDropEffects.None, null, true); }
                    return (this, DragDropEffects.Move, null, true);
                }
            }

            return (null, DragDropEffects.None, null, false);
        }

        /// <summary>
        /// Performs the drag-and-drop operation if it is allowed.
        /// </summary>
        /// <param name="data">The data containing the dropped data object.</param>
        /// <param name="effect">The chosen drag and drop effect.</param>
        public override void Drop(System.Windows.IDataObject data, DragDropEffects effect)
        {
            // Accept rules are re-checked at drop time, since the data or access may have changed
            // since the drag-over.
            if (AcceptsDrop(data).Item2 != DragDropEffects.None && effect == DragDropEffects.Move)
            {
                var dataList = (List<SimComponent>)data.GetData(typeof(List<SimComponent>));
                var comp = dataList[0];

                DeleteDialog.MoveComponentDeleteDialogVM diaVM = null;
                bool? res = true;

                // The dialog VM is built even without problems because its constructor performs
                // the detection; the dialog window opens only when something was found.
                diaVM = new DeleteDialog.MoveComponentDeleteDialogVM(dataList, this.ParentComponent, this.ServiceProvider, this.ComponentListVM);

                if (diaVM.Problems.Count > 0)
                {
                    var diaWindow = new DeleteDialog.DeleteDialogWindow(diaVM) { Owner = this.ServiceProvider.GetService<System.Windows.Window>() };
                    res = diaWindow.ShowWindowDialog();
                }

                if (res == true)
                {
                    // Problems are solved before the component is assigned, so calculation
                    // bindings are adjusted while the moved parameters are still in their old
                    // place.
                    diaVM.Problems.ForEach(x => x.Solve());
                    this.ChildEntry.Component = comp;
                }
            }
        }
        #endregion

        #region ComponentListVM Access
        /// <summary>
        /// Adds this entry to the list when it is selected.
        /// </summary>
        /// <param name="resultList">The result list to which the objects will be added.</param>
        public override void GetSelectedChildren(IList<BaseComponentListVM> resultList)
        {
            if (this.IsSelected) { resultList.Add(this); }
        }

        #region Deleting

        /// <summary>
        /// Determines whether the specified user can delete the component in its current state.
        /// </summary>
        /// <param name="user">The user.</param>
        public override bool CanDelete(SimUser user)
        {
            return ParentComponent.HasAccess(user, SimComponentAccessPrivilege.ReadWrite);
        }

        /// <summary>
        /// Removes the entry from the parent component if the specified user is allowed to.
        /// </summary>
        /// <param name="user">The user.</param>
        public override void Delete(SimUser user)
        {
            if (CanDelete(user))
            {
                this.ParentComponent.Components.Remove(this.ChildEntry);
            }
        }

        /// <summary>
        /// Gets a list of problems which might occur if the the data object is deleted.
        /// </summary>
        /// <param name="allDeletingVMs">All VMs which will be deleted.</param>
        /// <param name="allDeletingData">All data objects which will be deleted.</param>
        public override IEnumerable<DeleteDialog.BaseProblemVM> GetDeleteProblems(IEnumerable<BaseComponentListVM> allDeletingVMs, HashSet<object> allDeletingData)
        {
            // An empty slot holds no parameters, so deleting it raises no calculation problems.
            return Enumerable.Empty<ComponentBuilder.ViewNEW.Components.DeleteDialog.BaseProblemVM>();
        }
        #endregion

        /// <summary>
        /// Method which gets called when the access in the parent component's subtree changes.
        /// </summary>
        public override void OnParentAccessChanged()
        {
            base.OnParentAccessChanged();
            this.NotifyPropertyChanged(nameof(IsReadOnly));
        }
        #endregion
        #endregion
        #region Commands
        private bool OnCreateComponentCommand_CanExecute()
        {
            // Creating a component needs the list to be editable and write access on the parent
            // component and on the entry's parent.
            return !this.ComponentListVM.IsReadOnlyList && !this.IsReadOnly && (ChildEntry.Parent != null && ChildEntry.Parent.HasAccess(projectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.ReadWrite));
        }
        private void OnCreateComponentCommand()
        {
            if (OnCreateComponentCommand_CanExecute())
            {
                var name = ComponentListVM.FindAvailableComponentName(ParentComponent, SIMULTAN.Lang.CM_COMPONENT_NEW_NAME, SIMULTAN.Lang.CM_COMPONENT_NEW_NAME_COLLISION);
                var comp = new SimComponent();
                // The new component copies the parent's access profile, so it starts with the same
                // permissions.
                comp.AccessLocal = new SimAccessProfile(ParentComponent.AccessLocal);
                comp.Name = name;
                // A slot with the same taxonomy entry as the placeholder makes the new component
                // valid for this entry.
                comp.Slots.Add(new SimTaxonomyEntryReference(this.ChildEntry.Slot.SlotBase));

                // Assigning the component replaces this placeholder; its VM is looked up only
                // after that.
                this.ChildEntry.Component = comp;

                var vm = this.ComponentListVM.GetVM(comp);
                vm.IsSelected = true;
                vm.BringIntoView();
            }
        }
        #endregion

        /// <summary>
        /// Called when the owned errors change. 
        /// </summary>
        /// <param name="notifyParenet">if set to <c>true</c> the <see cref="BaseComponentListVM.propertyTranslation" /> is searched for a rule for <see cref="NotifyErrorInfoProperty" /> which forwards a change event for <see cref="ViewModelBase.HasErrors" />.</param>
        protected override void OnErrorsChanged(bool notifyParenet)
        {
            //No errors displayed on this VM
        }

        /// <summary>
        /// Cleanup
        /// </summary>
        /// <param name="disposing">True, if Dispose was called manually.</param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // Undoes the lookup registration and event subscription so the disposed
                // placeholder is no longer reachable from the list or the entry.
                if (this.currentSlotTaxonomyEntry != null) { ComponentListVM.TaxonomyEntryVMLookup.Remove(this.currentSlotTaxonomyEntry, this); }
                this.ChildEntry.PropertyChanged -= ChildEntry_PropertyChanged;
            }

            base.Dispose(disposing);
        }
    }
}
