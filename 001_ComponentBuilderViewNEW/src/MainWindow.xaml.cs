/*
 * Hosts the application's main ribbon window around a view model. The constructor restores the
 * saved window bounds, clamps them to the screen and wires up view-model events. Loading restores
 * the docking layout, moves the user panel into the ribbon and either asks about updates or loads
 * the startup file; the first render opens the plugin manager if updates were accepted. Changing
 * the active docked content shows the matching contextual ribbon group, passes it the content's
 * view model, and raises ActiveDocumentChanged for documents. Closing lets the view model veto,
 * then saves bounds and layout and shuts the application down.
 */
using ComponentBuilder.Settings;
using ComponentBuilder.ViewNEW.MainWindowContent;
using Fluent;
using SIMULTAN;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.Windows;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow, IAnchorablesService
    {
        /// <summary>
        /// Set in the constructor, which also assigns this window to vm.Window, so the view model
        /// and the window reference each other.
        /// </summary>
        MainWindowVM vm;
        public MainWindowVM VM { get => vm; }

        /// <summary>
        /// Set in RibbonWindow_Loaded when the user accepts the update prompt, and read in
        /// RibbonWindow_ContentRendered to open the plugin manager instead of the startup file.
        /// </summary>
        private bool showUpdates;
        /// <summary>
        /// True until the first ContentRendered event, so the update reaction there runs only once.
        /// </summary>
        private bool firstRender;
        public event ActiveDocumentChangedEventHandler? ActiveDocumentChanged;
        /// <summary>
        /// Non-null while a loading dialog started by Vm_PropertyChanged is open, so a repeated
        /// IsLoading=true does not start a second dialog.
        /// </summary>
        private BaseLoadDialogHandle? loadDialogHandler = null;

        public MainWindow(MainWindowVM vm)
        {
            this.firstRender = true;

            // Restores the last saved bounds; the checks below pull them back inside the virtual
            // screen, the bounding rectangle of all monitors.
            this.Left = AppSettings.Instance.MainWindowPositionSize.Left;
            this.Top = AppSettings.Instance.MainWindowPositionSize.Top;
            this.Width = AppSettings.Instance.MainWindowPositionSize.Width;
            this.Height = AppSettings.Instance.MainWindowPositionSize.Height;

            // Example: a saved Left of -3000 on a virtual screen starting at 0 becomes 0.
            if (this.Left < SystemParameters.VirtualScreenLeft) this.Left = SystemParameters.VirtualScreenLeft;
            if (this.Top < SystemParameters.VirtualScreenTop) this.Top = SystemParameters.VirtualScreenTop;

            // Size is capped before the right and bottom shifts below, so those shifts cannot move
            // Left or Top past the screen origin.
            if (this.Width > SystemParameters.VirtualScreenWidth) this.Width = SystemParameters.VirtualScreenWidth;
            if (this.Height > SystemParameters.VirtualScreenHeight) this.Height = SystemParameters.VirtualScreenHeight;

            // Example: virtual screen 0 to 1920 wide, Left 1500 and Width 800 give a right edge of
            // 2300, so Left becomes 1920 - 800 = 1120.
            if (this.Left + this.Width > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)
                this.Left = SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - this.Width;
            if (this.Top + this.Height > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
                this.Top = SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - this.Height;

            // Writes the bounds offset by 40 pixels into the settings at once; the offset copy
            // stays there unless RibbonWindow_Closing later replaces it with the final bounds.
            if (this.WindowState != WindowState.Maximized)
                AppSettings.Instance.MainWindowPositionSize = new Rect(this.Left + 40, this.Top + 40, this.Width, this.Height);

            this.vm = vm;
            vm.Window = this;
            this.InitializeComponent();
            this.vm.PropertyChanged += Vm_PropertyChanged;

            vm.FocusChanged += Vm_FocusChanged;
            this.DataContext = vm;
        }
        /// <summary>
        /// Opens or closes the loading dialog when IsLoading changes. The dialog runs on its own
        /// thread. On close, the handler waits until that thread has created Dialog, then closes it
        /// and clears the handle so that a later load can start a new one.
        /// </summary>
        private void Vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(vm.IsLoading))
            {
                if (((MainWindowVM)this.DataContext).IsLoading)
                {
                    //Start the loading dialog on a different thread, so that it's responsive
                    if (loadDialogHandler == null)
                        loadDialogHandler = BaseLoadingDialog.StartInNewThread<StartLoadingDialog>(this);

                }
                else
                {
                    // Only a dialog started here is closed; IsLoading turning false with no open
                    // dialog is ignored.
                    if (loadDialogHandler != null)
                    {
                        //Wait until the window is active 
                        //There is no alternative, because the window MUST be active for Dispatcher.BeginInvoke
                        while (loadDialogHandler.Dialog is null) ;

                        loadDialogHandler?.Dialog.CloseWindow();
                        loadDialogHandler = null;
                    }
                }
            }
        }
        /// <summary>
        /// Closes the ribbon's backstage menu, assuming PART_Ribbon.Menu is a Backstage.
        /// </summary>
        public void CloseBackstage()
        {
            (this.PART_Ribbon.Menu as Backstage).IsOpen = false;
        }
        /// <summary>
        /// Asks the view model whether closing may proceed and cancels the close if it returns
        /// false. Otherwise the bounds and maximized state are saved, and the docking layout file
        /// is either deleted when ResetLayout is set or saved from the current docking manager.
        /// Only then does the application shut down.
        /// </summary>
        private void RibbonWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (vm.OnClosing())
            {
                AppSettings.Instance.MainWindowPositionSize = new Rect(this.Left, this.Top, this.Width, this.Height);
                AppSettings.Instance.MainWindowIsMaximized = this.WindowState == WindowState.Maximized;

                if (AppSettings.Instance.ResetLayout)
                {
                    DockLayoutIO.Delete(AppSettings.Instance.DockingLayoutFile);
                }
                else
                {
                    DockLayoutIO.Save(PART_DockingManager, AppSettings.Instance.DockingLayoutFile);
                }

                App.Current.Shutdown();
            }
            else
                e.Cancel = true;
        }
        /// <summary>
        /// Runs when the window has loaded. It re-applies the maximized state and loads the saved
        /// docking layout over the view model's anchorables and documents. It then moves
        /// PART_CurrentUserPanel into the ribbon and decides whether to load the startup file.
        /// </summary>
        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (AppSettings.Instance.MainWindowIsMaximized)
                this.WindowState = WindowState.Maximized;

            DockLayoutIO.Load(PART_DockingManager, AppSettings.Instance.DockingLayoutFile, vm.Anchorables, vm.Documents);

            //Move the user control to the ribbon
            PART_MainGrid.Children.Remove(PART_CurrentUserPanel);
            // TabsInjectionPanel lives in the ribbon's visual tree, so it is found by searching
            // that tree; if it is not found, the panel stays removed from PART_MainGrid and is not
            // shown at all.
            var host = RecursiveVisualChildFinder(PART_Ribbon, "TabsInjectionPanel") as Grid;
            if (host != null)
            {
                Grid.SetColumn(PART_CurrentUserPanel, 1);
                host.Children.Add(PART_CurrentUserPanel);
            }

            // Setting ActiveContent to null and then back makes the docking manager report a
            // change, which reruns DockingManager_ActiveContentChanged for the content restored
            // from the layout.
            var activeContent = PART_DockingManager.ActiveContent;
            PART_DockingManager.ActiveContent = null;
            PART_DockingManager.ActiveContent = activeContent;

            var load = true;
            // The update prompt is skipped while a debugger is attached. Answering Yes suppresses
            // the startup file and sets showUpdates, so the plugin manager opens after the first
            // render.
            if (vm.UpdatesAvailable && !Debugger.IsAttached)
            {
                var result = vm.ServiceProvider.GetService<IMessageService>().ShowMessage(Lang.CM_UPDATER_UPDATESAVAILABLE, System.Windows.MessageBoxButton.YesNo, MessageBoxResult.Yes, Lang.CM_UPDATER_UPDATESAVAILABLE_TITLE, MessageType.Info);
                if (result == MessageBoxResult.Yes)
                {
                    load = false;
                    showUpdates = true;
                }
            }

            if (load)
                vm.LoadStartupFile();

        }
        /// <summary>
        /// Reacts only to the first ContentRendered event, which comes after Loaded, so showUpdates
        /// already holds the user's answer to the update prompt.
        /// </summary>
        private void RibbonWindow_ContentRendered(object sender, EventArgs e)
        {
            if (firstRender)
            {
                firstRender = false;
                if (showUpdates)
                    vm.OpenPluginManagerCommand.Execute(null);
            }
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
        /// <summary>
        /// Matches the ribbon's contextual groups to the newly active docked item. The
        /// LayoutItemDataContainer is taken either directly from ActiveContent or from a
        /// LayoutContent's Content. If its Data is a BaseDockWidgetVM, a
        /// ContextRibbonGroupAttribute chooses which group to show; otherwise every contextual
        /// group is collapsed.
        /// </summary>
        private void DockingManager_ActiveContentChanged(object sender, EventArgs e)
        {
            // Captured before any visibility changes, so the deferred block below can tell whether
            // the target group was already the visible one.
            var visibleGroup = PART_Ribbon.ContextualGroups.FirstOrDefault(x => x.Visibility == Visibility.Visible);

            LayoutItemDataContainer? del = PART_DockingManager.ActiveContent as LayoutItemDataContainer;
            if (del == null && PART_DockingManager.ActiveContent is AvalonDock.Layout.LayoutContent lc && lc.Content is LayoutItemDataContainer)
                del = lc.Content as LayoutItemDataContainer;

            if (del != null)
            {
                var data = del.Data;
                var ctx = data as BaseDockWidgetVM;

                if (ctx != null)
                {
                    // Captured up front because the deferred block runs after the collapsing below
                    // has already happened.
                    var activeRibbon = this.PART_Ribbon.SelectedTabItem;
                    bool anyContextualVisible = this.PART_Ribbon.ContextualGroups.Any(x => x.Visibility == Visibility.Visible);

                    // The attribute is read from the type of the container's DataContext, not from
                    // the type of Data.
                    var attr = del.DataContext.GetType().GetCustomAttribute<ContextRibbonGroupAttribute>();

                    //Hide all tabs by default
                    if (attr == null)
                    {
                        this.PART_Ribbon.ContextualGroups.ForEach(x => x.Visibility = Visibility.Collapsed);
                    }
                    else
                    {
                        //Hide all tabs to make it easier to show the correct one below
                        if (attr.HideOtherGroups)
                            this.PART_Ribbon.ContextualGroups.Where(x => x.Name != attr.GroupName).ForEach(x => x.Visibility = Visibility.Collapsed);

                        //Show the correct contextual ribbon group
                        if (attr.GroupName != null)
                        {
                            var newGroup = this.PART_Ribbon.ContextualGroups.FirstOrDefault(x => x.Name == attr.GroupName);
                            // Showing the group, selecting a tab and handing out DataContext are
                            // queued on the dispatcher, so they run after this handler returns.
                            this.Dispatcher.BeginInvoke((Action)delegate ()
                            {
                                //Show the new contextual ribbon
                                if (newGroup != visibleGroup)
                                {
                                    newGroup.Visibility = Visibility.Visible;

                                    //Switch the active tab if
                                    // - the active tab belonged to an inactive contextual ribbon
                                    // - no contextual ribbon was visible before, and a new ribbon should be opened now
                                    if ((activeRibbon == null && newGroup.FirstVisibleAndEnabledItem != null)
                                        || (activeRibbon?.Group != null && newGroup.FirstVisibleAndEnabledItem != null)
                                        || (!anyContextualVisible && newGroup.FirstVisibleAndEnabledItem != null))
                                    {
                                        // Example: a regular tab that is selected while no
                                        // contextual group is visible switches to the new group's
                                        // first tab; the same tab stays selected if another
                                        // contextual group was visible.
                                        newGroup.FirstVisibleAndEnabledItem.IsSelected = true;
                                    }
                                }

                                //Pass VM to new tabs
                                newGroup.Items.ForEach(x => x.DataContext = ctx);

                                //Remove VM from all other tabs
                                foreach (var group in this.PART_Ribbon.ContextualGroups)
                                {
                                    if (group != newGroup)
                                    {
                                        // Clearing DataContext detaches the tabs of every other
                                        // group from the view model of a previously active widget.
                                        group.Items.ForEach(x => x.DataContext = null);
                                    }
                                }
                            });

                        }
                    }
                    // The widget is notified even when no group is named; ActiveDocumentChanged is
                    // raised only for items in vm.Documents, not for anchorables.
                    ctx.OnTabSelected();

                    if (vm.Documents.Contains(ctx))
                        this.ActiveDocumentChanged?.Invoke(this, ctx);
                    return;
                }
            }
            // Reached when there is no active content, when it is not wrapped in a
            // LayoutItemDataContainer, or when its Data is not a BaseDockWidgetVM.
            this.PART_Ribbon.ContextualGroups.ForEach(x => x.Visibility = Visibility.Collapsed);
        }
        /// <summary>
        /// Depth-first search for the first FrameworkElement with the given Name. It checks the
        /// node itself before its children, in index order, and returns null when nothing matches.
        /// </summary>
        private static DependencyObject RecursiveVisualChildFinder(DependencyObject rootObject, string searchName)
        {
            if (rootObject is FrameworkElement && (rootObject as FrameworkElement).Name == searchName)
                return rootObject;

            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(rootObject) - 1; i++)
            {
                var child = VisualTreeHelper.GetChild(rootObject, i);
                var result = RecursiveVisualChildFinder(child, searchName);
                if (result != null)
                    return result;
            }

            return null;
        }
        private void RibbonWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F && Keyboard.IsKeyDown(Key.LeftAlt) && Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                var focused = FocusManager.GetFocusedElement(this);
            }
        }
        private void RibbonWindow_GotFocus(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Activates the LayoutDocument or LayoutAnchorable whose container Data is the given
        /// widget view model. The assignment is skipped if that item is already active. When no
        /// item matches, ActiveContent is cleared, and the change handler then collapses all
        /// contextual groups.
        /// </summary>
        private void Vm_FocusChanged(object sender, BaseDockWidgetVM vm)
        {
            var activeDocument = PART_DockingManager.Layout.Descendents()
                .Where(x => (x is AvalonDock.Layout.LayoutDocument || x is AvalonDock.Layout.LayoutAnchorable)
                    && (((AvalonDock.Layout.LayoutContent)x).Content as LayoutItemDataContainer)?.Data == vm)
                .FirstOrDefault();

            if (activeDocument != null)
            {
                var data = ((AvalonDock.Layout.LayoutContent)activeDocument).Content;
                if (PART_DockingManager != null && PART_DockingManager.ActiveContent != data)
                    PART_DockingManager.ActiveContent = data;
            }
            else
            {
                PART_DockingManager.ActiveContent = null;
            }
        }

        /// <summary>
        /// When a document tab closes, runs the widget's CloseCommand with the container as
        /// parameter and then disposes the container; content wrapped any other way is left as it
        /// is.
        /// </summary>
        private void PART_DockingManager_DocumentClosed(object sender, AvalonDock.DocumentClosedEventArgs e)
        {
            if (e.Document.Content is LayoutItemDataContainer del)
            {
                if (del.Data is BaseDockWidgetVM data)
                {
                    data.CloseCommand.Execute(del);
                    del.Dispose();
                }
            }
        }

        /// <summary>
        /// Filters the view model's anchorables by runtime type and returns a new list on each
        /// call; documents are not included.
        /// </summary>
        public List<T> GetAnchorablesByType<T>() where T : BaseDockWidgetVM
        {
            return vm.Anchorables.OfType<T>().ToList();
        }
    }
}
