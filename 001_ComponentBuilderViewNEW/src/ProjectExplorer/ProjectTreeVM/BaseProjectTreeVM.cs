using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Windows.Input;
using SIMULTAN.Data;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Users;
using SIMULTAN.Exceptions;
using SIMULTAN.Projects;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Helpers;
using SIMULTAN.UI.Filters;
using SIMULTAN.Utils;
using SIMULTAN.Utils.Files;
using System.Windows.Controls.Primitives;
using SIMULTAN.UI;
using SIMULTAN.UI.Debugging;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.ProjectTreeVM
{
    /// <summary>
    /// Base class for a project tree item
    /// </summary>
    public abstract class BaseProjectTreeVM : BaseTreeViewItemVM, IDisposable
    {
        /// <summary>
        /// The ProjectExplorerVM owning this View model
        /// </summary>
        public ProjectExplorerVM ControlVM { get; private set; }

        /// <summary>
        /// The ServiceProvider of the currently opened project
        /// </summary>
        public IServicesProvider ServiceProvider { get; private set; }

        /// <summary>
        /// The underlying <see cref="HierarchicalProject"/>. 
        /// </summary>
        public abstract HierarchicalProject Project { get; }

        /// <summary>
        /// The <see cref="DirectoryInfo"/> this tree item refers to
        /// </summary>
        public abstract DirectoryInfo Directory { get; }

        //Override setter. The ProjectTreeVM should only be able to rename files and folders, not resources.
        /// <summary>
        /// The name of this folder
        /// </summary>
        public abstract string Name { get; set; }
        /// <summary>
        /// All <see cref="ResourceEntry"/>s belonging to this item
        /// </summary>
        public abstract IEnumerable<ResourceEntry> Resources { get; }

        /// <summary>
        /// The children folders of the directory
        /// </summary>
        public ObservableCollection<BaseProjectTreeVM> Folders { get; private set; }
        /// <inheritdoc />
        public ICollectionView FoldersView { get; private set; }

        /// <inheritdoc/>
        public override IEnumerable Children
        {
            get
            {
                // The tree binds to the filtered and sorted view, so items rejected by ViewFilter
                // are hidden while Folders still holds them.
                return FoldersView;
            }
        }
        /// <inheritdoc/>
        public override IEnumerable UnfilteredChildren
        {
            get
            {
                // Gives the raw collection so filtering can visit every child, including those the
                // view currently hides.
                return Folders;
            }
        }

        private bool hasWarnings = false;

        /// <summary>
        /// Gets or sets a value indicating whether this item has warnings attached to it (e.g. missing resources)
        /// </summary>
        public bool HasWarnings
        {
            get
            {
                return hasWarnings;
            }
            set
            {
                // Raises the change notification on every assignment, even when the value is
                // unchanged.
                this.hasWarnings = value;
                this.NotifyPropertyChanged(nameof(this.HasWarnings));
            }
        }

        private string warningText;

        /// <summary>
        /// Gets or sets the warning text of this item
        /// </summary>
        public string WarningText
        {
            get
            {
                return warningText;
            }
            set
            {
                warningText = value;
                this.NotifyPropertyChanged(nameof(this.WarningText));
            }
        }

        /// <summary>
        /// The parent of this view model
        /// </summary>
        public BaseProjectTreeVM ParentVM { get; }

        /// <summary>
        /// Gets a flag indicating whether the <see cref="ResourceEntry"/> is public.
        /// </summary>

        //Not overridden in this base class, but implemented in ProjectTreeFolderVM.
        public virtual bool IsPublic { get { return false; } }

        /// <inheritdoc/>
        public abstract bool IsReadOnly { get; }

        /// <inheritdoc/>
        public abstract bool IsResourceContainer { get; }

        /// <summary>
        /// Command to add a new resource directory
        /// </summary>
        public ICommand AddResourceDirectoryCommand { get { return ControlVM.AddResourceDirectoryCommand; } }
        /// <summary>
        /// Command to create a new geometry resource
        /// </summary>
        public ICommand NewGeometryResourceCommand { get { return ControlVM.NewGeometryResourceCommand; } }
        /// <summary>
        /// Command to create a new Siteplanner resource
        /// </summary>
        public ICommand NewSiteplannerResourceCommand { get { return ControlVM.NewSiteplannerResourceCommand; } }
        /// <summary>
        /// Command to create a new map resource
        /// </summary>
        public ICommand NewMapResourceCommand { get { return ControlVM.NewMapResourceCommand; } }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="controlVM">The <see cref="ProjectExplorerVM"/> owning this instance</param>
        /// <param name="parent">The parent view model</param>
        /// <param name="serviceProvider">The service provider of the currently opened project</param>
        public BaseProjectTreeVM(ProjectExplorerVM controlVM, BaseProjectTreeVM parent, IServicesProvider serviceProvider)
        {
            this.ServiceProvider = serviceProvider;
            this.ParentVM = parent;
            this.ControlVM = controlVM;

            // The view is taken from the default view of Folders, so every consumer of this
            // collection shares the same sort and filter settings.
            Folders = new ObservableCollection<BaseProjectTreeVM>();
            FoldersView = CollectionViewSource.GetDefaultView(Folders);
            // Sorts children alphabetically by Name; a rename only shows up in the order after
            // SortingChanged refreshes the view.
            FoldersView.SortDescriptions.Add(new SortDescription(nameof(BaseProjectTreeVM.Name), System.ComponentModel.ListSortDirection.Ascending));

            // IsExpanded is read while the object is still being built, so the custom sorter
            // applies only if that value is already true here.
            if(IsExpanded)
            {
                ((ListCollectionView)FoldersView).CustomSort = new ChildrenSorter();
            }

            // Installed after the sort so the view shows only children whose IsMatch is set, in
            // sorted order.
            FoldersView.Filter = ViewFilter;

        }

        #region Methods

        /// <summary>
        /// Gets all selected view models in the tree (recursively)
        /// </summary>
        /// <returns></returns>
        public IEnumerable<BaseProjectTreeVM> GetSelected()
        {
            // Walks depth first with the parent before its children, visiting hidden children too
            // because it iterates Folders rather than the view.
            if (IsSelected)
            {
                yield return this;
            }
            foreach (BaseProjectTreeVM subProj in Folders)
            {
                foreach (BaseProjectTreeVM selectedSubProj in subProj.GetSelected())
                {
                    yield return selectedSubProj;
                }
            }
        }

        /// <summary>
        /// Filters the items in this tree
        /// </summary>
        /// <param name="filter">The filter to apply</param>
        /// <param name="highlightRegex">The highlighting regex</param>
        /// <returns><code>True</code> if the item is a match or one of the children is a match</returns>
        public override bool Filter(IFilter filter, Regex highlightRegex)
        {
            // The base filter sets IsMatch on the items, and the view only re-reads it on Refresh,
            // so the order of these two steps matters.
            var res = base.Filter(filter, highlightRegex);
            FoldersView.Refresh();
            return res;
        }

        private bool ViewFilter(object obj)
        {
            // Anything that is not a tree item is excluded, as is any item whose IsMatch is false.
            return obj is BaseProjectTreeVM treeVM && treeVM.IsMatch;
        }

        /// <summary>
        /// Checks whether the given data can be dropped into the current item
        /// </summary>
        /// <param name="data">The data to drop</param>
        /// <returns>Whether the given data can be dropped into the current item</returns>
        public virtual DragDropEffects AcceptsDrop(IDataObject data)
        {
            return DragDropEffects.None;
        }

        /// <summary>
        /// Drops the given data in the current item
        /// </summary>
        /// <param name="data">The data to drop</param>
        /// <param name="effect">The drop effect</param>
        public virtual void Drop(System.Windows.IDataObject data, DragDropEffects effect)
        {

        }

        #region Dispose

        /// <summary>
        /// Gets a value indicating whether this view model is disposed
        /// </summary>
        protected bool IsDisposed { get; private set; } = false;

        /// <summary>
        /// Disposes all resources bound to this object
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Dispose all resources bound to the current object
        /// </summary>
        /// <param name="isDisposing"></param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Only sets the flag; overrides check it to make their cleanup run once and call this
            // last.
            IsDisposed = true;
        }

        #endregion

        #region sorting

        private class ChildrenSorter : IComparer
        {
            /// <summary>
            /// Rank decides order between types: component list first, then folders, then projects.
            /// An item of any other type throws KeyNotFoundException in Compare.
            /// </summary>
            static readonly Dictionary<Type, (int, Func<object, string>)> typeSortings = new Dictionary<Type, (int, Func<object, string>)>()
            {
                { typeof(ProjectTreeComponentListVM), (1, x => "") },
                { typeof(ProjectTreeFolderVM), (2, x => ((ProjectTreeFolderVM)x).Name) },
                { typeof(ProjectTreeProjectVM), (3, x => ((ProjectTreeProjectVM)x).Name) },
            };

            public int Compare(object x, object y)
            {
                (Int32 tx, Func<object, string> fx) = typeSortings[x.GetType()];
                (Int32 ty, Func<object, string> fy) = typeSortings[y.GetType()];
                // The name accessors are distinct static lambdas, so equal delegates imply the
                // same type. Names are then compared with culture-sensitive string CompareTo, and
                // a null name would throw.
                if (tx == ty && fx == fy)
                {
                    //Same sort rank and same name accessor -> compare by name
                    return fx(x).CompareTo(fy(y));
                }
                else
                {
                    //Objects have different type or different attribute -> use the order of the [types] to sort
                    return tx.CompareTo(ty);
                }
            }
        }

        /// <summary>
        /// Notifies the tree to re-sort this item
        /// </summary>
        public void SortingChanged()
        {
            // Re-applies sort and filter, for example after a child was renamed.
            FoldersView.Refresh();
        }

        #endregion

        #endregion
    }
}
