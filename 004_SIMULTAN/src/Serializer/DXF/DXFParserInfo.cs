using SIMULTAN.Projects;
using System;

namespace SIMULTAN.Serializer.DXF
{
    /// <summary>
    /// Information passed to readers of library files: the project the data is read into
    /// </summary>
    public class DXFParserInfo
    {
        /// <summary>
        /// The global id of the project the data is read into
        /// </summary>
        public Guid GlobalId { get; }

        /// <summary>
        /// The project data the data is read into
        /// </summary>
        public ProjectData ProjectData { get; }

        /// <summary>
        /// Initializes a new instance of the DXFParserInfo class
        /// </summary>
        /// <param name="globalId">The global id of the project</param>
        /// <param name="projectData">The project data</param>
        public DXFParserInfo(Guid globalId, ProjectData projectData)
        {
            this.GlobalId = globalId;
            this.ProjectData = projectData;
        }
    }
}
