using SIMULTAN.UI.Controls.TypeEditors;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SIMULTAN.UI.Controls.Overlays
{
    /// <summary>
    /// Manager for a ListView's adorners
    /// </summary>
    public class OrderedListViewAdornerManager : AdornerManager
    {
        /// <summary>
        /// Creates a new OrderedListViewAdornerManager
        /// </summary>
        /// <param name="listView">The ListView</param>
        public OrderedListViewAdornerManager(ListView listView) : base(AdornerLayer.GetAdornerLayer(listView),
                                                                       (item, data) => new OrderedListViewItemAdorner(listView, item as ListViewItem),
                                                                       (adorner, item, data) => ((OrderedListViewItemAdorner)adorner).Update(item as ListViewItem, (DropState)data), listView)
        {
        }
    }
}
