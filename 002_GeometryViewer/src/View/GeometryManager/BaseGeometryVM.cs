using SIMULTAN.Data.Geometry;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Filters;
using SIMULTAN.Utils.UndoRedo;
using System;
using System.ComponentModel;

namespace GeometryViewer.View.GeometryManager
{
    /// <summary>
    /// A geometry in the geometry list of the geometry manager
    /// </summary>
    public class BaseGeometryVM : BaseTreeViewItemVM, IDisposable
    {
        private GeometryManagerVM parentVM;
        private bool isDisposed = false;

        /// <summary>
        /// The geometry
        /// </summary>
        public BaseGeometry Geometry { get; }

        /// <summary>
        /// The name of the geometry. Renaming is registered in the undo manager
        /// </summary>
        public string Name
        {
            get { return Geometry.Name; }
            set
            {
                if (value != Geometry.Name)
                    parentVM.UndoManager.Register(new PropertyUndoItem(Geometry, nameof(BaseGeometry.Name), value));
            }
        }

        /// <summary>
        /// True when the model allows renaming its geometry
        /// </summary>
        public bool IsNameEditable => Geometry.ModelGeometry != null &&
            Geometry.ModelGeometry.Model.Permissions.GeometryPermissions.HasFlag(GeometryOperationPermissions.RenameGeometry);

        /// <summary>
        /// Sort index of the kind of geometry: vertices first, then edges, edge loops, polylines, faces, volumes and proxies
        /// </summary>
        public int GeometryTypeSortIndex
        {
            get
            {
                switch (Geometry)
                {
                    case Vertex _: return 0;
                    case Edge _: return 1;
                    case EdgeLoop _: return 2;
                    case Polyline _: return 3;
                    case Face _: return 4;
                    case Volume _: return 5;
                    case ProxyGeometry _: return 6;
                    default: return 7;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the BaseGeometryVM class
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <param name="parentVM">The geometry manager view model</param>
        public BaseGeometryVM(BaseGeometry geometry, GeometryManagerVM parentVM)
        {
            this.Geometry = geometry;
            this.parentVM = parentVM;
            this.Geometry.PropertyChanged += this.Geometry_PropertyChanged;
        }

        /// <summary>
        /// Returns True when the geometry matches the filter. Without a filter every geometry matches
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <param name="filter">The filter, or null</param>
        /// <returns>True when the geometry matches</returns>
        public static bool IsFilterMatch(BaseGeometry geometry, IFilter filter)
        {
            return filter == null || filter.IsMatch(geometry);
        }

        private void Geometry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BaseGeometry.Name))
                NotifyPropertyChanged(nameof(Name));
        }

        /// <inheritdoc />
        public void Dispose()
        {
            if (!isDisposed)
            {
                this.Geometry.PropertyChanged -= this.Geometry_PropertyChanged;
                isDisposed = true;
            }
        }
    }
}
