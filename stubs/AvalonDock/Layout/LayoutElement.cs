// Stands in for AvalonDock.Layout.LayoutElement of the AvalonDock package.
using System.ComponentModel;
using System.Windows;

namespace AvalonDock.Layout
{
    /// <summary>
    /// Base of all layout elements: knows its parent and root and tells of property changes.
    /// </summary>
    public abstract class LayoutElement : INotifyPropertyChanged, ILayoutElement
    {
        /// <summary>
        /// Raised when a property of the element changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties

        /// <summary>
        /// The container holding this element, null when it is not in a layout.
        /// </summary>
        public ILayoutContainer Parent
        {
            get { return parent; }
            internal set
            {
                parent = value;
                NotifyPropertyChanged(nameof(Parent));
            }
        }
        private ILayoutContainer parent;

        /// <summary>
        /// The root of the layout this element is in: found by walking up the parents.
        /// </summary>
        public ILayoutRoot Root
        {
            get
            {
                ILayoutElement element = this;
                while (element != null)
                {
                    if (element is ILayoutRoot root)
                        return root;
                    element = element.Parent;
                }
                return null;
            }
        }

        /// <summary>
        /// The width of the element inside a horizontal panel (a star length shares the room).
        /// </summary>
        public GridLength DockWidth
        {
            get { return dockWidth; }
            set
            {
                dockWidth = value;
                NotifyPropertyChanged(nameof(DockWidth));
            }
        }
        private GridLength dockWidth = new GridLength(1.0, GridUnitType.Star);

        /// <summary>
        /// The height of the element inside a vertical panel (a star length shares the room).
        /// </summary>
        public GridLength DockHeight
        {
            get { return dockHeight; }
            set
            {
                dockHeight = value;
                NotifyPropertyChanged(nameof(DockHeight));
            }
        }
        private GridLength dockHeight = new GridLength(1.0, GridUnitType.Star);

        #endregion

        /// <summary>
        /// Raises <see cref="PropertyChanged"/>.
        /// </summary>
        /// <param name="propertyName">The name of the changed property</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
