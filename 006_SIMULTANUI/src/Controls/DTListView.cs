using System.Windows.Controls;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// The list view of the views: a virtualizing <see cref="ListView"/> whose rows stretch over its width
    /// </summary>
    public class DTListView : ListView
    {
        /// <summary>
        /// Creates a new <see cref="DTListView"/>
        /// </summary>
        public DTListView()
        {
            VirtualizingPanel.SetIsVirtualizing(this, true);
            this.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
        }
    }
}
