/*
 * Registers three named render techniques with the Helix effects manager when it is constructed:
 * two selectable techniques that pair the default mesh vertex shader with a custom pixel shader,
 * and a terrain technique that runs a custom vertex, hull and domain chain. Each technique is
 * stored under a name from CustomShaderNames. Scene nodes later fetch it by that same key through
 * the effects manager's indexer, so the name strings and these registrations must stay in step.
 */
using HelixToolkit.SharpDX.Core;

namespace SitePlanner.Viewport.Materials
{
    ///<inheritdoc />
    public class CustomEffectsManager : DefaultEffectsManager
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CustomEffectsManager()
        {
            // The derived body runs after the base constructor, so the custom techniques are added
            // once per manager instance, before any node can ask for them by name.
            LoadCustomTechniqueDescriptions();
        }

        /// <summary>
        /// All three techniques build their input layout from the default mesh vertex shader
        /// bytecode and the default vertex input, so vertex buffers made for ordinary meshes feed
        /// them without changes.
        /// </summary>
        private void LoadCustomTechniqueDescriptions()
        {
            /// <summary>
            /// A technique description that will be given to effects manager to load custom techniques for the selectable map shader
            /// </summary>
            var SelectableMap = new HelixToolkit.SharpDX.Core.Shaders.TechniqueDescription(CustomShaderNames.SelectableMap)
            {
                InputLayoutDescription = new HelixToolkit.SharpDX.Core.Shaders.InputLayoutDescription(HelixToolkit.SharpDX.Core.Shaders.DefaultVSShaderByteCodes.VSMeshDefault, HelixToolkit.SharpDX.Core.Shaders.DefaultInputLayout.VSInput, null),
                PassDescriptions = new HelixToolkit.SharpDX.Core.Shaders.ShaderPassDescription[]
                {
                    new HelixToolkit.SharpDX.Core.Shaders.ShaderPassDescription("Default")
                    {
                        // Reading CustomPSShaderDescription here first runs its static
                        // initializers, which load the compiled shader from embedded resources; a
                        // missing resource makes ShaderHelper throw FileNotFoundException, which
                        // reaches this point wrapped in a TypeInitializationException.
                        ShaderList = new HelixToolkit.SharpDX.Core.Shaders.ShaderDescription[] {
                        HelixToolkit.SharpDX.Core.Shaders.DefaultVSShaderDescriptions.VSMeshDefault,
                        CustomPSShaderDescription.PSSelectableMap
                        },
                        BlendStateDescription = HelixToolkit.SharpDX.Core.Shaders.DefaultBlendStateDescriptions.BSAlphaBlend,
                        DepthStencilStateDescription = HelixToolkit.SharpDX.Core.Shaders.DefaultDepthStencilDescriptions.DSSDepthLessEqual
                    }
                }
            };

            /// <summary>
            /// A technique description that will be given to effects manager to load the custom techniques for the selectable building shader
            /// </summary>
            var SelectableBuilding = new HelixToolkit.SharpDX.Core.Shaders.TechniqueDescription(CustomShaderNames.SelectableBuilding)
            {
                InputLayoutDescription = new HelixToolkit.SharpDX.Core.Shaders.InputLayoutDescription(HelixToolkit.SharpDX.Core.Shaders.DefaultVSShaderByteCodes.VSMeshDefault, HelixToolkit.SharpDX.Core.Shaders.DefaultInputLayout.VSInput, null),
                PassDescriptions = new HelixToolkit.SharpDX.Core.Shaders.ShaderPassDescription[]
                {
                    new HelixToolkit.SharpDX.Core.Shaders.ShaderPassDescription("Default")
                    {
                        // The building pass matches the map pass except for its pixel shader. Its
                        // less-equal depth test lets a fragment pass when its depth equals the
                        // stored value, where a strict less test would reject it.
                        ShaderList = new HelixToolkit.SharpDX.Core.Shaders.ShaderDescription[] {
                        HelixToolkit.SharpDX.Core.Shaders.DefaultVSShaderDescriptions.VSMeshDefault,
                        CustomPSShaderDescription.PSSelectableBuilding
                        },
                        BlendStateDescription = HelixToolkit.SharpDX.Core.Shaders.DefaultBlendStateDescriptions.BSAlphaBlend,
                        DepthStencilStateDescription = HelixToolkit.SharpDX.Core.Shaders.DefaultDepthStencilDescriptions.DSSDepthLessEqual
                    }
                }
            };

            /// <summary>
            /// A technique description that will be given to effects manager to load the terrain tessellation shader
            /// </summary>
            var TerrainTessellation = new HelixToolkit.SharpDX.Core.Shaders.TechniqueDescription(CustomShaderNames.TerrainTessellation)
            {
                InputLayoutDescription = new HelixToolkit.SharpDX.Core.Shaders.InputLayoutDescription(HelixToolkit.SharpDX.Core.Shaders.DefaultVSShaderByteCodes.VSMeshDefault, HelixToolkit.SharpDX.Core.Shaders.DefaultInputLayout.VSInput, null),
                PassDescriptions = new HelixToolkit.SharpDX.Core.Shaders.ShaderPassDescription[]
                {
                    new HelixToolkit.SharpDX.Core.Shaders.ShaderPassDescription("MeshTriTessellation")
                    {
                        // The stages run in the order vertex, hull, domain, pixel, and shading
                        // reuses the default Blinn-Phong pixel shader. Because a hull shader is
                        // bound, Direct3D needs a patch topology, so each group of three indices
                        // is fed as one three-control-point patch rather than a triangle.
                        ShaderList = new HelixToolkit.SharpDX.Core.Shaders.ShaderDescription[] {
                        CustomTerrainShaderDescription.VSTerrainTessellation,
                        CustomTerrainShaderDescription.HSTerrainTessellation,
                        CustomTerrainShaderDescription.DSTerrainTessellation,
                        HelixToolkit.SharpDX.Core.Shaders.DefaultPSShaderDescriptions.PSMeshBlinnPhong
                        },
                        BlendStateDescription = HelixToolkit.SharpDX.Core.Shaders.DefaultBlendStateDescriptions.BSAlphaBlend,
                        DepthStencilStateDescription = HelixToolkit.SharpDX.Core.Shaders.DefaultDepthStencilDescriptions.DSSDepthLessEqual,
                        Topology = SharpDX.Direct3D.PrimitiveTopology.PatchListWith3ControlPoints,
                    }
                }
            };

            // Each call registers a technique under its description's name, which is the key that
            // CustomMapMeshModel3D and CustomTileModel3D use for lookup.
            AddTechnique(SelectableMap);
            AddTechnique(SelectableBuilding);
            AddTechnique(TerrainTessellation);
        }
    }
}
