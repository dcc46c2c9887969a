using SIMULTAN.Projects;

namespace SIMULTAN.Data.ValueMappings
{
    /// <summary>
    /// Holds the value mappings (<see cref="SimValueMapping"/>) of a project. Adding a mapping sets its
    /// <see cref="SimObjectNew{TFactory}.Factory"/> and hands out its id, removing a mapping frees both again
    /// </summary>
    public class SimValueMappingCollection : SimFactoryCollection<SimValueMapping, SimValueMappingCollection>
    {
        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimValueMappingCollection class
        /// </summary>
        /// <param name="owner">The project data this collection belongs to</param>
        public SimValueMappingCollection(ProjectData owner) : base(owner, "value mapping") { }

        #endregion
    }
}
