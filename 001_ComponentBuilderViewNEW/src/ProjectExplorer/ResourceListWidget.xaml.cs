/*
 * Shows projects in a tree and their resources in a list, opens resources on double-click, and
 * handles drag and drop between both. A left press on an item records dragStartPoint.
 * Drag_PreviewMouseMove turns a move beyond the system drag distance into the tree or list drag
 * command, which puts the selected ResourceEntry objects into a DataObject. A drop on the tree
 * goes to the hovered item's view model. A drop on the list goes to the hovered resource if it is
 * a valid target, otherwise to SelectedProjectMember. Selection changes are passed on as plain
 * events, and the ProjectExplorerVM in the DataContext can ask this control to scroll a resource
 * into view.
 */
using ComponentBuilder.ViewNEW.ProjectExplorer.ProjectTreeVM;
using ComponentBuilder.ViewNEW.ProjectExplorer.ResourceVM;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Controls.Overlays;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using ESC = SIMULTAN.UI.Controls.SearchEventArgs;

namespace ComponentBuilder.ViewNEW.ProjectExplorer
{
    /// <summary>
    /// Interaction logic for ResourceListWidget.xaml
    /// </summary>
    public partial class ResourceListWidget : UserControl
    {
        /// <summary>
        /// Each manager is created on the first drag enter over its control and reused after that.
        /// Drag leave calls Remove(true), while drop calls Remove(false).
        /// </summary>
        private AdornerManager treeAdornerManager;
        private AdornerManager listAdornerManager;
        /// <summary>
        /// Where the left button was pressed on an item of the tree or the list, null otherwise
        /// </summary>
        private Point? dragStartPoint;

        #region Events

        /// <summary>
        /// Carries no details; listeners read the new selection from their own view model.
        /// </summary>
        public event EventHandler ProjectSelectionChanged;
        private void PART_ProjectTree_MultiSelectionChanged(object sender, SIMULTAN.UI.Controls.FastTreeView.MultiSelectionChangedEventArgs e)
        {
            this.ProjectSelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler ResourceSelectionChanged;
        private void PART_ResourceList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ResourceSelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised only when CanOpenFiles is false and a double-clicked resource wraps a
        /// ResourceFileEntry. The ListViewItem is passed as sender.
        /// </summary>
        public event MouseButtonEventHandler ItemDoubleClicked;

        #endregion

        #region Dependency Properties

        /// <summary>
        /// The projects shown in the project tree
        /// </summary>
        public object Projects
        {
            get { return GetValue(ProjectsProperty); }
            set { SetValue(ProjectsProperty, value); }
        }
        /// <summary>
        /// Registers as dependency property to <see cref="Projects"/>
        /// </summary>
        public static readonly DependencyProperty ProjectsProperty =
            DependencyProperty.Register("Projects", typeof(object), typeof(ResourceListWidget), new PropertyMetadata(null));


        /// <summary>
        /// The resources shown in the resource list
        /// </summary>
        public object ProjectResources
        {
            get { return GetValue(ProjectResourcesProperty); }
            set { SetValue(ProjectResourcesProperty, value); }
        }
        /// <summary>
        /// Registers as dependency property to <see cref="ProjectResources"/>
        /// </summary>
        public static readonly DependencyProperty ProjectResourcesProperty =
            DependencyProperty.Register("ProjectResources", typeof(object), typeof(ResourceListWidget), new PropertyMetadata(null));


        /// <summary>
        /// The currently selected member of the project tree
        /// </summary>
        public BaseProjectTreeVM SelectedProjectMember
        {
            get { return (BaseProjectTreeVM)GetValue(SelectedProjectMemberProperty); }
            set { SetValue(SelectedProjectMemberProperty, value); }
        }
        /// <summary>
        /// Registers as dependency property to <see cref="SelectedProjectMember"/>
        /// </summary>
        public static readonly DependencyProperty SelectedProjectMemberProperty =
            DependencyProperty.Register("SelectedProjectMember", typeof(BaseProjectTreeVM), typeof(ResourceListWidget), new PropertyMetadata(null));


        /// <summary>
        /// The selection mode of the resource list view
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }
        /// <summary>
        /// Registers as dependency property to <see cref="SelectionMode"/>
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode", typeof(SelectionMode), typeof(ResourceListWidget), new PropertyMetadata(SelectionMode.Extended));


        /// <summary>
        /// Can the user open files by double-clicking them?
        /// When false, double-clicking a file raises <see cref="ItemDoubleClicked"/> instead of opening it.
        /// </summary>
        public bool CanOpenFiles
        {
            get { return (bool)GetValue(CanOpenFilesProperty); }
            set { SetValue(CanOpenFilesProperty, value); }
        }
        /// <summary>
        /// Registers as dependency property to <see cref="CanOpenFiles"/>
        /// </summary>
        public static readonly DependencyProperty CanOpenFilesProperty =
            DependencyProperty.Register("CanOpenFiles", typeof(bool), typeof(ResourceListWidget), new PropertyMetadata(true));


