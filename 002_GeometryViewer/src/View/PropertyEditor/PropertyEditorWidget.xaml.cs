/*
 * Code-behind for the property editor widget; its constructor only loads the layout defined in
 * XAML.
 */
using SIMULTAN.UI.Controls.PropertyEditor;
using System.Windows.Controls;

namespace GeometryViewer.View.PropertyEditor
{
    /// <summary>
    /// Interaction logic for PropertyEditorWidget.xaml
    /// </summary>
    public partial class PropertyEditorWidget : UserControl
    {

        public PropertyEditorWidget()
        {
            InitializeComponent();
        }
    }
}
