using SIMULTAN.Data.Geometry;
using SIMULTAN.Utils.UndoRedo;

namespace GeometryViewer.View.PropertyEditor.PropertyVM
{
    /// <summary>
    /// ViewModel for the <see cref="GeometryComponentsControl"/>
    /// </summary>
    public class GeometryComponentsVM
    {
        /// <summary>
        /// The geometry
        /// </summary>
        public BaseGeometry Geometry { get; }

        /// <summary>
        /// Access to the main <see cref="MainWindowVM"/>
        /// </summary>
        public MainWindowVM MainWindowVM { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="geometry">The edited geometry</param>
        /// <param name="mainWindowVM">Access to the main <see cref="MainWindowVM"/></param>
        public GeometryComponentsVM(BaseGeometry geometry, MainWindowVM mainWindowVM)
        {
            // Both values are set once here and never change afterwards.
            this.Geometry = geometry;
            this.MainWindowVM = mainWindowVM;
        }
    }
}
