using SIMULTAN.Utils;
using SIMULTAN.UI.Controls.FastTreeView;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SIMULTAN.UI.Controls.Overlays
{
    /// <summary>
    /// Adorner Manager for a FastTreeVIew
    /// </summary>
    public class FastTreeViewAdornerManager : AdornerManager
    {
        /// <summary>
        /// Creates a new FastTreeViewAdornerManager
        /// </summary>
        /// <param name="treeView">The tree view</param>
        /// <param name="mode">The adorner mode</param>
        public FastTreeViewAdornerManager(FastTreeView.FastTreeView treeView, FastTreeViewItemAdornerMode mode = FastTreeViewItemAdornerMode.Subtree) 
            : base(AdornerLayer.GetAdornerLayer(treeView),
                  (item, data) => new FastTreeViewItemAdorner(item as FastTreeView.FastTreeViewItem, treeView, treeView, ((string, FastTreeViewItemAdornerHighlightMode))data, mode),
                  (adorner, item, data) => ((FastTreeViewItemAdorner)adorner).Update(item as FastTreeView.FastTreeViewItem, ((string, FastTreeViewItemAdornerHighlightMode))data), treeView)
        {
        }
    }
}
