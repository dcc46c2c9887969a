/*
 * Drives mouse-following input boxes for entering a position, with three values coloured red,
 * green and light blue. Transform turns a proposed point and a reference point into the values for
 * the current mode. It keeps both points so that a mode switch can redo the conversion.
 * TransformVector goes the other way: it reads what the user typed and returns an offset from a
 * reference point. The north and east modes use the Vincenty geodesic formulas, so the first box
 * holds a signed distance along one axis rather than a coordinate difference.
 */
using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.Users;
using SIMULTAN.UI.Controls.MouseFollowWindow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using Brush = System.Windows.Media.Brush;
using Colors = System.Windows.Media.Colors;
using Visibility = System.Windows.Visibility;

namespace SitePlanner.Viewport.DimensionInputWindow
{
    /// <summary>
    /// A <see cref="DimensionInputWindowVM"/> subclass that offers multiple absolute and relative input modes for a position
    /// </summary>
    public class PositionInputWindowVM : DimensionInputWindowVM<PositionModeEnum>
    {
        /// <summary>
        /// The points from the last Transform call, replayed by the mode-change handler to refresh
        /// the boxes.
        /// </summary>
        private SimVector3D newPoint;
        private SimPoint3D referencePoint;

        /// <summary>
        /// Generates a new <see cref="PositionInputWindowVM"/>
        /// </summary>
        /// <param name="viewport">The viewport in which the window sits</param>
        /// <param name="availableModes">The modes that are available to the user</param>
        public PositionInputWindowVM(HelixToolkit.Wpf.SharpDX.Viewport3DX viewport, List<PositionModeEnum> availableModes)
            : base(viewport, new List<double>() { 0, 0, 0 }, availableModes, new Dictionary<PositionModeEnum, ValueTuple<string, string, string>>()
            {
                { PositionModeEnum.Absolute, (Lang.SP_POSITIONWINDOW_ABSOLUTE, Lang.SP_POSITIONWINDOW_ABSOLUTE_TIP, "") },
                { PositionModeEnum.Relative, (Lang.SP_POSITIONWINDOW_RELATIVE, Lang.SP_POSITIONWINDOW_RELATIVE_TIP, "") },
                { PositionModeEnum.RelativeNorth, (Lang.SP_POSITIONWINDOW_RELATIVE_N, Lang.SP_POSITIONWINDOW_RELATIVE_N_TIP, "") },
                { PositionModeEnum.RelativeEast, (Lang.SP_POSITIONWINDOW_RELATIVE_E, Lang.SP_POSITIONWINDOW_RELATIVE_E_TIP, "") },
            })
        {
            // First throws on an empty list. The visibility chosen here mirrors the mode-change
            // handler: absolute and relative modes collapse the second and third boxes, while the
            // north and east modes show them.
            switch (availableModes.First())
            {
                case PositionModeEnum.Absolute:
                case PositionModeEnum.Relative:
                    Dimensions.Items.ElementAt(1).Visibility = Visibility.Collapsed;
                    Dimensions.Items.ElementAt(2).Visibility = Visibility.Collapsed;
                    break;
                case PositionModeEnum.RelativeNorth:
                case PositionModeEnum.RelativeEast:
                    Dimensions.Items.ElementAt(1).Visibility = Visibility.Visible;
                    Dimensions.Items.ElementAt(2).Visibility = Visibility.Visible;
                    break;
            }

            // The colours follow the order of the values passed to SetDoubleValues, which is X, Y,
            // Z.
            Dimensions.Items.ElementAt(0).Foreground = Colors.Red;
            Dimensions.Items.ElementAt(1).Foreground = Colors.Green;
            Dimensions.Items.ElementAt(2).Foreground = Colors.LightBlue;

            this.Dimensions.ValueChanged += Dimensions_DimensionChanged;

            this.ModeChanged += PositionInputWindowVM_ModeChanged;
        }

        private void PositionInputWindowVM_ModeChanged(object sender, EventArgs e)
        {
            switch (this.Mode)
            {
                case PositionModeEnum.Absolute:
                case PositionModeEnum.Relative:
                    Dimensions.Items.ElementAt(1).Visibility = Visibility.Collapsed;
                    Dimensions.Items.ElementAt(2).Visibility = Visibility.Collapsed;
                    break;
                case PositionModeEnum.RelativeNorth:
                case PositionModeEnum.RelativeEast:
                    Dimensions.Items.ElementAt(1).Visibility = Visibility.Visible;
                    Dimensions.Items.ElementAt(2).Visibility = Visibility.Visible;
                    break;
            }
            // Converts the stored points again in the new mode's terms, so the boxes do not keep
            // values computed for the previous mode.
            this.Transform(newPoint, referencePoint);
        }

        private void Dimensions_DimensionChanged(object sender, InputValuesChangedEventArgs e)
        {
            //Detect if a 2D dimension was changed to change the mode to 2D if we are in 3D
            if (e.ActiveDimension == 1)
            {
                // Editing the second box while in north or east mode drops back to plain relative
                // mode.
                if (Mode == PositionModeEnum.RelativeNorth || Mode == PositionModeEnum.RelativeEast)
                    Mode = PositionModeEnum.Relative;
            }
        }

