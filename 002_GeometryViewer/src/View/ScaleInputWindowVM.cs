using HelixToolkit.Wpf.SharpDX;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI.Controls.MouseFollowWindow;
using SIMULTAN.UI.Utils;
using SIMULTAN.UI.Win32Interop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace GeometryViewer.View
{
    /// <summary>
    /// ViewModel for the Scale Input Window. Holds three input values, the scale factors along X, Y and Z.
    /// In the uniform modes only the first value is shown and used for all directions
    /// </summary>
    public class ScaleInputWindowVM : DimensionInputWindowVM<ScaleModeEnum>
    {
        private SimVector3D scalingFactor = new SimVector3D(1, 1, 1);
        private SimPoint3D referencePoint;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="viewport">The current viewport</param>
        /// <param name="availableModes">All available modes. The first one is the starting mode</param>
        public ScaleInputWindowVM(Viewport3DX viewport, List<ScaleModeEnum> availableModes) :
            base(viewport, new List<double>() { 1, 1, 1 }, availableModes, new Dictionary<ScaleModeEnum, (string, string, string)>()
            {
                {ScaleModeEnum.Uniform, (SIMULTAN.Lang.GEO_SCALEWINDOW_UNIFORM, SIMULTAN.Lang.GEO_SCALEWINDOW_UNIFORM_TIP, string.Format(SIMULTAN.Lang.GEO_SCALEWINDOW_UNIFORM_TEXT, Key.LeftCtrl, User32.ToUnicode(Key.OemQuestion))) },
                {ScaleModeEnum.Uniform2D, (SIMULTAN.Lang.GEO_SCALEWINDOW_UNIFORM2D, SIMULTAN.Lang.GEO_SCALEWINDOW_UNIFORM2D_TIP, string.Format(SIMULTAN.Lang.GEO_SCALEWINDOW_UNIFORM2D_TEXT, Key.LeftCtrl, User32.ToUnicode(Key.OemQuestion))) },
                {ScaleModeEnum.NonUniform, (SIMULTAN.Lang.GEO_SCALEWINDOW_NONUNIFORM, SIMULTAN.Lang.GEO_SCALEWINDOW_NONUNIFORM_TIP, string.Format(SIMULTAN.Lang.GEO_SCALEWINDOW_NONUNIFORM_TEXT, Key.LeftCtrl, User32.ToUnicode(Key.OemQuestion))) }
            })
        {
            Dimensions.Items[0].Foreground = Colors.White;
            Dimensions.Items[1].Foreground = Colors.Red;
            Dimensions.Items[2].Foreground = Colors.Green;
            UpdateVisibility();

            Dimensions.ValueChanged += Dimensions_DimensionChanged;
            ModeChanged += ScaleInputWindowVM_ModeChanged;
        }

        private void UpdateVisibility()
        {
            var visibility = Mode == ScaleModeEnum.NonUniform ? Visibility.Visible : Visibility.Collapsed;
            Dimensions.Items[1].Visibility = visibility;
            Dimensions.Items[2].Visibility = visibility;
        }

        private void ScaleInputWindowVM_ModeChanged(object sender, EventArgs e)
        {
            UpdateVisibility();
            Transform(scalingFactor, referencePoint);
        }

        /// <summary>
        /// Editing the Y or Z field switches to the non-uniform mode, because only that mode reads them
        /// </summary>
        private void Dimensions_DimensionChanged(object sender, InputValuesChangedEventArgs e)
        {
            if (e.ActiveDimension > 0 && Mode != ScaleModeEnum.NonUniform && availableModes.Contains(ScaleModeEnum.NonUniform))
            {
                Mode = ScaleModeEnum.NonUniform;
            }
        }

        /// <inheritdoc/>
        public override void KeyDown(KeyEventArgs args)
        {
            base.KeyDown(args);

            // In the uniform modes the Y and Z fields are hidden, so focus stays on the first field
            if (args.Key == Key.OemQuestion && Mode != ScaleModeEnum.NonUniform && Dimensions.ActiveDimension > 0)
            {
                Dimensions.ActiveDimension = 0;
            }
        }

        /// <summary>
        /// Shows the scale factors in the input fields
        /// </summary>
        /// <param name="scalingFactor">The scale factors along X, Y and Z</param>
        /// <param name="referencePoint">The center of the scaling</param>
        public void Transform(SimVector3D scalingFactor, SimPoint3D referencePoint)
        {
            MouseMove();

            this.scalingFactor = scalingFactor;
            this.referencePoint = referencePoint;

            Dimensions.SetDoubleValues(new List<double>() { scalingFactor.X, scalingFactor.Y, scalingFactor.Z });
        }

        /// <summary>
        /// Returns the scale factors from the input fields and the coordinate system they are applied in.
        /// The 2D mode scales in the view plane of the camera, the other modes along the world axes
        /// </summary>
        /// <param name="camera">The camera of the viewport</param>
        /// <returns>The scale factors and the axes of the local coordinate system</returns>
        public (SimVector3D scalingFactor, SimVector3D localX, SimVector3D localY, SimVector3D localZ) ScaleFactor(Camera camera)
        {
            double x = ((KeyDownInputDouble)Dimensions.Items.ElementAt(0)).DoubleValue;

            switch (Mode)
            {
                case ScaleModeEnum.NonUniform:
                    {
                        double y = ((KeyDownInputDouble)Dimensions.Items.ElementAt(1)).DoubleValue;
                        double z = ((KeyDownInputDouble)Dimensions.Items.ElementAt(2)).DoubleValue;
                        return (new SimVector3D(x, y, z), new SimVector3D(1, 0, 0), new SimVector3D(0, 1, 0), new SimVector3D(0, 0, 1));
                    }
                case ScaleModeEnum.Uniform2D:
                    {
                        var localZ = camera.LookDirection.ToSimVector3D();
                        localZ.Normalize();
                        var localY = camera.UpDirection.ToSimVector3D();
                        localY = localY - SimVector3D.DotProduct(localY, localZ) * localZ;
                        localY.Normalize();
                        var localX = SimVector3D.CrossProduct(localY, localZ);
                        localX.Normalize();
                        return (new SimVector3D(x, x, 1), localX, localY, localZ);
                    }
                default:
                    return (new SimVector3D(x, x, x), new SimVector3D(1, 0, 0), new SimVector3D(0, 1, 0), new SimVector3D(0, 0, 1));
            }
        }
    }
}
