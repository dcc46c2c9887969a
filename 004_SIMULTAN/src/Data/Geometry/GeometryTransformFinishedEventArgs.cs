using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Event arguments for the end of an operation which transforms geometry (move, rotate, scale, ...).
    /// Handlers may switch off the steps which follow the operation
    /// </summary>
    public class GeometryTransformFinishedEventArgs : EventArgs
    {
        /// <summary>
        /// True when the transformation has been committed, False when it has been aborted
        /// </summary>
        public bool IsCommitted { get; }

        /// <summary>
        /// The geometry the transformed geometry has been snapped to, null when none
        /// </summary>
        public BaseGeometry SnapGeometry { get; }

        /// <summary>
        /// All geometry changed by the transformation
        /// </summary>
        public List<BaseGeometry> AffectedGeometry { get; }

        /// <summary>
        /// When True (default), the model is told that the operation has finished
        /// (<see cref="GeometryModelData.OnOperationFinished(IEnumerable{BaseGeometry})"/>)
        /// </summary>
        public bool InvokeOperationFinished { get; set; } = true;

        /// <summary>
        /// When True (default), an undo item is registered for the transformation
        /// </summary>
        public bool RegisterUndo { get; set; } = true;

        /// <summary>
        /// When True (default), an aborted transformation is reverted
        /// </summary>
        public bool UndoTransform { get; set; } = true;

        /// <summary>
        /// Initializes a new instance of the GeometryTransformFinishedEventArgs class
        /// </summary>
        /// <param name="isCommitted">True when the transformation has been committed</param>
        /// <param name="snapGeometry">The geometry snapped to, may be null</param>
        /// <param name="affectedGeometry">All geometry changed by the transformation</param>
        public GeometryTransformFinishedEventArgs(bool isCommitted, BaseGeometry snapGeometry, IEnumerable<BaseGeometry> affectedGeometry)
        {
            this.IsCommitted = isCommitted;
            this.SnapGeometry = snapGeometry;
            this.AffectedGeometry = affectedGeometry?.ToList() ?? new List<BaseGeometry>();
        }
    }
}
