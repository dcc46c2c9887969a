// Stands in for AvalonDock.Layout.LayoutGroup<T> of the AvalonDock package.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Markup;

namespace AvalonDock.Layout
{
    /// <summary>
    /// A layout element holding child elements of one kind. Adding or removing a child sets its
    /// parent and tells the root that the layout changed.
    /// </summary>
    /// <typeparam name="T">The kind of the children</typeparam>
    [ContentProperty(nameof(Children))]
    public abstract class LayoutGroup<T> : LayoutElement, ILayoutContainer where T : LayoutElement
    {
        /// <summary>
        /// The children of this group.
        /// </summary>
        public ObservableCollection<T> Children { get; } = new ObservableCollection<T>();

        IEnumerable<ILayoutElement> ILayoutContainer.Children
        {
            get { return Children.Cast<ILayoutElement>(); }
        }

        /// <summary>
        /// Creates a new, empty group.
        /// </summary>
        protected LayoutGroup()
        {
            Children.CollectionChanged += Children_CollectionChanged;
        }

        /// <summary>
        /// Removes an element from this group.
        /// </summary>
        /// <param name="element">The element to remove</param>
        public void RemoveChild(ILayoutElement element)
        {
            if (element is T child)
                Children.Remove(child);
        }

        /// <summary>
        /// Called after the children changed, before the root is told.
        /// </summary>
        protected virtual void OnChildrenChanged()
        {
        }

        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (T child in e.OldItems)
                {
                    if (child.Parent == this)
                        child.Parent = null;
                }
            }
            if (e.NewItems != null)
            {
                foreach (T child in e.NewItems)
                {
                    child.Parent = this;
                }
            }

            OnChildrenChanged();
            (Root as LayoutRoot)?.OnLayoutChanged();
        }
    }
}
