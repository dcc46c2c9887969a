using ComponentBuilder.ViewNEW.Components.DeleteDialog;
using ComponentBuilder.ViewNEW.Components.Errors;
using ComponentBuilder.ViewNEW.Errors;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.Components
{
    /// <summary>
    /// BaseComponent[List/Category/Entry]VM
    /// This is the base class for <see cref="ComponentListVM"/>, <see cref="ComponentCategoryVM"/> and <see cref="ComponentEntryVM"/>
    /// </summary>
    public abstract class BaseComponentListVM : BaseTreeViewItemVM, IDisposable, IOptimizedMenuCommandParameter
    {
        #region Sorting

        /// <summary>
        /// Orders errors before warnings before None, then orders by message with ordinal
        /// comparison inside one state.
        /// </summary>
        private class ErrorsListSorter : IComparer
        {
            /// <summary>
            /// A lower number sorts first. The difference of two values gives the comparison sign,
            /// for example Error(0) - Warning(1) = -1.
            /// </summary>
            private static readonly Dictionary<ListItemErrorState, int> statePriority = new Dictionary<ListItemErrorState, int>()
            {
                { ListItemErrorState.None, 2 },
                { ListItemErrorState.Warning, 1 },
                { ListItemErrorState.Error, 0 }
            };

            public int Compare(object x, object y)
            {
                var xError = x as ComponentListErrorVM;
                var yError = y as ComponentListErrorVM;
                // The guard passes when either side is a ComponentListErrorVM. Both are then read,
                // so a mix of an error and a non-error item is not tolerated.
                if (xError != null || yError != null)
                {
                    if (xError.State == yError.State)
                        return string.CompareOrdinal(xError.Message, yError.Message);
                    return statePriority[xError.State] - statePriority[yError.State];
                }
                // Items that are not errors compare as equal, so their order is left unchanged.
                return 0;
            }
        }

        #endregion

        #region Errors

        // Error handling:
        //   Each specific BaseComponent[List/Category/Entry]VM overrides UpdateErrors and OnErrorsChanged, which updates the BaseComponent[List/Category/Entry]VM.Errors property collection, thus forming a tree.
        //   Whenever something changed, each class calls the UpdateErrors on its parent, until all errors are build.
        //   This is done in the leaf nodes (each Add/Remove operation causes a call to NotifyErrorsChanged).
        //   Also, the OnErrorsChanged call adds a highlight to every line, which has an error!
        //
        //   Formally, we need to call UpdateErrors/NotifyErrorsChanged, or more exactly ComponentListVM.UpdateErrors, whenever a property in the model changes, that may change
        //   the error state!!! This needs to happen, even if the item is not selected (that's why I don't just attach to the propertygrid OnItemEdited, ...).
        // Also, this would fail for errors do arise only in the non-modifyable part of the propertygrid.

        private ListItemErrorState errorState;
        /// <summary>
        /// The error state of the component list
        /// </summary>
        public ListItemErrorState ErrorState
        {
            get { return errorState; }
            set
            {
                // No equality check. Every set raises all three notifications, because HasError
                // and HasWarning are derived from ErrorState.
                this.errorState = value;
                NotifyPropertyChanged(nameof(ErrorState));
                NotifyPropertyChanged(nameof(HasError));
                NotifyPropertyChanged(nameof(HasWarning));
            }
        }

        /// <summary>
        /// True if the component list has any errors (<see cref="ListItemErrorState.Error"/>)
        /// </summary>
        public bool HasError
        {
            get { return this.ErrorState == ListItemErrorState.Error; }
        }

        /// <summary>
        /// True if the component list has any warnings (<see cref="ListItemErrorState.Warning"/>)
        /// </summary>
        public bool HasWarning
        {
            get { return this.ErrorState == ListItemErrorState.Warning; }
        }

        private ObservableCollection<ComponentListErrorVM> errors;
        /// <summary>
        /// A list of all errors
        /// </summary>
        public ObservableCollection<ComponentListErrorVM> Errors
        {
            get { return this.errors; }
            // Replacing the collection does not rebuild ErrorsView once it has been created, since
            // the view is cached on first read.
            protected set
            {
                this.errors = value;
                NotifyPropertyChanged(nameof(Errors));
            }
        }

        private ICollectionView errorsView;
        /// <summary>
        /// Gets the sorted errors view
        /// </summary>
        public ICollectionView ErrorsView
        {
            get
            {
                // Built lazily over the default view of Errors. That view is shared by every
                // binding to the same collection, so the custom sort applies to all of them.
                if (errorsView == null)
                {
                    // The cast assumes the default view is a ListCollectionView. This holds for an
                    // ObservableCollection.
                    var view = CollectionViewSource.GetDefaultView(this.Errors) as ListCollectionView;
                    view.CustomSort = new ErrorsListSorter();
                    errorsView = view;
                }

                return errorsView;
            }
        }

        /// <summary>
        /// A reference to the root view model of the list
        /// </summary>
        public ComponentListVM ComponentListVM { get; private set; }

        /// <summary>
        /// The parent node
        /// </summary>
        public abstract BaseComponentListVM Parent { get; }

        /// <summary>
        /// The sort key of this list item
        /// </summary>
        public abstract string SortKey { get; }

        /// <summary>
        /// The wrapped data
        /// </summary>
        public abstract object Data { get; }

        /// <summary>
        /// An (optinonal) view on the children of this item. This is needed to synchroinize the selection
        /// </summary>
        public virtual System.ComponentModel.ICollectionView ChildrenView { get { return null; } }

        /// <inheritdoc/>
        public override bool IsSelected
        {
            // An item that the current selection filter rejects always reports not selected, even
            // if the base flag is set.
            get { return base.IsSelected && IsSelectable; }
            set { base.IsSelected = value; }
        }

        /// <summary>
        /// False if the item isn't a valid selection
        /// </summary>
        public bool IsSelectable
        {
            // A null filter means every item is selectable.
            get { return (this.ComponentListVM.SelectionFilter == null) || this.ComponentListVM.SelectionFilter.IsMatch(this); }
        }

        /// <summary>
        /// The service provider
        /// </summary>
        public IServicesProvider ServiceProvider { get; }

        #endregion

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="componentListVM">A reference to the root node</param>
        /// <param name="serviceProvider">The service provider</param>
        public BaseComponentListVM(ComponentListVM componentListVM, IServicesProvider serviceProvider)
        {
            // Only the service provider is checked. componentListVM may be null here, but
            // IsSelectable and NotifyErrorsChanged read it later.
            if (serviceProvider == null)
                throw new ArgumentNullException(nameof(serviceProvider));
            this.ServiceProvider = serviceProvider;

            this.ComponentListVM = componentListVM;

            // Errors must exist before ErrorsView is first read, because the view is created over
            // it.
            this.Errors = new ObservableCollection<ComponentListErrorVM>();
        }


        /// <summary>
        /// Gets the children of the list item, which are currently selected.
        /// </summary>
        /// <param name="resultList">A list, which will be filled with all selected items</param>
        public abstract void GetSelectedChildren(IList<BaseComponentListVM> resultList);

        #region Drag and Drop

        /// <summary>
        /// Checks if the child can accept the drop
        /// </summary>
        /// <param name="data">The current drop data</param>
        /// <returns>A tuple, containing the type of drop and the destination item  (Null is not accepted)</returns>
        public abstract (object vm, DragDropEffects validModes, string location) AcceptsDrop(IDataObject data);
        /// <summary>
        /// Adds a drop data object
        /// </summary>
        /// <param name="data">The drop data</param>
        /// <param name="effect">The dop effect</param>
        public abstract void Drop(IDataObject data, DragDropEffects effect);

        #endregion

        /// <summary>
        /// Updates the list of errors. The error list will remain unchanged, so it needs to be cleared beforehand
        /// </summary>
        public virtual void UpdateErrors()
        {
            // Does not notify the parent, so a full rebuild can walk the tree without each node
            // triggering its ancestors.
            this.OnErrorsChanged(false);
        }

        /// <summary>
        /// Handles the errors on change
        /// </summary>
        /// <param name="notifyParent">True if the parent needs to be notified</param>
        protected abstract void OnErrorsChanged(bool notifyParent);

        /// <summary>
        /// Notifies the parent, that something has changed
        /// </summary>
        public void NotifyErrorsChanged()
        {
            // When the root has UpdateErrors turned off, change notifications are dropped
            // entirely. They are not deferred.
            if (this.ComponentListVM.UpdateErrors)
                OnErrorsChanged(notifyParent: true);
        }

        #region Delete

        /// <summary>
        /// Checks whether the current item and all its children can be deleted
        /// </summary>
        /// <param name="user">The current user</param>
        /// <returns>True if the item could be deleted</returns>
        public abstract bool CanDelete(SimUser user);

        /// <summary>
        /// Deletes the current item and all its children
        /// </summary>
        /// <param name="user">The current user</param>
        public abstract void Delete(SimUser user);

        public abstract IEnumerable<BaseProblemVM> GetDeleteProblems(IEnumerable<BaseComponentListVM> allDeletingVMs, HashSet<object> allDeletingData);

        #endregion

        #region Disposing

        /// <summary>
        /// True if the list has been disposed
        /// </summary>
        public bool IsDisposed { get; private set; } = false;

        /// <summary>
        /// Disposes the list
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Disposes the item
        /// </summary>
        /// <param name="disposing">True if managed resource should be disposed</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only sets the flag. Subclasses check IsDisposed before cleanup and then call this
            // base method.
            this.IsDisposed = true;
        }

        #endregion

        /// <summary>
        /// This method is called when the sort key of one of this components child entries has changed
        /// </summary>
        public virtual void OnChildSortKeyChanged()
        {
        }

        /// <summary>
        /// This method is called when the parent access has changed
        /// </summary>
        public virtual void OnParentAccessChanged()
        {
        }

        internal virtual void TaxonomyEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
