/*
 * Links a mesh model to a depth-sampling render core through one shared communicator. The model
 * creates the communicator when it is constructed and passes it to the scene node it builds, and
 * the node passes it on to the render core it creates. The node gets whatever Communicator holds
 * when OnCreateSceneNode runs, so replacing the property afterwards does not reach an existing
 * node or core.
 */
using HelixToolkit.SharpDX.Core;
using HelixToolkit.SharpDX.Core.Model.Scene;
using HelixToolkit.Wpf.SharpDX;
using SharpDX.Direct3D11;

namespace SitePlanner.Viewport
{
    public class DepthNode : MeshNode
    {
        public DepthRenderCoreCommunicator Communicator { get; set; }

        public DepthNode(DepthRenderCoreCommunicator communicator) : base()
        {
            this.Communicator = communicator;
        }

        protected override HelixToolkit.SharpDX.Core.Core.RenderCore OnCreateRenderCore()
        {
            // The DepthRenderCore constructor sets the communicator's Core to this new core, so
            // the communicator refers to the latest core created.
            return new DepthRenderCore(Communicator);
        }
    }

    public class DepthMeshGeometryModel3D : MeshGeometryModel3D
    {
        private DepthNode node = null;

        public DepthRenderCoreCommunicator Communicator { get; set; }

        public DepthMeshGeometryModel3D() 
        {
            this.Communicator = new DepthRenderCoreCommunicator();
        }

        protected override HelixToolkit.SharpDX.Core.Model.Scene.SceneNode OnCreateSceneNode()
        {
            return node = new DepthNode(Communicator);
        }
    }
}
