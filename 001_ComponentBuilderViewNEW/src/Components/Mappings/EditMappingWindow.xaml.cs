using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Controls.Windows;

namespace ComponentBuilder.ViewNEW.Components.Mappings
{
    /// <summary>
    /// Dialog that edits the parameter mappings of a <see cref="SIMULTAN.Data.Components.CalculatorMapping"/>
    /// </summary>
    public partial class EditMappingWindow : DTOkCancelDialog
    {
        private EditMappingWindowVM VM => (EditMappingWindowVM)this.DataContext;

        /// <summary>
        /// Creates a new <see cref="EditMappingWindow"/>
        /// </summary>
        /// <param name="vm">The view model</param>
        public EditMappingWindow(EditMappingWindowVM vm)
        {
            this.DataContext = vm;

            InitializeComponent();
        }

        private void DataTree_MultiSelectionChanged(object sender, MultiSelectionChangedEventArgs e)
        {
            VM.DataComponentList.OnSelectionChanged(e.Reason);
        }

        private void CalculatorTree_MultiSelectionChanged(object sender, MultiSelectionChangedEventArgs e)
        {
            VM.CalculatorComponentList.OnSelectionChanged(e.Reason);
        }
    }
}
