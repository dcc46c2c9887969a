using HelixToolkit.SharpDX.Core.Shaders;

namespace SitePlanner.Viewport.Materials
{
    ///<summary>
    ///Definies Pixel shader descriptions for custom shaders
    ///</summary>
    public static class CustomPSShaderDescription
    {
        /// <summary>
        /// A Pixel shader description for loading map shader from resources
        /// </summary>
        public static ShaderDescription PSSelectableMap = new ShaderDescription("PSSelectableMap",
            HelixToolkit.SharpDX.Core.ShaderStage.Pixel,
            new ShaderReflector(),
            ShaderHelper.LoadShaderCode("SitePlanner.Viewport.Materials.Shader.psSelectableMap.cso"));

        /// <summary>
        /// A Pixel shader description for loading building shader from resources
        /// </summary>
        public static ShaderDescription PSSelectableBuilding = new ShaderDescription("PSSelectableBuilding",
            HelixToolkit.SharpDX.Core.ShaderStage.Pixel,
            new ShaderReflector(),
            ShaderHelper.LoadShaderCode("SitePlanner.Viewport.Materials.Shader.psSelectableBuilding.cso"));
    }
}
