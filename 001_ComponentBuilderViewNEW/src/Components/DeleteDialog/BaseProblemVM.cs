using ComponentBuilder.ViewNEW.Components.Calculations;
using ComponentBuilder.ViewNEW.Components.Components;
using SIMULTAN.Exceptions;
using SIMULTAN.UI;

namespace ComponentBuilder.ViewNEW.Components.DeleteDialog
{
    /// <summary>
    /// The base class that is used by problems found when trying to delete a <see cref="SIMULTAN.Data.Components.SimComponent"/>
    /// </summary>
    public abstract class BaseProblemVM : ViewModelBase
    {
        /// <summary>
        /// Solves the problem
        /// </summary>
        public abstract void Solve();
    }
}
