using SIMULTAN.Projects;
using System.Collections.ObjectModel;

namespace SIMULTAN.Data
{
    /// <summary>
    /// A collection (or manager) that belongs to a project and acts as factory for the objects stored in it
    /// </summary>
    public interface ISimManagedCollection
    {
        /// <summary>
        /// The project data this collection belongs to
        /// </summary>
        ProjectData ProjectData { get; }
    }

    /// <summary>
    /// Base class for the observable collections of a project that act as factory for their items
    /// </summary>
    /// <typeparam name="T">Type of the items</typeparam>
    public abstract class SimManagedCollection<T> : ObservableCollection<T>, ISimManagedCollection
    {
        #region Properties

        /// <inheritdoc />
        public ProjectData ProjectData { get; }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimManagedCollection class
        /// </summary>
        /// <param name="owner">The project data this collection belongs to</param>
        protected SimManagedCollection(ProjectData owner)
        {
            this.ProjectData = owner;
        }

        #endregion
    }
}
