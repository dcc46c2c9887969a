// Stands in for AvalonDock.Layout.LayoutContent of the AvalonDock package.
using System.Linq;

namespace AvalonDock.Layout
{
    /// <summary>
    /// A document or anchorable: holds the shown content, its title and the id under which the
    /// layout is saved.
    /// </summary>
    public abstract class LayoutContent : LayoutElement
    {
        #region Properties

        /// <summary>
        /// The shown object: a control, or data shown through the manager's template selector.
        /// </summary>
        public object Content
        {
            get { return content; }
            set
            {
                content = value;
                NotifyPropertyChanged(nameof(Content));
                (Root as LayoutRoot)?.OnLayoutChanged();
            }
        }
        private object content;

        /// <summary>
        /// The text on the tab.
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                NotifyPropertyChanged(nameof(Title));
            }
        }
        private string title;

        /// <summary>
        /// Identifies the content in a saved layout.
        /// </summary>
        public string ContentId
        {
            get { return contentId; }
            set
            {
                contentId = value;
                NotifyPropertyChanged(nameof(ContentId));
            }
        }
        private string contentId;

        /// <summary>
        /// True for the selected tab of its pane. Selecting a content deselects the others of the pane.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                    return;

                isSelected = value;
                if (value && Parent != null)
                {
                    foreach (var sibling in Parent.Children.OfType<LayoutContent>().Where(x => x != this))
                        sibling.IsSelected = false;
                }
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }
        private bool isSelected;

        /// <summary>
        /// True for the active content of the layout; set by the docking manager.
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            internal set
            {
                isActive = value;
                NotifyPropertyChanged(nameof(IsActive));
            }
        }
        private bool isActive;

        /// <summary>
        /// Always false: this stand-in keeps every content docked in the main window.
        /// </summary>
        public bool IsFloating
        {
            get { return false; }
        }

        #endregion
    }
}
