/*
 * Adds a per-vertex-color rendering technique to the Helix Toolkit SharpDX effects manager.
 * Compiled pixel shader bytecode is read from embedded assembly resources when the description
 * class is first touched. The technique pairs the default mesh vertex shader and input layout with
 * these pixel shaders in two passes: a normal alpha-blended pass and an order-independent
 * transparency pass. It is registered under the name in CustomShaderNames, which is the key used
 * to look it up at render time.
 */
using HelixToolkit.SharpDX.Core;
using HelixToolkit.SharpDX.Core.Shaders;
using System;
using System.Collections.Generic;
using System.IO;

namespace GeometryViewer.View.Viewport
{
    public static class CustomShaderNames
    {
        /// <summary>
        /// Shared key between the technique registration below and the lookup in CustomMeshModel3D;
        /// both must use this same value.
        /// </summary>
        public static readonly string PerVertexColorShader = "PerVertexColor";
    }

    /// <summary>
    /// Helper class for loading shader byte code
    /// </summary>
    public static class ShaderHelper
    {
        public static byte[] LoadShaderCode(string path)
        {
            // The path is a full manifest resource name, i.e. the namespace-qualified file name
            // with dots, as in the descriptions below.
            using (var stream = typeof(ShaderHelper).Assembly.GetManifestResourceStream(path))
            {
                // GetManifestResourceStream returns null for an unknown name, so a missing shader
                // is reported here with the path included.
                if (stream == null)
                    throw new FileNotFoundException(String.Format(SIMULTAN.Lang.GEO_EXC_SHADER_RESOURCE_NOT_FOUND, path));
                using (var ms = new MemoryStream())
                {
                    // Copying into memory yields one complete byte array that stays valid after
                    // both streams are disposed.
                    stream.CopyTo(ms);
                    return ms.ToArray();
                }
            }
        }
    }

    /// <summary>
    /// Defines the shader descriptions to be loaded
    /// </summary>
    public static class CustomPSShaderDescription
    {
        /// <summary>
        /// Both fields load their bytecode in the static initializer, so a missing resource fails
        /// on first use of this class as a TypeInitializationException wrapping the
        /// FileNotFoundException.
        /// </summary>
        public static ShaderDescription PerVertexColorOITPS = new ShaderDescription("PerVertexColorOITPS", ShaderStage.Pixel,
                                                                                    new ShaderReflector(),
                                                                                    ShaderHelper.LoadShaderCode("GeometryViewer.View.Viewport.Shader.PerVertexColorOIT.cso"));
        public static ShaderDescription PerVertexColorPS = new ShaderDescription("PerVertexColorPS", ShaderStage.Pixel,
                                                                                  new ShaderReflector(),
                                                                                  ShaderHelper.LoadShaderCode("GeometryViewer.View.Viewport.Shader.psMeshBlinnPhong.cso"));
    }

    /// <summary>
    /// Defines custom techniques to be used
    /// </summary>
    public class CustomEffectsManager : DefaultEffectsManager
    {
        /// <summary>
        /// This runs after the base constructor, so the custom technique is added on top of
        /// whatever the base class registers.
        /// </summary>
        public CustomEffectsManager()
        {
            LoadCustomTechniqueDescriptions();
        }

        /// <summary>
        /// Loads the custom technique descriptions
        /// </summary>
        private void LoadCustomTechniqueDescriptions()
        {
            // Using the default mesh vertex shader bytecode for the input layout keeps the vertex
            // format the same as the default mesh vertex shader used in both passes.
            var perVertexTechnique = new TechniqueDescription(CustomShaderNames.PerVertexColorShader)
            {
                InputLayoutDescription = new InputLayoutDescription(DefaultVSShaderByteCodes.VSMeshDefault, DefaultInputLayout.VSInput),
                PassDescriptions = new ShaderPassDescription[]
            {
                new ShaderPassDescription("Default")
                {
                    // The default pass alpha-blends and tests depth with less-or-equal.
                    ShaderList = new ShaderDescription[]
                    {
                        DefaultVSShaderDescriptions.VSMeshDefault, CustomPSShaderDescription.PerVertexColorPS
                    },
                    BlendStateDescription = DefaultBlendStateDescriptions.BSAlphaBlend,
                    DepthStencilStateDescription = DefaultDepthStencilDescriptions.DSSDepthLessEqual
                },
                new ShaderPassDescription("MeshOITPass")
                {
                    ShaderList = new ShaderDescription[]
                    {
                        DefaultVSShaderDescriptions.VSMeshDefault, CustomPSShaderDescription.PerVertexColorOITPS
                    },
                    BlendStateDescription = DefaultBlendStateDescriptions.BSOITBlend,
                    DepthStencilStateDescription = DefaultDepthStencilDescriptions.DSSLessNoWrite
                }
            }
            };

            AddTechnique(perVertexTechnique);
        }
    }
}
