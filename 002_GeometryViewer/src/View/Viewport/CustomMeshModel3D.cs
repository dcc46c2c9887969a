/*
 * Mesh model whose scene node renders with the custom per-vertex-color technique. It relies on the
 * effects manager having that technique registered, as CustomEffectsManager does.
 */
using HelixToolkit.SharpDX.Core.Model.Scene;
using HelixToolkit.Wpf.SharpDX;

namespace GeometryViewer.View.Viewport
{
    public class CustomMeshModel3D : MeshGeometryModel3D
    {
        protected override SceneNode OnCreateSceneNode()
        {
            var node = base.OnCreateSceneNode();

            // The callback receives the active effects manager and returns the technique stored
            // under the shared custom name.
            node.OnSetRenderTechnique = (effectsManager) =>
            {
                //Select custom technique instead of the default one
                return effectsManager[CustomShaderNames.PerVertexColorShader];
            };

            return node;
        }
    }
}
