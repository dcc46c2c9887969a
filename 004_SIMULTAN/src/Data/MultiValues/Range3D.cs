using SIMULTAN.Data.SimMath;

namespace SIMULTAN.Data.MultiValues
{
    /// <summary>
    /// An axis aligned box given by its smallest and its largest corner
    /// </summary>
    public struct Range3D
    {
        /// <summary>
        /// The corner with the smallest coordinates
        /// </summary>
        public SimPoint3D Minimum { get; }
        /// <summary>
        /// The corner with the largest coordinates
        /// </summary>
        public SimPoint3D Maximum { get; }

        /// <summary>
        /// Initializes a new instance of the Range3D struct
        /// </summary>
        /// <param name="minimum">The corner with the smallest coordinates</param>
        /// <param name="maximum">The corner with the largest coordinates</param>
        public Range3D(SimPoint3D minimum, SimPoint3D maximum)
        {
            this.Minimum = minimum;
            this.Maximum = maximum;
        }
    }
}
