/*
 * Records a scale applied to vertices and their proxy geometries so that it can be undone and
 * redone. The constructor stores each vertex's original position and proxy sizes, along with the
 * scale parameters: the factor, the reference point and the local axes. Execute does no work and
 * returns Executed. Redo recomputes scaled values from the stored originals, and Undo writes those
 * originals back. Both methods wrap vertex writes in batch operations on each affected model
 * geometry, then handle proxy sizes unless the range is NoProxy.
 */
using HelixToolkit.SharpDX.Core;
using HelixToolkit.Wpf.SharpDX;
using SharpDX;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Exceptions;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.DXF;
using SIMULTAN.Utils.UndoRedo;
using System.Collections.Generic;
using System.Linq;

namespace GeometryViewer.View.Viewport
{
    public class ScaleUndoItem : IUndoItem
    {
        private Dictionary<Vertex, SimPoint3D> originalPosition;
        /// <summary>
        /// Each list is read by index in parallel with the vertex's ProxyGeometries, so it needs at
        /// least as many entries as that vertex has proxies when undo or redo runs.
        /// </summary>
        private Dictionary<Vertex, IList<SimVector3D>> originalProxySizes;

        private GeometryTransformRange transformRange;
        private SimVector3D scalingFactor;

        private SimPoint3D referencePoint;
        private SimVector3D localX;
        private SimVector3D localY;
        private SimVector3D localZ;

        public ScaleUndoItem(Dictionary<Vertex, SimPoint3D> originalPosition, GeometryTransformRange transformRange,
            Dictionary<Vertex, IList<SimVector3D>> originalProxySizes, SimPoint3D referencePoint,
            SimVector3D scalingFactor, SimVector3D localX, SimVector3D localY, SimVector3D localZ)
        {
            this.originalPosition = originalPosition;
            this.transformRange = transformRange;
            this.originalProxySizes = originalProxySizes;

            this.referencePoint = referencePoint;
            this.scalingFactor = scalingFactor;
            this.localX = localX;
            this.localY = localY;
            this.localZ = localZ;

        }

        public UndoExecutionResult Execute()
        {
            // No work is done here; the item only reports Executed.
            return UndoExecutionResult.Executed;
        }

        public void Redo()
        {
            if (this.originalPosition.Count > 0)
            {
                // Distinct ensures that each model geometry starts and ends exactly one batch,
                // even when many of its vertices were scaled.
                var modelGeos = this.originalPosition.Keys.Select(x => x.ModelGeometry).Distinct().ToList();
                modelGeos.ForEach(x => x.StartBatchOperation());
                foreach (var elem in this.originalPosition)
                {
                    // The position is computed from the stored original rather than the current
                    // position, so repeated redo calls give the same result instead of compounding
                    // the scale.
                    elem.Key.Position = ScaleOperation.ScaleInCoordSystem(
                        elem.Value, this.scalingFactor,
                        this.referencePoint, this.localX, this.localY, this.localZ);
                }
                modelGeos.ForEach(x => x.EndBatchOperation());
            }

            // Vertex positions are always updated, but proxy sizes are skipped when the range is
            // NoProxy.
            if (transformRange != GeometryTransformRange.NoProxy)
            {
                foreach (var elem in this.originalProxySizes)
                {
                    for (int i = 0; i < elem.Key.ProxyGeometries.Count; i++)
                    {
                        var selectedProxy = elem.Key.ProxyGeometries[i];
                        var originalSize = elem.Value[i];

                        // Like the positions, each proxy size is scaled from its stored original
                        // value.
                        selectedProxy.Size = ScaleOperation.ScaledProxySize(originalSize, this.scalingFactor);
                    }
                }
            }
            
        }

        public void Undo()
        {
            if (this.originalPosition.Count > 0)
            {
                var modelGeos = this.originalPosition.Keys.Select(x => x.ModelGeometry).Distinct().ToList();
                modelGeos.ForEach(x => x.StartBatchOperation());
                foreach (var elem in this.originalPosition)
                {
                    // The stored position is written back directly, with no inverse scale, so
                    // rounding cannot accumulate.
                    elem.Key.Position = elem.Value;
                }
                modelGeos.ForEach(x => x.EndBatchOperation());
            }

            if (transformRange != GeometryTransformRange.NoProxy)
            {
                foreach (var elem in this.originalProxySizes)
                {
                    for (int i = 0; i < elem.Key.ProxyGeometries.Count; i++)
                    {
                        var selectedProxy = elem.Key.ProxyGeometries[i];
                        var originalSize = elem.Value[i];

                        selectedProxy.Size = originalSize;
                    }
                }
            }
            
        }
    }
}
