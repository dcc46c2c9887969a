/*
 * Restores the window's bounds from the user settings, clamps them into the virtual screen and
 * binds the window to its view model. The maximized state and the dock layout are applied only
 * once the window has loaded. On closing, the view model decides whether the close may go ahead;
 * if it does, the bounds, layout and settings are saved, unless their reset flags are set. Once
 * closed, the view model is disposed and detached.
 */
using Fluent;
using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AvalonDock;
using AvalonDock.Layout;

namespace GeometryViewer
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// Gets the indication, if this window is still open and usable
        /// </summary>
        public bool IsOpen { get; private set; }

        /// <summary>
        /// Creates a new <see cref="MainWindow"/> and initializes it
        /// </summary>
        /// <param name="vm"></param>
        public MainWindow(View.MainWindowVM vm)
        {
            // The bounds are read from the UserSettings singleton before InitializeComponent runs,
            // so they describe the window in its normal, unmaximized state.
            this.Top = Model.UserSettings.Instance.WindowTop;
            this.Left = Model.UserSettings.Instance.WindowLeft;
            this.Width = Model.UserSettings.Instance.WindowWidth;
            this.Height = Model.UserSettings.Instance.WindowHeight;

            // The clamping runs in a fixed order: first the origin is moved onto the screen, then
            // the size is capped to the screen, and only then is the window shifted back so its
            // far edge fits. For example, with a screen at left 0 and width 1920, Left 1800 and
            // Width 400 give Left = 1920 - 400 = 1520.
            if (this.Left < SystemParameters.VirtualScreenLeft)
                this.Left = SystemParameters.VirtualScreenLeft;
            if (this.Top < SystemParameters.VirtualScreenTop)
                this.Top = SystemParameters.VirtualScreenTop;
            if (this.Width > SystemParameters.VirtualScreenWidth)
                this.Width = SystemParameters.VirtualScreenWidth;
            if (this.Height > SystemParameters.VirtualScreenHeight)
                this.Height = SystemParameters.VirtualScreenHeight;
            if (this.Left + this.Width > (SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth))
                this.Left = SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - this.Width;
            if (this.Top + this.Height > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
                this.Top = SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - this.Height;

            // Bumps the stored position by 40, so the next window built from these settings starts
            // offset from this one. The values already copied into Top and Left above are not
            // changed.
            if (this.WindowState != WindowState.Maximized)
            {
                Model.UserSettings.Instance.WindowLeft += 40;
                Model.UserSettings.Instance.WindowTop += 40;
            }

            InitializeComponent();
            this.DataContext = vm;

            // This subscription is removed again in MainWindow_Closed, after the view model has
            // been disposed.
            vm.FocusChanged += Vm_FocusChanged;
            this.GotFocus += MainWindow_GotFocus;
            vm.MainWindow = this;
        }

        private void MainWindow_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void Vm_FocusChanged(object sender, SIMULTAN.UI.Controls.BaseDockWidgetVM vm)
        {
            MainDockingManager.ActiveContent = vm;
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as View.MainWindowVM;

            // The maximized state is applied here, after the constructor has already set the
            // normal bounds.
            this.WindowState = Model.UserSettings.Instance.WindowMaximized ? WindowState.Maximized : WindowState.Normal;

            // The saved layout is restored against the view model's anchorables, so panes in the
            // file can be matched to existing content.
            DockLayoutIO.Load(this.MainDockingManager, IO.UserSettingsIO.LayoutFile, vm.Anchorables);

            this.IsOpen = true;
            this.BringIntoView();

            var active = MainDockingManager.ActiveContent;
            MainDockingManager.ActiveContent = null; //due to filling the list of dependencies a change notification must be forced.
            MainDockingManager.ActiveContent = active;
        }

        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // If OnClosing returns false, the close is cancelled and nothing is persisted.
            if (((View.MainWindowVM)this.DataContext).OnClosing())
            {
                Model.UserSettings.Instance.WindowTop = this.Top;
                Model.UserSettings.Instance.WindowLeft = this.Left;
                Model.UserSettings.Instance.WindowWidth = this.Width;
                Model.UserSettings.Instance.WindowHeight = this.Height;
                Model.UserSettings.Instance.WindowMaximized = WindowState == WindowState.Maximized;

                // The reset flags make the save be skipped, so the stored layout or settings file
                // is left as it is on disk.
                if (!IO.UserSettingsIO.ResetLayout)
                    DockLayoutIO.Save(this.MainDockingManager, IO.UserSettingsIO.LayoutFile);

                if (!IO.UserSettingsIO.ResetSettings)
                    IO.UserSettingsIO.Save(GeometrySettings.Instance, Model.UserSettings.Instance);
            }
            else
                e.Cancel = true;
        }

        private void DockingManager_DocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            (this.DataContext as View.MainWindowVM).DocumentClosed(e.Document.Content);
        }

        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the configured save gesture runs SaveCommand; every other key passes through
            // untouched.
            if (Model.UserSettings.SaveGesture.Matches(this, e))
            {
                ((View.MainWindowVM)this.DataContext).SaveCommand.Execute(null);
            }
        }

        private void MainWindow_Closed(object sender, EventArgs e)
        {
            // IsOpen turns false before disposal. DataContext is cleared last, because the casts
            // before it still read it.
            this.IsOpen = false;
            ((View.MainWindowVM)this.DataContext).Dispose();
            ((View.MainWindowVM)this.DataContext).FocusChanged -= Vm_FocusChanged;
            this.DataContext = null;
        }

        /// <summary>
        /// Override to disable the alt behavior of the Ribbon
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Disable system key press events that cause the Ribbon to get focused
            if (e.Key == Key.System)
            {
                // Only Alt is swallowed. Other system keys, such as F10, still reach the base
                // handler.
                if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
