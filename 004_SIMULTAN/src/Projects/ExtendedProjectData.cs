using SIMULTAN.Utils;
using System.ComponentModel;

namespace SIMULTAN.Projects
{
    /// <summary>
    /// The project data the program works with: one instance holds the managers of the currently loaded project
    /// </summary>
    public class ExtendedProjectData : ProjectData
    {
        /// <summary>
        /// Initializes a new instance of the ExtendedProjectData class with empty managers
        /// </summary>
        /// <param name="synchronizationContext">Synchronizes calls from background threads</param>
        /// <param name="dispatcherTimerFactory">Creates the timers used by the managers</param>
        public ExtendedProjectData(ISynchronizeInvoke synchronizationContext, IDispatcherTimerFactory dispatcherTimerFactory)
            : base(synchronizationContext, dispatcherTimerFactory)
        {
        }
    }
}
