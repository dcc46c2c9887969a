using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using System.ComponentModel;

namespace GeometryViewer.View.PropertyEditor
{
    /// <summary>
    /// A base view model for geometry properties in the <see cref="PropertyEditorControl"/>
    /// </summary>
    public abstract class BaseGeometryPropertyVM : ViewModelBase
    {
        /// <summary>
        /// The main model containing the geometry
        /// </summary>
        [Browsable(false)]
        public abstract GeometryModelData Model { get; }
        /// <summary>
        /// The selected geometry
        /// </summary>
        [Browsable(false)]
        public abstract BaseGeometry Geometry { get; }
    }
}
