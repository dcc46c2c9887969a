namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// The use of a <see cref="Face"/> in a <see cref="Volume"/>
    /// </summary>
    public class PFace
    {
        /// <summary>
        /// The face
        /// </summary>
        public Face Face { get; }

        /// <summary>
        /// The volume
        /// </summary>
        public Volume Volume { get; }

        /// <summary>
        /// Forward when the face's normal points out of the volume, Backward when it points inside.
        /// Set by the volume
        /// </summary>
        public GeometricOrientation Orientation { get; internal set; }

        /// <summary>
        /// Initializes a new instance of the PFace class
        /// </summary>
        /// <param name="face">The face</param>
        /// <param name="volume">The volume</param>
        /// <param name="orientation">The orientation (recalculated by the volume)</param>
        public PFace(Face face, Volume volume, GeometricOrientation orientation)
        {
            this.Face = face;
            this.Volume = volume;
            this.Orientation = orientation;
        }
    }
}
