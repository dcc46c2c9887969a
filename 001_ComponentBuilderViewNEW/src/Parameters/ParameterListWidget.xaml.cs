/*
 * A user control that shows a parameter list and forwards its user actions to the ParameterListVM
 * in its DataContext. Starting a drag packs the selected parameters into a DataObject and begins a
 * local drag-and-drop. Multi-selection changes go to the view model, which decides whether the
 * event is resent on mouse up. Filter box searches become regex filters, and an empty search
 * clears the filter.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.Behaviours;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Parameters
{
    /// <summary>
    /// Interaction logic for ParameterListWidget.xaml
    /// </summary>
    public partial class ParameterListWidget : UserControl, IDragCommandSource
    {
        /// <summary>
        /// Executed by the tree view's rows to start a drag; it is set before
        /// InitializeComponent.
        /// </summary>
        public ICommand StartDragCommand { get; private set; }

        /// <summary>
        /// Re-reads DataContext on every access and is null when the context is not a
        /// ParameterListVM.
        /// </summary>
        private ParameterListVM VM => this.DataContext as ParameterListVM;
        public ParameterListWidget()
        {
            // The can-execute delegate always returns true, so whether a drag may start is decided
            // inside OnStartDragCommand.
            this.StartDragCommand = new LCommand(x => OnStartDragCommand(), x => true);
            InitializeComponent();
        }

        private void OnStartDragCommand()
        {
            // The drag only begins when the view model allows it; with nothing selected it still
            // starts, carrying an empty data object.
            if (VM.CanDrag())
            {               
                DataObject dataObject = new DataObject();
                if (VM.SelectedParameters.Count > 0)
                {
                    var parameterList = VM.SelectedParameters.Select(x => (SimBaseParameter)x.Parameter).ToList();
                    // Stored under the List<SimBaseParameter> type as its format key, so a drop
                    // target must query that exact type to get the parameters.
                    dataObject.SetData(typeof(List<SimBaseParameter>), parameterList);
                }
                DragDropUtils.DoDragDropLocal(this, dataObject, DragDropEffects.Copy | DragDropEffects.Link | DragDropEffects.Scroll | DragDropEffects.Move);
            }
        }
        private void PART_TreeView_NetworkList_MultiSelectionChanged(object sender, MultiSelectionChangedEventArgs e)
        {
            var vm = this.DataContext as ParameterListVM;
            if (vm != null)
            {
                bool resend = false;
                // The view model sets the flag, which is copied back so the tree view can resend
                // the selection change on mouse up.
                vm.OnSelectionChanged(e.Reason, ref resend);
                e.ResendOnMouseUp = resend;
            }
        }

        private void PART_FilterBox_Search(object sender, SearchEventArgs e)
        {
            // A null or empty search clears both the filter and the highlighting; otherwise
            // MatchRegex filters rows and HighlightRegex marks matched text.
            if (string.IsNullOrEmpty(e.SearchString))
                VM?.Filter(null, null);
            else
                VM?.Filter(new ParameterListRegexFilter(e.MatchRegex), e.HighlightRegex);
        }
    }
}
