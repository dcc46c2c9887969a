using ComponentBuilder.ViewNEW.DataMappingTools.Editing;
using SIMULTAN.UI.Controls.FastTreeView;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    public partial class DataMappingEditor : UserControl
    {
        public DataMappingEditorVM VM => (DataMappingEditorVM)DataContext;

        public DataMappingEditor()
        {
            InitializeComponent();
        }

        private void FastTreeView_MultiSelectionChanged(object sender, MultiSelectionChangedEventArgs e)
        {
            // The tree whose selection changed last is the active one (what Remove acts on)
            VM.SelectedExpanderIndex = 0;
            VM.OnWriteSelectionChanged(e.Reason);
        }

        private void UnmappingRules_MultiSelectionChanged(object sender, MultiSelectionChangedEventArgs e)
        {
            VM.SelectedExpanderIndex = 1;
            VM.OnReadSelectionChanged(e.Reason);
        }
    }
}
