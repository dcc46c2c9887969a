// Stand-in for HelixToolkit.SharpDX.Core.Model.Scene: SceneNode and MeshNode, the scene graph nodes behind the
// WPF models. A node holds its technique selector, its render core and the element that wraps it.
using HelixToolkit.SharpDX.Core.Core;
using System;

namespace HelixToolkit.SharpDX.Core.Model.Scene
{
    /// <summary>
    /// A node of the scene graph
    /// </summary>
    public class SceneNode
    {
        private RenderCore renderCore;

        /// <summary>
        /// Chooses the render technique of this node from an effects manager. When null, the default technique of
        /// the node's kind is used.
        /// </summary>
        public Func<IEffectsManager, IRenderTechnique> OnSetRenderTechnique { get; set; }

        /// <summary>
        /// The object wrapping this node, the WPF element it was created by
        /// </summary>
        public object WrapperSource { get; set; }

        /// <summary>
        /// The render core of this node, created on first use by <see cref="OnCreateRenderCore"/>
        /// </summary>
        public RenderCore RenderCore
        {
            get
            {
                if (renderCore == null)
                    renderCore = OnCreateRenderCore();
                return renderCore;
            }
        }

        /// <summary>
        /// Creates the render core of this node
        /// </summary>
        /// <returns>The render core; the base node has none</returns>
        protected virtual RenderCore OnCreateRenderCore()
        {
            return null;
        }
    }

    /// <summary>
    /// A scene node holding a triangle mesh
    /// </summary>
    public class MeshNode : SceneNode
    {
        /// <inheritdoc />
        protected override RenderCore OnCreateRenderCore()
        {
            return new MeshRenderCore();
        }
    }
}
