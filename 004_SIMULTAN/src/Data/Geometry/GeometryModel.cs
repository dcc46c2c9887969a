using SIMULTAN.Data.Assets;
using SIMULTAN.Exchange;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Event arguments for the <see cref="GeometryModel.Replaced"/> event
    /// </summary>
    public class GeometryModelReplacedEventArgs : EventArgs
    {
        /// <summary>
        /// The geometry before the replacement
        /// </summary>
        public GeometryModelData OldGeometry { get; }
        /// <summary>
        /// The geometry after the replacement
        /// </summary>
        public GeometryModelData NewGeometry { get; }

        /// <summary>
        /// Initializes a new instance of the GeometryModelReplacedEventArgs class
        /// </summary>
        /// <param name="oldGeometry">The geometry before the replacement</param>
        /// <param name="newGeometry">The geometry after the replacement</param>
        public GeometryModelReplacedEventArgs(GeometryModelData oldGeometry, GeometryModelData newGeometry)
        {
            this.OldGeometry = oldGeometry;
            this.NewGeometry = newGeometry;
        }
    }

    /// <summary>
    /// Handler for the <see cref="GeometryModel.Replaced"/> event
    /// </summary>
    /// <param name="sender">The model</param>
    /// <param name="e">The event arguments</param>
    public delegate void GeometryModelReplacedEventHandler(object sender, GeometryModelReplacedEventArgs e);

    /// <summary>
    /// A geometry model stored in a geometry file (.simgeo): its geometry, the models linked into it and
    /// the connection to the components
    /// </summary>
    public partial class GeometryModel : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The name of the model
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    NotifyPropertyChanged(nameof(Name));
                }
            }
        }
        private string name;

        /// <summary>
        /// The file the model is stored in
        /// </summary>
        public ResourceFileEntry File
        {
            get { return file; }
            set
            {
                if (file != value)
                {
                    file = value;
                    NotifyPropertyChanged(nameof(File));
                }
            }
        }
        private ResourceFileEntry file;

        /// <summary>
        /// Which operations are allowed on this model
        /// </summary>
        public OperationPermission Permissions { get; }

        /// <summary>
        /// The geometry of the model. Setting a new geometry invokes <see cref="Replaced"/>
        /// </summary>
        public GeometryModelData Geometry
        {
            get { return geometry; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(nameof(value));
                if (geometry != value)
                {
                    var old = geometry;
                    if (old != null)
                        old.Model = null;
                    geometry = value;
                    geometry.Model = this;
                    NotifyPropertyChanged(nameof(Geometry));
                    Replaced?.Invoke(this, new GeometryModelReplacedEventArgs(old, geometry));
                }
            }
        }
        private GeometryModelData geometry;

        /// <summary>
        /// Models which are linked into (shown together with) this model
        /// </summary>
        public ObservableCollection<GeometryModel> LinkedModels { get; } = new ObservableCollection<GeometryModel>();

        /// <summary>
        /// The connection between this model's geometry and the components. Set when the model is registered in a project
        /// </summary>
        public ComponentGeometryExchange Exchange
        {
            get { return exchange; }
            internal set
            {
                exchange = value;
                NotifyPropertyChanged(nameof(Exchange));
            }
        }
        private ComponentGeometryExchange exchange;

        /// <summary>
        /// Distance below which two points are treated as equal by the clean-up algorithms
        /// </summary>
        public double CleanupTolerance
        {
            get { return cleanupTolerance; }
            set
            {
                if (cleanupTolerance != value)
                {
                    cleanupTolerance = value;
                    NotifyPropertyChanged(nameof(CleanupTolerance));
                }
            }
        }
        private double cleanupTolerance = 0.001;

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes the <see cref="PropertyChanged"/> event
        /// </summary>
        /// <param name="property">The name of the property</param>
        protected void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// Invoked when the <see cref="Geometry"/> is replaced by another <see cref="GeometryModelData"/>
        /// </summary>
        public event GeometryModelReplacedEventHandler Replaced;

        #endregion

        /// <summary>
        /// Initializes a new instance of the GeometryModel class
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="file">The file the model is stored in</param>
        /// <param name="permissions">The allowed operations</param>
        /// <param name="geometry">The geometry</param>
        public GeometryModel(string name, ResourceFileEntry file, OperationPermission permissions, GeometryModelData geometry)
        {
            if (geometry == null)
                throw new ArgumentNullException(nameof(geometry));
            if (geometry.Model != null)
                throw new ArgumentException("The geometry already belongs to another model", nameof(geometry));
            this.name = name;
            this.file = file;
            this.Permissions = permissions ?? OperationPermission.None;
            this.geometry = geometry;
            geometry.Model = this;
        }
    }
}
