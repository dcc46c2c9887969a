using SIMULTAN.Utils.UndoRedo;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Algorithms working on layers
    /// </summary>
    public static class LayerAlgorithms
    {
        /// <summary>
        /// Deletes a layer with its child layers and all geometry on them. Geometry on other layers which is built from the deleted
        /// geometry (e.g. a face using a deleted edge) is deleted as well. The deletion happens immediately
        /// </summary>
        /// <param name="layer">The layer</param>
        /// <returns>Undo items which revert the deletion (executing them again changes nothing)</returns>
        public static List<IUndoItem> DeleteLayerAndContent(Layer layer)
        {
            var model = layer.Model;
            var layers = GeometryModelData.AllLayers(new Layer[] { layer }).ToList();
            var geometry = layers.SelectMany(x => x.Elements).ToList();
            var affected = geometry.GetAllAffectedGeometries().Where(x => x.IsInModel).ToList();

            //Containing geometry is removed first
            int Rank(BaseGeometry g)
            {
                switch (g)
                {
                    case Volume _: return 0;
                    case Face _: return 1;
                    case BaseEdgeContainer _: return 2;
                    case Edge _: return 3;
                    case ProxyGeometry _: return 4;
                    default: return 5;
                }
            }
            var ordered = affected.OrderBy(Rank).ToList();

            var removeGeometry = new GeometryRemoveUndoItem(ordered, model);
            var removeLayer = new LayerRemoveUndoItem(layer);
            removeGeometry.Execute();
            removeLayer.Execute();
            return new List<IUndoItem> { removeGeometry, removeLayer };
        }

        /// <summary>
        /// Removes a layer from its parent (or from the model)
        /// </summary>
        private class LayerRemoveUndoItem : IUndoItem
        {
            private Layer layer;
            private ObservableCollection<Layer> collection;
            private int index;

            internal LayerRemoveUndoItem(Layer layer)
            {
                this.layer = layer;
                this.collection = layer.Parent == null ? layer.Model.Layers : layer.Parent.Layers;
                this.index = collection.IndexOf(layer);
            }

            public UndoExecutionResult Execute()
            {
                Redo();
                return UndoExecutionResult.Executed;
            }

            public void Undo()
            {
                if (!collection.Contains(layer))
                    collection.Insert(System.Math.Min(index, collection.Count), layer);
            }

            public void Redo()
            {
                collection.Remove(layer);
            }
        }
    }
}
