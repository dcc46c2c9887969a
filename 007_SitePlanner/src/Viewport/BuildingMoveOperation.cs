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

namespace SitePlanner.Viewport
{
    /// <summary>
    /// Moves the selected building on the earth by shifting the geo-references of its geometry. The building follows the
    /// point under the mouse, or the offset typed into a <see cref="PositionInputWindow"/>. A left click or the accept
    /// gesture commits the move (the geometry file is saved), the cancel gesture restores the geo-references.
    /// </summary>
    public class BuildingMoveOperation
    {
        private SitePlannerViewportWidgetVM parentVM;
        private BuildingVM building;
        private Dictionary<GeoReference, SimPoint3D> initialReferences = new Dictionary<GeoReference, SimPoint3D>();
        private SimPoint3D referencePoint;
        private Viewport3DX viewport;
        private MouseFollowWindowHandle<PositionInputWindow> positionInputWindow;
        private PositionInputWindowVM positionInputWindowVM;

        /// <summary>
        /// True while a building is moved
        /// </summary>
        public bool IsStarted { get; private set; }

        /// <summary>
        /// Initializes a new instance of the BuildingMoveOperation class
        /// </summary>
        /// <param name="parentVM">The viewport whose selected building is moved</param>
        public BuildingMoveOperation(SitePlannerViewportWidgetVM parentVM)
        {
            this.parentVM = parentVM;
        }

        /// <summary>
        /// Starts moving the selected building. Does nothing when no shown building is selected
        /// </summary>
        /// <param name="viewport">The viewport the operation takes place in</param>
        public void Start(Viewport3DX viewport)
        {
            if (IsStarted)
                return;

            this.building = parentVM.GetBuildingVM(parentVM.SelectedBuilding);
            if (building == null || building.Meshes.Count == 0)
                return;

            this.viewport = viewport;
            this.initialReferences = building.GeometryModel.Geometry.GeoReferences.ToDictionary(x => x, x => x.ReferencePoint);
            // The building is moved by its ground center (in WGS84)
            var box = building.BoundingBoxWGS;
            this.referencePoint = new SimPoint3D((box.Minimum.X + box.Maximum.X) / 2.0, (box.Minimum.Y + box.Maximum.Y) / 2.0, box.Minimum.Z);

            this.positionInputWindowVM = new PositionInputWindowVM(viewport, new List<PositionModeEnum>()
                { PositionModeEnum.Relative, PositionModeEnum.Absolute, PositionModeEnum.RelativeNorth, PositionModeEnum.RelativeEast });
            this.positionInputWindowVM.Dimensions.TransformationChanged += PositionInputWindowVM_TransformationChanged;
            this.positionInputWindow = MouseFollowWindowBase.StartInNewThread<PositionInputWindow>(viewport, positionInputWindowVM,
                MouseScreenPosition(viewport));

            IsStarted = true;
        }

        /// <summary>
        /// Moves the building so that its reference point lies under a point on the earth
        /// </summary>
        /// <param name="p">Not used: the position is given by <paramref name="wgsPoint"/></param>
        /// <param name="viewport">The viewport the operation takes place in</param>
        /// <param name="wgsPoint">The point under the mouse in WGS84 (X = longitude, Y = latitude)</param>
        public void Transform(Point p, Viewport3DX viewport, SimVector3D wgsPoint)
        {
            if (!IsStarted)
                return;

            var target = new SimPoint3D(wgsPoint.X, wgsPoint.Y, referencePoint.Z);
            viewport.Dispatcher.Invoke(() =>
            {
                positionInputWindowVM.Transform((SimVector3D)target, referencePoint);
                positionInputWindow?.Move(MouseScreenPosition(viewport));
            });
            Apply(target - referencePoint);
        }

        /// <summary>
        /// A left click commits the move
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
        /// The accept gesture commits, the cancel gesture aborts, all other keys go to the position input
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
                positionInputWindowVM.KeyDown(args);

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
        /// Ends the move and saves the geometry file with the new geo-references
        /// </summary>
        public void Commit()
        {
            End();
            SimGeoIO.Save(building.GeometryModel, building.GeometryModel.File, SimGeoIO.WriteMode.Plaintext);
            parentVM.SynchronizeEntities();
        }

        /// <summary>
        /// Ends the move and restores the geo-references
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
            positionInputWindowVM.Dimensions.TransformationChanged -= PositionInputWindowVM_TransformationChanged;
            positionInputWindow.Close();
            positionInputWindow = null;
        }

        /// <summary>
        /// Shifts all geo-references of the building by an offset in WGS84. Heights are not changed
        /// </summary>
        private void Apply(SimVector3D offset)
        {
            offset.Z = 0;
            foreach (var reference in initialReferences)
                reference.Key.ReferencePoint = reference.Value + offset;
        }

        private void PositionInputWindowVM_TransformationChanged(object sender, EventArgs e)
        {
            Apply(positionInputWindowVM.TransformVector(referencePoint));
            parentVM.SynchronizeEntities();
        }

        /// <summary>
        /// The mouse position on the screen in device independent units (where the input window is placed)
        /// </summary>
        internal static Point MouseScreenPosition(Viewport3DX viewport)
        {
            var pos = viewport.PointToScreen(Mouse.GetPosition(viewport));
            var source = PresentationSource.FromVisual(viewport);
            return new Point(pos.X * source.CompositionTarget.TransformFromDevice.M11, pos.Y * source.CompositionTarget.TransformFromDevice.M22);
        }
    }
}
