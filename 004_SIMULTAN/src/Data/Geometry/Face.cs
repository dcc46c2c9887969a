using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// A planar surface bounded by an <see cref="EdgeLoop"/>, optionally with holes
    /// </summary>
    public class Face : BaseGeometry
    {
        #region Properties

        /// <summary>
        /// The outer boundary
        /// </summary>
        public EdgeLoop Boundary { get; }

        /// <summary>
        /// The holes (inner boundaries)
        /// </summary>
        public ObservableCollection<EdgeLoop> Holes { get; }

        /// <summary>
        /// The orientation of the face relative to the walking direction of its boundary.
        /// Backward flips the <see cref="Normal"/>
        /// </summary>
        public GeometricOrientation Orientation
        {
            get { return orientation; }
            set
            {
                if (orientation != value)
                {
                    orientation = value;
                    NotifyPropertyChanged(nameof(Orientation));
                    MakeConsistent(true, true);
                }
            }
        }
        private GeometricOrientation orientation;

        /// <summary>
        /// The uses of this face in volumes
        /// </summary>
        public List<PFace> PFaces { get; } = new List<PFace>();

        /// <summary>
        /// The unit normal of the face (following the boundary's walking direction and the <see cref="Orientation"/>)
        /// </summary>
        public SimVector3D Normal
        {
            get
            {
                var n = FaceAlgorithms.NormalFromLoop(Boundary);
                if (orientation == GeometricOrientation.Backward)
                    n = -n;
                return n;
            }
        }

        /// <summary>
        /// The average of the boundary vertices
        /// </summary>
        public SimPoint3D Center()
        {
            var vertices = Boundary.GetVertices();
            if (vertices.Count == 0)
                return new SimPoint3D(0, 0, 0);
            return new SimPoint3D(vertices.Average(x => x.Position.X), vertices.Average(x => x.Position.Y), vertices.Average(x => x.Position.Z));
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the Face class and adds it to the model of the layer
        /// </summary>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        /// <param name="boundary">The outer boundary</param>
        /// <param name="orientation">The orientation</param>
        /// <param name="holes">The holes, may be null</param>
        public Face(Layer layer, string name, EdgeLoop boundary, GeometricOrientation orientation = GeometricOrientation.Forward,
            IEnumerable<EdgeLoop> holes = null)
            : this(layer.Model.GetFreeId(), layer, name, boundary, orientation, holes)
        { }

        /// <summary>
        /// Initializes a new instance of the Face class with a given id and adds it to the model of the layer
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        /// <param name="boundary">The outer boundary</param>
        /// <param name="orientation">The orientation</param>
        /// <param name="holes">The holes, may be null</param>
        public Face(ulong id, Layer layer, string name, EdgeLoop boundary, GeometricOrientation orientation = GeometricOrientation.Forward,
            IEnumerable<EdgeLoop> holes = null)
            : base(id, layer, name)
        {
            this.Boundary = boundary ?? throw new ArgumentNullException(nameof(boundary));
            this.orientation = orientation;
            this.Holes = holes == null ? new ObservableCollection<EdgeLoop>() : new ObservableCollection<EdgeLoop>(holes);
            this.Holes.CollectionChanged += Holes_CollectionChanged;
            AddToModel();
        }

        #endregion

        private void Holes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsInModel)
            {
                if (e.OldItems != null)
                    foreach (EdgeLoop hole in e.OldItems)
                        hole.Faces.Remove(this);
                if (e.NewItems != null)
                    foreach (EdgeLoop hole in e.NewItems)
                        if (!hole.Faces.Contains(this))
                            hole.Faces.Add(this);
            }
            ModelGeometry?.OnTopologyChanged(this);
        }

        /// <inheritdoc />
        internal override void OnAddedToModel()
        {
            base.OnAddedToModel();
            foreach (var loop in Holes.Prepend(Boundary))
                if (!loop.Faces.Contains(this))
                    loop.Faces.Add(this);
        }

        /// <inheritdoc />
        internal override void OnRemovedFromModel()
        {
            base.OnRemovedFromModel();
            foreach (var loop in Holes.Prepend(Boundary))
                loop.Faces.Remove(this);
        }

        /// <inheritdoc />
        internal override IEnumerable<BaseGeometry> ContainingGeometry()
        {
            return PFaces.Select(x => x.Volume);
        }
    }
}
