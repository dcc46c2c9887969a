using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI.Filters;
using System.Windows;

namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// Decides which value fields are offered in a value field selection
    /// </summary>
    public interface IValueFieldFilter : IFilter<SimMultiValue>
    {
    }

    /// <summary>
    /// Lets the user choose a value field of the project
    /// </summary>
    public interface IValueFieldSelectionService
    {
        /// <summary>
        /// Asks the user for a value field
        /// </summary>
        /// <param name="filter">Decides which value fields are offered</param>
        /// <param name="owner">The window the dialog belongs to. When null, the service's own window is used</param>
        /// <returns>The chosen value field, or null when the user cancelled</returns>
        SimMultiValue SelectValueField(IValueFieldFilter filter, Window owner = null);
    }
}
