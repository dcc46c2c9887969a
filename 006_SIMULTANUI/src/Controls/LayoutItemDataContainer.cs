/*
 * Pairs a data item with a ContentPresenter whose Content and DataContext are that item and whose
 * template comes from the given selector. DataContext simply returns Data. Dispose clears both
 * references, after which removal code that matches on Data no longer finds this container.
 */
using System;
using System.Windows.Controls;

namespace SIMULTAN.UI.Controls
{
    public class LayoutItemDataContainer : IDisposable
    {
        public object Data { get; private set; }
        public ContentPresenter View { get; private set; }
        public object DataContext
        {
            get => Data;
        }

        public LayoutItemDataContainer(object data, DataTemplateSelector contentTemplateSelector)
        {
            Data = data;
            View = new ContentPresenter()
            {
                Content = data,
                DataContext = data,
                ContentTemplateSelector = contentTemplateSelector,
            };
        }

        public void Dispose()
        {
            Data = null;
            View = null;
        }
    }
}
