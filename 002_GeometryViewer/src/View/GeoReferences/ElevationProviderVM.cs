/*
 * Wraps one elevation provider for display, exposing its display name and the command passed in to
 * select it.
 */
using SIMULTAN.Utils.ElevationProvider;
using System.Windows.Input;

namespace GeometryViewer.View.GeoReferences
{
    public class ElevationProviderVM
    {
        public IElevationProvider ElevationProvider { get; }

        /// <summary>
        /// Computed from the provider on each read, not cached.
        /// </summary>
        public string DisplayName => ElevationProvider.GetDisplayName();

        public ICommand SelectCommand { get; }

        public ElevationProviderVM(IElevationProvider elevationProvider, ICommand command)
        {
            this.ElevationProvider = elevationProvider;
            this.SelectCommand = command;
        }
    }
}
