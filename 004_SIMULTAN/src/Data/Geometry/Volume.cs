using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// A closed space bounded by faces
    /// </summary>
    public class Volume : BaseGeometry
    {
        #region Properties

        /// <summary>
        /// The faces bounding the volume. Changing the collection recalculates the orientations
        /// </summary>
        public ObservableCollection<PFace> Faces { get; }

        /// <summary>
        /// True when every edge of the volume is used by exactly two faces which walk it in opposite directions
        /// </summary>
        public bool IsConsistentOriented { get; private set; }

        /// <summary>
        /// The average of the vertices of the volume
        /// </summary>
        public SimPoint3D Center()
        {
            var vertices = Faces.SelectMany(x => x.Face.Boundary.GetVertices()).Distinct().ToList();
            if (vertices.Count == 0)
                return new SimPoint3D(0, 0, 0);
            return new SimPoint3D(vertices.Average(x => x.Position.X), vertices.Average(x => x.Position.Y), vertices.Average(x => x.Position.Z));
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the Volume class and adds it to the model of the layer
        /// </summary>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        /// <param name="faces">The bounding faces</param>
        public Volume(Layer layer, string name, IEnumerable<Face> faces)
            : this(layer.Model.GetFreeId(), layer, name, faces)
        { }

        /// <summary>
        /// Initializes a new instance of the Volume class with a given id and adds it to the model of the layer
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        /// <param name="faces">The bounding faces</param>
        public Volume(ulong id, Layer layer, string name, IEnumerable<Face> faces)
            : base(id, layer, name)
        {
            if (faces == null)
                throw new ArgumentNullException(nameof(faces));
            this.Faces = new ObservableCollection<PFace>(faces.Select(x => new PFace(x, this, GeometricOrientation.Undefined)));
            UpdateOrientations();
            this.Faces.CollectionChanged += Faces_CollectionChanged;
            AddToModel();
        }

        #endregion

        private void Faces_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsInModel)
            {
                if (e.OldItems != null)
                    foreach (PFace pf in e.OldItems)
                        pf.Face.PFaces.Remove(pf);
                if (e.NewItems != null)
                    foreach (PFace pf in e.NewItems)
                        if (!pf.Face.PFaces.Contains(pf))
                            pf.Face.PFaces.Add(pf);
            }
            UpdateOrientations();
            ModelGeometry?.OnTopologyChanged(this);
        }

        /// <inheritdoc />
        internal override void OnAddedToModel()
        {
            base.OnAddedToModel();
            foreach (var pf in Faces)
                if (!pf.Face.PFaces.Contains(pf))
                    pf.Face.PFaces.Add(pf);
        }

        /// <inheritdoc />
        internal override void OnRemovedFromModel()
        {
            base.OnRemovedFromModel();
            foreach (var pf in Faces)
                pf.Face.PFaces.Remove(pf);
        }

        /// <inheritdoc />
        public override void MakeConsistent(bool notifyGeometryChanged = true, bool propagate = true)
        {
            UpdateOrientations();
            base.MakeConsistent(notifyGeometryChanged, propagate);
        }

        /// <inheritdoc />
        internal override IEnumerable<BaseGeometry> ContainingGeometry()
        {
            return Enumerable.Empty<BaseGeometry>();
        }

        /// <summary>
        /// Sets the orientation of each face so that all face normals point out of the volume.
        /// Neighbouring faces are oriented so that they walk their shared edges in opposite directions,
        /// afterwards all orientations are flipped when the enclosed volume comes out negative.
        /// </summary>
        internal void UpdateOrientations()
        {
            if (Faces.Count == 0)
            {
                IsConsistentOriented = false;
                return;
            }

            //Direction of each edge in a face: +1 when the face (with its own orientation) walks it forward
            Dictionary<PFace, Dictionary<Edge, int>> directions = Faces.ToDictionary(pf => pf, pf => FaceEdgeDirections(pf.Face));
            Dictionary<Edge, List<PFace>> edgeFaces = new Dictionary<Edge, List<PFace>>();
            foreach (var pf in Faces)
                foreach (var edge in directions[pf].Keys)
                {
                    if (!edgeFaces.TryGetValue(edge, out var list))
                    {
                        list = new List<PFace>();
                        edgeFaces.Add(edge, list);
                    }
                    list.Add(pf);
                }

            Dictionary<PFace, int> signs = new Dictionary<PFace, int>();
            bool consistent = true;
            foreach (var start in Faces)
            {
                if (signs.ContainsKey(start))
                    continue;
                signs.Add(start, 1);
                Queue<PFace> queue = new Queue<PFace>();
                queue.Enqueue(start);
                while (queue.Count > 0)
                {
                    var current = queue.Dequeue();
                    foreach (var edgeDir in directions[current])
                    {
                        foreach (var neighbour in edgeFaces[edgeDir.Key])
                        {
                            if (neighbour == current)
                                continue;
                            int required = -signs[current] * edgeDir.Value * directions[neighbour][edgeDir.Key];
                            if (signs.TryGetValue(neighbour, out var existing))
                            {
                                if (existing != required)
                                    consistent = false;
                            }
                            else
                            {
                                signs.Add(neighbour, required);
                                queue.Enqueue(neighbour);
                            }
                        }
                    }
                }
            }

            //Closedness: every edge used exactly twice
            if (edgeFaces.Values.Any(x => x.Count != 2))
                consistent = false;

            //Flip everything when the normals point inwards
            double signedVolume = 0;
            foreach (var pf in Faces)
                signedVolume += signs[pf] * FaceAlgorithms.SignedVolumeContribution(pf.Face);
            int flip = signedVolume < 0 ? -1 : 1;

            foreach (var pf in Faces)
                pf.Orientation = signs[pf] * flip > 0 ? GeometricOrientation.Forward : GeometricOrientation.Backward;
            IsConsistentOriented = consistent;
        }

        private static Dictionary<Edge, int> FaceEdgeDirections(Face face)
        {
            int faceSign = face.Orientation == GeometricOrientation.Backward ? -1 : 1;
            Dictionary<Edge, int> result = new Dictionary<Edge, int>();
            foreach (var loop in face.Holes.Prepend(face.Boundary))
            {
                //Holes are walked in the opposite direction of the boundary
                int loopSign = loop == face.Boundary ? 1 : -FaceAlgorithms.LoopDirectionSign(face.Boundary, loop);
                foreach (var pe in loop.Edges)
                    result[pe.Edge] = faceSign * loopSign * (pe.Orientation == GeometricOrientation.Backward ? -1 : 1);
            }
            return result;
        }
    }
}
