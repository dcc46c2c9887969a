using AvalonDock;
using AvalonDock.Layout;
using AvalonDock.Layout.Serialization;
using SIMULTAN.UI.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;

namespace SIMULTAN.UI
{
    /// <summary>
    /// Saves and restores the docking layout of a main window in a file, and keeps the docked widgets of the layout in step
    /// with the widget collections of the main window
    /// </summary>
    public static class DockLayoutIO
    {
        #region Load

        /// <summary>
        /// Shows the widgets in the docking manager: restores the saved layout (when the file exists and can be read) and
        /// places every widget the layout does not hold in its <see cref="BaseDockWidgetVM.PreferredPane"/> (or the first pane of
        /// its kind). Widgets added to or removed from the collections later are added to or removed from the layout
        /// </summary>
        /// <param name="manager">The docking manager</param>
        /// <param name="file">The layout file</param>
        /// <param name="anchorables">The tool panes (<see cref="BaseDockWidgetVM"/>s)</param>
        /// <param name="documents">The documents (<see cref="BaseDockWidgetVM"/>s), null when the window has none</param>
        /// <typeparam name="T">The item type of the widget collections</typeparam>
        public static void Load<T>(DockingManager manager, FileInfo file, ObservableCollection<T> anchorables,
            ObservableCollection<T> documents = null)
        {
            if (documents == null)
                documents = new ObservableCollection<T>();

            if (file.Exists)
            {
                try
                {
                    var serializer = new XmlLayoutSerializer(manager);
                    serializer.LayoutSerializationCallback += (s, e) =>
                    {
                        var widget = anchorables.Concat(documents).OfType<BaseDockWidgetVM>().FirstOrDefault(x => x.ContentId == e.Model.ContentId);
                        if (widget != null && (e.Model is LayoutAnchorable) == anchorables.OfType<BaseDockWidgetVM>().Contains(widget))
                            e.Content = new LayoutItemDataContainer(widget, manager.LayoutItemTemplateSelector);
                        else
                            e.Cancel = true;
                    };
                    serializer.Deserialize(file.FullName);
                }
                catch (System.Exception)
                {
                    // A damaged layout file is ignored: the default layout of the window stays
                }
            }

            foreach (var widget in anchorables.OfType<BaseDockWidgetVM>())
                Place(manager, widget, true);
            foreach (var widget in documents.OfType<BaseDockWidgetVM>())
                Place(manager, widget, false);

            anchorables.CollectionChanged += (s, e) => OnWidgetsChanged(manager, e, true);
            documents.CollectionChanged += (s, e) => OnWidgetsChanged(manager, e, false);
        }

        private static void OnWidgetsChanged(DockingManager manager, NotifyCollectionChangedEventArgs e, bool isAnchorable)
        {
            if (e.OldItems != null)
            {
                foreach (var widget in e.OldItems.OfType<BaseDockWidgetVM>())
                {
                    var content = Find(manager.Layout, widget);
                    if (content != null)
                        content.Parent.RemoveChild(content);
                }
            }
            if (e.NewItems != null)
            {
                foreach (var widget in e.NewItems.OfType<BaseDockWidgetVM>())
                    Place(manager, widget, isAnchorable);
            }
        }

        private static void Place(DockingManager manager, BaseDockWidgetVM widget, bool isAnchorable)
        {
            if (Find(manager.Layout, widget) != null)
                return;

            var container = new LayoutItemDataContainer(widget, manager.LayoutItemTemplateSelector);
            var elements = Elements(manager.Layout).ToList();

            if (isAnchorable)
            {
                var pane = elements.OfType<LayoutAnchorablePane>().FirstOrDefault(x => x.Name == widget.PreferredPane)
                    ?? elements.OfType<LayoutAnchorablePane>().FirstOrDefault();
                if (pane == null)
                {
                    pane = new LayoutAnchorablePane();
                    manager.Layout.RootPanel.Children.Add(pane);
                }
                pane.Children.Add(new LayoutAnchorable() { Content = container, ContentId = widget.ContentId, Title = widget.Title });
            }
            else
            {
                var pane = elements.OfType<LayoutDocumentPane>().FirstOrDefault(x => x.Name == widget.PreferredPane)
                    ?? elements.OfType<LayoutDocumentPane>().FirstOrDefault();
                if (pane == null)
                {
                    pane = new LayoutDocumentPane();
                    manager.Layout.RootPanel.Children.Add(pane);
                }
                pane.Children.Add(new LayoutDocument() { Content = container, ContentId = widget.ContentId, Title = widget.Title });
            }
        }

        private static LayoutContent Find(LayoutRoot layout, BaseDockWidgetVM widget)
        {
            return Elements(layout).OfType<LayoutContent>().FirstOrDefault(x => (x.Content as LayoutItemDataContainer)?.Data == widget);
        }

        private static IEnumerable<ILayoutElement> Elements(ILayoutContainer container)
        {
            foreach (var child in container.Children)
            {
                yield return child;
                if (child is ILayoutContainer childContainer)
                {
                    foreach (var descendant in Elements(childContainer))
                        yield return descendant;
                }
            }
        }

        #endregion

        #region Save, Delete

        /// <summary>
        /// Writes the layout of the docking manager to a file (creates its directory when needed)
        /// </summary>
        /// <param name="manager">The docking manager</param>
        /// <param name="file">The layout file</param>
        public static void Save(DockingManager manager, FileInfo file)
        {
            if (!file.Directory.Exists)
                file.Directory.Create();

            new XmlLayoutSerializer(manager).Serialize(file.FullName);
        }

        /// <summary>
        /// Deletes the layout file, so that the next start shows the default layout
        /// </summary>
        /// <param name="file">The layout file</param>
        public static void Delete(FileInfo file)
        {
            if (file.Exists)
                file.Delete();
        }

        #endregion
    }
}