        /// <summary>
        /// Executes a drag operation on the selected items in the resource list
        /// </summary>
        public System.Windows.Input.ICommand StartDragCommand { get; private set; }

        /// <summary>
        /// Executes a drag operation on the selected folder in the tree
        /// </summary>
        public System.Windows.Input.ICommand TreeStartDragCommand { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new ResourceListWidget
        /// </summary>
        public ResourceListWidget()
        {
            InitializeComponent();

            // Both commands ignore their parameter and check the same CanExecute method before
            // executing.
            StartDragCommand = new LCommand(x => OnStartDragCommand(), x => OnStartDragCommand_CanExecute());
            TreeStartDragCommand = new LCommand(x => OnTreeStartDragCommand(), x => OnTreeStartDragCommand_CanExecute());

            // Each ProjectExplorerVM that becomes the DataContext gets its BringResourceInView
            // hooked up; other DataContext types are ignored.
            this.DataContextChanged += ResourceListWidget_DataContextChanged;
        }

        private void ResourceListWidget_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext is ProjectExplorerVM vm)
            {
                vm.BringResourceInView += IresourceVM_BringResourceInView;
            }
        }

        private void IresourceVM_BringResourceInView(object sender, BringResourceInViewEventArgs e)
        {
            // Scrolling comes first so the item can get a container. ContainerFromItem returns
            // null when no container exists, and then focus stays where it was.
            PART_ResourceList.ScrollIntoView(e.Resource);
            if (PART_ResourceList.ItemContainerGenerator.ContainerFromItem(e.Resource) is ListViewItem lvi)
            {
                lvi.Focus();
                Keyboard.Focus(lvi);
            }
        }

        #endregion

        #region Click Events

        private void PART_ResourceList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Hits the whole control at the press point, then walks up the visual tree until it
            // reaches a ListView, a ListViewItem or null.
            var hitTest = VisualTreeHelper.HitTest(this, e.GetPosition(this));

            var element = hitTest.VisualHit;
            while (!(element is ListView || element is ListViewItem) && element != null)
                element = VisualTreeHelper.GetParent(element);
            // A press is recorded only on an item, so pressing empty list area never arms a drag.
            dragStartPoint = element is ListViewItem ? e.GetPosition(this) : (Point?)null;

