/*
 * Code-behind for the data-mapping editor control, forwarding user actions from its XAML to the
 * view model. Selection changes in the write and read rule trees record which tree is active and
 * pass the change reason on. A button opens a taxonomy-entry picker for taxonomy-entry and slot
 * filter editors. A combo box replaces an instance-type filter's state when a different type is
 * chosen.
 */
using ComponentBuilder.ViewNEW.DataMappingTools.Editing;
using ComponentBuilder.ViewNEW.DataMappingTools.Filter;
using SIMULTAN.Data.Components;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Controls.TypeEditors;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    public partial class DataMappingEditor : UserControl
    {
        /// <summary>
        /// Hard cast, so the handlers below fail unless DataContext is a DataMappingEditorVM.
        /// </summary>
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
            // Index 1 marks the read (unmapping) tree as active, as 0 does for the write tree.
            VM.SelectedExpanderIndex = 1;
            VM.OnReadSelectionChanged(e.Reason);
        }

        private void SelectTaxonomyEntry_Click(object sender, RoutedEventArgs e)
        {
            // The value of a taxonomy entry filter or the base of a slot filter
            var editor = (FilterValueEditorVM)((FrameworkElement)sender).DataContext;
            // Null when the editor is neither kind or has no entry yet; the picker then starts
            // without a preset selection.
            var current = (editor as FilterValueEditorTaxonomyEntryVM)?.TaxonomyEntry ?? (editor as FilterValueEditorSlotVM)?.TaxonomyEntry;
            var entry = editor.ServiceProvider.GetService<ITaxonomyEntrySelectionService>().SelectTaxonomyEntry(current, Window.GetWindow(this));
            // A null result leaves the filter's entry unchanged.
            if (entry == null)
                return;

            if (editor is FilterValueEditorTaxonomyEntryVM entryEditor)
                entryEditor.TaxonomyEntry = entry;
            else if (editor is FilterValueEditorSlotVM slotEditor)
                slotEditor.TaxonomyEntry = entry;
        }

        private void InstanceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = (ComboBox)sender;
            // Skipping the same type keeps the existing state, because the replacement below
            // resets every other field.
            if (comboBox.DataContext is FilterValueEditorInstanceTypeVM editor && comboBox.SelectedItem is SimInstanceType instanceType &&
                editor.InstanceType?.InstanceType != instanceType)
                editor.InstanceType = new ComponentInstanceState(instanceType, SimInstanceType.None, SimInstanceType.None, false, false);
        }
    }
}
