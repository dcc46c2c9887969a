using SIMULTAN;
using SIMULTAN.UI.Controls.MouseFollowWindow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Media3D;

namespace SitePlanner.Viewport.DimensionInputWindow
{
    /// <summary>
    /// A <see cref="DimensionInputWindowVM"/> subclass that offers an input mode for a rotation
    /// </summary>
    public class RotateInputWindowVM : DimensionInputWindowVM<RotateModeEnum>
    {
        private double angleInDeg = 0;
        private Vector3D rotationAxis = new Vector3D();
        private Point3D referencePoint;

        /// <summary>
        /// Generates a new <see cref="RotateInputWindowVM"/>
        /// </summary>
        /// <param name="viewport">The viewport in which the window sits</param>
        /// <param name="availableModes">The modes that are available to the user</param>
        public RotateInputWindowVM(HelixToolkit.Wpf.SharpDX.Viewport3DX viewport, List<RotateModeEnum> availableModes)
            : base(viewport, new List<double>() { 0, 0, 0, 0 }, availableModes,
                  new Dictionary<RotateModeEnum, ValueTuple<string, string, string>>()
                  {
                      { RotateModeEnum.Relative, (Lang.SP_ROTATEWINDOW_RELATIVE, Lang.SP_ROTATEWINDOW_RELATIVE_TIP, "") },
                  }
                  )
        {
            // Box 0 is the angle, and boxes 1 to 3 carry the axis and start hidden.
            this.Dimensions.Items.ElementAt(1).Visibility = System.Windows.Visibility.Collapsed;
            this.Dimensions.Items.ElementAt(2).Visibility = System.Windows.Visibility.Collapsed;
            this.Dimensions.Items.ElementAt(3).Visibility = System.Windows.Visibility.Collapsed;

            // The axis boxes reuse the X, Y, Z colours of the position window.
            this.Dimensions.Items.ElementAt(0).Foreground = System.Windows.Media.Colors.White;
            this.Dimensions.Items.ElementAt(1).Foreground = System.Windows.Media.Colors.Red;
            this.Dimensions.Items.ElementAt(2).Foreground = System.Windows.Media.Colors.Green;
            this.Dimensions.Items.ElementAt(3).Foreground = System.Windows.Media.Colors.LightBlue;

            this.Dimensions.ValueChanged += Dimensions_DimensionChanged;

            this.ModeChanged += RotateInputWindowVM_ModeChanged;
        }

        private void RotateInputWindowVM_ModeChanged(object sender, EventArgs e)
        {
            // Relative is the only mode offered. It restores the angle-only layout before the
            // stored rotation is shown again.
            if (this.Mode == RotateModeEnum.Relative)
            {
                this.Dimensions.Items.ElementAt(0).Visibility = System.Windows.Visibility.Visible;
                this.Dimensions.Items.ElementAt(1).Visibility = System.Windows.Visibility.Collapsed;
                this.Dimensions.Items.ElementAt(2).Visibility = System.Windows.Visibility.Collapsed;
                this.Dimensions.Items.ElementAt(3).Visibility = System.Windows.Visibility.Collapsed;
            }
            this.Transform(this.angleInDeg, rotationAxis, this.referencePoint);
        }

        private void Dimensions_DimensionChanged(object sender, InputValuesChangedEventArgs e)
        {
            //Detect if a the axis values were changed to chance the modes accordangly
            if (e.ActiveDimension > 0)
            {
                // If an edit reaches an axis box, focus returns to the angle and the axis boxes
                // are hidden again, so only the angle stays editable.
                this.Dimensions.ActiveDimension = 0;
                this.Dimensions.Items.ElementAt(0).Visibility = System.Windows.Visibility.Visible;
                this.Dimensions.Items.ElementAt(1).Visibility = System.Windows.Visibility.Collapsed;
                this.Dimensions.Items.ElementAt(2).Visibility = System.Windows.Visibility.Collapsed;
                this.Dimensions.Items.ElementAt(3).Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <inheritdoc/>
        public override void KeyDown(KeyEventArgs args)
        {
            base.KeyDown(args);
        }

        /// <summary>
        /// Stores the rotation and shows it in the input boxes
        /// </summary>
        /// <param name="angleInDeg">The rotation angle in degrees</param>
        /// <param name="rotationAxis">The rotation axis</param>
        /// <param name="referencePoint">The reference point in absolute coordinates</param>
        public void Transform(double angleInDeg, Vector3D rotationAxis, Point3D referencePoint)
        {
            this.MouseMove();
            this.angleInDeg = angleInDeg;
            this.rotationAxis = rotationAxis;
            this.referencePoint = referencePoint;

            // The axis is written to the boxes for display only, because GetRotation never reads
            // them.
            this.Dimensions.SetDoubleValues(new List<double>() { angleInDeg, rotationAxis.X, rotationAxis.Y, rotationAxis.Z });
        }

        /// <summary>
        /// Returns the angle entered by the user and the rotation axis
        /// </summary>
        public (double Angle, Vector3D Axis) GetRotation()
        {
            // Storing the typed angle lets a later mode change redisplay it instead of the last
            // value passed to Transform.
            this.angleInDeg = ((KeyDownInputDouble)this.Dimensions.Items.ElementAt(0)).DoubleValue;
            // The axis is always the one from the last Transform call.
            var axis = this.rotationAxis;
            return (this.angleInDeg, axis);
        }
    }
}
