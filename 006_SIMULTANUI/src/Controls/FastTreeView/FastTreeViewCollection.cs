/*
 * A list whose change events fire only when the owner calls the notify methods. Adding or removing
 * through the inherited List members raises nothing, so callers change the list first and then
 * call Notify for a full reset, or NotifyAdd/NotifyRemove with the affected item and its index.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace SIMULTAN.UI.Controls.FastTreeView
{
    public class FastTreeViewCollection<T> : List<T>, INotifyCollectionChanged
    {
        public void Notify()
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public void NotifyAdd(object item, int index)
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        public void NotifyRemove(object item, int index)
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }
    }
}
