/*
 * Undoable assignment of components to geometry. Input geometry is filtered once, and Execute
 * simply runs Redo. Redo and Undo both bracket their work the same way: they start a batch
 * operation on each affected model and switch off offset-model invalidation handling, then apply
 * or remove the associations, then end the batches and switch handling back on.
 */
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Exchange;
using SIMULTAN.Utils.UndoRedo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GeometryViewer.View.Viewport
{
    public class ComponentAssignUndoItem : IUndoItem
    {
        private List<BaseGeometry> geometry;
        private IEnumerable<SimComponent> components;
        private ComponentGeometryExchange componentManager;

        public ComponentAssignUndoItem(IEnumerable<BaseGeometry> geometry, IEnumerable<SimComponent> components, ComponentGeometryExchange componentManager)
        {
            // Only volumes, faces, edges and vertices are kept, so any other geometry type passed
            // in is silently dropped.
            this.geometry = geometry.Where(x => x is Volume || x is Face || x is Edge || x is Vertex).ToList();
            if (!geometry.Any())
                throw new ArgumentException("There is no geometry to associate");
            // The component sequence is stored without being copied, so it is enumerated again on
            // every Redo and Undo.
            this.components = components;
            this.componentManager = componentManager;
        }

        public UndoExecutionResult Execute()
        {
            Redo();

            return UndoExecutionResult.Executed;
        }

        public void Redo()
        {
            // Distinct collapses geometries that share a model, so each model gets exactly one
            // Start/End batch pair even when many selected items belong to it.
            var modelDatas = geometry.Select(x => x.ModelGeometry).Distinct().ToList();
            modelDatas.ForEach(x =>
            {
                x.StartBatchOperation();
                x.OffsetModel.HandleGeometryInvalidated = false;
            });
            foreach (var c in components)
            {
                // The result is matched to geometry[i] by position, so it must be in the same
                // order as the filtered list.
                var res = componentManager.Associate(c, geometry);
                for (int i = 0; i < res.Count; i++)
                {
                    // When the second tuple element is false, the first element is renamed with
                    // the default instance format from the matching geometry's name, e.g. a face
                    // named "F1" gives the formatted "F1".
                    if (!res[i].Item2)
                    {
                        res[i].Item1.Name = String.Format(Lang.GEO_INSTANCE_DEFAULT_FORMAT, geometry[i].Name);
                    }
                }
            }

            modelDatas.ForEach(x =>
            {
                x.EndBatchOperation();
                x.OffsetModel.HandleGeometryInvalidated = true;
            });
        }

        public void Undo()
        {
            var modelDatas = geometry.Select(x => x.ModelGeometry).Distinct().ToList();
            modelDatas.ForEach(x =>
            {
                x.StartBatchOperation();
                x.OffsetModel.HandleGeometryInvalidated = false;
            });

            // Every stored component is detached from every stored geometry, whether or not Redo
            // actually associated that pair.
            foreach (var g in geometry)
            {
                foreach (var c in components)
                {
                    componentManager.Disassociate(c, g);
                }
            }

            modelDatas.ForEach(x =>
            {
                x.EndBatchOperation();
                x.OffsetModel.HandleGeometryInvalidated = true;
            });
        }
    }
}
