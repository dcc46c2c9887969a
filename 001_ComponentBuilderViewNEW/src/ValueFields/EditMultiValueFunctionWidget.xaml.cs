/*
 * Code-behind for the function editor view; the constructor only builds the XAML-defined content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// Interaction logic for EditMultiValueFunctionWidget.xaml
    /// </summary>
    public partial class EditMultiValueFunctionWidget : UserControl
    {
        public EditMultiValueFunctionWidget()
        {
            InitializeComponent();
        }
    }
}
