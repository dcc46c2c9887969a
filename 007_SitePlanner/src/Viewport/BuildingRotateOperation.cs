using HelixToolkit.Wpf.SharpDX;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI.Controls.MouseFollowWindow;
using SitePlanner.Viewport.DimensionInputWindow;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Media3D;

namespace SitePlanner.Viewport
{
    /// <summary>
    /// Rotates the selected building on the earth around its ground center by turning the geo-references of its geometry.
    /// The angle follows the mouse around the center on the screen, or is typed into a <see cref="RotateInputWindow"/>. A
    /// left click or the accept gesture commits the rotation (the geometry file is saved), the cancel gesture restores the
    /// geo-references.
    /// </summary>
    public class BuildingRotateOperation : BuildingOperation
    {
        private Point centerOnScreen;
        private double startAngle;
        private MouseFollowWindowHandle<RotateInputWindow> rotateInputWindow;
        private RotateInputWindowVM rotateInputWindowVM;

        /// <summary>
        /// Initializes a new instance of the BuildingRotateOperation class
        /// </summary>
        /// <param name="parentVM">The viewport whose selected building is rotated</param>
        public BuildingRotateOperation(SitePlannerViewportWidgetVM parentVM) : base(parentVM)
        {
        }

        /// <summary>
        /// Rotates the building by the angle the mouse has turned around the building's center on the screen
        /// </summary>
        /// <param name="p">The mouse position in the viewport</param>
        /// <param name="viewport">The viewport the operation takes place in</param>
        public void Transform(Point p, Viewport3DX viewport)
        {
            if (!IsStarted)
                return;

            // Screen angles grow clockwise (Y points down), like bearings seen from above
            double angle = ScreenAngle(p) - startAngle;
            var centerWS = parentVM.FromWGSToWS(center);
            rotateInputWindowVM.Transform(angle, new Vector3D(0, 1, 0), new Point3D(centerWS.X, centerWS.Y, centerWS.Z));
            rotateInputWindow.Move(MouseScreenPosition(viewport));
            Apply(angle);
        }

        /// <inheritdoc />
        protected override void StartInput(Viewport3DX viewport)
        {
            var centerWS = parentVM.FromWGSToWS(center);
            this.centerOnScreen = viewport.Project(new Point3D(centerWS.X, centerWS.Y, centerWS.Z));
            this.startAngle = ScreenAngle(Mouse.GetPosition(viewport));

            this.rotateInputWindowVM = new RotateInputWindowVM(viewport, new List<RotateModeEnum>() { RotateModeEnum.Relative });
            this.rotateInputWindowVM.Dimensions.TransformationChanged += RotateInputWindowVM_TransformationChanged;
            this.rotateInputWindow = MouseFollowWindowBase.StartInNewThread<RotateInputWindow>(viewport, rotateInputWindowVM,
                MouseScreenPosition(viewport));
        }

        /// <inheritdoc />
        protected override void InputKeyDown(KeyEventArgs args)
        {
            rotateInputWindowVM.KeyDown(args);
        }

        /// <inheritdoc />
        protected override void EndInput()
        {
            rotateInputWindowVM.Dimensions.TransformationChanged -= RotateInputWindowVM_TransformationChanged;
            rotateInputWindow.Close();
            rotateInputWindow = null;
        }

        /// <summary>
        /// Turns all geo-references of the building around its center by an angle (clockwise, seen from above): each
        /// reference keeps its distance to the center while its bearing grows by the angle. Heights are not changed
        /// </summary>
        private void Apply(double angleInDeg)
        {
            foreach (var reference in initialReferences)
            {
                var start = new SimPoint3D(center.X, center.Y, reference.Value.Z);
                var (distance, bearing, _) = GeoReferenceAlgorithms.VincentyIndirect(start, reference.Value);
                if (distance > 0)
                    reference.Key.ReferencePoint = GeoReferenceAlgorithms.VincentyDirect(start, bearing + angleInDeg, distance).Point;
            }
        }

        private double ScreenAngle(Point p)
        {
            return Math.Atan2(p.Y - centerOnScreen.Y, p.X - centerOnScreen.X) * 180.0 / Math.PI;
        }

        private void RotateInputWindowVM_TransformationChanged(object sender, EventArgs e)
        {
            Apply(rotateInputWindowVM.GetRotation().Angle);
            parentVM.SynchronizeEntities();
        }
    }
}
