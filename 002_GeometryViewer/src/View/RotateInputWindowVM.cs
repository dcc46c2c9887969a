/*
 * Drives a four-field numeric input for rotations: field 0 holds the angle in degrees, and fields
 * 1 to 3 hold the axis X, Y and Z. Transform stores a rotation and writes it into the fields, and
 * GetRotation reads the result back. Mode decides which fields are shown and where the axis comes
 * from, and typing in an axis field forces Absolute mode.
 */
using HelixToolkit.Wpf.SharpDX;
using Fluent;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI.Controls.MouseFollowWindow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SIMULTAN.UI.Win32Interop;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace GeometryViewer.View
{
    public class RotateInputWindowVM : DimensionInputWindowVM<RotateModeEnum>
    {
        /// <summary>
        /// Starts with four zero values, and each mode gets a label, a tooltip and a help text
        /// formatted with the left Ctrl key and the character the OemQuestion key produces.
        /// </summary>
        public RotateInputWindowVM(Viewport3DX viewport, List<RotateModeEnum> availableModes) :
            base(viewport, new List<double> { 0, 0, 0, 0 }, availableModes,
                new Dictionary<RotateModeEnum, (string, string, string)>
                {
                    { RotateModeEnum.ViewRotation, (SIMULTAN.Lang.GEO_ROTATEWINDOW_VIEWROT, SIMULTAN.Lang.GEO_ROTATEWINDOW_VIEWROT_TIP, String.Format(SIMULTAN.Lang.GEO_ROTATEWINDOW_VIEWROT_TEXT, Key.LeftCtrl, User32.ToUnicode(Key.OemQuestion)))},
                    { RotateModeEnum.FromTo, (SIMULTAN.Lang.GEO_ROTATEWINDOW_FROMTO, SIMULTAN.Lang.GEO_ROTATEWINDOW_FROMTO_TIP, String.Format(SIMULTAN.Lang.GEO_ROTATEWINDOW_FROMTO_TEXT, Key.LeftCtrl, User32.ToUnicode(Key.OemQuestion)))},
                    { RotateModeEnum.Absolute, (SIMULTAN.Lang.GEO_ROTATEWINDOW_ABSOLUTE, SIMULTAN.Lang.GEO_ROTATEWINDOW_ABSOLUTE_TIP, String.Format(SIMULTAN.Lang.GEO_ROTATEWINDOW_ABSOLUTE_TEXT, Key.LeftCtrl, User32.ToUnicode(Key.OemQuestion)))},
                })
        {
            Dimensions.Items.ElementAt(1).Visibility = Visibility.Hidden;
            Dimensions.Items.ElementAt(2).Visibility = Visibility.Hidden;
            Dimensions.Items.ElementAt(3).Visibility = Visibility.Hidden;

            // Axis fields are coloured red, green and light blue for X, Y and Z, while the angle
            // stays white.
            Dimensions.Items.ElementAt(0).Foreground = System.Windows.Media.Colors.White;
            Dimensions.Items.ElementAt(1).Foreground = System.Windows.Media.Colors.Red;
            Dimensions.Items.ElementAt(2).Foreground = System.Windows.Media.Colors.Green;
            Dimensions.Items.ElementAt(3).Foreground = System.Windows.Media.Colors.LightBlue;

            Dimensions.ValueChanged += Dimensions_DimensionChanged;
            this.ModeChanged += RotateInputWindowVM_ModeChanged;
        }

        /// <summary>
        /// ViewRotation shows the angle alone, Absolute shows all four fields and FromTo shows
        /// none.
        /// </summary>
        private void RotateInputWindowVM_ModeChanged(object sender, EventArgs e)
        {
            switch (Mode)
            {
                case RotateModeEnum.ViewRotation:
                    Dimensions.Items.ElementAt(0).Visibility = Visibility.Visible;
                    Dimensions.Items.ElementAt(1).Visibility = Visibility.Hidden;
                    Dimensions.Items.ElementAt(2).Visibility = Visibility.Hidden;
                    Dimensions.Items.ElementAt(3).Visibility = Visibility.Hidden;
                    break;
                case RotateModeEnum.Absolute:
                    Dimensions.Items.ElementAt(0).Visibility = Visibility.Visible;
                    Dimensions.Items.ElementAt(1).Visibility = Visibility.Visible;
                    Dimensions.Items.ElementAt(2).Visibility = Visibility.Visible;
                    Dimensions.Items.ElementAt(3).Visibility = Visibility.Visible;
                    break;
                case RotateModeEnum.FromTo:
                    Dimensions.Items.ElementAt(0).Visibility = Visibility.Hidden;
                    Dimensions.Items.ElementAt(1).Visibility = Visibility.Hidden;
                    Dimensions.Items.ElementAt(2).Visibility = Visibility.Hidden;
                    Dimensions.Items.ElementAt(3).Visibility = Visibility.Hidden;
                    break;
                default:
                    break;
            }

            // Writes the last stored angle and axis back into the fields, so the newly shown ones
            // are current.
            Transform(angleInDeg, rotationAxis, referencePoint);
        }

        private void Dimensions_DimensionChanged(object sender, InputValuesChangedEventArgs e)
        {
            // An edit in any axis field (index above 0) switches to Absolute, because GetRotation
            // reads the typed axis only in that mode.
            if (e.ActiveDimension > 0 && Mode != RotateModeEnum.Absolute)
            {
                Mode = RotateModeEnum.Absolute;
            }
        }

        public override void KeyDown(KeyEventArgs args)
        {
            base.KeyDown(args);

            // The axis fields are hidden in ViewRotation, so the OemQuestion key moves input back
            // to the angle field if an axis field is active.
            if (args.Key == Key.OemQuestion && Mode == RotateModeEnum.ViewRotation && Dimensions.ActiveDimension > 0)
            {
                Dimensions.ActiveDimension = 0;
            }
        }

        /// <summary>
        /// Last rotation given to Transform; GetRotation also overwrites the angle with the typed
        /// value.
        /// </summary>
        private double angleInDeg;
        private SimVector3D rotationAxis;
        private SimPoint3D referencePoint;

        /// <summary>
        /// Stores the rotation and writes it in field order; for example, Transform(90, (0,0,1), p)
        /// sets the fields to 90, 0, 0, 1.
        /// </summary>
        public void Transform(double angleInDeg, SimVector3D rotationAxis, SimPoint3D referencePoint)
        {
            MouseMove();

            this.angleInDeg = angleInDeg;
            this.rotationAxis = rotationAxis;
            this.referencePoint = referencePoint;

            Dimensions.SetDoubleValues(new List<double>() { angleInDeg, rotationAxis.X, rotationAxis.Y, rotationAxis.Z });
        }
        public (double angle, SimVector3D rotationAxis) GetRotation()
        {
            // The angle always comes from field 0, and the cast throws InvalidCastException if
            // that item is not a KeyDownInputDouble.
            angleInDeg = ((KeyDownInputDouble)Dimensions.Items.ElementAt(0)).DoubleValue;
            SimVector3D returnAx = rotationAxis;
            // Outside Absolute mode the axis is the one last passed to Transform; in Absolute
            // mode, fields 45, 1, 0, 0 return (45, (1, 0, 0)).
            if (Mode == RotateModeEnum.Absolute)
                returnAx = new SimVector3D(((KeyDownInputDouble)Dimensions.Items.ElementAt(1)).DoubleValue,
                    ((KeyDownInputDouble)Dimensions.Items.ElementAt(2)).DoubleValue,
                    ((KeyDownInputDouble)Dimensions.Items.ElementAt(3)).DoubleValue);
            return (angleInDeg, returnAx);
        }
    }
}
