using HelixToolkit.Wpf.SharpDX;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI.Controls.MouseFollowWindow;
using SitePlanner.Viewport.DimensionInputWindow;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace SitePlanner.Viewport
{
    /// <summary>
    /// Moves the selected building on the earth by shifting the geo-references of its geometry. The building follows the
    /// point under the mouse, or the offset typed into a <see cref="PositionInputWindow"/>. A left click or the accept
    /// gesture commits the move (the geometry file is saved), the cancel gesture restores the geo-references.
    /// </summary>
    public class BuildingMoveOperation : BuildingOperation
    {
        private Viewport3DX viewport;
        private MouseFollowWindowHandle<PositionInputWindow> positionInputWindow;
        private PositionInputWindowVM positionInputWindowVM;

        /// <summary>
        /// Initializes a new instance of the BuildingMoveOperation class
        /// </summary>
        /// <param name="parentVM">The viewport whose selected building is moved</param>
        public BuildingMoveOperation(SitePlannerViewportWidgetVM parentVM) : base(parentVM)
        {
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

            var target = new SimPoint3D(wgsPoint.X, wgsPoint.Y, center.Z);
            viewport.Dispatcher.Invoke(() =>
            {
                positionInputWindowVM.Transform((SimVector3D)target, center);
                positionInputWindow?.Move(MouseScreenPosition(viewport));
            });
            Apply(target - center);
        }

        /// <inheritdoc />
        protected override void StartInput(Viewport3DX viewport)
        {
            this.viewport = viewport;
            this.positionInputWindowVM = new PositionInputWindowVM(viewport, new List<PositionModeEnum>()
                { PositionModeEnum.Relative, PositionModeEnum.Absolute, PositionModeEnum.RelativeNorth, PositionModeEnum.RelativeEast });
            this.positionInputWindowVM.Dimensions.TransformationChanged += PositionInputWindowVM_TransformationChanged;
            this.positionInputWindow = MouseFollowWindowBase.StartInNewThread<PositionInputWindow>(viewport, positionInputWindowVM,
                MouseScreenPosition(viewport));
        }

        /// <inheritdoc />
        protected override void InputKeyDown(KeyEventArgs args)
        {
            positionInputWindowVM.KeyDown(args);
        }

        /// <inheritdoc />
        protected override void EndInput()
        {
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
            Apply(positionInputWindowVM.TransformVector(center));
            parentVM.SynchronizeEntities();
        }
    }
}
