/*
 * An undo step that links component instances to geometry. Redo associates each instance with the
 * whole geometry list, and Undo disassociates each instance from each geometry item one at a time.
 * Both run inside a batch operation on every distinct model involved, with offset-model
 * invalidation handling switched off until the batch ends.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Exchange;
using SIMULTAN.Utils.UndoRedo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GeometryViewer.View.Viewport
{
    public class InstanceAssignUndoItem : IUndoItem
    {
        private List<BaseGeometry> geometry;
        private IEnumerable<SimComponentInstance> instances;
        private ComponentGeometryExchange componentManager;


        public InstanceAssignUndoItem(IEnumerable<BaseGeometry> geometry, IEnumerable<SimComponentInstance> instance, ComponentGeometryExchange componentManager)
        {
            // Only volumes, faces, edges and vertices are kept, and all other geometry types are
            // dropped.
            this.geometry = geometry.Where(x => x is Volume || x is Face || x is Edge || x is Vertex).ToList();
            if (!geometry.Any())
            {
                throw new ArgumentException("There is no geometry to associate");
            }
            this.instances = instance;
            this.componentManager = componentManager;
        }

        /// <summary>
        /// Runs the step for the first time by calling Redo, and always reports it as executed.
        /// </summary>
        public UndoExecutionResult Execute()
        {
            Redo();
            return UndoExecutionResult.Executed;
        }

        public void Redo()
        {
            // Distinct, so that a model holding several of the geometries gets exactly one
            // Start/EndBatchOperation pair.
            var modelsToResume = geometry.Select(x => x.ModelGeometry).Distinct().ToList();
            modelsToResume.ForEach(x =>
            {
                x.StartBatchOperation();
                x.OffsetModel.HandleGeometryInvalidated = false;
            });
            // With no geometry, no Associate call is made, but the batches are still opened and
            // closed.
            if (geometry.Any())
            {
                foreach (var instance in instances)
                {
                    componentManager.Associate(instance, geometry);
                }
            }
            // The batch ends first and then invalidation handling is turned back on, reversing the
            // order of the setup.
            modelsToResume.ForEach(x =>
            {
                x.EndBatchOperation();
                x.OffsetModel.HandleGeometryInvalidated = true;
            });
        }

        public void Undo()
        {
            var modelsToResume = geometry.Select(x => x.ModelGeometry).Distinct().ToList();
            modelsToResume.ForEach(x =>
            {
                x.StartBatchOperation();
                x.OffsetModel.HandleGeometryInvalidated = false;
            });
            // Undo has no empty check. With an empty list, the loops do nothing.
            foreach (var geo in geometry)
            {
                foreach (var instance in instances)
                {
                    componentManager.Disassociate(instance, geo);
                }
            }
            modelsToResume.ForEach(x =>
            {
                x.EndBatchOperation();
                x.OffsetModel.HandleGeometryInvalidated = true;
            });
        }
    }
}
