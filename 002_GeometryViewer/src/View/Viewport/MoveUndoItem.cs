using SharpDX;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Exchange.SimNetworkConnectors;
using SIMULTAN.Utils.UndoRedo;
using System.Collections.Generic;
using System.Linq;

namespace GeometryViewer.View.Viewport
{
    /// <summary>
    /// Handles the undo and redo for move operations
    /// </summary>
    public class MoveUndoItem : IUndoItem
    {
        /// <summary>
        /// Keys are the moved vertices, values their positions before the move; the final position
        /// is always value plus moveVector.
        /// </summary>
        private Dictionary<Vertex, SimPoint3D> originalPosition;
        private SimVector3D moveVector;
        private SimNetworkGeometryModelConnector simNetworkGeoConnector;

        /// <summary>
        /// Creates a new <see cref="MoveUndoItem"/>
        /// </summary>
        /// <param name="originalPosition">The original vertex positions</param>
        /// <param name="moveVector">The vector moved</param>
        public MoveUndoItem(Dictionary<Vertex, SimPoint3D> originalPosition, SimVector3D moveVector, SimNetworkGeometryModelConnector simNetworkGeoConnector = null)
        {
            this.originalPosition = originalPosition;
            this.moveVector = moveVector;
            this.simNetworkGeoConnector = simNetworkGeoConnector;
        }

        /// <summary>
        /// Not used
        /// </summary>
        /// <returns></returns>
        public UndoExecutionResult Execute()
        {
            return UndoExecutionResult.Handled;
        }

        /// <summary>
        /// Re-does the move operation to the final position
        /// </summary>
        public void Redo()
        {
            // Batching by model groups the updates so each model handles the whole move at once.
            if (this.originalPosition.Count > 0) {
                List<GeometryModelData> tfModels = this.originalPosition.Select(x => x.Key.ModelGeometry).Distinct().ToList();
                tfModels.ForEach(x => x.StartBatchOperation());

                foreach (var entry in this.originalPosition)
                    entry.Key.Position = entry.Value + this.moveVector;

                tfModels.ForEach(x => x.EndBatchOperation());
            }

            // Network connectors are refreshed after the vertex positions are set, even when the
            // dictionary is empty.
            this.simNetworkGeoConnector?.UpdateStaticConnectors(this.originalPosition.Keys.ToList());
        }

        /// <summary>
        /// Moves all original vertices back to their initial position
        /// </summary>
        public void Undo()
        {
            // Positions are set directly from stored values, so undo does not depend on the
            // current positions.
            if (this.originalPosition.Count > 0)
            {
                List<GeometryModelData> tfModels = this.originalPosition.Select(x => x.Key.ModelGeometry).Distinct().ToList();
                tfModels.ForEach(x => x.StartBatchOperation());

                foreach (var entry in this.originalPosition)
                    entry.Key.Position = entry.Value;

                tfModels.ForEach(x => x.EndBatchOperation());
            }

            this.simNetworkGeoConnector?.UpdateStaticConnectors(this.originalPosition.Keys.ToList());
        }
    }
}
