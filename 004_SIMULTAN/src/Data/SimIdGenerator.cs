using System;
using System.Collections.Generic;

namespace SIMULTAN.Data
{
    /// <summary>
    /// Hands out the ids of the data objects of the projects and finds objects by their id
    /// </summary>
    public class SimIdGenerator
    {
        #region Fields

        /// <summary>
        /// The ids in use in one location (project)
        /// </summary>
        private class LocationEntry
        {
            /// <summary>
            /// The highest local id handed out or reserved
            /// </summary>
            internal long LastId;
            /// <summary>
            /// The objects by their local id
            /// </summary>
            internal Dictionary<long, SimObjectNew> Objects = new Dictionary<long, SimObjectNew>();
        }

        private Dictionary<Guid, LocationEntry> locations = new Dictionary<Guid, LocationEntry>();

        #endregion

        /// <summary>
        /// Assigns a new, unused id in the given location to the object
        /// </summary>
        /// <param name="obj">The object which receives the id</param>
        /// <param name="location">The location (project) the object belongs to</param>
        /// <returns>The new id</returns>
        public SimId NextId(SimObjectNew obj, IReferenceLocation location)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));

            var entry = GetLocation(location != null ? location.GlobalID : Guid.Empty);
            entry.LastId++;
            var id = new SimId(location, entry.LastId);
            entry.Objects.Add(id.LocalId, obj);

            obj.Id = id;
            return id;
        }

        /// <summary>
        /// Registers an object with an id it already has (e.g., loaded from a file). Later calls of
        /// <see cref="NextId(SimObjectNew, IReferenceLocation)"/> hand out larger ids only
        /// </summary>
        /// <param name="obj">The object</param>
        /// <param name="id">The id of the object</param>
        /// <exception cref="ArgumentException">Thrown when the id is already used by another object</exception>
        public void Reserve(SimObjectNew obj, SimId id)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));

            var entry = GetLocation(id.GlobalId);
            if (entry.Objects.TryGetValue(id.LocalId, out var existing) && existing != obj)
                throw new ArgumentException(string.Format("Id {0} is already in use", id));

            entry.Objects[id.LocalId] = obj;
            entry.LastId = Math.Max(entry.LastId, id.LocalId);

            obj.Id = id;
        }

        /// <summary>
        /// Frees the id of an object. The object keeps its global and local id, but loses its location
        /// </summary>
        /// <param name="obj">The object</param>
        public void Remove(SimObjectNew obj)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));

            if (locations.TryGetValue(obj.Id.GlobalId, out var entry) &&
                entry.Objects.TryGetValue(obj.Id.LocalId, out var existing) && existing == obj)
            {
                entry.Objects.Remove(obj.Id.LocalId);
                obj.Id = new SimId(obj.Id.GlobalId, obj.Id.LocalId);
            }
        }

        /// <summary>
        /// Returns the object with the given id
        /// </summary>
        /// <typeparam name="T">Expected type of the object</typeparam>
        /// <param name="id">The id of the object</param>
        /// <returns>The object, or null when no object of type T has this id</returns>
        public T GetById<T>(SimId id) where T : SimObjectNew
        {
            if (locations.TryGetValue(id.GlobalId, out var entry) && entry.Objects.TryGetValue(id.LocalId, out var obj))
                return obj as T;
            return null;
        }

        private LocationEntry GetLocation(Guid globalId)
        {
            if (!locations.TryGetValue(globalId, out var entry))
            {
                entry = new LocationEntry();
                locations.Add(globalId, entry);
            }
            return entry;
        }
    }
}
