using System;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace SIMULTAN.UI.Controls.Windows
{
    /// <summary>
    /// Base class of loading dialogs: a borderless window that runs on its own thread, so that it stays responsive
    /// (for example animates) while the main thread is busy. Start it with <see cref="StartInNewThread{T}(Window)"/>
    /// and close it with <see cref="CloseWindow"/>
    /// </summary>
    public class BaseLoadingDialog : Window
    {
        /// <summary>
        /// Creates a new loading dialog
        /// </summary>
        public BaseLoadingDialog()
        {
            this.WindowStyle = WindowStyle.None;
            this.AllowsTransparency = true;
            this.Background = Brushes.Transparent;
            this.ResizeMode = ResizeMode.NoResize;
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.ShowInTaskbar = false;
            this.Topmost = true;
            this.ShowActivated = false;
        }

        /// <summary>
        /// Closes the dialog and ends its thread. Can be called from any thread
        /// </summary>
        public void CloseWindow()
        {
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                this.Close();
                this.Dispatcher.InvokeShutdown();
            }));
        }

        /// <summary>
        /// Creates and shows a loading dialog on a new thread, centered over a window.
        /// The dialog is created asynchronously: <see cref="BaseLoadDialogHandle.Dialog"/> is null until it exists
        /// </summary>
        /// <typeparam name="T">The type of the dialog</typeparam>
        /// <param name="owner">The window the dialog is centered over. Must belong to the calling thread. When null, the dialog is centered on the screen</param>
        /// <returns>The handle through which the dialog is reached</returns>
        public static BaseLoadDialogHandle StartInNewThread<T>(Window owner) where T : BaseLoadingDialog, new()
        {
            var handle = new BaseLoadDialogHandle();

            // Windows of another thread cannot be owners, so the position of the owner is read here
            Rect? ownerBounds = null;
            if (owner != null && owner.IsLoaded)
            {
                if (owner.WindowState == WindowState.Maximized)
                    ownerBounds = SystemParameters.WorkArea;
                else
                    ownerBounds = new Rect(owner.Left, owner.Top, owner.ActualWidth, owner.ActualHeight);
            }

            var thread = new Thread(() =>
            {
                var dialog = new T();
                if (ownerBounds != null)
                {
                    var bounds = ownerBounds.Value;
                    dialog.WindowStartupLocation = WindowStartupLocation.Manual;
                    dialog.Loaded += (s, e) =>
                    {
                        dialog.Left = bounds.Left + (bounds.Width - dialog.ActualWidth) / 2.0;
                        dialog.Top = bounds.Top + (bounds.Height - dialog.ActualHeight) / 2.0;
                    };
                }
                else
                {
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }

                dialog.Show();
                handle.Dialog = dialog;
                Dispatcher.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();

            return handle;
        }
    }

    /// <summary>
    /// Gives access to a loading dialog that was started on its own thread
    /// </summary>
    public class BaseLoadDialogHandle
    {
        /// <summary>
        /// The dialog. Null until the dialog thread has created and shown it
        /// </summary>
        public BaseLoadingDialog Dialog
        {
            get { return this.dialog; }
            internal set { this.dialog = value; }
        }
        private volatile BaseLoadingDialog dialog = null;
    }
}
