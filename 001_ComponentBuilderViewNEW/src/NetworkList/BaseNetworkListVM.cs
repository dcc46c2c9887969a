using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;

namespace ComponentBuilder.ViewNEW.NetworkList
{
    /// <summary>
    /// Represents a single element
    /// </summary>
    public abstract class BaseNetworkListVM : BaseTreeViewItemVM, IDisposable
    {
        /// <summary>
        /// For the GetSelectedItems method (which is used by NetworkListVM.SelectedItems, see there).
        /// </summary>
        public abstract List<BaseNetworkListVM> GetSelectedItems(List<BaseNetworkListVM> resultList);


        /// <summary>
        /// Returns true if the BaseNetworkListVM can be set to IsSelected = true. This has not to do
        /// with the actual IsSelected property! Instead, it means that the item either matches the 
        /// SelectionFilter (see NetworkListVM.SelectionFilter, MatchType enum and 
        /// BaseSelectionFilter.IsMatch)
        /// </summary>
        public bool IsSelectable
        {
            get
            {
                // With no selection filter, every item is selectable.
                return (NetworkListVM.SelectionFilter == null) || NetworkListVM.SelectionFilter.IsMatch(this);
            }
        }


        /// <summary>
        /// Returns true if the item is selected and if it is selectable
        /// (see <see cref="IsSelectable"/>)
        /// </summary>
        public override bool IsSelected
        {
            // The filter is evaluated on every read. An item set to true reads false until it
            // matches the filter again.
            get { return base.IsSelected && IsSelectable; }
            // The raw value is stored unfiltered, so it takes effect again once the item becomes
            // selectable.
            set { base.IsSelected = value; }
        }

        /// <summary>
        /// The parent NetworkListVM
        /// </summary>
        public NetworkListVM NetworkListVM { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="networkListVM">The parent NetworkListVM instance</param>
        public BaseNetworkListVM(NetworkListVM networkListVM)
        {
            // This must not be null, because IsSelectable and the template selector dereference
            // it.
            this.NetworkListVM = networkListVM;
        }

        /// <summary>
        /// True, if this instance is disposed
        /// </summary>
        protected bool IsDisposed { get; private set; }

        /// <summary>
        /// Dispose this instance
        /// </summary>
        public void Dispose() => Dispose(true);

        /// <summary>
        /// Dispose this instance
        /// </summary>
        /// <param name="disposing">Also dispose all children</param>
        protected virtual void Dispose(bool disposing)
        {
            // The base only records disposal; overrides release their own resources and should
            // call base.
            IsDisposed = true;
        }
    }
}
