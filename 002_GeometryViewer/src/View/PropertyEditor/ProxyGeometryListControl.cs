/*
 * WPF control that shows and selects the proxy geometries of the edited object in the property
 * editor. The editor supplies its values through Values. When the template is applied and exactly
 * one ProxyGeometryListVM is among them, that list's ProxyGeometries becomes Proxies, the first
 * proxy is selected and HasSameValue is set. Any other count leaves an empty Proxies with
 * HasSameValue false. ContainsProxies is then kept in step with the collection through its
 * CollectionChanged event.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
namespace GeometryViewer.View.PropertyEditor
{
    public class ProxyGeometryListControl : Control
    {
        public static readonly DependencyProperty ValuesProperty =
                   DependencyProperty.Register("Values", typeof(IEnumerable<object>), typeof(ProxyGeometryListControl), new
                   PropertyMetadata(null));
        public IEnumerable<object> Values
        {
            get { return (IEnumerable<object>)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }
        /// <summary>
        /// A lazy filter over Values that is evaluated again each time it is enumerated;
        /// OnApplyTemplate enumerates it twice.
        /// </summary>
        public IEnumerable<ProxyGeometryListVM> TypedValues
        {
            get { return Values.Where(x => x is ProxyGeometryListVM).Select(x => (ProxyGeometryListVM)x); }
        }
        private ProxyGeometryListVM ProxyList
        {
            get;
            set;
        }
        /// <summary>
        /// The metadata default is a single collection created once at registration;
        /// OnApplyTemplate assigns a different collection in both branches.
        /// </summary>
        public static readonly DependencyProperty ProxiesProperty =
                   DependencyProperty.Register("Proxies", typeof(ObservableCollection<ProxyGeometryPropertyVM>), typeof(ProxyGeometryListControl), new
                   PropertyMetadata(new ObservableCollection<ProxyGeometryPropertyVM>()));
        public ObservableCollection<ProxyGeometryPropertyVM> Proxies
        {
            get { return (ObservableCollection<ProxyGeometryPropertyVM>)GetValue(ProxiesProperty); }
            set { SetValue(ProxiesProperty, value); }
        }
        public static readonly DependencyProperty SelectedProxyProperty =
                  DependencyProperty.Register("SelectedProxy", typeof(ProxyGeometryPropertyVM), typeof(ProxyGeometryListControl), new
                  PropertyMetadata(null));
        public ProxyGeometryPropertyVM SelectedProxy
        {
            get { return (ProxyGeometryPropertyVM)GetValue(SelectedProxyProperty); }
            set { SetValue(SelectedProxyProperty, value); }
        }
        public static readonly DependencyProperty HasSameValueProperty =
                   DependencyProperty.Register("HasSameValue", typeof(bool), typeof(ProxyGeometryListControl), new
                   PropertyMetadata(false));
        public bool HasSameValue
        {
            get { return (bool)GetValue(HasSameValueProperty); }
            set { SetValue(HasSameValueProperty, value); }
        }
        public static readonly DependencyProperty IsReadOnlyProperty =
                   DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(ProxyGeometryListControl), new
                   PropertyMetadata(false));
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        public static readonly DependencyProperty ContainsProxiesProperty =
                  DependencyProperty.Register("ContainsProxies", typeof(bool), typeof(ProxyGeometryListControl), new
                  PropertyMetadata(false));
        public bool ContainsProxies
        {
            get { return (bool)GetValue(ContainsProxiesProperty); }
            set { SetValue(ContainsProxiesProperty, value); }
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // For example, two edited vertices supply two list view models, so the count is 2 and
            // the else branch shows an empty, mixed-value list.
            if (TypedValues.Count() == 1)
            {
                ProxyList = TypedValues.ElementAt(0);
                Proxies = ProxyList.ProxyGeometries;
                Proxies.CollectionChanged += Proxies_CollectionChanged;
                // ContainsProxies is set only to true here; an empty list keeps the false default
                // until the collection handler runs.
                if (Proxies.Count > 0)
                {
                    this.SelectedProxy = Proxies.First();
                    this.ContainsProxies = true;
                }
                this.HasSameValue = true;
            }
            else
            {
                Proxies = new ObservableCollection<ProxyGeometryPropertyVM>();
                this.HasSameValue = false;
            }
        }
        private void Proxies_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Recomputed on each add or remove, so it turns false again once the last proxy is
            // removed.
            this.ContainsProxies = Proxies.Count > 0;
        }
    }
}
