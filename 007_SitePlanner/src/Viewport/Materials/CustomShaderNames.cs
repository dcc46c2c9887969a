namespace SitePlanner.Viewport.Materials
{
    ///<summary>
    ///Defines the names of the custom shaders
    ///</summary>
    public static class CustomShaderNames
    {
        /// <summary>
        /// The shader name for the selectable map shader
        /// </summary>
        public static readonly string SelectableMap = "SelectableMap";

        /// <summary>
        /// The shader name for the selectable building shader
        /// </summary>
        public static readonly string SelectableBuilding = "SelectableBuilding";

        /// <summary>
        /// The shader name for the terrain tessellation shader
        /// </summary>
        public static readonly string TerrainTessellation = "TerrainTessellation";
    }
}
