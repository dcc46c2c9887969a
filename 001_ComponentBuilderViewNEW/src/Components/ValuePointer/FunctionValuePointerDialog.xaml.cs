/*
 * Code-behind for the function pointer dialog. Whenever the entered X or Y value changes or the
 * canvas is resized, it moves the crosshair on the pointer canvas to the position those values
 * have within the function's range.
 */
using SIMULTAN.UI.Controls.Windows;
using System;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Components.ValuePointer
{
    public partial class FunctionValuePointerDialog : DTOkCancelDialog
    {
        public FunctionValuePointerDialog(FunctionValuePointerDialogVM vm)
        {
            this.DataContext = vm;

            InitializeComponent();
        }

        private void PointerValue_ValueChanged(object sender, EventArgs e)
        {
            this.UpdatePointerCanvas();
        }

        private void PART_PointerCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.UpdatePointerCanvas();
        }

        /// <summary>
        /// Places the crosshair at the entered X and Y values, the canvas spanning the range of the function
        /// (its minimum at the bottom left)
        /// </summary>
        private void UpdatePointerCanvas()
        {
            // Skips the update while any of the named parts is still null.
            if (this.PART_PointerCanvas == null || this.PART_ValueX == null || this.PART_ValueY == null)
                return;

            var range = ((FunctionValuePointerDialogVM)this.DataContext).FunctionField.Range;
            // X maps linearly from the function range onto the canvas width, e.g. range 0 to 10,
            // value 2.5 and width 200 give 50.
            this.PART_PointerCanvas.X = (this.PART_ValueX.Value - range.Minimum.X) / (range.Maximum.X - range.Minimum.X) * this.PART_PointerCanvas.ActualWidth;
            // Y is flipped so the maximum lies at the top: range 0 to 4, value 1 and height 100
            // give (4 - 1) / 4 * 100 = 75.
            this.PART_PointerCanvas.Y = (range.Maximum.Y - this.PART_ValueY.Value) / (range.Maximum.Y - range.Minimum.Y) * this.PART_PointerCanvas.ActualHeight;
            this.PART_PointerCanvas.ValuePointerValue = this.PART_ValueY.Value;
        }
    }
}
