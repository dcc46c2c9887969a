using System;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Identifies a geometry by project, geometry file and geometry id. Stays valid when the geometry file is not loaded
    /// </summary>
    public class SimBaseGeometryReference : IEquatable<SimBaseGeometryReference>
    {
        /// <summary>
        /// The global id of the project the geometry file belongs to
        /// </summary>
        public Guid ProjectId { get; }
        /// <summary>
        /// The resource key of the geometry file
        /// </summary>
        public int FileId { get; }
        /// <summary>
        /// The id of the geometry in the file
        /// </summary>
        public ulong BaseGeometryId { get; }

        /// <summary>
        /// Initializes a new instance of the SimBaseGeometryReference class
        /// </summary>
        /// <param name="projectId">The global id of the project</param>
        /// <param name="fileId">The resource key of the geometry file</param>
        /// <param name="baseGeometryId">The id of the geometry</param>
        public SimBaseGeometryReference(Guid projectId, int fileId, ulong baseGeometryId)
        {
            this.ProjectId = projectId;
            this.FileId = fileId;
            this.BaseGeometryId = baseGeometryId;
        }

        /// <summary>
        /// Initializes a new instance of the SimBaseGeometryReference class pointing to a geometry
        /// </summary>
        /// <param name="projectId">The global id of the project</param>
        /// <param name="geometry">The geometry (has to belong to a model stored in a file)</param>
        public SimBaseGeometryReference(Guid projectId, BaseGeometry geometry)
            : this(projectId, geometry.ModelGeometry.Model.File.Key, geometry.Id)
        { }

        /// <summary>
        /// Returns True when the reference points to the geometry
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <returns>True when file and id match</returns>
        internal bool Refers(BaseGeometry geometry)
        {
            var file = geometry.ModelGeometry?.Model?.File;
            return file != null && file.Key == FileId && geometry.Id == BaseGeometryId;
        }

        /// <inheritdoc />
        public bool Equals(SimBaseGeometryReference other)
        {
            return other != null && other.ProjectId == ProjectId && other.FileId == FileId && other.BaseGeometryId == BaseGeometryId;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as SimBaseGeometryReference);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return (ProjectId, FileId, BaseGeometryId).GetHashCode();
        }
    }
}
