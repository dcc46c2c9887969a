using System.Windows.Controls;

namespace SIMULTAN.UI.Utils
{
    /// <summary>
    /// The presenter of one cell of a virtualizing table: shows the cell's content and knows the cell's position,
    /// so that it can be reused for another cell when scrolling
    /// </summary>
    public class VirtualizingContentPresenter : ContentPresenter
    {
        /// <summary>
        /// The row of the cell
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// The column of the cell
        /// </summary>
        public int Column { get; set; }
    }
}
