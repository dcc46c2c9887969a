using System.Collections;

namespace SIMULTAN.UI.Controls.FastTreeView
{
    /// <summary>
    /// An item shown in a fast tree view. The tree reads the children and writes the selection and
    /// enabled state back to the item
    /// </summary>
    public interface IFastTreeViewVM
    {
        /// <summary>
        /// True when the item is selected
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// True when the item can be selected and edited
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// The child items shown below this item
        /// </summary>
        IEnumerable Children { get; }
    }
}
