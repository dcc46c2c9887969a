using System.Windows;

namespace SIMULTAN.UI.Controls.MouseFollowWindow
{
    /// <summary>
    /// Handle for a <see cref="MouseFollowWindow"/>
    /// </summary>
    public class MouseFollowWindowHandle<T> where T : MouseFollowWindowBase
    {
        /// <summary>
        /// Set by Close so that a window assigned afterwards is closed at once instead of staying
        /// open.
        /// </summary>
        private bool isClosed = false;

        private T window = null;
        /// <summary>
        /// The <see cref="MouseFollowWindow"/> of this <see cref="MouseFollowWindowHandle"/>
        /// </summary>
        public T Window { private get => window;
            set
            {
                window = value;
                // Close may run before the window exists; closing here covers that order of calls.
                if (isClosed && window != null)
                {
                    window.Close();
                }
            }
        }
           
        
        /// <summary>
        /// Moves the <see cref="Window"/> to the specified position.
        /// If the posibiton is not on screen it will be corrected accordingly
        /// </summary>
        /// <param name="position"></param>
        public void Move(Point position)
        {
            // Does nothing while no window has been assigned yet.
            Window?.Move(position, false);
        }

        /// <summary>
        /// Closes this <see cref="MouseFollowWindowHandle{T}"/>
        /// </summary>
        public void Close()
        {
            // Flag is set first so a later Window assignment still closes even when no window is
            // present now.
            this.isClosed = true;
            Window?.CloseWindow();
        }
    }
}
