// Stand-in for HelixToolkit.Wpf.SharpDX: Element3D and GeometryModel3D, the WPF elements of a Viewport3DX. An
// element holds its transform and geometry and creates its scene node; it draws nothing.
using HelixToolkit.SharpDX.Core;
using HelixToolkit.SharpDX.Core.Model.Scene;
using SharpDX;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Media3D;
using Geometry3D = HelixToolkit.SharpDX.Core.Geometry3D;

namespace HelixToolkit.Wpf.SharpDX
{
    /// <summary>
    /// Base class of the 3D elements of a <see cref="Viewport3DX"/>
    /// </summary>
    public abstract class Element3D : FrameworkElement
    {
        /// <summary>
        /// Dependency property of <see cref="Transform"/>
        /// </summary>
        public static readonly DependencyProperty TransformProperty =
            DependencyProperty.Register(nameof(Transform), typeof(Transform3D), typeof(Element3D), new PropertyMetadata(Transform3D.Identity));

        private SceneNode sceneNode;

        /// <summary>
        /// The transform from the element's space into world space
        /// </summary>
        public Transform3D Transform
        {
            get { return (Transform3D)GetValue(TransformProperty); }
            set { SetValue(TransformProperty, value); }
        }

        /// <summary>
        /// The transform from the element's space into world space as a matrix
        /// </summary>
        public Matrix TotalModelMatrix
        {
            get
            {
                var m = Transform == null ? Matrix3D.Identity : Transform.Value;
                return new Matrix((float)m.M11, (float)m.M12, (float)m.M13, (float)m.M14,
                                  (float)m.M21, (float)m.M22, (float)m.M23, (float)m.M24,
                                  (float)m.M31, (float)m.M32, (float)m.M33, (float)m.M34,
                                  (float)m.OffsetX, (float)m.OffsetY, (float)m.OffsetZ, (float)m.M44);
            }
        }

        /// <summary>
        /// The scene node of this element, created on first use by <see cref="OnCreateSceneNode"/>
        /// </summary>
        public SceneNode SceneNode
        {
            get
            {
                if (sceneNode == null)
                {
                    sceneNode = OnCreateSceneNode();
                    sceneNode.WrapperSource = this;
                }
                return sceneNode;
            }
        }

        /// <summary>
        /// Creates the scene node of this element
        /// </summary>
        /// <returns>The scene node</returns>
        protected abstract SceneNode OnCreateSceneNode();
    }

    /// <summary>
    /// An element that shows a geometry
    /// </summary>
    public abstract class GeometryModel3D : Element3D
    {
        /// <summary>
        /// Dependency property of <see cref="Geometry"/>
        /// </summary>
        public static readonly DependencyProperty GeometryProperty =
            DependencyProperty.Register(nameof(Geometry), typeof(Geometry3D), typeof(GeometryModel3D), new PropertyMetadata(null));

        /// <summary>
        /// The geometry shown by this element
        /// </summary>
        public Geometry3D Geometry
        {
            get { return (Geometry3D)GetValue(GeometryProperty); }
            set { SetValue(GeometryProperty, value); }
        }

        /// <summary>
        /// Adds the nearest intersection of a ray with the geometry to <paramref name="hits"/>
        /// </summary>
        /// <param name="context">The render context of the viewport</param>
        /// <param name="rayWS">The ray in world space</param>
        /// <param name="hits">The list the hit is added to</param>
        /// <returns>True when the geometry was hit</returns>
        internal abstract bool HitTest(RenderContext context, Ray rayWS, List<HitTestResult> hits);
    }
}
