/*
 * Code-behind for the component tree list. It starts drags from the current selection of the
 * ComponentListVM held in DataContext, and handles drag enter, over, leave and drop on the tree.
 * It forwards search, keyboard gestures and context-menu events to that VM. DragResult is the step
 * every drag handler shares: it finds the row under the pointer, asks that row's view model (or
 * the list VM, over empty space) whether it accepts the data, and returns the effect and the
 * receiver that the drop handler then calls Drop on. The insert adorner manager is created on the
 * first accepted drag enter and reused after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using ComponentBuilder.Settings;
using ComponentBuilder.ViewNEW.Components.Filter;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.Behaviours;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Controls.Overlays;
using SIMULTAN.UI.Utils;

namespace ComponentBuilder.ViewNEW.Components
{
    /// <summary>
    /// Interaction logic for ComponentListWidget.xaml
    /// </summary>
    public partial class ComponentListWidget : UserControl, IDragCommandSource
    {
        private static readonly List<(DragDropEffects, int)> defaultDropEffectPriority = new List<(DragDropEffects, int)>
        {
            (DragDropEffects.Move, 3),
            (DragDropEffects.Copy, 2),
            (DragDropEffects.Link, 1),
            (DragDropEffects.None, 0)
        };


        /// <summary>
        /// Command to initalize a DragDrop process
        /// from a ComponentListTreeWidget
        /// </summary>
        public ICommand StartDragCommand { get; }
        /// <summary>
        /// This is a direct cast. Another DataContext type throws InvalidCastException, and a null
        /// DataContext yields null, so members that dereference VM need a ComponentListVM to be
        /// set.
        /// </summary>
        private ComponentListVM VM => (ComponentListVM)this.DataContext;

        /// <summary>
        /// Creates a new ComponentListWidget
        /// </summary>
        public ComponentListWidget()
        {
            // Subscribing in the constructor means every DataContext change from now on, whether
            // assigned or inherited, hooks RequestFocus.
            this.DataContextChanged += ComponentListWidget_DataContextChanged;
            // CanExecute delegates to VM.CanDrag, the same check OnStartDragCommand repeats,
            // because Execute can be called without a prior CanExecute.
            this.StartDragCommand = new LCommand(x => OnStartDragCommand(), x => OnStartDragCommand_CanExecute());

            InitializeComponent();
        }

        /// <summary>
        /// Performes Dragdrop based on the selected 
        /// <see cref="SimBaseParameter"/>, <see cref="SimComponent"/> or <see cref="SimCalculation"/>
        /// </summary>
        private void OnStartDragCommand()
        {
            if (this.VM.CanDrag())
            {

                // This starts as true, so a calculations-only selection keeps Move allowed. Only
                // parameter and component selections can restrict it.
                bool allowExternalMove = true;

                //Data object for possible drop targets
                var dataObj = new DataObject();

                // Only the first non-empty kind is placed on the data object, in the order
                // parameters, then components, then calculations. A selection holding both
                // parameters and components therefore drags only the parameters.
                if (VM.SelectedParameters.Count > 0)
                {
                    // Parameters
                    var parameterList = VM.SelectedParameters.Select(x => x.Parameter).ToList();
                    // Move is allowed only if every parameter allows it. For example, with two
                    // parameters where one lacks the Move flag, the result is false.
                    allowExternalMove = parameterList.All(x => x.AllowedOperations.HasFlag(SimParameterOperations.Move));
                    // The data format key is the list type itself, so drop targets read the data
                    // back with the same typeof(List<...>) key.
                    dataObj.SetData(typeof(List<SimBaseParameter>), parameterList);
                }
                else if (VM.SelectedComponents.Count > 0)
                {
                    // Components
                    allowExternalMove = this.VM.SelectedComponents.All(x => !x.IsReadOnly);
                    dataObj.SetData(typeof(List<SimComponent>), this.VM.SelectedComponents.Select(x => x.Component).ToList());
                }
                else if (VM.SelectedCalculations.Count > 0)
                {
                    // Calculations
                    dataObj.SetData(typeof(List<SimCalculation>), this.VM.SelectedCalculations.Select(x => x.Calculation).ToList());
                }

                //Determine possible dropeffects
                var validEffects = DragDropEffects.Copy | DragDropEffects.Link;
                // For example, if allowExternalMove is false the effects stay Copy | Link. If it
                // is true, they become Move | Copy | Link.
                if (allowExternalMove) { validEffects |= DragDropEffects.Move; }

                DragDropUtils.DoDragDropLocal(this, dataObj, validEffects);
            }
        }

        /// <summary>
        /// Check whether the given <see cref="BaseComponentListVM"/> can be dragged
        /// </summary>
        /// <returns></returns>
        private bool OnStartDragCommand_CanExecute()
        {
            return this.VM.CanDrag();
        }


        private void ComponentListWidget_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unhooking the old VM stops a replaced view model from still moving focus into this
            // list.
            if (e.OldValue != null)
                ((e.OldValue) as ComponentListVM).RequestFocus -= VM_RequestFocus;

            if (e.NewValue != null)
                ((e.NewValue) as ComponentListVM).RequestFocus += VM_RequestFocus;
        }

        private void VM_RequestFocus(object sender, System.EventArgs e)
        {
            // Focus sets logical focus and Keyboard.Focus moves keyboard input to the list, so
            // shortcut keys reach its KeyDown handler.
            this.ComponentList.Focus();
            Keyboard.Focus(this.ComponentList);
        }

        private void ComponentTree_MultiSelectionChanged(object sender, MultiSelectionChangedEventArgs e)
        {
            // The pattern match tolerates a null or foreign DataContext, unlike the VM property.
            if (this.DataContext is ComponentListVM vm)
                vm.OnSelectionChanged(e.Reason);
        }

        /*
         * Dragdrop Handling
         */


        private AdornerManager dropAdornerManager;

        private void ComponentList_PreviewDragEnter(object sender, DragEventArgs e)
        {
            // This walks from the element hit under the pointer up to its tree row. The result is
            // null over empty list space, which DragResult treats as a drop onto the list itself.
            var treeViewItem = (e.OriginalSource as DependencyObject).FindParentOrSelfVisual().FindParent<FastTreeViewListBoxItem>();

            //Determine dropeffect
            var res = DragResult(e, treeViewItem);

            // The adorner manager is created lazily, only once some target accepts the data. If
            // nothing accepted on enter, DragOver shows no highlight.
            if (res.dropRow != null)
            {
                if (dropAdornerManager == null)
                    dropAdornerManager = new FastTreeViewAdornerManager(this.ComponentList, FastTreeViewItemAdornerMode.Row);
            }

            // Setting Handled keeps the inner controls from overriding the effect chosen here.
            e.Effects = res.effect;
            e.Handled = true;
        }

        private void ComponentList_PreviewDragLeave(object sender, DragEventArgs e)
        {
            //Remove adorner if any
            dropAdornerManager?.Remove(true);
            e.Handled = true;
        }

        private void ComponentList_PreviewDragOver(object sender, DragEventArgs e)
        {
            var treeViewItem = (e.OriginalSource as DependencyObject).FindParentOrSelfVisual().FindParent<FastTreeViewListBoxItem>();

            //Determine dropeffect
            var res = DragResult(e, treeViewItem);

            // The highlight moves to the accepting row's container on each move, with the location
            // string from AcceptsDrop deciding where the insert mark goes.
            if (res.dropRow != null && dropAdornerManager != null)
            {
                dropAdornerManager.Update(this.ComponentList.ContainerFromItem(res.dropRow), (res.location, FastTreeViewItemAdornerHighlightMode.Insert));
            }

            e.Effects = res.effect;
            e.Handled = true;
        }

        private void ComponentList_PreviewDrop(object sender, DragEventArgs e)
        {
            //Remove adorner
            dropAdornerManager?.Remove(false);

            //Find drop target
            var treeViewItem = (e.OriginalSource as DependencyObject).FindParentOrSelfVisual().FindParent<FastTreeViewListBoxItem>();

            //Determine dropeffect
            var res = DragResult(e, treeViewItem);

            //Perform Drop
            if (res.dropRow != null)
            {
                // A row view model receives drops onto a row, and the list VM receives drops onto
                // empty space. The effect passed on is the one FindBestEffect chose.
                if (res.dropRow is BaseComponentListVM vmTarget)
                {
                    vmTarget.Drop(e.Data, res.effect);
                }
                else if (res.dropRow is ComponentListVM)
                {
                    this.VM.Drop(e.Data, res.effect);
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// This returns the effect to show, the object that will receive the drop, and its
        /// location. Data from outside this application always yields None with no target. Over a
        /// row, the row's AcceptsDrop may name a view model other than the row itself, and that
        /// view model becomes dropRow. If AcceptsDrop names none, execution falls through to None.
        /// </summary>
        private (DragDropEffects effect, object dropRow, string location) DragResult(DragEventArgs e, FastTreeViewListBoxItem treeViewItem)
        {
            if (DragDropUtils.IsFromCurrentApplication(e.Data))
            {
                if (treeViewItem != null)
                {
                    // This hard cast assumes every tree row's Content is a BaseComponentListVM.
                    var dropRowLoc = ((BaseComponentListVM)treeViewItem.Content).AcceptsDrop(e.Data);

                    if (dropRowLoc.vm != null)
                    {
                        return (DragDropUtils.FindBestEffect(dropRowLoc.validModes, e), dropRowLoc.vm, dropRowLoc.location);
                    }
                }
                else
                {
                    var res = this.VM.AcceptsDrop(e.Data);
                    // The list VM refuses, so no target is returned and DragOver and Drop do
                    // nothing.
                    if (res.validModes == DragDropEffects.None)
                    {
                        return (DragDropEffects.None, null, null);
                    }

                    return (DragDropUtils.FindBestEffect(res.validModes, e), this.VM, res.location);
                }

            }
            return (DragDropEffects.None, null, null);
        }

        /// <summary>
        /// Handler for filter box search event
        /// </summary>
        private void PART_FilterBox_Search(object sender, SearchEventArgs e)
        {
            // An empty search string clears the filter by passing nulls for both the filter and
            // the highlight.
            if (!string.IsNullOrEmpty(e.SearchString))
            {
                // The match regex drives the filter and the highlight regex is passed separately
                // for marking hits.
                VM?.Filter(new ComponentListRegexFilter(e.MatchRegex, null), e.HighlightRegex);
            }
            else
            {
                VM?.Filter(null, null);
            }
        }

        private void PART_ComponentList_Root_KeyDown(object sender, KeyEventArgs e)
        {
            // Gestures come from settings and may be null. The == true comparison treats a null
            // gesture as no match. If two gestures are equal, the earlier branch wins. The key is
            // marked handled even when the command cannot run.
            if (AppSettings.DeleteGesture?.Matches(this, e) == true)
            {
                if (this.VM.DeleteCommand.CanExecute(null))
                    this.VM.DeleteCommand.Execute(null);
                e.Handled = true;
            }
            else if (AppSettings.CutGesture?.Matches(this, e) == true)
            {
                if (this.VM.CutCommand.CanExecute(null))
                    this.VM.CutCommand.Execute(null);
                e.Handled = true;
            }
            else if (AppSettings.CopyGesture?.Matches(this, e) == true)
            {
                if (this.VM.CopyCommand.CanExecute(null))
                    this.VM.CopyCommand.Execute(null);
                e.Handled = true;
            }
            else if (AppSettings.PasteGesture?.Matches(this, e) == true)
            {
                if (this.VM.PasteCommand.CanExecute(null))
                    this.VM.PasteCommand.Execute(null);
                e.Handled = true;
            }
        }

        private void ComponentList_ListContextMenuOpening(object sender, FastTreeView.TreeViewContextEventArgs e)
        {
            VM.OnListContextMenuOpening(sender, e);
        }

        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The plain context-menu event is wrapped with the list's own ContextMenu so both
            // opening paths reach the same VM handler.
            VM.OnListContextMenuOpening(sender, new FastTreeView.TreeViewContextEventArgs(e, this.ComponentList.ContextMenu));
        }
    }
}
