/*
 * Code-behind for the read-only parameter row; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// Interaction logic for ReadonlyParameterItemRow.xaml
    /// </summary>
    public partial class ReadonlyParameterItemRow : UserControl
    {
        public ReadonlyParameterItemRow()
        {
            InitializeComponent();
        }
    }
}
