using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using SIMULTAN.UI.Filters;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// Base class for everything the <see cref="SimNetworkEditorWidgetVM"/> draws on its canvas: blocks, subnetworks, ports,
    /// connectors, control points and the temporary line of a connect drag. Holds selection, visibility and drawing order.
    /// </summary>
    public abstract class BaseNetworkVisualizedElement : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// The editor this element is drawn in
        /// </summary>
        public SimNetworkEditorWidgetVM EditorVM { get; }

        /// <summary>
        /// The network element shown by this element. Null for elements that show no network element
        /// </summary>
        public abstract ISimNetworkElement NetworkElement { get; }

        /// <summary>
        /// The color the element is drawn in
        /// </summary>
        public abstract Color Color { get; }

        /// <summary>
        /// True when the element is part of the editor's selection
        /// </summary>
        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    this.NotifyPropertyChanged(nameof(IsSelected));
                }
            }
        }
        private bool isSelected = false;

        /// <summary>
        /// True when the active filters of the editor show the element
        /// </summary>
        public bool IsVisible
        {
            get { return this.isVisible; }
            set
            {
                if (this.isVisible != value)
                {
                    this.isVisible = value;
                    this.NotifyPropertyChanged(nameof(IsVisible));
                }
            }
        }
        private bool isVisible = true;

        /// <summary>
        /// The drawing order on the canvas. Elements with a higher value are drawn above the others
        /// </summary>
        public int ZIndex
        {
            get { return this.zIndex; }
            set
            {
                this.zIndex = value;
                this.NotifyPropertyChanged(nameof(ZIndex));
            }
        }
        private int zIndex = 0;

        /// <summary>
        /// True when the element is placed on the canvas by a position of its own
        /// </summary>
        public bool HasPosition
        {
            get { return this.hasPosition; }
            set
            {
                this.hasPosition = value;
                this.NotifyPropertyChanged(nameof(HasPosition));
            }
        }
        private bool hasPosition = false;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseNetworkVisualizedElement"/> class
        /// </summary>
        /// <param name="editor">The editor this element is drawn in</param>
        protected BaseNetworkVisualizedElement(SimNetworkEditorWidgetVM editor)
        {
            this.EditorVM = editor;
        }

        /// <summary>
        /// Checks whether dragged data may be dropped onto this element
        /// </summary>
        /// <param name="data">The dragged data</param>
        /// <returns>Whether the drop is accepted, the drop effect and a text telling why it is not</returns>
        public abstract (bool accepted, DragDropEffects effect, string tooltip) CanDrop(IDataObject data);

        /// <summary>
        /// Shows or hides the element according to the active filters of the editor
        /// </summary>
        /// <param name="filters">The active filters</param>
        internal abstract void UpdateVisibility(List<IFilter> filters);

        /// <summary>
        /// Handles a mouse press on the element (selection, start of drag operations)
        /// </summary>
        /// <param name="sender">The control that raised the event</param>
        /// <param name="e">The event arguments</param>
        /// <param name="mousePosition">The mouse position on the canvas</param>
        internal abstract void HandleMouseDown(object sender, MouseButtonEventArgs e, Point mousePosition);
    }
}
