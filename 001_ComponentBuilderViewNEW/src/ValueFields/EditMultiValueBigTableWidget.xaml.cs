/*
 * Code-behind for the big-table editor view; the constructor only builds the XAML-defined content
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// Interaction logic for EditMultiValueBigTableWidget.xaml
    /// </summary>
    public partial class EditMultiValueBigTableWidget : UserControl
    {
        public EditMultiValueBigTableWidget()
        {
            InitializeComponent();
        }
    }
}
