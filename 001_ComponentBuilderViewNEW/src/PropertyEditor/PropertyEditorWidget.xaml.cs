using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.PropertyEditor
{
    /// <summary>
    /// Interaction logic for PropertyEditorWidget.xaml
    /// </summary>
    public partial class PropertyEditorWidget : UserControl
    {
        /// <summary>
        /// Creates a new <see cref="PropertyEditorWidget"/>
        /// </summary>
        public PropertyEditorWidget()
        {
            // Loads the XAML-defined layout; no other setup happens here.
            InitializeComponent();
        }
    }
}
