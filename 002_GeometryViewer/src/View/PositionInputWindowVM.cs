/*
 * Converts a 3D move between the three input values a user sees and edits, according to the active
 * position mode. In Relative mode the values are the move itself, in Absolute mode they are the
 * move plus the reference point, and in Relative2D mode they are the move transformed by the view
 * matrix. Transform caches its arguments so that a mode change can redisplay the same move under
 * the new mode, and TransformVector reverses the mapping from typed values. The third value is
 * hidden in Relative2D mode. Editing it there switches to Relative if that mode is offered, and
 * otherwise sends input back to the second value.
 */
using HelixToolkit.Wpf.SharpDX;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI.Controls.MouseFollowWindow;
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
    /// ViewModel for the Position Input Window
    /// </summary>
    public class PositionInputWindowVM : DimensionInputWindowVM<PositionModeEnum>
    {
        /// <summary>
        /// Last arguments given to Transform, kept so the mode-change handler can recompute the
        /// displayed values without a new cursor position.
        /// </summary>
        private SimVector3D moveVector;
        private SimPoint3D referencePoint;
        private SimMatrix3D viewMatrix;

        /// <summary>
        /// Indexed by item position in the constructor, so there must be one color for each
        /// dimension item.
        /// </summary>
        List<Color> dimColors = new()
        {
            Colors.Red,
            Colors.Green,
            Colors.LightBlue
        };

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="viewport">The current viewport</param>
        /// <param name="availableModes">All available modes</param>
        public PositionInputWindowVM(Viewport3DX viewport, List<PositionModeEnum> availableModes) :
            base(viewport, new List<double>() { 0, 0, 0 }, availableModes, new Dictionary<PositionModeEnum, (string, string, string)>()
            {
                {PositionModeEnum.Absolute, (SIMULTAN.Lang.GEO_POSITIONWINDOW_ABSOLUTE, SIMULTAN.Lang.GEO_POSITIONWINDOW_ABSOLUTE_TIP, string.Format(SIMULTAN.Lang.GEO_POSITIONWINDOW_ABSOLUTE_TEXT, Key.LeftCtrl, User32.ToUnicode(Key.OemQuestion))) },
                {PositionModeEnum.Relative, (SIMULTAN.Lang.GEO_POSITIONWINDOW_RELATIVE, SIMULTAN.Lang.GEO_POSITIONWINDOW_RELATIVE_TIP, string.Format(SIMULTAN.Lang.GEO_POSITIONWINDOW_RELATIVE_TEXT, Key.LeftCtrl, User32.ToUnicode(Key.OemQuestion))) },
                {PositionModeEnum.Relative2D, (SIMULTAN.Lang.GEO_POSITIONWINDOW_RELATIVE2D, SIMULTAN.Lang.GEO_POSITIONWINDOW_RELATIVE2D_TIP, string.Format(SIMULTAN.Lang.GEO_POSITIONWINDOW_RELATIVE2D_TEXT, Key.LeftCtrl, User32.ToUnicode(Key.OemQuestion))) }
            })
        {
            //Set initial visibility of Third Dimension
            for (int i = 0; i < Dimensions.Items.Count; i++)
            {
                // Only the third item's visibility depends on the mode, taken from the first entry
                // of availableModes, so that list must not be empty or First throws.
                if (i == 2)
                {
                    switch (availableModes.First())
                    {
                        case PositionModeEnum.Absolute:
                        case PositionModeEnum.Relative:
                            Dimensions.Items[i].Visibility = Visibility.Visible;
                            break;
                        case PositionModeEnum.Relative2D:
                            Dimensions.Items[i].Visibility = Visibility.Collapsed;
                            break;
                    }
                }

                Dimensions.Items[i].Foreground = dimColors[i];
            }
            // Both handlers keep the third value's visibility consistent with Mode after
            // construction.
            Dimensions.ValueChanged += Dimensions_DimensionChanged;
            ModeChanged += PositionInputWindowVM_ModeChanged;
        }

        private void PositionInputWindowVM_ModeChanged(object sender, EventArgs e)
        {
            switch (Mode)
            {
                case PositionModeEnum.Relative2D:
                    Dimensions.Items.ElementAt(2).Visibility = Visibility.Collapsed;
                    break;
                case PositionModeEnum.Relative:
                    Dimensions.Items.ElementAt(2).Visibility = Visibility.Visible;
                    break;
                case PositionModeEnum.Absolute:
                    Dimensions.Items.ElementAt(2).Visibility = Visibility.Visible;
                    break;
            }

            // Redisplays the cached move so the shown numbers match the new mode at once, even
            // before the cursor moves again.
            Transform(moveVector, referencePoint, viewMatrix);
        }

        private void Dimensions_DimensionChanged(object sender, InputValuesChangedEventArgs e)
        {
            // Moving into the third value while in Relative2D switches to Relative when that mode
            // is allowed, so the third value is usable.
            if (e.ActiveDimension == 2 && Mode == PositionModeEnum.Relative2D && availableModes.Contains(PositionModeEnum.Relative))
            {
                Mode = PositionModeEnum.Relative;
            }

            // Mode is checked again after the previous block, so this branch runs only when no
            // switch was made; input is forced back to the second value and the third stays
            // hidden.
            if (e.ActiveDimension == 2 && Mode == PositionModeEnum.Relative2D && !availableModes.Contains(PositionModeEnum.Relative))
            {
                Dimensions.ActiveDimension = 1;
                Dimensions.Items.ElementAt(2).Visibility = Visibility.Collapsed;
            }
        }

        /// <inheritdoc/>
        public override void KeyDown(KeyEventArgs args)
        {
            base.KeyDown(args);
            // Runs after the base key handling; in Relative2D the active value is reset to the
            // second one, so the hidden third value does not stay active.
            if (args.Key == Key.OemQuestion)
                if (Mode == PositionModeEnum.Relative2D)
                {
                    Dimensions.ActiveDimension = 1;
                }
        }

        /// <summary>
        /// Transforms the input values based on the current mode
        /// </summary>
        /// <param name="moveVector">Vector from Selection Center to Cursor Position</param>
        /// <param name="referencePoint">The last reference point (Selection Center)</param>
        /// <param name="viewMatrix">The current viewport View Matrix</param>
        public void Transform(SimVector3D moveVector, SimPoint3D referencePoint, SimMatrix3D viewMatrix)
        {
            MouseMove();
            this.moveVector = moveVector;
            this.referencePoint = referencePoint;
            this.viewMatrix = viewMatrix;

            SimVector3D displayedValue = new SimVector3D(0, 0, 0);

            if (Mode == PositionModeEnum.Relative)
            {
                displayedValue = moveVector;
            }
            else if (Mode == PositionModeEnum.Absolute)
            {
                // Example: a move of (1,0,0) from reference point (2,3,4) displays as (3,3,4).
                displayedValue = moveVector + (SimVector3D)referencePoint;
            }
            else if (Mode == PositionModeEnum.Relative2D)
            {
                // Shows the move in view coordinates, so the first two values follow the screen
                // axes.
                displayedValue = viewMatrix.Transform(moveVector);
            }

            double[] values = new double[3] { displayedValue.X, displayedValue.Y, displayedValue.Z };

            List<double> doubleValues = new();
            // Passes only as many values as there are dimension items, taking them from the
            // three-entry array.
            for (int i = 0; i < Dimensions.Items.Count; i++)
            {
                doubleValues.Add(values[i]);
            }

            Dimensions.SetDoubleValues(doubleValues);
        }

        /// <summary>
        /// Calculates a Vector between the Selection Center and the input position from the input values based on the current mode
        /// </summary>
        /// <param name="referencePoint">The last reference point (Selection Center)</param>
        /// <param name="viewMatrix">The current viewport View Matrix</param>
        public SimVector3D TransformVector(SimPoint3D referencePoint, SimMatrix3D viewMatrix)
        {
            // Reads all three values even in Relative2D mode, where the third is hidden.
            SimVector3D outputValue = new SimVector3D((double)Dimensions.Items.ElementAt(0).Value,
                                                        (double)Dimensions.Items.ElementAt(1).Value,
                                                        (double)Dimensions.Items.ElementAt(2).Value);

            if (Mode == PositionModeEnum.Absolute)
            {
                // Undoes the Absolute display: typed (3,3,4) with reference point (2,3,4) gives
                // the move (1,0,0).
                outputValue -= (SimVector3D)referencePoint;
            }
            else if (Mode == PositionModeEnum.Relative2D)
            {
                // The inverted view matrix maps view-space input back to the world-space move,
                // reversing the Relative2D branch of Transform.
                SimMatrix3D vm = viewMatrix;
                vm.Invert();
                outputValue = vm.Transform(outputValue);
            }

            return outputValue;
        }
    }
}
