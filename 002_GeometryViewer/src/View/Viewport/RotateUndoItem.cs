/*
 * Stores a finished rotation of vertices and their proxy geometries so the undo manager can replay
 * it or revert it. Redo computes every vertex position again by rotating its stored original
 * position about the reference point and axis, and computes each proxy rotation again from its
 * stored original. Undo writes the stored originals back. Vertex updates are wrapped in batch
 * operations on each involved geometry model, and afterwards the static network connectors are
 * refreshed for the affected vertices.
 */
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Exchange.SimNetworkConnectors;
using SIMULTAN.Utils.UndoRedo;
using System.Collections.Generic;
using System.Linq;

namespace GeometryViewer.View.Viewport
{
    public class RotateUndoItem : IUndoItem
    {
        /// <summary>
        /// Maps each rotated vertex to its position before the rotation. Redo and Undo both start
        /// from these values, so calling Redo again does not add the angle a second time.
        /// </summary>
        private Dictionary<Vertex, SimPoint3D> originalPosition;
        private double angleInDeg;
        private SimVector3D rotationAxis;
        private SimPoint3D referencePoint;

        private GeometryTransformRange transformRange;
        /// <summary>
        /// Holds, per vertex, the original proxy rotations in the same order as that vertex's
        /// ProxyGeometries. They are paired by index, so each list must be at least as long as the
        /// vertex's current proxy list.
        /// </summary>
        private Dictionary<Vertex, IList<SimQuaternion>> originalProxyRotations;

        private SimNetworkGeometryModelConnector networkConnector;

        public RotateUndoItem(Dictionary<Vertex, SimPoint3D> originalPosition,
            GeometryTransformRange transformRange, Dictionary<Vertex, IList<SimQuaternion>> originalProxyRotations,
            SimPoint3D referencePoint,
            double angleInDeg, SimVector3D rotationAxis,
            SimNetworkGeometryModelConnector networkConnector)
        {
            this.originalPosition = originalPosition;

            this.transformRange = transformRange;
            this.originalProxyRotations = originalProxyRotations;

            this.referencePoint = referencePoint;
            this.angleInDeg = angleInDeg;
            this.rotationAxis = rotationAxis;

            this.networkConnector = networkConnector;
        }

        public UndoExecutionResult Execute()
        {
            // Returns Handled without changing any geometry; only Redo applies the rotation.
            return UndoExecutionResult.Handled;
        }

        public void Redo()
        {
            if (originalPosition.Count > 0)
            {
                // Call start batch operation on every model involved
                var involvedModels = originalPosition.Keys.Select(x => x.ModelGeometry).Distinct().ToList();
                // Every distinct model starts its batch once before any position changes, and the
                // matching EndBatchOperation calls follow the loop.
                involvedModels.ForEach(x => x.StartBatchOperation());

                foreach (var vert in originalPosition)
                {
                    vert.Key.Position = RotateOperation.RotateAround(vert.Value, referencePoint, rotationAxis, angleInDeg);
                }

                // Call end batch operation on every model involved
                involvedModels.ForEach(x => x.EndBatchOperation());
            }

            // With NoProxy the stored proxy rotations are ignored and proxies keep their current
            // rotation.
            if (transformRange != GeometryTransformRange.NoProxy)
            {
                foreach (var prox_vert in originalProxyRotations)
                {
                    for (int i = 0; i < prox_vert.Key.ProxyGeometries.Count; i++)
                    {
                        var proxy = prox_vert.Key.ProxyGeometries[i];
                        var orig_rot = prox_vert.Value[i];

                        proxy.Rotation = RotateOperation.ComputeProxyRotation(orig_rot, rotationAxis, angleInDeg);
                    }
                }
            }

            // This also runs when no vertex was recorded, and then it passes an empty list.
            if (networkConnector != null)
            {
                networkConnector.UpdateStaticConnectors(originalPosition.Keys.ToList());
            }
        }

        public void Undo()
        {
            if (originalPosition.Count > 0)
            {
                // Call start batch operation on every model involved
                var involvedModels = originalPosition.Keys.Select(x => x.ModelGeometry).Distinct().ToList();
                involvedModels.ForEach(x => x.StartBatchOperation());

                foreach (var vert in originalPosition)
                {
                    vert.Key.Position = vert.Value;
                }

                // Call end batch operation on every model involved
                involvedModels.ForEach(x => x.EndBatchOperation());
            }

            if (transformRange != GeometryTransformRange.NoProxy)
            {
                foreach (var prox_vert in originalProxyRotations)
                {
                    for (int i = 0; i < prox_vert.Key.ProxyGeometries.Count; i++)
                    {
                        // Restores each proxy rotation from the stored list at the same index.
                        prox_vert.Key.ProxyGeometries[i].Rotation = prox_vert.Value[i];
                    }
                }
            }

            if (networkConnector != null)
            {
                networkConnector.UpdateStaticConnectors(originalPosition.Keys.ToList());
            }
        }
    }
}
