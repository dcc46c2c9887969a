using System;

namespace SIMULTAN.Data.Assets
{
    /// <summary>
    /// Links a component to a resource, or to an object inside a resource (e.g. a page of a PDF document or a
    /// geometry of a geometry file)
    /// </summary>
    public class Asset
    {
        /// <summary>
        /// The resource
        /// </summary>
        public ResourceEntry Resource { get; }

        /// <summary>
        /// The key of the resource (see <see cref="ResourceEntry.Key"/>)
        /// </summary>
        public int ResourceKey => Resource.Key;

        /// <summary>
        /// The id of the object inside the resource (e.g., the page number or the geometry id). Null or empty when
        /// the whole resource is meant
        /// </summary>
        public string ContainedObjectId { get; }

        /// <summary>
        /// Initializes a new instance of the Asset class
        /// </summary>
        /// <param name="resource">The resource</param>
        /// <param name="containedObjectId">The id of the object inside the resource</param>
        public Asset(ResourceEntry resource, string containedObjectId)
        {
            if (resource == null)
                throw new ArgumentNullException(nameof(resource));

            this.Resource = resource;
            this.ContainedObjectId = containedObjectId;
        }
    }
}
