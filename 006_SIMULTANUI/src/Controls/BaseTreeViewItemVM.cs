using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Filters;
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// Base class for the view models of tree items: selection, expansion, editing and filtering.
    /// Subclasses give their child items through <see cref="Children"/> (what the tree shows) and
    /// <see cref="UnfilteredChildren"/> (every child, also those hidden by a filter)
    /// </summary>
    public abstract class BaseTreeViewItemVM : INotifyPropertyChanged, IFastTreeViewVM
    {
        #region INotifyPropertyChanged

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event
        /// </summary>
        /// <param name="propertyName">The name of the changed property. Filled in with the calling member when left out</param>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Properties

        /// <summary>
        /// True when the item is selected
        /// </summary>
        public virtual bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    NotifyPropertyChanged(nameof(IsSelected));
                }
            }
        }
        private bool isSelected = false;

        /// <summary>
        /// True when the children of the item are shown
        /// </summary>
        public virtual bool IsExpanded
        {
            get { return this.isExpanded; }
            set
            {
                if (this.isExpanded != value)
                {
                    this.isExpanded = value;
                    NotifyPropertyChanged(nameof(IsExpanded));
                }
            }
        }
        private bool isExpanded = false;

        /// <summary>
        /// True when the item can be selected and edited
        /// </summary>
        public bool IsEnabled
        {
            get { return this.isEnabled; }
            set
            {
                if (this.isEnabled != value)
                {
                    this.isEnabled = value;
                    NotifyPropertyChanged(nameof(IsEnabled));
                }
            }
        }
        private bool isEnabled = true;

        /// <summary>
        /// True while the name of the item is edited in the tree
        /// </summary>
        public bool IsEditing
        {
            get { return this.isEditing; }
            set
            {
                if (this.isEditing != value)
                {
                    this.isEditing = value;
                    NotifyPropertyChanged(nameof(IsEditing));
                }
            }
        }
        private bool isEditing = false;

        /// <summary>
        /// True when the item passed the last filter, or when one of its children did.
        /// Views of the children use this to hide the other items
        /// </summary>
        public bool IsMatch
        {
            get { return this.isMatch; }
            private set
            {
                if (this.isMatch != value)
                {
                    this.isMatch = value;
                    NotifyPropertyChanged(nameof(IsMatch));
                }
            }
        }
        private bool isMatch = true;

        /// <summary>
        /// The children shown in the tree (usually a filtered and sorted view). Null when the item has no children
        /// </summary>
        public virtual IEnumerable Children => null;

        /// <summary>
        /// All children, including those a filter hides. Filtering walks these
        /// </summary>
        public virtual IEnumerable UnfilteredChildren => Children;

        #endregion

        #region Events

        /// <summary>
        /// Raised by <see cref="BringIntoView"/>. The tree view showing the item scrolls to it
        /// </summary>
        public event EventHandler BringIntoViewRequested;

        #endregion

        /// <summary>
        /// Asks the tree view that shows this item to scroll it into view
        /// </summary>
        public void BringIntoView()
        {
            this.BringIntoViewRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The expansion state before the first expansion preserving filter was applied. Restored when the filter is removed
        /// </summary>
        private bool? expansionBeforeFilter = null;

        /// <summary>
        /// Applies a filter to this item and all its children. Sets <see cref="IsMatch"/> on every item.
        /// An item matches when it passes the filter or when one of its children does.
        /// When the filter is expansion preserving (<see cref="IFilter.IsExpansionPreserving"/>), items with matching children are
        /// expanded, and their former expansion is restored when the filter is removed (filter is null)
        /// </summary>
        /// <param name="filter">The filter. Null removes the filter, so that every item matches</param>
        /// <param name="highlightRegex">The expression with which the views highlight the matching texts</param>
        /// <returns>True when this item or one of its children matches</returns>
        public virtual bool Filter(IFilter filter, Regex highlightRegex)
        {
            bool anyChildMatches = false;
            if (UnfilteredChildren != null)
            {
                foreach (var child in UnfilteredChildren)
                {
                    if (child is BaseTreeViewItemVM childVM && childVM.Filter(filter, highlightRegex))
                        anyChildMatches = true;
                }
            }

            if (filter == null)
            {
                if (this.expansionBeforeFilter != null)
                {
                    this.IsExpanded = this.expansionBeforeFilter.Value;
                    this.expansionBeforeFilter = null;
                }
                this.IsMatch = true;
                return true;
            }

            if (filter.IsExpansionPreserving && anyChildMatches)
            {
                if (this.expansionBeforeFilter == null)
                    this.expansionBeforeFilter = this.IsExpanded;
                this.IsExpanded = true;
            }

            this.IsMatch = anyChildMatches || filter.IsMatch(this);
            return this.IsMatch;
        }
    }
}
