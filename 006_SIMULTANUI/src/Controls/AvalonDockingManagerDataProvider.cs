/*
 * Adds two attached properties, FastDocumentsSource and FastAnchorablesSource, that fill a
 * DockingManager's layout from a collection of data items. Each item is wrapped in a
 * LayoutItemDataContainer and placed in a LayoutDocument or LayoutAnchorable. When a property
 * changes, the old collection's handler is detached and every matching element in the layout is
 * removed and its container disposed. New elements are then generated and, if the new collection
 * raises CollectionChanged, a handler is attached. Each handler is stored in a static dictionary
 * keyed by manager, so it can later be detached. Add, Remove and Reset changes are applied to the
 * layout; any other change action throws.
 */
using AvalonDock;
using AvalonDock.Layout;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// Provides attached properties for binding documents and anchorables to a DockingManager
    /// </summary>
    public class AvalonDockingManagerDataProvider : DependencyObject
    {
        /// <summary>
        /// Maps each DockingManager to the handler attached to its current documents collection.
        /// The same delegate instance is needed to detach it later. There is at most one entry per
        /// manager, because the Add below throws if the key is already present.
        /// </summary>
        private static Dictionary<DockingManager, NotifyCollectionChangedEventHandler> documentsHandlerLookup = new Dictionary<DockingManager, NotifyCollectionChangedEventHandler>();
        /// <summary>
        /// Same role as the documents dictionary, for the anchorables collection.
        /// </summary>
        private static Dictionary<DockingManager, NotifyCollectionChangedEventHandler> anchorablesHandlerLookup = new Dictionary<DockingManager, NotifyCollectionChangedEventHandler>();

        #region FastDocumentsSource

        /// <summary>
        /// Defaults to null. Its change callback only acts when the property is set on a
        /// DockingManager; on any other object it has no effect.
        /// </summary>
        public static readonly DependencyProperty FastDocumentsSourceProperty =
            DependencyProperty.RegisterAttached("FastDocumentsSource", typeof(IEnumerable), typeof(AvalonDockingManagerDataProvider), new PropertyMetadata(null, DocumentsSource_Changed));

        public static IEnumerable GetFastDocumentsSource(DependencyObject obj)
        {
            return (IEnumerable)obj.GetValue(FastDocumentsSourceProperty);
        }

        public static void SetFastDocumentsSource(DependencyObject obj, IEnumerable collection)
        {
            obj.SetValue(FastDocumentsSourceProperty, collection);
        }

        /// <summary>
        /// Runs in a fixed order: detach the old handler, clear the layout, generate the new items,
        /// attach the new handler. Detaching first ensures the dictionary has no entry for this
        /// manager when the new handler is added.
        /// </summary>
        private static void DocumentsSource_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dockmanager = d as DockingManager;
            if (dockmanager != null)
            {
                //Remove the handler if the attached property is cleared
                if (e.OldValue is INotifyCollectionChanged && documentsHandlerLookup.TryGetValue(dockmanager, out var handler))
                {
                    ((INotifyCollectionChanged)e.OldValue).CollectionChanged -= handler;
                    // Without this removal, a later Add for the same manager would throw, and the
                    // old collection would still be able to change the layout.
                    documentsHandlerLookup.Remove(dockmanager);
                }

                //Remove all existing documents
                foreach (var layoutDocument in dockmanager.Layout.Descendents().OfType<LayoutDocument>().ToList())
                {
                    layoutDocument.Parent.RemoveChild(layoutDocument);
                    // Only containers created by this class are disposed; documents with other
                    // content are removed but otherwise left as they are.
                    if (layoutDocument.Content is LayoutItemDataContainer itemContainer)
                    {
                        itemContainer.Dispose();
                    }
                }

                //Add new documents
                if (e.NewValue != null)
                {
                    GenerateDocuments((IEnumerable)e.NewValue, dockmanager);
                }

                //Attach to the collectionChanged event of the new value if possible                
                if (e.NewValue is INotifyCollectionChanged newSource)
                {
                    // The lambda captures dockmanager, so the shared static handler knows which
                    // manager to update.
                    NotifyCollectionChangedEventHandler documentSourceCollectionChangedHandler = (s, arg) => DocumentsSource_CollectionChanged(s, arg, dockmanager);
                    newSource.CollectionChanged += documentSourceCollectionChangedHandler;
                    documentsHandlerLookup.Add(dockmanager, documentSourceCollectionChangedHandler);
                }
            }
        }

        /// <summary>
        /// Add builds documents for NewItems and Remove deletes the documents whose data is in
        /// OldItems. Reset clears all documents without reading the source again. Replace and Move
        /// fall to the default case and throw.
        /// </summary>
        private static void DocumentsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e, DockingManager manager)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    GenerateDocuments(e.NewItems, manager);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveDocuments(e.OldItems, manager);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // ToList snapshot again, because children are removed while the layout is
                    // being walked.
                    foreach (var layoutDocument in manager.Layout.Descendents().OfType<LayoutDocument>().ToList())
                    {
                        layoutDocument.Parent.RemoveChild(layoutDocument);
                        if (layoutDocument.Content is LayoutItemDataContainer itemContainer)
                        {
                            itemContainer.Dispose();
                        }
                    }
                    break;
                default:
                    throw new NotImplementedException("This operation has not been implemented");
            }
        }

        /// <summary>
        /// Every item goes into one pane, in enumeration order. The pane is the parent of the last
        /// focused document if that parent is a LayoutDocumentPane; otherwise it is the first
        /// LayoutDocumentPane found in depth-first order. If neither exists, the method throws
        /// before adding anything.
        /// </summary>
        private static void GenerateDocuments(IEnumerable data, DockingManager dockmanager)
        {
            //Check if there is a fallback document pane for adding documents
            LayoutDocumentPane documentPane = dockmanager.Layout.LastFocusedDocument?.Parent as LayoutDocumentPane;

            //Otherwise take the first document pane
            if (documentPane == null)
            {
                documentPane = dockmanager.Layout.Descendents().OfType<LayoutDocumentPane>().FirstOrDefault();
            }

            if (documentPane == null)
            {
                throw new InvalidOperationException("Layout must contains at least one LayoutDocumentPane in order to host documents");
            }

            foreach (var item in data)
            {
                documentPane.Children.Add(GenerateDocument(item, dockmanager.LayoutItemTemplateSelector));
            }
        }

        /// <summary>
        /// Matches by data item rather than by LayoutDocument. A document is removed when its
        /// container's Data is in the removed list, compared with List.Contains (Equals). If item A
        /// is shown by two documents, removing A removes both. Documents without a container, or
        /// whose Data was cleared by Dispose, are skipped.
        /// </summary>
        private static void RemoveDocuments(IEnumerable data, DockingManager dockmanager)
        {
            // The IEnumerable from the event args is copied once, so Contains can be called on it
            // for each document.
            List<object> dataList = data.Cast<object>().ToList();

            foreach (LayoutDocument toDelete in dockmanager.Layout.Descendents().OfType<LayoutDocument>().Where(x => ((x.Content as LayoutItemDataContainer)?.Data) is object d && dataList.Contains(d)).ToList())
            {
                toDelete.Parent.RemoveChild(toDelete);
                if (toDelete.Content is LayoutItemDataContainer itemContainer)
                {
                    itemContainer.Dispose();
                }
            }
        }

        /// <summary>
        /// The manager's LayoutItemTemplateSelector is passed to the container, so the container's
        /// ContentPresenter chooses a template for each item.
        /// </summary>
        private static LayoutDocument GenerateDocument(object data, DataTemplateSelector contentTemplateSelector)
        {
            return new LayoutDocument
            {
                Content = new LayoutItemDataContainer(data, contentTemplateSelector)
            };
        }

        #endregion

        #region FastAnchorablesSource

        /// <summary>
        /// Mirrors FastDocumentsSource for LayoutAnchorable elements; it also acts only on a
        /// DockingManager.
        /// </summary>
        public static readonly DependencyProperty FastAnchorablesSourceProperty =
            DependencyProperty.RegisterAttached("FastAnchorablesSource", typeof(IEnumerable), typeof(AvalonDockingManagerDataProvider), new PropertyMetadata(null, AnchorablesSource_Changed));

        public static IEnumerable GetFastAnchorablesSource(DependencyObject obj)
        {
            return (IEnumerable)obj.GetValue(FastAnchorablesSourceProperty);
        }

        public static void SetFastAnchorablesSource(DependencyObject obj, IEnumerable collection)
        {
            obj.SetValue(FastAnchorablesSourceProperty, collection);
        }

        /// <summary>
        /// Same order of steps as DocumentsSource_Changed, using the anchorables dictionary and
        /// LayoutAnchorable elements.
        /// </summary>
        private static void AnchorablesSource_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dockmanager = d as DockingManager;
            if (dockmanager != null)
            {
                //Remove the handler if the attached property is cleared
                if (e.OldValue is INotifyCollectionChanged && anchorablesHandlerLookup.TryGetValue(dockmanager, out var handler))
                {
                    ((INotifyCollectionChanged)e.OldValue).CollectionChanged -= handler;
                    anchorablesHandlerLookup.Remove(dockmanager);
                }

                //Remove all existing anchorables
                foreach (var anchorable in dockmanager.Layout.Descendents().OfType<LayoutAnchorable>().ToList())
                {
                    anchorable.Parent.RemoveChild(anchorable);
                    if (anchorable.Content is LayoutItemDataContainer itemContainer)
                    {
                        itemContainer.Dispose();
                    }
                }

                //Add new anchorables
                if (e.NewValue != null)
                {
                    GenerateAnchorables((IEnumerable)e.NewValue, dockmanager);
                }

                //Attach to the collectionChanged event of the new value if possible                
                if (e.NewValue is INotifyCollectionChanged newSource)
                {
                    NotifyCollectionChangedEventHandler anchorableSourceCollectionChangedHandler = (s, arg) => AnchorablesSource_CollectionChanged(s, arg, dockmanager);
                    newSource.CollectionChanged += anchorableSourceCollectionChangedHandler;
                    anchorablesHandlerLookup.Add(dockmanager, anchorableSourceCollectionChangedHandler);
                }
            }
        }

        /// <summary>
        /// Same action mapping as for documents: Add, Remove and Reset are handled, and any other
        /// action throws NotImplementedException.
        /// </summary>
        private static void AnchorablesSource_CollectionChanged(object s, NotifyCollectionChangedEventArgs e, DockingManager manager)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    GenerateAnchorables(e.NewItems, manager);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveAnchorables(e.OldItems, manager);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    foreach (var anchorable in manager.Layout.Descendents().OfType<LayoutAnchorable>().ToList())
                    {
                        anchorable.Parent.RemoveChild(anchorable);
                        if (anchorable.Content is LayoutItemDataContainer itemContainer)
                        {
                            itemContainer.Dispose();
                        }
                    }
                    break;
                default:
                    throw new NotImplementedException("This operation has not been implemented");
            }
        }

        /// <summary>
        /// The default pane is chosen in this order: the parent of the active content if it is a
        /// LayoutAnchorablePane; else the first pane on the right side that is not in a floating
        /// window; else the first anchorable pane of any kind. If none exists, the method throws.
        /// Each item may then override the default.
        /// </summary>
        private static void GenerateAnchorables(IEnumerable data, DockingManager dockmanager)
        {
            //Check if there is a fallback anchorable pane for adding anchorables
            LayoutAnchorablePane anchorablePane = dockmanager.Layout.ActiveContent?.Parent as LayoutAnchorablePane;

            //Otherwise take the first right anchorable pane
            if (anchorablePane == null)
            {
                anchorablePane = dockmanager.Layout.Descendents().OfType<LayoutAnchorablePane>().Where(pane => !pane.IsHostedInFloatingWindow && pane.GetSide() == AnchorSide.Right).FirstOrDefault();
            }

            //If not present, take the first one available
            if (anchorablePane == null)
            {
                anchorablePane = dockmanager.Layout.Descendents().OfType<LayoutAnchorablePane>().FirstOrDefault();
            }

            if (anchorablePane == null)
            {
                throw new InvalidOperationException("Layout must contains at least one LayoutAnchorablePane in order to host anchorables");
            }

            foreach (var item in data)
            {
                // Reset for each item, so one item's preferred pane does not carry over to the
                // items after it.
                LayoutAnchorablePane pane = anchorablePane;

                // For a BaseDockWidgetVM with PreferredPane set, the first pane whose Name equals
                // it is used. For example, PreferredPane "Left" with no pane named "Left" leaves
                // the item in the default pane.
                if (item is BaseDockWidgetVM bdvm && bdvm.PreferredPane != null)
                {
                    LayoutAnchorablePane preferredPane = dockmanager.Layout.Descendents().OfType<LayoutAnchorablePane>().
                        Where(pane => pane.Name == bdvm.PreferredPane).FirstOrDefault();
                    if (preferredPane != null) pane = preferredPane;
                }
                pane.Children.Add(GenerateAnchorable(item, dockmanager.LayoutItemTemplateSelector));
            }
        }

        /// <summary>
        /// Removes every anchorable whose container's Data equals an item in the removed list; this
        /// works the same way as RemoveDocuments.
        /// </summary>
        private static void RemoveAnchorables(IEnumerable data, DockingManager dockmanager)
        {
            List<object> dataList = data.Cast<object>().ToList();

            foreach (LayoutAnchorable toDelete in dockmanager.Layout.Descendents().OfType<LayoutAnchorable>().Where(x => ((x.Content as LayoutItemDataContainer)?.Data) is object d && dataList.Contains(d)).ToList())
            {
                toDelete.Parent.RemoveChild(toDelete);
                if (toDelete.Content is LayoutItemDataContainer itemContainer)
                {
                    itemContainer.Dispose();
                }
            }
        }

        /// <summary>
        /// Wraps the item the same way GenerateDocument does, but in a LayoutAnchorable.
        /// </summary>
        private static LayoutAnchorable GenerateAnchorable(object data, DataTemplateSelector contentTemplateSelector)
        {
            return new LayoutAnchorable
            {
                Content = new LayoutItemDataContainer(data, contentTemplateSelector)
            };
        }

        #endregion
    }
}
