using SIMULTAN.Data.Geometry;

namespace GeometryViewer.View.PropertyEditor.PropertyVM
{
    /// <summary>
    /// ViewModel for the <see cref="GeometryRelationsListControl"/>
    /// </summary>
    public class GeometryRelationsListVM
    {
        /// <summary>
        /// The geometry for which the relations are shown
        /// </summary>
        public BaseGeometry Geometry { get; private set; }

        /// <summary>
        /// Access to the main <see cref="MainWindowVM"/>
        /// </summary>
        public MainWindowVM MainWindowVM { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="geometry">The edited geometry</param>
        /// <param name="mainWindowVM">Access to the main <see cref="MainWindowVM"/></param>
        public GeometryRelationsListVM(BaseGeometry geometry, MainWindowVM mainWindowVM)
        {
            // Geometry has a private setter, so it is set only here and the shown code never
            // changes it.
            this.Geometry = geometry;
            this.MainWindowVM = mainWindowVM;
        }
    }
}
