using HelixToolkit.Wpf.SharpDX;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI.Controls.MouseFollowWindow;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;

namespace GeometryViewer.View.DimensionInputWindow
{
    /// <summary>
    /// ViewModel for the Draw Occulus Dimension Input window, where the user can update the radius and number of vertices of the occulus to be drawn
    /// </summary>
    public class DrawCircleInputWindowVM : DimensionInputWindowVM<DrawCircleModeEnum>
    {
        private SimVector3D moveVector;
        private SimPoint3D referencePoint;
        private SimMatrix3D viewMatrix;

        /// <summary>
        /// All available parameters
        /// </summary>
        public KeyDownInputValueCollection Parameters { get; set; }

        /// <inheritdoc />
        public override string Header => SIMULTAN.Lang.GEO_DRAW_CIRCLE_MODE_CENTER_HEADER;

        /// <inheritdoc />
        public override string Text
        {
            get
            {
                // -1 means no parameter is being edited. Otherwise the active index selects from
                // ParameterTexts, whose order has to match Parameters.Items (0 radius, 1 vertex
                // count).
                if (Parameters.ActiveDimension != -1)
                { return ParameterTexts[Parameters.ActiveDimension]; }

                return SIMULTAN.Lang.GEO_DRAW_CIRCLE_MODE_CENTER_HINT;
            }
        }

        /// <summary>
        /// List with the parameter texts
        /// </summary>
        public static List<string> ParameterTexts = new List<string>()
        {
            SIMULTAN.Lang.GEO_DRAW_CIRCLE_PARAMETER_RADIUS,
            string.Format(SIMULTAN.Lang.GEO_DRAW_CIRCLE_PARAMETER_NUMBEROFVERTICIES, 3, 64)
        };

        /// <summary>
        /// Creates a new instance of <see cref="DrawCircleInputWindowVM"/>.
        /// </summary>
        /// <param name="viewport">The <see cref="Viewport3DX"/> this object should display in</param>
        /// <param name="numberOfVertices">The number of vertices for the circle</param>
        public DrawCircleInputWindowVM(Viewport3DX viewport, int numberOfVertices) :
            base(viewport, new List<double>() { 0, 0, 0 },
                           new List<DrawCircleModeEnum>() { DrawCircleModeEnum.FromCenter },
                           new Dictionary<DrawCircleModeEnum, (string modeAbbrevation, string units, string instruction)>()
                           {
                               {DrawCircleModeEnum.FromCenter,  (SIMULTAN.Lang.GEO_DRAW_CIRCLE_MODE_CENTER_ABBREVATION, "", SIMULTAN.Lang.GEO_DRAW_CIRCLE_MODE_CENTER_HINT) }
                           }
            )
        {
            // Items[0] is the radius and Items[1] the vertex count. GetValues and Transform rely
            // on this order.
            var doubleDim = new KeyDownInputDouble(0.0);
            // The bounds 3 and 64 must stay in sync with the numbers formatted into
            // ParameterTexts.
            var intDim = new KeyDownInputInteger(numberOfVertices) { MinValue = 3, MaxValue = 64 };
            Parameters = new KeyDownInputValueCollection(new System.Collections.Generic.List<BaseKeyDownInput> { doubleDim, intDim });
            Parameters.Items[0].Foreground = Colors.Red;
            Parameters.Items[1].Foreground = Colors.Purple;
            // Text depends on the active dimension, so it is re-raised on every value change.
            Parameters.ValueChanged += Parameters_ValueChanged;
        }

        private void Parameters_ValueChanged(object sender, SIMULTAN.UI.Controls.MouseFollowWindow.InputValuesChangedEventArgs e)
        {
            NotifyPropertyChanged(nameof(Text));
        }

        /// <inheritdoc />
        public override void KeyDown(KeyEventArgs args)
        {
            // The parameters receive the key before the base handling runs.
            Parameters.KeyboardInput(args);
            base.KeyDown(args);
        }

        /// <summary>
        /// Sets new transformation values and updates the UI accordingly
        /// </summary>
        /// <param name="moveVector">The vector inserted relative to the reference point</param>
        /// <param name="referencePoint">The reference point from which to draw</param>
        /// <param name="viewMatrix">The reference view matrix of this drawing operation</param>
        public void Transform(SimVector3D moveVector, SimPoint3D referencePoint, SimMatrix3D viewMatrix)
        {
            MouseMove();
            this.moveVector = moveVector;
            this.referencePoint = referencePoint;
            this.viewMatrix = viewMatrix;

            // The radius is the length of the move vector, so (3, 4, 0) gives 5. The vertex count
            // keeps its current value, so mouse movement only changes the radius.
            double radius = moveVector.Length;
            Parameters.SetValues(new List<object>() { radius, ((KeyDownInputInteger)Parameters.Items[1]).IntegerValue });
        }

        /// <summary>
        /// Returns the current transformation shared between all objects
        /// </summary>
        /// <returns>
        ///     The radius,
        ///     The number of vertices for the circle
        /// </returns>
        public (double radius, int numberOfVertices) GetValues()
        {
            // Items[0] holds the radius and is returned as the first tuple element.
            var X_RotAngle = ((KeyDownInputDouble)Parameters.Items[0]).DoubleValue;
            var number = ((KeyDownInputInteger)Parameters.Items[1]).IntegerValue;

            return (X_RotAngle, number);
        }
    }
}
