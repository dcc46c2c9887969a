using HelixToolkit.SharpDX.Core.Shaders;

namespace SitePlanner.Viewport.Materials
{
    ///<summary>
    ///Definies shader descriptions for custom terrain shaders
    ///</summary>
    public static class CustomTerrainShaderDescription
    {
        /// <summary>
        /// A vertex shader description for loading the terrain tessellation shader from resources
        /// </summary>
        public static ShaderDescription VSTerrainTessellation = new ShaderDescription("VSTerrainTessellation",
            HelixToolkit.SharpDX.Core.ShaderStage.Vertex,
            new ShaderReflector(),
            ShaderHelper.LoadShaderCode("SitePlanner.Viewport.Materials.Shader.vsTerrainTessellation.cso"));

        /// <summary>
        /// A Hull shader description for loading the terrain tessellation shader from resources
        /// </summary>
        public static ShaderDescription HSTerrainTessellation = new ShaderDescription("HSTerrainTessellation",
            HelixToolkit.SharpDX.Core.ShaderStage.Hull,
            new ShaderReflector(),
            ShaderHelper.LoadShaderCode("SitePlanner.Viewport.Materials.Shader.hsTerrainTessellation.cso"));

        /// <summary>
        /// A Domain shader description for loading the terrain tessellation shader from resources
        /// </summary>
        public static ShaderDescription DSTerrainTessellation = new ShaderDescription("DSTerrainTessellation",
            HelixToolkit.SharpDX.Core.ShaderStage.Domain,
            new ShaderReflector(),
            ShaderHelper.LoadShaderCode("SitePlanner.Viewport.Materials.Shader.dsTerrainTessellation.cso"));
    }
}