            // Item clicked
            if (element is ListViewItem item)
            {
                // Only the second press of a double-click opens an item; the first press passes
                // through as a normal selection click.
                if (e.ClickCount == 2)
                {
                    if (item.Content is BaseResourceVM vm)
                    {
                        // Only file entries are blocked, and only when CanOpenFiles is false;
                        // other resource kinds always go to their OpenCommand.
                        bool okToOpen = true;
                        if (!this.CanOpenFiles && vm.Resource is ResourceFileEntry)
                            okToOpen = false;

                        if (okToOpen)
                        {
                            if (vm.OpenCommand.CanExecute(null))
                                vm.OpenCommand.Execute(null);

                            // Marked handled even when OpenCommand cannot execute, so the
                            // double-click stops here. The ItemDoubleClicked branch leaves it
                            // unhandled.
                            e.Handled = true;
                        }
                        else
                            this.ItemDoubleClicked?.Invoke(element, e);
                    }
                }
            }
            // Project area clicked
            else
            {
                // Clear the selection in this case
                if (this.ProjectResources is System.Collections.IEnumerable projectResources)
                {
                    // Deselects every item of ProjectResources that implements IFastTreeViewVM. It
                    // then raises ResourceSelectionChanged once, and only when ProjectResources is
                    // enumerable.
                    foreach (var elem in projectResources)
                    {
                        if (elem is IFastTreeViewVM fastTreeVm)
                        {
                            fastTreeVm.IsSelected = false;
                        }
                    }

                    this.ResourceSelectionChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private void PART_ProjectTree_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press in the name editor selects text instead
            var source = XamlUtils.FindParentOrSelfVisual(e.OriginalSource as DependencyObject);
            // Both conditions must hold: inside a tree item and outside any TextBox. Otherwise the
            // recorded point is cleared.
            bool onItem = XamlUtils.FindParent<FastTreeViewListBoxItem>(source) != null && XamlUtils.FindParent<TextBox>(source) == null;
            dragStartPoint = onItem ? e.GetPosition(this) : (Point?)null;
        }

        /// <summary>
        /// Moving the mouse with the left button down past the system drag distance from the press starts
        /// dragging the selected folder of the tree or the selected resources of the list
        /// </summary>
        private void Drag_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Shared by tree and list; the sender decides which command runs. A move without the
            // left button, or with no recorded press, clears the point.
            if (dragStartPoint is Point start && e.LeftButton == MouseButtonState.Pressed)
            {
                // Example: if both minimum distances were 4, a press at (10,10) and a move to
                // (13,15) give an offset of (3,5). Y exceeds 4, so the drag starts.
                var offset = e.GetPosition(this) - start;
                if (Math.Abs(offset.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(offset.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // Cleared before the command runs, so one press starts at most one drag.
                    dragStartPoint = null;
                    var command = sender == PART_ProjectTree ? TreeStartDragCommand : StartDragCommand;
                    if (command.CanExecute(null))
                        command.Execute(null);
                }
            }
            else
                dragStartPoint = null;
        }

        #endregion

        #region Drop Behavior

        /// <summary>
        /// Finds the tree item under the pointer; over empty tree area this is null and CanDrop
        /// yields None.
        /// </summary>
        private void PART_ProjectTree_PreviewDragEnter(object sender, DragEventArgs e)
        {
            var item = XamlUtils.FindParent<FastTreeViewListBoxItem>(
                  XamlUtils.FindParentOrSelfVisual(e.OriginalSource as DependencyObject));
            e.Effects = CanDrop(e, item);
            // Handled so the tree's own drag handling does not replace the effects set here.
            e.Handled = true;

            if (treeAdornerManager == null)
                treeAdornerManager = new FastTreeViewAdornerManager(PART_ProjectTree, FastTreeViewItemAdornerMode.Rect);
        }

        private void PART_ProjectTree_PreviewDragOver(object sender, DragEventArgs e)
        {
            var item = XamlUtils.FindParent<FastTreeViewListBoxItem>(
                XamlUtils.FindParentOrSelfVisual(e.OriginalSource as DependencyObject));

            e.Effects = CanDrop(e, item);

            e.Handled = true;

            // Highlights the hovered item's DataContext, or passes null when no item is under the
            // pointer. The label is empty and the highlight mode is Always.
            treeAdornerManager?.Update(item?.DataContext, ($"", FastTreeViewItemAdornerHighlightMode.Always));
        }

        private void PART_ProjectTree_PreviewDragLeave(object sender, DragEventArgs e)
        {
            treeAdornerManager?.Remove(true);

            e.Handled = true;
        }

        private void PART_ProjectTree_PreviewDrop(object sender, DragEventArgs e)
        {
            var item = XamlUtils.FindParent<FastTreeViewListBoxItem>(
                XamlUtils.FindParentOrSelfVisual(e.OriginalSource as DependencyObject));

            treeAdornerManager?.Remove(false);

            // The effect is computed again at drop time. A result other than None means item is
            // non-null and its Content is a BaseProjectTreeVM, which the cast below relies on.
            DragDropEffects effect = CanDrop(e, item);

            // Drop onto item
            if (effect != DragDropEffects.None)
                ((item.Content as BaseProjectTreeVM)).Drop(e.Data, effect);
        }

        private DragDropEffects CanDrop(DragEventArgs args, FastTreeViewListBoxItem item)
        {
            return CanDrop(args, (item?.Content as BaseProjectTreeVM));
        }

        /// <summary>
        /// Only data from this application, dropped on a non-null target, can succeed. The target's
        /// AcceptsDrop gives the allowed effects, and FindBestEffect narrows them using the event
        /// args.
        /// </summary>
        private DragDropEffects CanDrop(DragEventArgs args, BaseProjectTreeVM target)
        {
            if (DragDropUtils.IsFromCurrentApplication(args.Data) && target != null)
            {
                return DragDropUtils.FindBestEffect(target?.AcceptsDrop(args.Data) ?? DragDropEffects.None, args);
            }

            return DragDropEffects.None;
        }

        private void PART_ResourceList_PreviewDragEnter(object sender, DragEventArgs e)
        {
            var item = XamlUtils.FindParent<System.Windows.Controls.ListViewItem>(
                XamlUtils.FindParentOrSelfVisual(e.OriginalSource as DependencyObject));

            // Only the effect is used here; the hit item matters for DragOver highlighting and
            // Drop.
            e.Effects = this.CanDrop(e, item).Item1;
            e.Handled = true;

            if (listAdornerManager == null)
                listAdornerManager = new ListViewAdornerManager(PART_ResourceList);
        }

        private void PART_ResourceList_PreviewDragOver(object sender, DragEventArgs e)
        {
            var item = XamlUtils.FindParent<System.Windows.Controls.ListViewItem>(
                XamlUtils.FindParentOrSelfVisual(e.OriginalSource as DependencyObject));

            ListViewItem hitItem = null;
            (e.Effects, hitItem) = this.CanDrop(e, item);

            e.Handled = true;

            // hitItem is null when the drop would go to the selected tree member, so no list item
            // is highlighted.
            listAdornerManager?.Update(hitItem);
        }

        private void PART_ResourceList_PreviewDragLeave(object sender, DragEventArgs e)
        {
            listAdornerManager?.Remove(true);

            e.Handled = true;
        }

        private void PART_ResourceList_PreviewDrop(object sender, DragEventArgs e)
        {
            var item = XamlUtils.FindParent<System.Windows.Controls.ListViewItem>(
                XamlUtils.FindParentOrSelfVisual(e.OriginalSource as DependencyObject));

            listAdornerManager?.Remove(false);

            // A null hitItem means the target is SelectedProjectMember. CanDrop returns None when
            // that member is null, so Drop is never reached with it null.
            var (effect, hitItem) = this.CanDrop(e, item);
            if (effect != DragDropEffects.None)
            {
                if (hitItem == null)
                    this.SelectedProjectMember.Drop(e.Data, effect);
                else
                    (hitItem.DataContext as BaseResourceVM).Drop(e.Data, effect);
            }
        }

        /// <summary>
        /// Prefers the hovered resource when it reports itself a valid target. Otherwise it falls
        /// back to SelectedProjectMember with a null item. Example: a resource whose AcceptsDrop
        /// returns (Copy, false) is skipped, and the effect comes from the folder.
        /// </summary>
        private (DragDropEffects Effect, ListViewItem Item) CanDrop(DragEventArgs args, ListViewItem item)
        {
            if (item != null)
            {
                var (effect, isValidTarget) = this.CanDrop(args, item.Content as BaseResourceVM);

                if (isValidTarget)
                    return (effect, item);
            }

            // Drop onto structure
            return (this.CanDrop(args, this.SelectedProjectMember), null);
        }

        /// <summary>
        /// A valid target whose effect narrows to None still returns true, so the caller keeps that
        /// item and does not try the folder. Foreign data or a null target gives (None, false).
        /// </summary>
        private (DragDropEffects Effect, bool IsValidTarget) CanDrop(DragEventArgs args, BaseResourceVM target)
        {
            if (target != null && DragDropUtils.IsFromCurrentApplication(args.Data))
            {
                var (effect, isValidTarget) = target.AcceptsDrop(args.Data);
                if (isValidTarget)
                    return (DragDropUtils.FindBestEffect(effect, args), true);
                else
                    return (DragDropEffects.None, false);
            }

            return (DragDropEffects.None, false);
        }

        #endregion

        #region Drag Command

        private void OnTreeStartDragCommand()
        {
            if (OnTreeStartDragCommand_CanExecute())
            {
                DataObject d = new DataObject();
                // A single-element list under the same type key as the list drag, so drop targets
                // read folder and resource drags the same way.
                d.SetData(typeof(List<ResourceEntry>), new List<ResourceEntry>() { (this.VM.SelectedFolder as ProjectTreeFolderVM).Resource });

                // Scroll, Copy and Link are always offered; Move is added only for a writable
                // folder.
                DragDropEffects effects = DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Link;

                if (!this.VM.SelectedFolder.IsReadOnly)
                    effects |= DragDropEffects.Move;

                DragDropUtils.DoDragDropLocal(this, d, effects);
            }
        }

        /// <summary>
        /// True only when the selected tree member is a ProjectTreeFolderVM; other tree members
        /// cannot be dragged.
        /// </summary>
        private bool OnTreeStartDragCommand_CanExecute()
        {
            return this.VM.SelectedFolder is ProjectTreeFolderVM;
        }

        private void OnStartDragCommand()
        {
            if (OnStartDragCommand_CanExecute())
            {
                DataObject d = new DataObject();
                // Collects the ResourceEntry of each selected view model, in selection order.
                d.SetData(typeof(List<ResourceEntry>), this.VM.SelectedResourceVMs.Select(x => x.Resource).ToList());

                DragDropEffects effects = DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Link;

                // Move is offered only if every selected resource is writable. Example: with three
                // selected and one read-only, the effects stay Scroll|Copy|Link.
                if (this.VM.SelectedResourceVMs.All(x => !x.IsReadOnly))
                    effects |= DragDropEffects.Move;

                DragDropUtils.DoDragDropLocal(this, d, effects);
            }
        }

        private bool OnStartDragCommand_CanExecute()
        {
            // Dragging needs at least one selected resource and none of type
            // UserComponentListResourceVM.
            if (this.VM.SelectedResourceVMs.Count > 0)
            {
                return !this.VM.SelectedResourceVMs.Any(x => x is UserComponentListResourceVM);
            }

            return false;
        }

        #endregion

        #region Helper

        private ProjectExplorerVM VM
        {
            // Yields null when the DataContext is not a ProjectExplorerVM.
            get { return this.DataContext as ProjectExplorerVM; }
        }

        #endregion
    }
}
