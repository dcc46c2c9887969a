using SIMULTAN.DataMapping;
using SIMULTAN.UI;
using SIMULTAN.Utils;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Filter
{
    /// <summary>
    /// Base class for filter value editors
    /// </summary>
    public abstract class FilterValueEditorVM : ServiceProviderVM
    {
        /// <summary>
        /// Gets the filter this editor belongs to
        /// </summary>
        public SimDataMappingFilterBase Filter { get; }

        /// <summary>
        /// Creates a new instance of <see cref="FilterValueEditorVM"/>
        /// </summary>
        /// <param name="filter">The filter this editor belongs to</param>
        /// <param name="serviceProvider"></param>
        public FilterValueEditorVM(SimDataMappingFilterBase filter, IServicesProvider serviceProvider) : base(serviceProvider)
        {
            this.Filter = filter;
            // The subscription ties this editor to the filter. It has to be disposed so that it
            // stops reacting to the filter's changes.
            Filter.PropertyChanged += Filter_PropertyChanged;
        }

        private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to Value are forwarded. Other property changes on the filter are
            // ignored.
            if (e.PropertyName == nameof(SimDataMappingFilterBase.Value))
                OnValueChanged();
        }

        /// <summary>
        /// Called when the value of the filter has been changed
        /// </summary>
        protected virtual void OnValueChanged()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // Unsubscribing only once, on the first dispose, keeps a second Dispose call from
                // doing anything.
                Filter.PropertyChanged -= Filter_PropertyChanged;
            }
            base.Dispose(disposing);
        }
    }
}
