using SIMULTAN.Utils.UndoRedo;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Undo item for geometry which has been created. Undo removes the geometry from the model, redo adds it again
    /// </summary>
    public class GeometryAddUndoItem : IUndoItem
    {
        /// <summary>
        /// The created geometry (in the order of creation)
        /// </summary>
        public List<BaseGeometry> CreatedGeometry { get; }

        private GeometryModelData model;

        /// <summary>
        /// Initializes a new instance of the GeometryAddUndoItem class
        /// </summary>
        /// <param name="createdGeometry">The created geometry (in the order of creation)</param>
        /// <param name="model">The model containing the geometry</param>
        public GeometryAddUndoItem(IEnumerable<BaseGeometry> createdGeometry, GeometryModelData model)
        {
            this.CreatedGeometry = createdGeometry.ToList();
            this.model = model;
        }

        /// <summary>
        /// Makes sure that all geometry is part of the model
        /// </summary>
        /// <returns>Always Executed</returns>
        public UndoExecutionResult Execute()
        {
            Redo();
            return UndoExecutionResult.Executed;
        }

        /// <inheritdoc />
        public void Undo()
        {
            model.StartBatchOperation();
            for (int i = CreatedGeometry.Count - 1; i >= 0; i--)
                CreatedGeometry[i].RemoveFromModel();
            model.EndBatchOperation();
        }

        /// <inheritdoc />
        public void Redo()
        {
            model.StartBatchOperation();
            CreatedGeometry.ForEach(x => x.AddToModel());
            model.EndBatchOperation();
        }
    }

    /// <summary>
    /// Undo item for geometry which has been removed. Undo adds the geometry to the model again, redo removes it
    /// </summary>
    public class GeometryRemoveUndoItem : IUndoItem
    {
        private List<BaseGeometry> removedGeometry;
        private GeometryModelData model;

        /// <summary>
        /// Initializes a new instance of the GeometryRemoveUndoItem class
        /// </summary>
        /// <param name="removedGeometry">The removed geometry (containing geometry before the geometry it contains)</param>
        /// <param name="model">The model</param>
        public GeometryRemoveUndoItem(IEnumerable<BaseGeometry> removedGeometry, GeometryModelData model)
        {
            this.removedGeometry = removedGeometry.ToList();
            this.model = model;
        }

        /// <summary>
        /// Makes sure that the geometry is removed from the model
        /// </summary>
        /// <returns>Always Executed</returns>
        public UndoExecutionResult Execute()
        {
            Redo();
            return UndoExecutionResult.Executed;
        }

        /// <inheritdoc />
        public void Undo()
        {
            model.StartBatchOperation();
            for (int i = removedGeometry.Count - 1; i >= 0; i--)
                removedGeometry[i].AddToModel();
            model.EndBatchOperation();
        }

        /// <inheritdoc />
        public void Redo()
        {
            model.StartBatchOperation();
            removedGeometry.ForEach(x => x.RemoveFromModel());
            model.EndBatchOperation();
        }
    }

    /// <summary>
    /// A group of undo items which runs inside batch operations of the given models, so that the models report
    /// the changes once
    /// </summary>
    public class BatchOperationGroupUndoItem : IUndoItem
    {
        /// <summary>
        /// The grouped items
        /// </summary>
        public List<IUndoItem> Items { get; } = new List<IUndoItem>();

        private List<GeometryModelData> models;

        /// <summary>
        /// Initializes a new instance of the BatchOperationGroupUndoItem class
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="items">The items</param>
        public BatchOperationGroupUndoItem(GeometryModelData model, IEnumerable<IUndoItem> items)
        {
            this.models = new List<GeometryModelData> { model };
            this.Items.AddRange(items);
        }

        /// <summary>
        /// Initializes a new, empty instance of the BatchOperationGroupUndoItem class
        /// </summary>
        /// <param name="models">The models</param>
        public BatchOperationGroupUndoItem(IEnumerable<GeometryModelData> models)
        {
            this.models = models.ToList();
        }

        /// <inheritdoc />
        public UndoExecutionResult Execute()
        {
            models.ForEach(x => x.StartBatchOperation());
            var result = UndoExecutionResult.Executed;
            foreach (var item in Items)
            {
                var itemResult = item.Execute();
                if (itemResult == UndoExecutionResult.ChangeFailed)
                    result = UndoExecutionResult.ChangeFailed;
            }
            models.ForEach(x => x.EndBatchOperation());
            return result;
        }

        /// <inheritdoc />
        public void Undo()
        {
            models.ForEach(x => x.StartBatchOperation());
            for (int i = Items.Count - 1; i >= 0; i--)
                Items[i].Undo();
            models.ForEach(x => x.EndBatchOperation());
        }

        /// <inheritdoc />
        public void Redo()
        {
            models.ForEach(x => x.StartBatchOperation());
            Items.ForEach(x => x.Redo());
            models.ForEach(x => x.EndBatchOperation());
        }
    }

    /// <summary>
    /// Undo item which replaces the whole geometry of a model (e.g. with a cleaned up copy)
    /// </summary>
    public class ModelCompleteStateUndoItem : IUndoItem
    {
        private GeometryModelData newState;
        private GeometryModelData oldState;
        private GeometryModel model;

        /// <summary>
        /// Initializes a new instance of the ModelCompleteStateUndoItem class
        /// </summary>
        /// <param name="newState">The geometry which replaces the model's geometry</param>
        /// <param name="model">The model</param>
        public ModelCompleteStateUndoItem(GeometryModelData newState, GeometryModel model)
        {
            this.newState = newState;
            this.model = model;
        }

        /// <inheritdoc />
        public UndoExecutionResult Execute()
        {
            oldState = model.Geometry;
            model.Geometry = newState;
            return UndoExecutionResult.Executed;
        }

        /// <inheritdoc />
        public void Undo()
        {
            model.Geometry = oldState;
        }

        /// <inheritdoc />
        public void Redo()
        {
            model.Geometry = newState;
        }
    }
}
