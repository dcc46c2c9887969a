/*
 * Hosts the preview view model in a window; DataContext is assigned before InitializeComponent so
 * XAML bindings see the view model from the start, and VM reads it back by casting.
 */
using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI.Controls.Windows;
using System.Windows;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Preview
{
    /// <summary>
    /// Interaction logic for DataMappingPreviewWindow.xaml
    /// </summary>
    public partial class DataMappingPreviewWindow : DTWindow
    {
        public DataMappingPreviewRuleVM VM => (DataMappingPreviewRuleVM)DataContext;

        public DataMappingPreviewWindow(DataMappingPreviewRuleVM vm)
        {
            DataContext = vm;
            InitializeComponent();
        }
    }
}
