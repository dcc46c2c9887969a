/*
 * Code-behind for a help window derived from DTWindow, whose constructor only loads the
 * XAML-defined content.
 */
using SIMULTAN.UI.Controls.Windows;

namespace ComponentBuilder.ViewNEW.Components.Calculations
{
    /// <summary>
    /// Interaction logic for CalculationHelpWindow.xaml
    /// </summary>
    public partial class CalculationHelpWindow : DTWindow
    {
        public CalculationHelpWindow()
        {
            InitializeComponent();
        }
    }
}
