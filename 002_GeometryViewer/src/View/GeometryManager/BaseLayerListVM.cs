using SIMULTAN.UI.Controls;
using System;
using System.Collections.Generic;
using System.Windows;

namespace GeometryViewer.View.GeometryManager
{
    /// <summary>
    /// Base class of the entries of the layer tree in the geometry manager (geometry models and layers)
    /// </summary>
    public abstract class BaseLayerListVM : BaseTreeViewItemVM, IDisposable
    {
        /// <summary>
        /// Where dropped layers are placed relative to the entry they are dropped on
        /// </summary>
        public enum DropMode
        {
            /// <summary>
            /// The layers become children of the entry
            /// </summary>
            Reparent,
            /// <summary>
            /// The layers are placed before the entry, next to it
            /// </summary>
            Before,
            /// <summary>
            /// The layers are placed after the entry, next to it
            /// </summary>
            After,
        }

        /// <summary>
        /// The geometry manager view model containing this entry
        /// </summary>
        public GeometryManagerVM ParentVM { get; }

        /// <summary>
        /// True once the entry has been disposed
        /// </summary>
        protected bool IsDisposed { get; private set; } = false;

        /// <summary>
        /// Initializes a new instance of the BaseLayerListVM class
        /// </summary>
        /// <param name="parentVM">The geometry manager view model containing this entry</param>
        protected BaseLayerListVM(GeometryManagerVM parentVM)
        {
            this.ParentVM = parentVM;
        }

        /// <summary>
        /// Filter predicate for child views: it keeps only entries whose IsMatch is set
        /// </summary>
        /// <param name="x">The child entry</param>
        /// <returns>True when the entry is shown</returns>
        public bool FilterView(object x)
        {
            return x is BaseLayerListVM vm && vm.IsMatch;
        }

        /// <summary>
        /// Adds this entry (when selected) and all selected entries below it to the list
        /// </summary>
        /// <param name="resultList">The list the selected entries are added to</param>
        public abstract void GetSelectedChildren(IList<BaseLayerListVM> resultList);

        /// <summary>
        /// Checks whether the dragged data may be dropped onto this entry
        /// </summary>
        /// <param name="data">The dragged data</param>
        /// <returns>The object the data is dropped on (or null when the drop is not possible), the drop effect and the text shown while dragging</returns>
        public abstract (object sourceObject, DragDropEffects dropEffect, string format) AcceptsDrop(IDataObject data);

        /// <summary>
        /// Drops the data onto this entry
        /// </summary>
        /// <param name="data">The dropped data</param>
        /// <param name="effect">The drop effect</param>
        /// <param name="dropMode">Where the data is placed relative to this entry</param>
        public abstract void Drop(IDataObject data, DragDropEffects effect, DropMode dropMode);

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Detaches the entry from its model
        /// </summary>
        /// <param name="isDisposing">True when called from Dispose</param>
        protected virtual void Dispose(bool isDisposing)
        {
            IsDisposed = true;
        }
    }
}
