using SIMULTAN.Utils;
using System;
using System.Collections.Generic;

namespace ComponentBuilder.ViewNEW.Components.InstanceViewer
{
    /// <summary>
    /// A viewmodel for any object that can be used in the Instance Viewer view.
    /// This is mostly used for recurring instances and subcomponents.
    /// </summary>
    public abstract class BaseInstanceListItemVM : SIMULTAN.UI.Controls.BaseTreeViewItemVM
    {
        /// <summary>
        /// The services provider
        /// </summary>
        public IServicesProvider ServiceProvider { get; }

        /// <summary>
        /// The instance viewer widget this item belongs to
        /// </summary>
        public InstanceViewerWidgetVM InstanceViewerWidgetVM { get; set; }

        /// <summary>
        /// Constructor for the base class
        /// </summary>
        public BaseInstanceListItemVM(InstanceViewerWidgetVM instanceViewerWidgetVM, IServicesProvider serviceProvider)
        {
            // Only the service provider is required; the widget may be null and can be set later
            // through the property.
            if (serviceProvider == null)
                throw new ArgumentNullException(nameof(serviceProvider));

            this.ServiceProvider = serviceProvider;
            this.InstanceViewerWidgetVM = instanceViewerWidgetVM;
        }

        /// <summary>
        /// Adds all selected items which are not subClasses of the object to the result list
        /// </summary>
        public abstract void GetSelectedItems(List<BaseInstanceListItemVM> resultList);
    }
}
