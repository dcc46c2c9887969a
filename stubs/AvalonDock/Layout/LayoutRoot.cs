// Stands in for AvalonDock.Layout.LayoutRoot of the AvalonDock package.
using System;
using System.Collections.Generic;
using System.Windows.Markup;

namespace AvalonDock.Layout
{
    /// <summary>
    /// The root of a docking layout: holds the root panel and knows the active content. Tells its
    /// docking manager when elements are added or removed anywhere below it.
    /// </summary>
    [ContentProperty(nameof(RootPanel))]
    public class LayoutRoot : LayoutElement, ILayoutContainer, ILayoutRoot
    {
        /// <summary>
        /// Raised when an element is added or removed anywhere in the layout.
        /// </summary>
        internal event EventHandler LayoutChanged;

        #region Properties

        /// <summary>
        /// The topmost panel of the layout.
        /// </summary>
        public LayoutPanel RootPanel
        {
            get { return rootPanel; }
            set
            {
                if (rootPanel != null && rootPanel.Parent == this)
                    rootPanel.Parent = null;
                rootPanel = value;
                if (rootPanel != null)
                    rootPanel.Parent = this;

                NotifyPropertyChanged(nameof(RootPanel));
                OnLayoutChanged();
            }
        }
        private LayoutPanel rootPanel;

        /// <summary>
        /// The docking manager showing this layout.
        /// </summary>
        public DockingManager Manager { get; internal set; }

        /// <summary>
        /// The content that is active at present.
        /// </summary>
        public LayoutContent ActiveContent
        {
            get { return activeContent; }
            set
            {
                activeContent = value;
                if (value is LayoutDocument)
                    LastFocusedDocument = value;
                NotifyPropertyChanged(nameof(ActiveContent));
            }
        }
        private LayoutContent activeContent;

        /// <summary>
        /// The document that was active last.
        /// </summary>
        public LayoutContent LastFocusedDocument
        {
            get { return lastFocusedDocument; }
            private set
            {
                lastFocusedDocument = value;
                NotifyPropertyChanged(nameof(LastFocusedDocument));
            }
        }
        private LayoutContent lastFocusedDocument;

        IEnumerable<ILayoutElement> ILayoutContainer.Children
        {
            get
            {
                if (rootPanel != null)
                    yield return rootPanel;
            }
        }

        #endregion

        /// <summary>
        /// Creates a layout whose horizontal root panel holds one empty document pane.
        /// </summary>
        public LayoutRoot()
        {
            var panel = new LayoutPanel();
            panel.Children.Add(new LayoutDocumentPane());
            RootPanel = panel;
        }

        /// <summary>
        /// Removes the root panel.
        /// </summary>
        /// <param name="element">The root panel</param>
        public void RemoveChild(ILayoutElement element)
        {
            if (element == rootPanel)
                RootPanel = null;
        }

        /// <summary>
        /// Forgets the active and last focused contents when they left the layout, then tells the
        /// docking manager.
        /// </summary>
        internal void OnLayoutChanged()
        {
            if (activeContent != null && activeContent.Root != this)
                ActiveContent = null;
            if (lastFocusedDocument != null && lastFocusedDocument.Root != this)
                LastFocusedDocument = null;

            LayoutChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
