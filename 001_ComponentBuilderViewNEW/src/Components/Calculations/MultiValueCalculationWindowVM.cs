using ComponentBuilder.ViewNEW.ComponentPreviews;
using ComponentBuilder.ViewNEW.Components.Calculations.CalculationElements;
using ComponentBuilder.ViewNEW.Components.Calculations.HelpElements;
using ComponentBuilder.ViewNEW.Dialogs;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.Windows;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.Calculations
{
    /// <summary>
    /// Detail window to edit a multi value calculation
    /// </summary>
    public class MultiValueCalculationWindowVM : BaseDialogVM, IMultiValueExpressionHost
    {
        public SimMultiValueCalculation Calculation { get; }
        public SimAdaptableMultiValueCalculation AdaptableCalculation { get; }
        /// <summary>
        /// Adaptable and flexible views are null unless the calculation is of that subtype.
        /// </summary>
        public SimFlexibleMultiValueCalculation FlexibleCalculation { get; }

        private string failureMessage;
        public string FailureMessage
        {
            get => failureMessage;
            set { failureMessage = value; NotifyPropertyChanged(); NotifyPropertyChanged(nameof(IsValid)); }
        }

        public bool IsValid => string.IsNullOrEmpty(FailureMessage);

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand ResetCalculationCommand { get; }

        public ICommand HelpCommand { get; }

        public BaseCalculationElement Root { get => Calculation.Root; }

        private BaseCalculationElement[] additionalItems;
        public BaseCalculationElement[] AdditionalItems
        {
            get
            {
                // Cached on first read; an absent list becomes an empty array, so bindings never
                // see null.
                if (additionalItems == null)
                {
                    if (Calculation.AdditionalItems != null)
                        additionalItems = Calculation.AdditionalItems;
                    else
                        additionalItems = new BaseCalculationElement[0];
                }
                return additionalItems;
            }
        }
        /// <summary>
        /// Indicated if <see cref="AdaptableCalculation"/> is not null and has any dependent calculations
        /// </summary>
        public bool HasDependentCalculations => AdaptableCalculation?.DependentCalculations.Any() == true;

        /// <summary>
        /// Value of the preview to display to help the user
        /// </summary>
        private ComponentPreviewViewModel previewElement;
        /// <summary>
        /// Value of the preview to display to help the user
        /// </summary>
        public ComponentPreviewViewModel PreviewElement
        {
            get => previewElement;
            set { previewElement = value; NotifyPropertyChanged(); NotifyPropertyChanged(nameof(PreviewIsVisible)); }
        }

        /// <summary>
        /// Indicates if the preview control is visible
        /// </summary>
        public bool PreviewIsVisible => PreviewElement != null;

        /// <summary>
        /// Creates a new view model for a <see cref="SimCalculation"/>
        /// </summary>
        /// <param name="calculation">The calculation to view</param>
        public MultiValueCalculationWindowVM(SimMultiValueCalculation calculation, SIMULTAN.Utils.IServicesProvider serviceProvider) : base(serviceProvider)
        {
            Calculation = calculation;
            AdaptableCalculation = (calculation is SimAdaptableMultiValueCalculation adaptableCalculation) ? adaptableCalculation : null;
            FlexibleCalculation = (calculation is SimFlexibleMultiValueCalculation flexibleCalculation) ? flexibleCalculation : null;

            // OK needs both an empty failure message and a passing validator; CanExecute is
            // re-evaluated, so the validator runs often.
            this.OkCommand = new LambdaCommand((p) => { DialogResult = true; }, (p) => (string.IsNullOrEmpty(FailureMessage)) &&
                this.ServiceProvider.GetService<IMultiValueExpressionValidator>().CheckValidity(this));
            this.CancelCommand = new LambdaCommand((p) => { DialogResult = false; });
            this.ResetCalculationCommand = new LambdaCommand((p) => ResetCalculation());

            HelpCommand = new LambdaCommand((p) =>
            {
                var dlg = new MultiValueCalculationHelpWindow() { DataContext = new MultiValueCalculationHelpWindowVM() };
                dlg.Owner = this.Window;
                // With the help panel open the help window goes 100 units left of the dialog,
                // otherwise 100 units right of its left edge, so it does not cover the panel.
                if (IsHelpPanelVisible)
                    dlg.Left = Window.Left - 100 - dlg.Width;
                else
                    dlg.Left = Window.Left + 100;
                dlg.Top = this.Window.Top + 10;
                dlg.Show();
            });
        }

        /// <summary>
        /// Resets calculation generation
        /// </summary>
        private void ResetCalculation()
        {
            // Only adaptable calculations can be reset; for others the command does nothing.
            if (AdaptableCalculation != null)
            {
                if (MessageBox.Show(string.Format(SIMULTAN.Lang.CM_VECTORCALC_CONFIRM_RESET_CONTENT, AdaptableCalculation.DependentCalculations.Count),
                SIMULTAN.Lang.CM_VECTORCALC_CONFIRM_RESET_TITLE, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    AdaptableCalculation.ResetCalculation();
                    // Closes the dialog as accepted once the reset has been done.
                    this.DialogResult = true;
                }
            }
        }

        /// <summary>
        /// Cleans up this VM
        /// </summary>
        public void Closed()
        {
            Calculation.ResetExpressions();
        }

        #region Help Panel

        /// <summary>
        /// Initial visibility comes from the saved setting.
        /// </summary>
        private HelpPanelVM helpPanel = new HelpPanelVM(SIMULTAN.Properties.Settings.Default.CALC_MULTIVALUEDIALOG_HELPPANEL_VISIBLE);

        public bool IsHelpPanelVisible
        {
            get => helpPanel.IsHelpPanelVisible;
        }

        /// <summary>
        /// True if the help panel is disabled, otherwise false
        /// </summary>
        public bool HelpPanelNotVisible
        {
            get => helpPanel.HelpPanelNotVisible;
        }

        /// <summary>
        /// Closes the help panel and stores the <see cref="bool"/> value in the settings
        /// </summary>
        public ICommand CloseHelpCommand => helpPanel.CloseHelpCommand;

        /// <summary>
        /// Shows a preview of the component to help the user on how to fill the dialog
        /// </summary>
        public ICommand ShowPreviewCommand => helpPanel.ShowPreviewCommand;

        /// <summary>
        /// The preview element to display to a user to help him understand this dialog
        /// </summary>
        public ComponentPreviewViewModel HelpPanelContent => helpPanel.HelpPanelContent;

        #endregion
    }
}
