using System.Windows.Controls;
using System.Windows.Documents;

namespace SIMULTAN.UI.Controls.Overlays
{
    /// <summary>
    /// Manager for a ListView's adorners
    /// </summary>
    public class ListViewAdornerManager : AdornerManager
    {
        /// <summary>
        /// Creates a new ListViewAdornerManager
        /// </summary>
        /// <param name="listView">The ListView</param>
        public ListViewAdornerManager(ListView listView) : base(AdornerLayer.GetAdornerLayer(listView),
                                                                          (item, data) => new ListViewItemAdorner(listView, item as ListViewItem),
                                                                          (adorner, item, data) => ((ListViewItemAdorner)adorner).Update(item as ListViewItem), listView)
        {
        }
    }
}
