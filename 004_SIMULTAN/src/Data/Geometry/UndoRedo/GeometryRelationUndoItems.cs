using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Utils.UndoRedo;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Undo item which adds a geometry relation to a collection
    /// </summary>
    public class AddGeometryRelationUndoItem : IUndoItem
    {
        private SimGeometryRelation relation;
        private SimGeometryRelationCollection collection;

        /// <summary>
        /// Initializes a new instance of the AddGeometryRelationUndoItem class
        /// </summary>
        /// <param name="relation">The relation</param>
        /// <param name="collection">The collection the relation is added to</param>
        public AddGeometryRelationUndoItem(SimGeometryRelation relation, SimGeometryRelationCollection collection)
        {
            this.relation = relation;
            this.collection = collection;
        }

        /// <inheritdoc />
        public UndoExecutionResult Execute()
        {
            Redo();
            return UndoExecutionResult.Executed;
        }

        /// <inheritdoc />
        public void Undo()
        {
            collection.Remove(relation);
        }

        /// <inheritdoc />
        public void Redo()
        {
            collection.Add(relation);
        }
    }

    /// <summary>
    /// Undo item which removes a geometry relation from its collection
    /// </summary>
    public class RemoveGeometryRelationUndoItem : IUndoItem
    {
        private SimGeometryRelation relation;
        private SimGeometryRelationCollection collection;
        private int index;

        /// <summary>
        /// Initializes a new instance of the RemoveGeometryRelationUndoItem class
        /// </summary>
        /// <param name="relation">The relation (has to be part of a collection)</param>
        public RemoveGeometryRelationUndoItem(SimGeometryRelation relation)
        {
            this.relation = relation;
            this.collection = relation.Factory;
        }

        /// <inheritdoc />
        public UndoExecutionResult Execute()
        {
            if (collection == null || !collection.Contains(relation))
                return UndoExecutionResult.ChangeSkipped;
            Redo();
            return UndoExecutionResult.Executed;
        }

        /// <inheritdoc />
        public void Undo()
        {
            collection.Insert(index, relation);
        }

        /// <inheritdoc />
        public void Redo()
        {
            index = collection.IndexOf(relation);
            collection.RemoveAt(index);
        }
    }

    /// <summary>
    /// Undo item which points the source or the target of a relation to another geometry
    /// </summary>
    public class RetargetGeometryRelationUndoItem : IUndoItem
    {
        /// <summary>
        /// The end of the relation which is changed
        /// </summary>
        public enum TargetProperty
        {
            /// <summary>
            /// The source of the relation
            /// </summary>
            Source,
            /// <summary>
            /// The target of the relation
            /// </summary>
            Target,
        }

        private SimGeometryRelation relation;
        private SimBaseGeometryReference newReference;
        private SimBaseGeometryReference oldReference;
        private TargetProperty property;

        /// <summary>
        /// Initializes a new instance of the RetargetGeometryRelationUndoItem class
        /// </summary>
        /// <param name="relation">The relation</param>
        /// <param name="newReference">The new geometry of the changed end</param>
        /// <param name="property">Which end is changed</param>
        public RetargetGeometryRelationUndoItem(SimGeometryRelation relation, SimBaseGeometryReference newReference, TargetProperty property)
        {
            this.relation = relation;
            this.newReference = newReference;
            this.property = property;
        }

        /// <inheritdoc />
        public UndoExecutionResult Execute()
        {
            oldReference = property == TargetProperty.Source ? relation.Source : relation.Target;
            Redo();
            return UndoExecutionResult.Executed;
        }

        /// <inheritdoc />
        public void Undo()
        {
            Set(oldReference);
        }

        /// <inheritdoc />
        public void Redo()
        {
            Set(newReference);
        }

        private void Set(SimBaseGeometryReference reference)
        {
            if (property == TargetProperty.Source)
                relation.Source = reference;
            else
                relation.Target = reference;
        }
    }

    /// <summary>
    /// Undo item which changes the type of a relation
    /// </summary>
    public class SetGeometryRelationTypeUndoItem : IUndoItem
    {
        private SimGeometryRelation relation;
        private SimTaxonomyEntry newType;
        private SimTaxonomyEntryReference oldType;

        /// <summary>
        /// Initializes a new instance of the SetGeometryRelationTypeUndoItem class
        /// </summary>
        /// <param name="relation">The relation</param>
        /// <param name="relationType">The new type, null for an untyped relation</param>
        public SetGeometryRelationTypeUndoItem(SimGeometryRelation relation, SimTaxonomyEntry relationType)
        {
            this.relation = relation;
            this.newType = relationType;
        }

        /// <inheritdoc />
        public UndoExecutionResult Execute()
        {
            oldType = relation.RelationType;
            Redo();
            return UndoExecutionResult.Executed;
        }

        /// <inheritdoc />
        public void Undo()
        {
            relation.RelationType = oldType;
        }

        /// <inheritdoc />
        public void Redo()
        {
            relation.RelationType = newType == null ? null : new SimTaxonomyEntryReference(newType);
        }
    }
}
