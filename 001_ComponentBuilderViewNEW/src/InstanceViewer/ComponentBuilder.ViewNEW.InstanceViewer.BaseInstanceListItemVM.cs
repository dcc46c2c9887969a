using System;
using System.Collections.Generic;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.InstanceViewer
{
    /// <summary>
    /// Base class for instance list items
    /// </summary>
    public abstract class BaseInstanceListItemVM : BaseTreeViewItemVM, IDisposable
    {
        /// <summary>
        /// Gets the service provider
        /// </summary>
        public IServicesProvider ServiceProvider { get; }

        /// <summary>
        /// Gets or sets the instance viewer widget view model
        /// </summary>
        public InstanceViewerWidgetVM InstanceViewerWidgetVM { get; set; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="instanceViewerWidgetVM">The instance viewer widget that holds this view model</param>
        /// <param name="serviceProvider">The service provider</param>
        public BaseInstanceListItemVM(InstanceViewerWidgetVM instanceViewerWidgetVM, IServicesProvider serviceProvider)
        {
            // Only the service provider is required. The widget can also be replaced later through
            // the public setter.
            if (serviceProvider == null) throw new ArgumentNullException(nameof(serviceProvider));
            this.ServiceProvider = serviceProvider;
            this.InstanceViewerWidgetVM = instanceViewerWidgetVM;
        }

        /// <summary>
        /// Gets if the viewmodel has been disposed
        /// </summary>
        protected bool IsDisposed { get; private set; } = false;

        /// <inheritdoc/>
        public void Dispose()
        {
            // Always passes true. Subclasses decide what to release by checking IsDisposed.
            Dispose(true);
        }

        /// <summary>
        /// Disposes this instance
        /// </summary>
        /// <param name="isDisposing"></param>
        protected virtual void Dispose(bool isDisposing)
        {
            // The flag is set here, last. Overrides release their resources while it is still
            // false and then call base, so a second Dispose releases nothing twice.
            this.IsDisposed = true;
        }

        /// <summary>
        /// Collects the selected items
        /// </summary>
        /// <param name="resultList">The resulting list of selected items</param>
        public abstract void GetSelectedItems(List<BaseInstanceListItemVM> resultList);
    }
}
