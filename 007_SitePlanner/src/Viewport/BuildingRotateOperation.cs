using GeometryViewer.Model;
using HelixToolkit.Wpf.SharpDX;
using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Serializer.SimGeo;
using SIMULTAN.UI.Controls.MouseFollowWindow;
using SitePlanner.Viewport.DimensionInputWindow;
using System;
using System.Collections.Generic;
using System.Linq;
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
    public class BuildingRotateOperation
    {
        private SitePlannerViewportWidgetVM parentVM;
        private BuildingVM building;
        private Dictionary<GeoReference, SimPoint3D> initialReferences = new Dictionary<GeoReference, SimPoint3D>();
        private SimPoint3D center;
        private Point centerOnScreen;
        private double startAngle;
        private MouseFollowWindowHandle<RotateInputWindow> rotateInputWindow;
        private RotateInputWindowVM rotateInputWindowVM;

        /// <summary>
        /// True while a building is rotated
        /// </summary>
        public bool IsStarted { get; private set; }

        /// <summary>
        /// Initializes a new instance of the BuildingRotateOperation class
        /// </summary>
        /// <param name="parentVM">The viewport whose selected building is rotated</param>
        public BuildingRotateOperation(SitePlannerViewportWidgetVM parentVM)
        {
            this.parentVM = parentVM;
        }

        /// <summary>
        /// Starts rotating the selected building. Does nothing when no shown building is selected
        /// </summary>
        /// <param name="viewport">The viewport the operation takes place in</param>
        public void Start(Viewport3DX viewport)
        {
            if (IsStarted)
                return;

            this.building = parentVM.GetBuildingVM(parentVM.SelectedBuilding);
            if (building == null || building.Meshes.Count == 0)
                return;

            this.initialReferences = building.GeometryModel.Geometry.GeoReferences.ToDictionary(x => x, x => x.ReferencePoint);
            var box = building.BoundingBoxWGS;
            this.center = new SimPoint3D((box.Minimum.X + box.Maximum.X) / 2.0, (box.Minimum.Y + box.Maximum.Y) / 2.0, box.Minimum.Z);
            var centerWS = parentVM.FromWGSToWS(center);
            this.centerOnScreen = viewport.Project(new Point3D(centerWS.X, centerWS.Y, centerWS.Z));
            this.startAngle = ScreenAngle(Mouse.GetPosition(viewport));

            this.rotateInputWindowVM = new RotateInputWindowVM(viewport, new List<RotateModeEnum>() { RotateModeEnum.Relative });
            this.rotateInputWindowVM.Dimensions.TransformationChanged += RotateInputWindowVM_TransformationChanged;
            this.rotateInputWindow = MouseFollowWindowBase.StartInNewThread<RotateInputWindow>(viewport, rotateInputWindowVM,
                BuildingMoveOperation.MouseScreenPosition(viewport));

            IsStarted = true;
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
            rotateInputWindow.Move(BuildingMoveOperation.MouseScreenPosition(viewport));
            Apply(angle);
        }

        /// <summary>
        /// A left click commits the rotation
        /// </summary>
        /// <param name="args">The mouse event args</param>
        public void MouseDown(MouseButtonEventArgs args)
        {
            if (IsStarted && args.ChangedButton == MouseButton.Left)
            {
                Commit();
                args.Handled = true;
            }
        }

        /// <summary>
        /// Mouse releases are taken while the operation runs
        /// </summary>
        /// <param name="args">The mouse event args</param>
        /// <param name="viewport">The viewport the operation takes place in</param>
        public void MouseUp(MouseButtonEventArgs args, Viewport3DX viewport)
        {
            if (IsStarted)
                args.Handled = true;
        }

        /// <summary>
        /// The accept gesture commits, the cancel gesture aborts, all other keys go to the angle input
        /// </summary>
        /// <param name="args">The key event args</param>
        public void KeyDown(KeyEventArgs args)
        {
            if (!IsStarted)
                return;

            if (UserSettings.CancelGesture.Matches(this, args))
                Abort();
            else if (UserSettings.AcceptGesture.Matches(this, args))
                Commit();
            else
                rotateInputWindowVM.KeyDown(args);

            args.Handled = true;
        }

        /// <summary>
        /// Key releases are taken while the operation runs
        /// </summary>
        /// <param name="args">The key event args</param>
        public void KeyUp(KeyEventArgs args)
        {
            if (IsStarted)
                args.Handled = true;
        }

        /// <summary>
        /// Ends the rotation and saves the geometry file with the new geo-references
        /// </summary>
        public void Commit()
        {
            End();
            SimGeoIO.Save(building.GeometryModel, building.GeometryModel.File, SimGeoIO.WriteMode.Plaintext);
            parentVM.SynchronizeEntities();
        }

        /// <summary>
        /// Ends the rotation and restores the geo-references
        /// </summary>
        public void Abort()
        {
            End();
            foreach (var reference in initialReferences)
                reference.Key.ReferencePoint = reference.Value;
            parentVM.SynchronizeEntities();
        }

        private void End()
        {
            IsStarted = false;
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
