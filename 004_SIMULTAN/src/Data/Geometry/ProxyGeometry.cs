using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// A triangle mesh (e.g. a cube or an imported model) placed at a vertex. The mesh is given in local coordinates
    /// and is scaled by <see cref="Size"/>, rotated by <see cref="Rotation"/> and moved to the vertex position
    /// </summary>
    public class ProxyGeometry : BaseGeometry
    {
        #region Properties

        /// <summary>
        /// The vertex the proxy is attached to
        /// </summary>
        public Vertex Vertex { get; internal set; }

        /// <summary>
        /// The scaling of the mesh along the local axes
        /// </summary>
        public SimVector3D Size
        {
            get { return size; }
            set
            {
                if (size != value)
                {
                    size = value;
                    NotifyPropertyChanged(nameof(Size));
                    NotifyGeometryChanged();
                }
            }
        }
        private SimVector3D size = new SimVector3D(1, 1, 1);

        /// <summary>
        /// The rotation of the mesh
        /// </summary>
        public SimQuaternion Rotation
        {
            get { return rotation; }
            set
            {
                if (rotation != value)
                {
                    rotation = value;
                    NotifyPropertyChanged(nameof(Rotation));
                    NotifyPropertyChanged(nameof(EulerAngles));
                    NotifyGeometryChanged();
                }
            }
        }
        private SimQuaternion rotation = SimQuaternion.Identity;

        /// <summary>
        /// The rotation as Euler angles in degrees (X = rotation around the x-axis, Y = around the y-axis, Z = around the z-axis,
        /// applied in the order Z, X, Y)
        /// </summary>
        public SimVector3D EulerAngles
        {
            get { return ToEulerAngles(rotation); }
            set { Rotation = FromEulerAngles(value); }
        }

        /// <summary>
        /// The positions of the mesh in local coordinates
        /// </summary>
        public List<SimPoint3D> Positions { get; set; } = new List<SimPoint3D>();
        /// <summary>
        /// The normals of the mesh in local coordinates (one per position)
        /// </summary>
        public List<SimVector3D> Normals { get; set; } = new List<SimVector3D>();
        /// <summary>
        /// The triangle indices (three per triangle) into <see cref="Positions"/>
        /// </summary>
        public List<int> Indices { get; set; } = new List<int>();

        /// <summary>
        /// The transformation from local coordinates into model coordinates (scaling, rotation, translation to the vertex)
        /// </summary>
        public SimMatrix3D Transformation
        {
            get
            {
                SimMatrix3D m = SimMatrix3D.Identity;
                m.Scale(size);
                m.Rotate(rotation);
                m.Translate((SimVector3D)Vertex.Position);
                return m;
            }
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the ProxyGeometry class and adds it to the model of the layer
        /// </summary>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        /// <param name="vertex">The vertex the proxy is attached to</param>
        public ProxyGeometry(Layer layer, string name, Vertex vertex)
            : this(layer.Model.GetFreeId(), layer, name, vertex)
        { }

        /// <summary>
        /// Initializes a new instance of the ProxyGeometry class with a given id and adds it to the model of the layer
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        /// <param name="vertex">The vertex the proxy is attached to</param>
        public ProxyGeometry(ulong id, Layer layer, string name, Vertex vertex)
            : base(id, layer, name)
        {
            this.Vertex = vertex ?? throw new ArgumentNullException(nameof(vertex));
            AddToModel();
        }

        #endregion

        /// <inheritdoc />
        internal override void OnAddedToModel()
        {
            base.OnAddedToModel();
            if (!Vertex.ProxyGeometries.Contains(this))
                Vertex.ProxyGeometries.Add(this);
        }

        /// <inheritdoc />
        internal override void OnRemovedFromModel()
        {
            base.OnRemovedFromModel();
            Vertex.ProxyGeometries.Remove(this);
        }

        /// <inheritdoc />
        internal override IEnumerable<BaseGeometry> ContainingGeometry()
        {
            return Enumerable.Empty<BaseGeometry>();
        }

        private static SimQuaternion FromEulerAngles(SimVector3D angles)
        {
            var qx = new SimQuaternion(new SimVector3D(1, 0, 0), angles.X);
            var qy = new SimQuaternion(new SimVector3D(0, 1, 0), angles.Y);
            var qz = new SimQuaternion(new SimVector3D(0, 0, 1), angles.Z);
            return qy * qx * qz;
        }

        private static SimVector3D ToEulerAngles(SimQuaternion q)
        {
            //Inverse of FromEulerAngles (R = Ry * Rx * Rz)
            double x = q.X, y = q.Y, z = q.Z, w = q.W;
            double sinX = 2 * (w * x - y * z);
            sinX = Math.Max(-1, Math.Min(1, sinX));
            double ax = Math.Asin(sinX);
            double ay = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
            double az = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
            const double toDeg = 180.0 / Math.PI;
            return new SimVector3D(ax * toDeg, ay * toDeg, az * toDeg);
        }
    }
}
