using ComponentBuilder.ViewNEW.Components.Calculations.CalculationElements;
using SIMULTAN.UI.Controls.Windows;
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.Calculations
{
    /// <summary>
    /// Window to edit a multi value calculation
    /// </summary>
    public partial class MultiValueCalculationWindow : DTBaseDialog
    {
        private MultiValueCalculationWindowVM VM { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="vm">The view model for this <see cref="DTBaseDialog"/></param>
        public MultiValueCalculationWindow(MultiValueCalculationWindowVM vm)
        {
            // View model is assigned before InitializeComponent so bindings and handlers see it
            // from the start.
            this.DataContext = vm;
            VM = vm;
            InitializeComponent();
        }

        /// <summary>
        /// Handles mouse entering events for the calculation elements to highlight them
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The arguemnts of the event</param>
        private void CalculationElement_MouseEnter(object sender, MouseEventArgs e)
        {
            // Only elements whose data context is a calculation element react; other hovered
            // controls are ignored.
            if (((FrameworkElement)sender).DataContext is BaseCalculationElement calc)
            {
                //Highlight the target
                calc.IsHighlighted = true;

                //Show preview
                VM.PreviewElement = calc.PreviewVM();
            }
        }
        /// <summary>
        /// Handles the mouse leave event to reset the effects of <see cref="CalculationElement_MouseEnter(object, MouseEventArgs)"/>
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The arguemnts of the event</param>
        private void CalculationElement_MouseLeave(object sender, MouseEventArgs e)
        {
            // Cleared before the type checks so the preview always disappears, even for a sender
            // that is not a calculation element.
            VM.PreviewElement = null;

            if (sender is FrameworkElement fe)
            {
                if (fe.DataContext is BaseCalculationElement calc)
                {
                    calc.IsHighlighted = false;
                }
            }
        }

        /// <summary>
        /// Handles the event that the combo-box is opened
        /// </summary>
        /// <param name="sender">The combobox</param>
        /// <param name="e">The event's arguments</param>
        private void OperationComboBox_DropDownOpened(object sender, EventArgs e)
        {
            if (sender is ComboBox cb)
            {
                // Opening the operation list clears the element's reset flag.
                if (cb.DataContext is BinaryFunctionCalculationElement bf)
                    bf.IsReset = false;
            }
        }

        /// <summary>
        /// Handles the event that the window is closed to clean up things
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The arguemnts of the event</param>
        private void DTBaseDialog_Closed(object sender, EventArgs e)
        {
            // Runs for both OK and Cancel closes, so expressions are always reset when the window
            // goes away.
            VM.Closed();
        }
    }
}
