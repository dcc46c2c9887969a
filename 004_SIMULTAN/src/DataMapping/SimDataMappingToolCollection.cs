using SIMULTAN.Data;
using SIMULTAN.Projects;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The data mapping tools of a project
    /// </summary>
    public class SimDataMappingToolCollection : SimFactoryCollection<SimDataMappingTool, SimDataMappingToolCollection>
    {
        /// <summary>
        /// Initializes a new instance of the SimDataMappingToolCollection class
        /// </summary>
        /// <param name="owner">The project data the tools belong to</param>
        public SimDataMappingToolCollection(ProjectData owner) : base(owner, "tool") { }
    }
}
