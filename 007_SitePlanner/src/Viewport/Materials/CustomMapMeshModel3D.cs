using HelixToolkit.Wpf.SharpDX;

namespace SitePlanner.Viewport.Materials
{
    /// <summary>
    /// A Model3D that is used for the map  and that selects the SelectableMap shader instead of the default mesh shader
    /// </summary>
    public class CustomMapMeshModel3D : MeshGeometryModel3D
    {
        ///<inheritdoc/>
        protected override HelixToolkit.SharpDX.Core.Model.Scene.SceneNode OnCreateSceneNode()
        {
            // Keep the base node so its geometry, material and hit testing stay as for any mesh;
            // only the technique choice is replaced.
            var node = base.OnCreateSceneNode();

            // Set node to use custom shaders
            node.OnSetRenderTechnique = (HelixToolkit.SharpDX.Core.IEffectsManager effectsManager) =>
            { return effectsManager[CustomShaderNames.SelectableMap]; };

            // The lookup runs when the effects manager attaches, so the SelectableMap technique
            // must already be registered there.
            return node;
        }
    }
}
