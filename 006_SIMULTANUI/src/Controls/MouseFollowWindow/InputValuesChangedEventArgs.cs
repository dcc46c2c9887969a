using System;

namespace SIMULTAN.UI.Controls.MouseFollowWindow
{
    /// <summary>
    /// Event arguments of <see cref="KeyDownInputValueCollection.ValueChanged"/>
    /// </summary>
    public class InputValuesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The index of the value that is typed into, -1 when none
        /// </summary>
        public int ActiveDimension { get; }

        /// <summary>
        /// Creates new event arguments
        /// </summary>
        /// <param name="activeDimension">The index of the value that is typed into, -1 when none</param>
        public InputValuesChangedEventArgs(int activeDimension)
        {
            this.ActiveDimension = activeDimension;
        }
    }
}
