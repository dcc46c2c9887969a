/*
 * Opens or re-focuses the instance viewer widget for a component through the shared editor widget
 * service, and can then select geometry in it. The one-argument Open passes null geometry to the
 * two-argument one, so both share the same find-or-create path.
 */
using ComponentBuilder.ViewNEW.InstanceViewer;
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System.Collections.Generic;

namespace ComponentBuilder.ViewNEW.Services
{
    /// <summary>
    /// The InstanceViewer service to navigate to instances
    /// </summary>
    public class InstanceViewerService : IInstanceViewerService
    {
        private ServicesProvider ServiceProvider;
        private MainWindowVM mainWindowVM;

        /// <summary>
        /// Creates a new InstanceviewerService
        /// </summary>
        /// <param name="servicesProvider">The servicesprovider</param>
        /// <param name="mainWindowVM">The main window vm</param>
        public InstanceViewerService(ServicesProvider servicesProvider, MainWindowVM mainWindowVM)
        {
            this.ServiceProvider = servicesProvider;
            this.mainWindowVM = mainWindowVM;
        }

        /// <inheritdoc/>
        public void Open(SimComponent component)
        {
            Open(component, null);
        }

        /// <inheritdoc/>
        public void Open(SimComponent component, IEnumerable<BaseGeometry> geometry)
        {
            var service = ServiceProvider.GetService<IEditorWidgetService>();
            // The key comes from the component, so a second Open for the same component finds the
            // widget already registered under it instead of creating another one.
            string key = InstanceViewerWidgetVM.GenerateKey(component);

            InstanceViewerWidgetVM editor = service.Find(key) as InstanceViewerWidgetVM;

            if (editor == null)
            {
                editor = new InstanceViewerWidgetVM(component, ServiceProvider, mainWindowVM);
                service.Open(key, editor);
            }
            else
            {
                editor.IsFocused = true;
            }

            // Selection happens after the widget is open, whether it was just created or reused;
            // null geometry leaves the selection untouched.
            if (geometry != null)
            {
                editor.SelectGeometries(geometry);
            }
        }
    }
}
