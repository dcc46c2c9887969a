using SIMULTAN.Utils.UndoRedo;
using System.Collections.ObjectModel;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Undo item which moves a layer to another parent (appended at the end)
    /// </summary>
    public class LayerMoveUndoItem : IUndoItem
    {
        private Layer layer;
        private Layer oldParent;
        private Layer newParent;
        private int oldIndex;

        /// <summary>
        /// Initializes a new instance of the LayerMoveUndoItem class
        /// </summary>
        /// <param name="layer">The layer</param>
        /// <param name="oldParent">The current parent, null for root layers</param>
        /// <param name="newParent">The new parent, null to make the layer a root layer</param>
        public LayerMoveUndoItem(Layer layer, Layer oldParent, Layer newParent)
        {
            this.layer = layer;
            this.oldParent = oldParent;
            this.newParent = newParent;
        }

        internal static ObservableCollection<Layer> Children(Layer layer, Layer parent)
        {
            return parent == null ? layer.Model.Layers : parent.Layers;
        }

        /// <inheritdoc />
        public UndoExecutionResult Execute()
        {
            //A layer can not become a child of itself or of one of its children
            for (var p = newParent; p != null; p = p.Parent)
                if (p == layer)
                    return UndoExecutionResult.ChangeFailed;
            oldIndex = Children(layer, oldParent).IndexOf(layer);
            Redo();
            return UndoExecutionResult.Executed;
        }

        /// <inheritdoc />
        public void Undo()
        {
            Children(layer, newParent).Remove(layer);
            Children(layer, oldParent).Insert(oldIndex, layer);
        }

        /// <inheritdoc />
        public void Redo()
        {
            Children(layer, oldParent).Remove(layer);
            Children(layer, newParent).Add(layer);
        }
    }

    /// <summary>
    /// Undo item which moves a layer to a position in the children of a (possibly other) parent
    /// </summary>
    public class LayerReorderUndoItem : IUndoItem
    {
        private Layer layer;
        private Layer oldParent;
        private Layer newParent;
        private int newIndex;

        /// <summary>
        /// The position of the layer before the move
        /// </summary>
        public int OldPos { get; }

        /// <summary>
        /// Initializes a new instance of the LayerReorderUndoItem class
        /// </summary>
        /// <param name="layer">The layer</param>
        /// <param name="oldParent">The current parent, null for root layers</param>
        /// <param name="oldIndex">The current position</param>
        /// <param name="newParent">The new parent, null for root layers</param>
        /// <param name="newIndex">The new position (in the children after the layer has been removed)</param>
        public LayerReorderUndoItem(Layer layer, Layer oldParent, int oldIndex, Layer newParent, int newIndex)
        {
            this.layer = layer;
            this.oldParent = oldParent;
            this.OldPos = oldIndex;
            this.newParent = newParent;
            this.newIndex = newIndex;
        }

        /// <inheritdoc />
        public UndoExecutionResult Execute()
        {
            for (var p = newParent; p != null; p = p.Parent)
                if (p == layer)
                    return UndoExecutionResult.ChangeFailed;
            Redo();
            return UndoExecutionResult.Executed;
        }

        /// <inheritdoc />
        public void Undo()
        {
            LayerMoveUndoItem.Children(layer, newParent).Remove(layer);
            var target = LayerMoveUndoItem.Children(layer, oldParent);
            target.Insert(System.Math.Min(OldPos, target.Count), layer);
        }

        /// <inheritdoc />
        public void Redo()
        {
            LayerMoveUndoItem.Children(layer, oldParent).Remove(layer);
            var target = LayerMoveUndoItem.Children(layer, newParent);
            target.Insert(System.Math.Max(0, System.Math.Min(newIndex, target.Count)), layer);
        }
    }
}
