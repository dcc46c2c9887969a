using SIMULTAN.UI.Controls.Windows;
using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.Components.Calculations
{
    /// <summary>
    /// Window that shows an explanation of multi-value calculations
    /// </summary>
    public partial class MultiValueCalculationHelpWindow : DTWindow
    {
        public MultiValueCalculationHelpWindow()
        {
            // Data context is set before InitializeComponent so bindings resolve on first load.
            this.DataContext = new MultiValueCalculationHelpWindowVM();
            InitializeComponent();
        }
    }
}
