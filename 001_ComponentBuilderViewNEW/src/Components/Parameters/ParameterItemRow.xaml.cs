/*
 * Code-behind for a parameter row user control; the constructor only loads the layout defined in
 * its XAML.
 */
using ComponentBuilder.Util;
using ComponentBuilder.ViewNEW.Components.Errors;
using ComponentBuilder.ViewNEW.MainWindowContent;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// Interaction logic for ParameterItemRow.xaml
    /// </summary>
    public partial class ParameterItemRow : UserControl
    {
        public ParameterItemRow()
        {
            InitializeComponent();
        }
    }
}
