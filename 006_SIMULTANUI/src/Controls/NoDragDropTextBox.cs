using SIMULTAN.UI.Utils;
using System.Windows;
using System.Windows.Controls;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// TextBox which doesn't accept DragDrop events and passes them on instead to the parent
    /// </summary>
    public class NoDragDropTextBox : TextBox
    {
        /// <summary>
        /// Read-only from outside. Only the context menu overrides below set it, through the
        /// private key.
        /// </summary>
        private static readonly DependencyPropertyKey IsContextMenuOpenPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(IsContextMenuOpen), typeof(bool), typeof(NoDragDropTextBox), new PropertyMetadata(false));
        public static readonly DependencyProperty IsContextMenuOpenProperty = IsContextMenuOpenPropertyKey.DependencyProperty;

        /// <summary>
        /// Tells whether the context menu is open
        /// </summary>
        public bool IsContextMenuOpen
        {
            get { return (bool)GetValue(IsContextMenuOpenProperty); }
            private set { SetValue(IsContextMenuOpenPropertyKey, value); }
        }

        /// <summary>
        /// Property to specify whether to show the context menu even when the TextBox is dispayed as a placeholder
        /// </summary>
        public bool ShowNoFocusContextMenu
        {
            get { return (bool)GetValue(ShowNoFocusContextMenuProperty); }
            set { SetValue(ShowNoFocusContextMenuProperty, value); }
        }
        /// <summary>
        /// Defaults to false. Nothing in this class reads it, so it only has an effect through a
        /// style or template.
        /// </summary>
        public static readonly DependencyProperty ShowNoFocusContextMenuProperty =
            DependencyProperty.Register("ShowNoFocusContextMenu", typeof(bool), typeof(NoDragDropTextBox), new PropertyMetadata(false));

        /// <inheritdoc/>
        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            base.OnContextMenuOpening(e);
            // Stays false when no ContextMenu is assigned, so a bound trigger never reacts to a
            // menu that does not exist.
            IsContextMenuOpen = ContextMenu != null;
        }

        /// <inheritdoc/>
        protected override void OnContextMenuClosing(ContextMenuEventArgs e)
        {
            base.OnContextMenuClosing(e);
            // Reset on closing, so the flag is true only between the opening and closing
            // notifications.
            IsContextMenuOpen = false;
        }

        /// <summary>
        /// Does not allow DragDrop events
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnPreviewDragEnter(DragEventArgs e)
        {
            // Preview enter and leave keep the base behaviour. The non-preview overrides below are
            // empty and skip the base TextBox handling, so a drop never inserts text.
            base.OnPreviewDragEnter(e);
        }

        /// <summary>
        /// Does not allow DragDrop events
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnPreviewDragLeave(DragEventArgs e)
        {
            base.OnPreviewDragLeave(e);
        }

        /// <summary>
        /// Does not allow DragDrop events
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnPreviewDragOver(DragEventArgs e)
        {
            // Marking the preview event handled makes the bubbling DragOver arrive as handled.
            // Handlers registered without handledEventsToo do not run for it.
            e.Handled = true;
        }

        /// <summary>
        /// Does not allow DragDrop events
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnPreviewDrop(DragEventArgs e)
        {
        }

        /// <summary>
        /// Does not allow DragDrop events
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnDragEnter(DragEventArgs e)
        {
        }

        /// <summary>
        /// Does not allow DragDrop events
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnDragLeave(DragEventArgs e)
        {
        }

        /// <summary>
        /// Does not allow DragDrop events
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnDragOver(DragEventArgs e)
        {
        }

        /// <summary>
        /// Does not allow DragDrop events
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnDrop(DragEventArgs e)
        {
        }

        /// <summary>
        /// Gets the parent <see cref="DTTextBoxBase"/>
        /// </summary>
        public DTTextBoxBase ParentDTTextBox => Utils.XamlUtils.FindParent<DTTextBoxBase>(this);
    }
}
