using SIMULTAN.UI.Controls;
using System.Collections.Generic;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// Base class for single value treeview item and multivalue treeview item
    /// </summary>
    public abstract class BaseValueFieldListVM : BaseTreeViewItemVM
    {
        /// <summary>
        /// Returns all selected items that are BaseValueFieldListVM
        /// </summary>
        /// <param name="resultList">The list to `AddRange` the selected items to</param>
        public abstract void GetSelectedItems(List<BaseValueFieldListVM> resultList);
    }
}