        /// <inheritdoc/>
        public override void KeyDown(KeyEventArgs args)
        {
            // Base handling runs first, so this check sees the active box as the base step left
            // it.
            base.KeyDown(args);
            // In relative east, the inputs should behave in a way that typing a key navigates to the first input box instead of the second/third
            if (args.Key == Key.OemQuestion && this.Mode == PositionModeEnum.RelativeEast && this.Dimensions.ActiveDimension > 0)
            {
                this.Dimensions.ActiveDimension = 0;
            }
        }

        /// <summary>
        /// Computes the transformation from <paramref name="newPoint"/> and <paramref name="referencePoint"/>
        /// </summary>
        /// <param name="newPoint">The new point in absolute coordintes</param>
        /// <param name="referencePoint">The reference point in absolute coordinates</param>
        public void Transform(SimVector3D newPoint, SimPoint3D referencePoint)
        {
            this.MouseMove();
            this.newPoint = newPoint;
            this.referencePoint = referencePoint;
            // Stays all zero if Mode matches none of the four branches.
            var targetVec = new SimVector3D(0, 0, 0);
            if (this.Mode == PositionModeEnum.Relative)
            {
                targetVec = (SimVector3D)(newPoint - referencePoint);
            }
            else if (this.Mode == PositionModeEnum.Absolute)
            {
                targetVec = newPoint;
            }
            else if (this.Mode == PositionModeEnum.RelativeNorth)
            {
                // Z comes from the new point and X from the reference, so the two points differ
                // only in Y before the distance is measured.
                SimPoint3D refPoint2d = referencePoint;
                refPoint2d.Z = newPoint.Z;
                newPoint.X = refPoint2d.X;

                double dist = GeoReferenceAlgorithms.VincentyIndirect(refPoint2d, (SimPoint3D)newPoint).Distance;
                // The geodesic distance has no sign, so it is negated when the new point lies
                // below the reference in Y. For example, a distance of 120 with newPoint.Y less
                // than the reference Y gives -120 in the first box.
                dist *= newPoint.Y >= refPoint2d.Y ? 1 : -1;

                // Only the first box carries the distance; the second box is zero and the third
                // keeps the new Z.
                targetVec = new SimVector3D(dist, 0, newPoint.Z);
            }
            else if (this.Mode == PositionModeEnum.RelativeEast)
            {
                SimPoint3D refPoint2d = referencePoint;
                refPoint2d.Z = newPoint.Z;
                // Here Y is pinned to the reference, so only X differs, and the sign in the next
                // steps follows X instead of Y.
                newPoint.Y = referencePoint.Y;

                double dist = GeoReferenceAlgorithms.VincentyIndirect(refPoint2d, (SimPoint3D)newPoint).Distance;
                dist *= newPoint.X >= refPoint2d.X ? 1 : -1;

                targetVec = new SimVector3D(dist, 0, newPoint.Z);
            }
            this.Dimensions.SetDoubleValues(new List<double>() { targetVec.X, targetVec.Y, targetVec.Z });
        }

        /// <summary>
        /// Returns the offset entered by the user relative to <paramref name="referencePoint"/>
        /// </summary>
        public SimVector3D TransformVector(SimPoint3D referencePoint)
        {
            // Each box must be a KeyDownInputDouble for these casts to succeed.
            SimVector3D absolutePoint = new SimVector3D(
                ((KeyDownInputDouble)this.Dimensions.Items.ElementAt(0)).DoubleValue,
                ((KeyDownInputDouble)this.Dimensions.Items.ElementAt(1)).DoubleValue,
                ((KeyDownInputDouble)this.Dimensions.Items.ElementAt(2)).DoubleValue);

            var relativeVec = absolutePoint;
            // In relative mode the entered values already form the offset and are returned
            // unchanged.
            if (this.Mode == PositionModeEnum.Absolute)
            {
                relativeVec -= (SimVector3D)referencePoint;
            }
            else if (this.Mode == PositionModeEnum.RelativeNorth)
            {
                SimPoint3D refPoint2d = referencePoint;
                refPoint2d.Z = relativeVec.Z;
                // Reverses the north case of Transform. It walks the entered distance from the
                // reference at azimuth 0 (north), with Z from the third box, then subtracts the
                // reference to get an offset; the second box is ignored.
                relativeVec = GeoReferenceAlgorithms.VincentyDirect(refPoint2d, 0, relativeVec.X).Point - referencePoint;
            }
            else if (this.Mode == PositionModeEnum.RelativeEast)
            {
                SimPoint3D refPoint2d = referencePoint;
                refPoint2d.Z = relativeVec.Z;
                // Same as the north case, but with azimuth 90 (east); the signed distance from the
                // first box is passed to VincentyDirect as it is.
                relativeVec = GeoReferenceAlgorithms.VincentyDirect(refPoint2d, 90, relativeVec.X).Point - referencePoint;
            }
            return relativeVec;
        }
    }
}
