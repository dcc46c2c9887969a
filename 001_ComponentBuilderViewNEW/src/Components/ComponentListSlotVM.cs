/*
 * Presents the components that share one taxonomy entry as a top-level node in a fast tree view,
 * built on the default WPF collection view of the component collection passed in. Its children are
 * sorted by SortKey only while the node is expanded, and they are filtered through each child's
 * IsMatch. The constructor registers the slot in the list's TaxonomyEntryVMLookup, and Dispose
 * removes it again. The slot's error state is rolled up from its components, drag and drop is
 * handed to the owning ComponentListVM, and a slot cannot be deleted.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.DeleteDialog;
using ComponentBuilder.ViewNEW.Errors;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Utils;
using static SIMULTAN.Utils.CollectionExtensions;

namespace ComponentBuilder.ViewNEW.Components
{
    public class ComponentListSlotVM : BaseComponentListVM, IFastTreeViewVM
    {
        /// <summary>
        /// This is the shared default view of the collection, so its sort and filter settings also
        /// apply to any other binding to that same collection.
        /// </summary>
        private ICollectionView childrenView;

        #region Slot

        public SimTaxonomyEntry TaxonomyEntry { get; }

        public string Name { get => TaxonomyLocalizationUtils.GetDisplayName(this.TaxonomyEntry); }

        public ObservableCollection<ComponentListComponentVM> Components { get; private set; }

        #endregion

        public override ICollectionView ChildrenView { get => this.childrenView; }


        public int ComponentCount { get => this.Components.Count; }

        public override bool IsExpanded
        {
            get => base.IsExpanded;
            set
            {
                // The guard keeps a repeated set from adding a second SortDescription or a
                // duplicate live-sorting property.
                if (this.IsExpanded != value)
                {
                    base.IsExpanded = value;
                    if (value)
                    {
                        // The cast relies on the default view of an ObservableCollection being a
                        // ListCollectionView.
                        this.ChildrenView.SortDescriptions.Add(new SortDescription("SortKey", ListSortDirection.Ascending));
                        ((ListCollectionView)this.ChildrenView).IsLiveSorting = true;
                        ((ListCollectionView)this.ChildrenView).LiveSortingProperties.Add("SortKey");
                    }
                    else
                    {
                        this.ChildrenView.SortDescriptions.Clear();
                        ((ListCollectionView)this.ChildrenView).IsLiveSorting = false;
                        ((ListCollectionView)this.ChildrenView).LiveSortingProperties.Clear();
                    }
                }
            }
        }

        public override BaseComponentListVM Parent => null;

        public override string SortKey => null;

        public override IEnumerable Children => this.ChildrenView;

        public override IEnumerable UnfilteredChildren => this.Components;

        public override object Data => null;

        public ComponentListSlotVM(SimTaxonomyEntry taxonomyEntry, ObservableCollection<ComponentListComponentVM> components, 
            ComponentListVM componentListVM, SIMULTAN.Utils.IServicesProvider serviceProvider)
            : base(componentListVM, serviceProvider)
        {
            this.TaxonomyEntry = taxonomyEntry;

            this.Components = components;
            this.Components.CollectionChanged += Components_CollectionChanged;
            // The constructor adopts every component present now, so each one reports to this slot
            // as its parent.
            this.Components.ForEach(x => x.ParentVM = this);


            // The expanded check below has to match the IsExpanded setter, so a slot that starts
            // expanded is sorted from the beginning.
            this.childrenView = CollectionViewSource.GetDefaultView(components);
            if (this.IsExpanded)
            {
                this.ChildrenView.SortDescriptions.Add(new SortDescription("SortKey", ListSortDirection.Ascending));
                ((ListCollectionView)this.ChildrenView).IsLiveSorting = true;
                ((ListCollectionView)this.ChildrenView).LiveSortingProperties.Add("SortKey");
            }
            this.ChildrenView.Filter = this.ViewFilter;

            // Paired with the Remove in Dispose, and keyed by the taxonomy entry.
            this.ComponentListVM.TaxonomyEntryVMLookup.Add(this.TaxonomyEntry, this);
            // Computes the initial error state from the components the slot starts with.
            this.NotifyErrorsChanged();
        }

        private void Components_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // ComponentCount is a computed pass-through, so bindings only update when this is
            // raised on every add or remove.
            this.NotifyPropertyChanged(nameof(this.ComponentCount));
        }


        internal override void TaxonomyEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.TaxonomyEntry_PropertyChanged(sender, e);
            if (e.PropertyName == nameof(this.TaxonomyEntry.Localization))
            {
                this.NotifyPropertyChanged(nameof(Name));
                // The display name has changed, so the list's slot view is refreshed to reapply
                // its ordering and filtering to the new name.
                this.ComponentListVM.SlotsView.Refresh();
            }
        }

       


        public override void GetSelectedChildren(IList<BaseComponentListVM> resultList)
        {
            if (this.IsSelected) resultList.Add(this);
            // Order is depth first: the slot itself comes first, then each component's subtree in
            // collection order.
            this.Components.ForEach(x => x.GetSelectedChildren(resultList));
        }


        public override (object vm, DragDropEffects validModes, string location) AcceptsDrop(IDataObject data)
        {
            var result = this.ComponentListVM.AcceptsDrop(data);
            // The returned target is the ComponentListVM rather than this slot, so a drop on a
            // slot is handled by the list.
            return (this.ComponentListVM, result.Item1, result.Item2);
        }

        public override void Drop(IDataObject data, DragDropEffects effect)
        {
            
        }

        public override bool CanDelete(SIMULTAN.Data.Users.SimUser user)
        {
            // Slots are never deletable, for any user.
            return false;
        }

        public override void Delete(SIMULTAN.Data.Users.SimUser user)
        {
            
            
        }

        public override IEnumerable<BaseProblemVM> GetDeleteProblems(IEnumerable<BaseComponentListVM> allDeletingVMs, HashSet<object> allDeletingData)
        {
            return Enumerable.Empty<BaseProblemVM>();
        }

        protected override void OnErrorsChanged(bool notifyParent)
        {
            // The error list is rebuilt from scratch each time. Example: one component with a
            // warning and one with an error gives Error, and with no components the state is None.
            this.Errors.Clear();

            bool anyError = false;
            bool anyWarning = false;
            foreach (var component in this.Components)
            {
                anyError |= component.HasError;
                anyWarning |= component.HasWarning;
                this.Errors.AddRange(component.Errors);
            }

            if (anyError)
            {
                this.ErrorState = ListItemErrorState.Error;
                return;
            }
            if (anyWarning)
            {
                this.ErrorState = ListItemErrorState.Warning;
                return;
            }
            this.ErrorState = ListItemErrorState.None;
        }

        protected override void Dispose(bool disposing)
        {
            // Guarded so the unsubscribe and the lookup removal happen only once.
            if (!this.IsDisposed)
            {
                this.Components.CollectionChanged -= Components_CollectionChanged;
                this.ComponentListVM.TaxonomyEntryVMLookup.Remove(this.TaxonomyEntry, this);
            }
            base.Dispose(disposing);
        }

        public override void OnChildSortKeyChanged()
        {
            // A full refresh re-sorts and re-filters the view even when live sorting is off
            // because the node is collapsed.
            this.ChildrenView.Refresh();
        }

        private bool ViewFilter(object obj)
        {
            var vm = obj as BaseComponentListVM;
            // Items that are not list viewmodels are always hidden.
            return vm != null && vm.IsMatch;
        }

        public override bool Filter(SIMULTAN.UI.Filters.IFilter filter, Regex highlightRegex)
        {
            var result = base.Filter(filter, highlightRegex);
            // Runs after base.Filter has updated the children's IsMatch, so ViewFilter sees the
            // new results.
            this.ChildrenView.Refresh();
            return result;
        }
    }


}
