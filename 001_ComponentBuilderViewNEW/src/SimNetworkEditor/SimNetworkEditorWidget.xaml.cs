/*
 * Forwards mouse, context-menu and drag-drop input from the network editor view to the view model
 * in DataContext. Pointer positions are measured against a ZoomCanvas field that is filled in once
 * the ItemsControl has generated its first item container. A press that starts a drag captures the
 * mouse for the subtree and watches for releases outside it, so the view model still receives the
 * matching mouse up. Block controls ask their own block view model whether dragged data is
 * accepted and hand the data over on drop.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using SIMULTAN.UI.Controls.SimNetworkEditorControls;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    public partial class SimNetworkEditorWidget : UserControl
    {
        #region Metadata

        /// <summary>
        /// Stays null until the first item container has been generated.
        /// </summary>
        private SIMULTAN.UI.Controls.SimNetworkEditorControls.ZoomCanvas PART_SimNetwork_Display_Canvas;

        #endregion

        #region Ctor

        public SimNetworkEditorWidget()
        {
            InitializeComponent();

            // Register event for later retrieval of the canvas
            PART_Value_ItemsControl.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
        }
        #endregion

        /// <summary>
        /// Wird aufgerufen, sobald der Nutzer den SimNetwork-Editor anklickt.
        /// </summary>
        private void PART_SimNetwork_Display_Canvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Uses canvas coordinates, so the view model works in the same space wherever the
            // widget sits.
            var relativePos = e.GetPosition(this.PART_SimNetwork_Display_Canvas);

            (this.DataContext as SimNetworkEditorWidgetVM).PART_Value_ItemsControl_MouseDown(sender, e, relativePos);

            // Read after the view model has handled the press, so it shows whether this press
            // started a drag.
            if ((this.DataContext as SimNetworkEditorWidgetVM).IsDragging)
            {
                // SubTree capture keeps routing events to this widget while the pointer leaves it,
                // so the release can end the drag.
                Mouse.Capture(this, CaptureMode.SubTree);
                // Removing before adding keeps exactly one handler, even after repeated presses
                // without a release.
                this.RemoveHandler(Mouse.PreviewMouseUpOutsideCapturedElementEvent, new MouseButtonEventHandler(HandleClickOutsideOfControl));
                this.AddHandler(Mouse.PreviewMouseUpOutsideCapturedElementEvent, new MouseButtonEventHandler(HandleClickOutsideOfControl));
            }

            // Leaving Handled false lets later handlers on the route see the event too.
            e.Handled = false;
        }

        /// <summary>
        /// Treats a release outside the captured subtree as a normal mouse up and then ends the
        /// capture.
        /// </summary>
        private void HandleClickOutsideOfControl(object sender, MouseButtonEventArgs e)
        {
            (this.DataContext as SimNetworkEditorWidgetVM).PART_Value_ItemsControl_MouseUp(sender, e);
            this.ReleaseMouseCapture();
            e.Handled = false;
        }

        private void PART_SimNetwork_Display_Canvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            (this.DataContext as SimNetworkEditorWidgetVM).PART_Value_ItemsControl_MouseUp(sender, e);

            // Capture ends only once the view model reports that the drag is over.
            if (!(this.DataContext as SimNetworkEditorWidgetVM).IsDragging)
            {
                ReleaseMouseCapture();
            }

            e.Handled = false;
        }

        private void PART_SimNetwork_Display_Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves are forwarded only while a drag is active.
            if ((this.DataContext as SimNetworkEditorWidgetVM).IsDragging)
            {
                var relativePos = e.GetPosition(this.PART_SimNetwork_Display_Canvas);

                (this.DataContext as SimNetworkEditorWidgetVM).PART_Value_ItemsControl_PreviewMouseMove(sender, e, this.Dispatcher, relativePos);
            }

            e.Handled = false;
        }

        private void El_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            (this.DataContext as SimNetworkEditorWidgetVM).PART_Value_ItemsControl_MouseUp(sender, e);
            e.Handled = false;
        }

        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            //It's important that this code resides here, because the children are created assychronously
            ContentPresenter con = this.PART_Value_ItemsControl.ItemContainerGenerator.ContainerFromIndex(0) as ContentPresenter;
            // Until container 0 exists, ContainerFromIndex returns null and the field keeps its
            // earlier value.
            if (con != null)
            {
                var canvas = SIMULTAN.UI.Utils.XamlUtils.FindParent<ZoomCanvas>(con);
                this.PART_SimNetwork_Display_Canvas = canvas;
            }
        }

        private void PART_Value_ItemsControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            (this.DataContext as SimNetworkEditorWidgetVM).MousePositionOnContextMenuOpen = Mouse.GetPosition(this.PART_SimNetwork_Display_Canvas);
            e.Handled = false;
        }

        private void BlockControl_Drop(object sender, DragEventArgs e)
        {
            // Only a list of SimComponent is handed to the block; other data formats are ignored.
            if (e.Data.GetDataPresent(typeof(List<SIMULTAN.Data.Components.SimComponent>)))
            {
                var block = sender as SIMULTAN.UI.Controls.SimNetworkEditorControls.BlockControl;
                if (block != null)
                {
                    var vm = block.DataContext as SimNetworkEditorBlock;
                    if (vm != null)
                    {
                        vm.Drop(e.Data);
                    }
                }
            }
        }

        private void BlockControl_DragOver(object sender, DragEventArgs e)
        {
            var block = sender as SIMULTAN.UI.Controls.SimNetworkEditorControls.BlockControl;
            if (block != null)
            {
                var vm = block.DataContext as SimNetworkEditorBlock;
                if (vm != null)
                {
                    // The second item of the returned pair is the drag effect; if the sender or
                    // its DataContext is not a block, Effects stay unchanged.
                    var canDrop = vm.CanDrop(e.Data);
                    e.Effects = canDrop.Item2;
                }
            }
        }
    }
}
