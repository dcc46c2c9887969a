using System;

namespace SIMULTAN.UI.Controls.FastTreeView
{
    /// <summary>
    /// Why the selection of a <see cref="FastTreeView"/> (or of a view model's list) changed
    /// </summary>
    public enum MultiSelectionChangedReason
    {
        /// <summary>
        /// Nothing changed: the receiver only refreshes what it shows
        /// </summary>
        Nothing,
        /// <summary>
        /// The selection changed while the left mouse button is pressed; a <see cref="MouseLeftButtonUp"/> follows
        /// </summary>
        MouseLeftButtonDown,
        /// <summary>
        /// The left mouse button was released after the selection had changed during the press
        /// </summary>
        MouseLeftButtonUp,
        /// <summary>
        /// The selection changed without a mouse press (keyboard, code) and is complete
        /// </summary>
        ItemSelectionChangedFinished,
        /// <summary>
        /// A single item was selected with the mouse
        /// </summary>
        SingleMouse,
        /// <summary>
        /// An item was added to or removed from the selection with the control key
        /// </summary>
        Ctrl,
        /// <summary>
        /// The selection changed in some way
        /// </summary>
        Changed,
        /// <summary>
        /// The whole list was replaced, the selection starts anew
        /// </summary>
        CompleteReset,
        /// <summary>
        /// Any other reason
        /// </summary>
        Other,
    }

    /// <summary>
    /// Event arguments of <see cref="FastTreeView.MultiSelectionChanged"/>
    /// </summary>
    public class MultiSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Why the selection changed
        /// </summary>
        public MultiSelectionChangedReason Reason { get; }

        /// <summary>
        /// Set by a handler to ask that the selection change is sent again, with the reason
        /// <see cref="MultiSelectionChangedReason.MouseLeftButtonUp"/>, when the left mouse button is released
        /// </summary>
        public bool ResendOnMouseUp { get; set; } = false;

        /// <summary>
        /// Creates new event arguments
        /// </summary>
        /// <param name="reason">Why the selection changed</param>
        public MultiSelectionChangedEventArgs(MultiSelectionChangedReason reason)
        {
            this.Reason = reason;
        }
    }

    /// <summary>
    /// The role of a row in a <see cref="FastTreeView"/>
    /// </summary>
    public enum FastTreeViewItemRole
    {
        /// <summary>
        /// A plain row
        /// </summary>
        None,
    }
}
