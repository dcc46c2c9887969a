// Stands in for the pane part shared by AvalonDock.Layout.LayoutDocumentPane and LayoutAnchorablePane of the AvalonDock package.
using System.Linq;
using System.Windows.Markup;

namespace AvalonDock.Layout
{
    /// <summary>
    /// A pane shows its contents as tabs; one of them is selected.
    /// </summary>
    /// <typeparam name="T">The kind of content</typeparam>
    [RuntimeNameProperty(nameof(Name))]
    public abstract class LayoutPane<T> : LayoutGroup<T> where T : LayoutContent
    {
        /// <summary>
        /// The name of the pane.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The selected content, null when the pane is empty.
        /// </summary>
        public T SelectedContent
        {
            get { return Children.FirstOrDefault(x => x.IsSelected); }
        }

        /// <summary>
        /// Keeps one content selected while the pane is not empty.
        /// </summary>
        protected override void OnChildrenChanged()
        {
            if (Children.Count > 0 && SelectedContent == null)
                Children[0].IsSelected = true;
        }
    }
}
