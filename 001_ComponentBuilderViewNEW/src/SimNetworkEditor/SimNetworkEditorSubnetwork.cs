/*
 * Shows a SimNetwork nested in another network as a block in the editor. Opening it makes the
 * editor show that network and rebuild its elements; deleting removes it from its parent's
 * contained elements; copy and cut forward to the editor's commands. Visibility is applied to its
 * ports first and then to the block itself through the active filters. A mouse-down either drags
 * the whole selection, including connectors between selected blocks, or drags and selects the
 * single clicked element.
 */
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// Class to represent a SimNetwork Subnetwork in the Net Editor
    /// </summary>
    public class SimNetworkEditorSubnetwork : BaseNetworkEditorBlockElement
    {
        /// <inheritdoc/>
        public override Color Color => Network.Color.ToColor();

        /// <summary>
        /// Gets the <see cref="SimNetwork"/> this element represents
        /// </summary>
        public SimNetwork Network => BlockElement as SimNetwork;

        #region Commands

        /// <summary>
        /// Deletes a Network Subnetwork using the Keyboard
        /// </summary>
        public ICommand DeleteSimNetworkSubnetwork { get; }

        /// <summary>
        /// Opens a Subnetwork in the Editor
        /// </summary>
        public ICommand OpenSubnetworkCommand { get; }

        /// <summary>
        /// Gets the copy command of the editor
        /// </summary>
        public ICommand CopyCommand => EditorVM.CopyCommand;

        /// <summary>
        /// Gets the cut command of the editor
        /// </summary>
        public ICommand CutCommand => EditorVM.CutCommand;

        #endregion Commands

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SimNetworkEditorSubnetwork"/> class
        /// </summary>
        /// <param name="editor">The <see cref="SimNetworkEditorWidgetVM">Editor view model</see></param>
        /// <param name="networkElement">The <see cref="AbstractNetworkElement">abstract Network Element</see> connected to the <see cref="BaseNetworkEditorBlockElement">Subnetwork</see></param>
        public SimNetworkEditorSubnetwork(SimNetworkEditorWidgetVM editor, SimNetwork networkElement)
            : base(networkElement, editor)
        {
            this.ZIndex = 100;

            this.HasPosition = true;

            this.DeleteSimNetworkSubnetwork = new LCommand(
                (x) => OnDeleteSimNetworkSubnetwork(),
                (x) => OnDeleteSimNetworkSubnetwork_CanExecute()
                );

            this.OpenSubnetworkCommand = new LCommand(
                (x) => OnOpensSubnetworkCommand(),
                (x) => OpensSubnetworkCommand_CanExecute()
                );
        }

        #endregion constructors

        /// <inheritdoc/>
        protected override void OnNetworkElementPropertyChanged(PropertyChangedEventArgs e)
        {
            // Color is derived from Network.Color, so every network property change re-raises it
            // before the base handling.
            NotifyPropertyChanged(nameof(Color));
            base.OnNetworkElementPropertyChanged(e);
        }

        #region Commands

        private bool OpensSubnetworkCommand_CanExecute()
        {
            return true;
        }

        private void OnOpensSubnetworkCommand()
        {
            // The network must be set before UpdateElements so the rebuilt elements come from the
            // opened subnetwork.
            EditorVM.Network = BlockElement as SimNetwork;
            EditorVM.UpdateElements();
        }

        private bool OnDeleteSimNetworkSubnetwork_CanExecute()
        {
            return true;
        }

        private void OnDeleteSimNetworkSubnetwork()
        {
            // Removal goes through the parent network's ContainedElements, so the subnetwork must
            // have a ParentNetwork.
            Network.ParentNetwork.ContainedElements.Remove(Network);
            NotifyPropertyChanged(nameof(Network));
        }

        #endregion Commands

        /// <inheritdoc/>
        public override (bool accepted, DragDropEffects effect, string tooltip) CanDrop(IDataObject data)
        {
            return (false, default, string.Empty);
        }

        /// <inheritdoc/>
        internal override void UpdateVisibility(List<IFilter> filters)
        {
            // Ports are updated on every call, before and regardless of whether the block itself
            // passes the filters.
            foreach (var port in this.Ports)
            {
                port.UpdateVisibility(filters);
            }

            foreach (IFilter f in filters)
            {
                if (f.IsMatch(this.Network))
                {
                    IsVisible = true;
                    return;
                }
            }

            IsSelected = false;
            IsVisible = false;
        }

        /// <inheritdoc/>
        internal override void HandleMouseDown(object sender, MouseButtonEventArgs e, Point mousePosition)
        {
            if (!IsVisible)
                return;

            System.Windows.Controls.Grid grid = null;
            // The grid found above the click's original source supplies the DataContext used for a
            // single-element drag.
            grid = XamlUtils.FindParentByName<System.Windows.Controls.Grid>(e.OriginalSource as DependencyObject, "PART_SubNetwork_Display_RectangleGrid");

            // A group drag happens with Left Ctrl, Left Shift, or when more than one element is
            // already selected; this block is added to the selection first.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.LeftShift) || (EditorVM.SelectedElements.Count() > 1))
            {
                // Collects the elements to drag without duplicates.
                List<BaseNetworkVisualizedElement> selectedChilds = new List<BaseNetworkVisualizedElement>();
                if (!EditorVM.SelectedElements.Contains(this))
                    EditorVM.SelectElement(this, true);

                var connectors = EditorVM.VisualizedElements.OfType<SimNetworkEditorConnector>();

                foreach (var item in EditorVM.SelectedElements)
                {
                    if (!selectedChilds.Contains(item))
                        selectedChilds.Add(item);

                    if (item is BaseNetworkEditorBlockElement block)
                    {
                        foreach (var p in block.Ports)
                        {
                            if (p.IsConnected)
                            {
                                foreach (var connector in p.Port.Connectors)
                                {
                                    // A connector joins the drag only when its source and target
                                    // ports both belong to selected blocks. With A and B selected,
                                    // A->B moves along while A->C is left out.
                                    if (EditorVM.SelectedElements.Any(p => p is BaseNetworkEditorBlockElement b && b.Ports.Any(c => c.Port == connector.Source)) &&
                                        (EditorVM.SelectedElements.Any(t => t is BaseNetworkEditorBlockElement b && b.Ports.Any(c => c.Port == connector.Target))))
                                    {
                                        // Finds the visualized connector bound to this data
                                        // connector among the editor's elements.
                                        var con = connectors.FirstOrDefault(t => t.Connector == connector);
                                        if (!selectedChilds.Contains(con))
                                            selectedChilds.Add(con);
                                    }
                                }
                            }
                        }
                    }
                }

                EditorVM.DragOperation = new DragBlockOperation(selectedChilds, mousePosition, this.EditorVM);
                return;
            }

            // A single drag moves only the element bound to the clicked grid, which then becomes
            // the sole selection.
            EditorVM.DragOperation = new DragBlockOperation(new List<BaseNetworkVisualizedElement>() { grid.DataContext as BaseNetworkVisualizedElement }, mousePosition, this.EditorVM);
            EditorVM.SelectElement(grid.DataContext as BaseNetworkVisualizedElement);
        }
    }
}
