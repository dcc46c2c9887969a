using System;

namespace SIMULTAN.Data.Taxonomy
{
    /// <summary>
    /// A reference to a <see cref="SimTaxonomyEntry"/>, e.g., from a parameter, a slot or a resource tag.
    /// The owner of the reference may register a delete action to learn when the entry is removed from its taxonomy.
    /// </summary>
    public class SimTaxonomyEntryReference
    {
        #region Properties

        /// <summary>
        /// The referenced entry. Null when the reference has not been resolved yet (see <see cref="TaxonomyEntryId"/>)
        /// or when the entry has been deleted
        /// </summary>
        public SimTaxonomyEntry Target { get; private set; }

        /// <summary>
        /// The id of the referenced entry. While loading, references only know the id until they are resolved
        /// </summary>
        public SimId TaxonomyEntryId => Target != null ? Target.Id : unresolvedId;
        private SimId unresolvedId;

        private Action<SimTaxonomyEntry> deleteAction;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimTaxonomyEntryReference class
        /// </summary>
        /// <param name="target">The referenced entry</param>
        public SimTaxonomyEntryReference(SimTaxonomyEntry target)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            this.Target = target;
        }

        /// <summary>
        /// Initializes a new instance of the SimTaxonomyEntryReference class which references the same entry as
        /// another reference. The delete action is not copied.
        /// </summary>
        /// <param name="original">The reference to copy</param>
        public SimTaxonomyEntryReference(SimTaxonomyEntryReference original)
        {
            if (original == null)
                throw new ArgumentNullException(nameof(original));
            this.Target = original.Target;
            this.unresolvedId = original.unresolvedId;
        }

        /// <summary>
        /// Initializes a new instance of the SimTaxonomyEntryReference class which only knows the id of the entry
        /// (used while loading). Call <see cref="RestoreReferences(SimTaxonomyCollection)"/> to resolve it.
        /// </summary>
        /// <param name="taxonomyEntryId">The id of the referenced entry</param>
        public SimTaxonomyEntryReference(SimId taxonomyEntryId)
        {
            this.unresolvedId = taxonomyEntryId;
        }

        #endregion

        /// <summary>
        /// Sets the action which is called when the referenced entry is removed from its taxonomy.
        /// Replaces an earlier action.
        /// </summary>
        /// <param name="deleteAction">Called with the deleted entry</param>
        public void SetDeleteAction(Action<SimTaxonomyEntry> deleteAction)
        {
            this.deleteAction = deleteAction;
            if (Target != null)
            {
                if (deleteAction != null)
                    Target.References.Add(this);
                else
                    Target.References.Remove(this);
            }
        }

        /// <summary>
        /// Removes the delete action, e.g., when the owner of the reference is deleted or the reference replaced
        /// </summary>
        public void RemoveDeleteAction()
        {
            SetDeleteAction(null);
        }

        /// <summary>
        /// Resolves a reference that only knows the id of its entry (see <see cref="TaxonomyEntryId"/>)
        /// </summary>
        /// <param name="taxonomies">The taxonomies of the project which contains the entry</param>
        /// <returns>True when the entry was found (or the reference was resolved before), otherwise False</returns>
        public bool RestoreReferences(SimTaxonomyCollection taxonomies)
        {
            if (Target != null)
                return true;

            var idGenerator = taxonomies?.ProjectData?.IdGenerator;
            if (idGenerator == null)
                return false;

            var globalId = unresolvedId.GlobalId != Guid.Empty || taxonomies.ProjectData.Owner == null ?
                unresolvedId.GlobalId : taxonomies.ProjectData.Owner.GlobalID;
            var entry = idGenerator.GetById<SimTaxonomyEntry>(new SimId(globalId, unresolvedId.LocalId));
            if (entry == null)
                return false;

            Target = entry;
            if (deleteAction != null)
                Target.References.Add(this);
            return true;
        }

        /// <summary>
        /// Called by the entry when it is removed from its taxonomy
        /// </summary>
        internal void OnTargetDeleted()
        {
            var target = Target;
            target.References.Remove(this);
            unresolvedId = target.Id;
            Target = null;
            deleteAction?.Invoke(target);
        }

        #region Equality

        /// <summary>
        /// Returns True when the other object is a reference to the same entry
        /// </summary>
        /// <param name="obj">The object to compare with</param>
        /// <returns>True when both reference the same entry</returns>
        public override bool Equals(object obj)
        {
            if (obj is SimTaxonomyEntryReference other)
            {
                if (Target != null || other.Target != null)
                    return Target == other.Target;
                return unresolvedId == other.unresolvedId;
            }
            return false;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return Target != null ? Target.GetHashCode() : unresolvedId.GetHashCode();
        }

        /// <summary>
        /// Returns True when both references are null or reference the same entry (see <see cref="Equals(object)"/>)
        /// </summary>
        public static bool operator ==(SimTaxonomyEntryReference lhs, SimTaxonomyEntryReference rhs)
        {
            return Equals(lhs, rhs);
        }
        /// <summary>
        /// Returns True when the references reference different entries (see <see cref="Equals(object)"/>)
        /// </summary>
        public static bool operator !=(SimTaxonomyEntryReference lhs, SimTaxonomyEntryReference rhs)
        {
            return !Equals(lhs, rhs);
        }

        #endregion
    }
}
