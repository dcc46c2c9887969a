using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Algorithms used to calculate offset surfaces (and options for choosing one while loading)
    /// </summary>
    public enum OffsetAlgorithm
    {
        /// <summary>
        /// Offset surfaces are calculated with the planes of all neighbouring faces
        /// </summary>
        Full,
        /// <summary>
        /// Offset surfaces are calculated quickly (used while geometry is being transformed)
        /// </summary>
        Fast,
        /// <summary>
        /// Offset surfaces are placed at the original face (no offset)
        /// </summary>
        Origin,
        /// <summary>
        /// Offset surfaces are moved linearly along the face normal
        /// </summary>
        Linear,
        /// <summary>
        /// While loading: use the oldest algorithm any of the loaded files asks for
        /// </summary>
        UseOldestVersion,
        /// <summary>
        /// While loading: use the algorithm stored in the file
        /// </summary>
        FromSetting,
    }

    /// <summary>
    /// Handler for the <see cref="OffsetModel.OffsetSurfaceChanged"/> event
    /// </summary>
    /// <param name="sender">The offset model</param>
    /// <param name="modifiedFaces">The faces whose offset surfaces have changed, null when all have changed</param>
    public delegate void OffsetSurfaceChangedEventHandler(object sender, IEnumerable<Face> modifiedFaces);

    /// <summary>
    /// The offset surface of one side of a face: the face moved along its normal by the thickness assigned to that side
    /// </summary>
    public class OffsetFace
    {
        /// <summary>
        /// The face
        /// </summary>
        public Face Face { get; }
        /// <summary>
        /// The side of the face (Forward = in normal direction)
        /// </summary>
        public GeometricOrientation Orientation { get; }
        /// <summary>
        /// The distance between the face and the offset surface
        /// </summary>
        public double Offset { get; internal set; }
        /// <summary>
        /// The boundary of the offset surface
        /// </summary>
        public List<SimPoint3D> Boundary { get; } = new List<SimPoint3D>();
        /// <summary>
        /// The holes of the offset surface
        /// </summary>
        public List<List<SimPoint3D>> Openings { get; } = new List<List<SimPoint3D>>();

        /// <summary>
        /// Initializes a new instance of the OffsetFace class
        /// </summary>
        /// <param name="face">The face</param>
        /// <param name="orientation">The side of the face</param>
        public OffsetFace(Face face, GeometricOrientation orientation)
        {
            this.Face = face;
            this.Orientation = orientation;
        }
    }

    /// <summary>
    /// Settings for generating offset surfaces
    /// </summary>
    public class OffsetGenerator
    {
        /// <summary>
        /// The algorithm used to calculate the offset surfaces
        /// </summary>
        public OffsetAlgorithm Algorithm
        {
            get { return algorithm; }
            set
            {
                if (algorithm != value)
                {
                    algorithm = value;
                    owner.Update(null);
                }
            }
        }
        private OffsetAlgorithm algorithm = OffsetAlgorithm.Full;

        private OffsetModel owner;

        internal OffsetGenerator(OffsetModel owner)
        {
            this.owner = owner;
        }
    }

    /// <summary>
    /// Stores the offset surfaces of all faces of a model. The thickness of each face side comes from the components
    /// attached to the face (see <see cref="SIMULTAN.Exchange.ComponentGeometryExchange"/>), by default 0
    /// </summary>
    public class OffsetModel
    {
        /// <summary>
        /// The model data
        /// </summary>
        public GeometryModelData Model { get; }

        /// <summary>
        /// The settings of the generator
        /// </summary>
        public OffsetGenerator Generator { get; }

        /// <summary>
        /// The offset surfaces, for each face and side
        /// </summary>
        public Dictionary<(Face, GeometricOrientation), OffsetFace> Faces { get; } = new Dictionary<(Face, GeometricOrientation), OffsetFace>();

        /// <summary>
        /// When False, geometry changes do not update the offset surfaces (used during long operations)
        /// </summary>
        public bool HandleGeometryInvalidated { get; set; } = true;

        /// <summary>
        /// Invoked when offset surfaces have changed
        /// </summary>
        public event OffsetSurfaceChangedEventHandler OffsetSurfaceChanged;

        private Dictionary<Face, (double inner, double outer)> offsets = new Dictionary<Face, (double inner, double outer)>();

        internal OffsetModel(GeometryModelData model)
        {
            this.Model = model;
            this.Generator = new OffsetGenerator(this);
        }

        /// <summary>
        /// Returns the offsets of a face: inner is the thickness on the side against the normal,
        /// outer the thickness on the side of the normal
        /// </summary>
        /// <param name="face">The face</param>
        /// <returns>The offsets (0 when none are set)</returns>
        internal (double inner, double outer) GetOffset(Face face)
        {
            if (offsets.TryGetValue(face, out var result))
                return result;
            return (0, 0);
        }

        /// <summary>
        /// Sets the offsets of a face and updates its offset surfaces
        /// </summary>
        /// <param name="face">The face</param>
        /// <param name="inner">The thickness on the side against the normal</param>
        /// <param name="outer">The thickness on the side of the normal</param>
        internal void SetOffset(Face face, double inner, double outer)
        {
            offsets[face] = (inner, outer);
            Update(new Face[] { face });
        }

        private SIMULTAN.Utils.IDispatcherTimer timer;
        private HashSet<Face> pendingFaces = new HashSet<Face>();

        /// <summary>
        /// Called when faces have changed. The offset surfaces are recalculated after <see cref="GeometrySettings.OffsetSurfaceRecalcDelay"/>
        /// (immediately when the model has no timer factory or the delay is 0)
        /// </summary>
        /// <param name="faces">The changed faces</param>
        internal void OnGeometryChanged(IEnumerable<Face> faces)
        {
            if (!HandleGeometryInvalidated)
                return;

            int delay = GeometrySettings.Instance.OffsetSurfaceRecalcDelay;
            if (Model.DispatcherTimerFactory == null || delay <= 0)
            {
                Update(faces.ToList());
                return;
            }

            foreach (var face in faces)
                pendingFaces.Add(face);
            if (timer == null)
            {
                timer = Model.DispatcherTimerFactory.Create();
                timer.AddTickEventHandler(Timer_Tick);
            }
            timer.Stop();
            timer.Interval = System.TimeSpan.FromMilliseconds(delay);
            timer.Start();
        }

        private void Timer_Tick(object sender, System.EventArgs e)
        {
            timer.Stop();
            var faces = pendingFaces.ToList();
            pendingFaces.Clear();
            Update(faces);
        }

        /// <summary>
        /// Recalculates the offset surfaces of the given faces (all faces when null)
        /// </summary>
        /// <param name="faces">The faces</param>
        internal void Update(IEnumerable<Face> faces)
        {
            var list = faces?.ToList() ?? Model.Faces.ToList();
            foreach (var face in list)
            {
                Faces.Remove((face, GeometricOrientation.Forward));
                Faces.Remove((face, GeometricOrientation.Backward));
                if (!face.IsInModel)
                    continue;

                var (inner, outer) = GetOffset(face);
                Faces[(face, GeometricOrientation.Forward)] = Create(face, GeometricOrientation.Forward, outer);
                Faces[(face, GeometricOrientation.Backward)] = Create(face, GeometricOrientation.Backward, inner);
            }
            OffsetSurfaceChanged?.Invoke(this, faces == null ? null : list);
        }

        private OffsetFace Create(Face face, GeometricOrientation orientation, double offset)
        {
            var result = new OffsetFace(face, orientation) { Offset = offset };
            if (Generator.Algorithm == OffsetAlgorithm.Origin)
                offset = 0;
            var shift = face.Normal * (offset * (int)orientation);
            result.Boundary.AddRange(face.Boundary.GetVertices().Select(x => x.Position + shift));
            foreach (var hole in face.Holes)
                result.Openings.Add(hole.GetVertices().Select(x => x.Position + shift).ToList());
            return result;
        }
    }
}
