using HelixToolkit.Wpf.SharpDX;
using System.Collections.Generic;
using System.Windows.Media.Media3D;

namespace SitePlanner.Viewport.Materials
{
    ///<summary>
    ///A meshGeometryModel3D that selects the terrain tessallation shader
    ///</summary>
    public class CustomTileModel3D : MeshGeometryModel3D
    {
        /// <summary>
        /// The spatial bounds for this tile
        /// </summary>
        public IList<Point3D> SpatialBounds { get; set; }

        ///<inheritdoc/>
        protected override HelixToolkit.SharpDX.Core.Model.Scene.SceneNode OnCreateSceneNode()
        {
            // The base node keeps normal mesh behaviour; only the technique is swapped for
            // tessellated terrain.
            var node = base.OnCreateSceneNode();

            // Set node to use custom shaders
            node.OnSetRenderTechnique = (HelixToolkit.SharpDX.Core.IEffectsManager effectsManager) => { 
                // This works only with an effects manager that registered TerrainTessellation,
                // such as CustomEffectsManager; the plain default manager lacks that name.
                return effectsManager[CustomShaderNames.TerrainTessellation];
            };

            return node;
        }
    }
}
