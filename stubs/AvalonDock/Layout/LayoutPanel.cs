// Stands in for AvalonDock.Layout.LayoutPanel of the AvalonDock package.
using System.Windows.Controls;

namespace AvalonDock.Layout
{
    /// <summary>
    /// Lays out its children (panes and other panels) side by side or one above the other, with
    /// splitters between them.
    /// </summary>
    public class LayoutPanel : LayoutGroup<LayoutElement>
    {
        /// <summary>
        /// Horizontal puts the children side by side, vertical one above the other.
        /// </summary>
        public Orientation Orientation
        {
            get { return orientation; }
            set
            {
                orientation = value;
                NotifyPropertyChanged(nameof(Orientation));
                (Root as LayoutRoot)?.OnLayoutChanged();
            }
        }
        private Orientation orientation = Orientation.Horizontal;
    }
}
