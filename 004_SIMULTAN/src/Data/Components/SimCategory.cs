using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The categories a component or parameter belongs to
    /// </summary>
    [Flags]
    public enum SimCategory
    {
        /// <summary>No category</summary>
        None = 0,
        /// <summary>General</summary>
        General = 1 << 0,
        /// <summary>Geometry</summary>
        Geometry = 1 << 1,
        /// <summary>Costs</summary>
        Costs = 1 << 2,
        /// <summary>Regulations</summary>
        Regulations = 1 << 3,
        /// <summary>Heating</summary>
        Heating = 1 << 4,
        /// <summary>Cooling</summary>
        Cooling = 1 << 5,
        /// <summary>Humidity</summary>
        Humidity = 1 << 6,
        /// <summary>Air</summary>
        Air = 1 << 7,
        /// <summary>Acoustics</summary>
        Acoustics = 1 << 8,
        /// <summary>Natural light</summary>
        LightNatural = 1 << 9,
        /// <summary>Artificial light</summary>
        LightArtificial = 1 << 10,
        /// <summary>Water</summary>
        Water = 1 << 11,
        /// <summary>Waste</summary>
        Waste = 1 << 12,
        /// <summary>Electricity</summary>
        Electricity = 1 << 13,
        /// <summary>Fire safety</summary>
        Firesafety = 1 << 14,
        /// <summary>Measurement, control and regulation</summary>
        Msr = 1 << 15,
        /// <summary>Communication</summary>
        Communication = 1 << 16,
        /// <summary>Layers of an account</summary>
        AccountLayer = 1 << 17,
        /// <summary>Parameters that receive their value from the geometry</summary>
        ParameterGeometryInput = 1 << 18,
    }
}
