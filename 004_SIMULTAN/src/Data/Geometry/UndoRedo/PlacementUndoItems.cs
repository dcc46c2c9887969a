using SIMULTAN.Data.Components;
using SIMULTAN.Utils.UndoRedo;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Undo item which attaches a component to a geometry
    /// </summary>
    public class AddPlacementUndoItem : IUndoItem
    {
        private BaseGeometry geometry;
        private SimComponent component;
        private bool created;

        /// <summary>
        /// Initializes a new instance of the AddPlacementUndoItem class
        /// </summary>
        /// <param name="geometry">The geometry (its model has to be registered in a project)</param>
        /// <param name="component">The component</param>
        public AddPlacementUndoItem(BaseGeometry geometry, SimComponent component)
        {
            this.geometry = geometry;
            this.component = component;
        }

        /// <inheritdoc />
        public UndoExecutionResult Execute()
        {
            var exchange = geometry.ModelGeometry?.Model?.Exchange;
            if (exchange == null)
                return UndoExecutionResult.ChangeFailed;
            created = !exchange.Associate(component, geometry).Item2;
            return created ? UndoExecutionResult.Executed : UndoExecutionResult.ChangeSkipped;
        }

        /// <inheritdoc />
        public void Undo()
        {
            if (created)
                geometry.ModelGeometry.Model.Exchange.Disassociate(component, geometry);
        }

        /// <inheritdoc />
        public void Redo()
        {
            if (created)
                geometry.ModelGeometry.Model.Exchange.Associate(component, geometry);
        }
    }

    /// <summary>
    /// Undo item which removes a geometry placement from its instance (and the instance when it has no other placements)
    /// </summary>
    public class RemovePlacementUndoItem : IUndoItem
    {
        private SimInstancePlacementGeometry placement;
        private SimComponentInstance instance;
        private SimComponent component;
        private bool removedInstance;

        /// <summary>
        /// Initializes a new instance of the RemovePlacementUndoItem class
        /// </summary>
        /// <param name="placement">The placement</param>
        public RemovePlacementUndoItem(SimInstancePlacementGeometry placement)
        {
            this.placement = placement;
        }

        /// <inheritdoc />
        public UndoExecutionResult Execute()
        {
            instance = placement.Instance;
            if (instance == null)
                return UndoExecutionResult.ChangeSkipped;
            component = instance.Component;
            Redo();
            return UndoExecutionResult.Executed;
        }

        /// <inheritdoc />
        public void Undo()
        {
            if (removedInstance)
                component.Instances.Add(instance);
            instance.Placements.Add(placement);
        }

        /// <inheritdoc />
        public void Redo()
        {
            instance.Placements.Remove(placement);
            removedInstance = instance.Placements.Count == 0 && component != null;
            if (removedInstance)
                component.Instances.Remove(instance);
        }
    }
}
