using SIMULTAN.Data.Assets;
using System;

namespace SIMULTAN.Projects
{
    /// <summary>
    /// Refers to a resource file of a project: by the global id of the project and the key of the resource
    /// </summary>
    public class ResourceReference
    {
        #region Properties

        /// <summary>
        /// The global id of the project the resource belongs to
        /// </summary>
        public Guid ProjectId { get; }

        /// <summary>
        /// The key of the resource
        /// </summary>
        public int ResourceIndex { get; }

        /// <summary>
        /// The resource file
        /// </summary>
        public ResourceFileEntry ResourceFile { get; }

        /// <summary>
        /// True when the file of the resource exists
        /// </summary>
        public bool Exists => this.ResourceFile != null && this.ResourceFile.Exists;

        #endregion

        /// <summary>
        /// Initializes a new instance of the ResourceReference class
        /// </summary>
        /// <param name="projectId">The global id of the project the resource belongs to</param>
        /// <param name="resourceFile">The resource file</param>
        public ResourceReference(Guid projectId, ResourceFileEntry resourceFile)
        {
            this.ProjectId = projectId;
            this.ResourceFile = resourceFile ?? throw new ArgumentNullException(nameof(resourceFile));
            this.ResourceIndex = resourceFile.Key;
        }
    }
}
