using SIMULTAN.Data.Taxonomy;
using System;

// In the components namespace, as its callers expect; the file stays with the other default taxonomies.
namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The keys of the default taxonomy of reserved parameter names and of its entries
    /// </summary>
    public static class ReservedParameterKeys
    {
        /// <summary>
        /// Key of the default taxonomy that holds the reserved parameter names
        /// </summary>
        public const string TaxonomyKey = "resparam";

        /// <summary>
        /// Thickness on the inside of a wall
        /// </summary>
        public const string RP_MATERIAL_COMPOSITE_D_IN = "din";
        /// <summary>
        /// Thickness on the outside of a wall
        /// </summary>
        public const string RP_MATERIAL_COMPOSITE_D_OUT = "dout";
        /// <summary>
        /// Parameter whose value is passed to the geometry
        /// </summary>
        public const string RP_PARAM_TO_GEOMETRY = "ptg";
        /// <summary>
        /// X position of a block in a network
        /// </summary>
        public const string SIMNW_POSITION_X = "simnw_postn_x";
        /// <summary>
        /// Y position of a block in a network
        /// </summary>
        public const string SIMNW_POSITION_Y = "simnw_postn_y";
        /// <summary>
        /// Z position of a block in a network
        /// </summary>
        public const string SIMNW_POSITION_Z = "simnw_postn_z";

        /// <summary>
        /// Column offset of a pointer into a big table
        /// </summary>
        public const string MVBT_OFFSET_X = "mvbt_offset_x";
        /// <summary>
        /// Row offset of a pointer into a big table
        /// </summary>
        public const string MVBT_OFFSET_Y = "mvbt_offset_y";
        /// <summary>
        /// X offset of a pointer into a function field
        /// </summary>
        public const string MVF_OFFSET_X = "mvf_offset_x";
        /// <summary>
        /// X offset of a pointer into a value table
        /// </summary>
        public const string MVT_OFFSET_X = "mvt_offset_x";
        /// <summary>
        /// Y offset of a pointer into a value table
        /// </summary>
        public const string MVT_OFFSET_Y = "mvt_offset_y";
        /// <summary>
        /// Z offset of a pointer into a value table
        /// </summary>
        public const string MVT_OFFSET_Z = "mvt_offset_z";

        /// <summary>
        /// All reserved parameter keys
        /// </summary>
        internal static readonly string[] AllKeys = new string[]
        {
            RP_MATERIAL_COMPOSITE_D_IN, RP_MATERIAL_COMPOSITE_D_OUT, RP_PARAM_TO_GEOMETRY,
            SIMNW_POSITION_X, SIMNW_POSITION_Y, SIMNW_POSITION_Z,
            MVBT_OFFSET_X, MVBT_OFFSET_Y, MVF_OFFSET_X, MVT_OFFSET_X, MVT_OFFSET_Y, MVT_OFFSET_Z,
        };

        /// <summary>
        /// Returns the entry of a reserved parameter name
        /// </summary>
        /// <param name="taxonomies">The taxonomies of the project</param>
        /// <param name="key">The key of the reserved parameter (one of the constants of this class)</param>
        /// <returns>The entry of the reserved parameter</returns>
        /// <exception cref="ArgumentException">Thrown when the project has no such reserved parameter</exception>
        public static SimTaxonomyEntry GetReservedParameter(SimTaxonomyCollection taxonomies, string key)
        {
            return DefaultTaxonomyLookup.GetEntry(taxonomies, TaxonomyKey, key);
        }
    }
}
