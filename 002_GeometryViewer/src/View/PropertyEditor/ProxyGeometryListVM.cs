/*
 * Keeps an observable list of proxy geometry view models for one vertex. The list is filled from
 * the vertex's proxy geometries at construction. After that it follows the model-wide
 * ProxyGeometries collection, adding or removing entries only for items whose Vertex is this
 * vertex. When the model's geometry is replaced, the collection subscription moves from the old
 * geometry to the new one.
 */
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.UndoRedo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace GeometryViewer.View.PropertyEditor
{
    public class ProxyGeometryListVM : ViewModelBase
    {
        private Vertex vertex;
        private UndoRedoManager undoRedoManager;

        public ObservableCollection<ProxyGeometryPropertyVM> ProxyGeometries { get; private set; }

        public ProxyGeometryListVM(Vertex vertex, UndoRedoManager undoRedoManager)
        {
            this.vertex = vertex;
            this.undoRedoManager = undoRedoManager;

            ProxyGeometries = new ObservableCollection<ProxyGeometryPropertyVM>();

            foreach (var pg in vertex.ProxyGeometries)
            {
                ProxyGeometries.Add(new ProxyGeometryPropertyVM(pg, undoRedoManager));
            }

            // Replaced is subscribed on the model, so the collection handler can be moved when the
            // model swaps its geometry data.
            vertex.ModelGeometry.Model.Replaced += Model_Replaced;
            vertex.ModelGeometry.ProxyGeometries.CollectionChanged += ProxyGeometries_CollectionChanged;
        }

        private void Model_Replaced(object sender, GeometryModelReplacedEventArgs e)
        {
            e.OldGeometry.ProxyGeometries.CollectionChanged -= ProxyGeometries_CollectionChanged;
            e.NewGeometry.ProxyGeometries.CollectionChanged += ProxyGeometries_CollectionChanged;
        }

        private void ProxyGeometries_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled; Reset, Replace and Move actions leave the list as
            // it is.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems)
                {
                    var newPG = item as ProxyGeometry;
                    // The as cast skips items that are not proxy geometries, and the vertex check
                    // drops proxies attached to other vertices.
                    if (newPG != null && newPG.Vertex == this.vertex)
                        ProxyGeometries.Add(new ProxyGeometryPropertyVM(newPG, undoRedoManager));
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in e.OldItems)
                {
                    var oldPG = item as ProxyGeometry;

                    if (oldPG != null && oldPG.Vertex == this.vertex)
                        ProxyGeometries.Remove(ProxyGeometries.FirstOrDefault(x => x.proxyGeometry == oldPG));
                }
            }
        }
    }
}
