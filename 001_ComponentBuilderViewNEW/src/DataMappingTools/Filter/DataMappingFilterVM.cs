/*
 * View model for a single filter row inside a data mapping rule, addressed by its position Index
 * in the rule's filter list. The selected property is not stored here; it is read from and written
 * to rule.Filter[Index], and choosing one replaces that filter with a freshly generated one. The
 * matching value editor comes from the selected property's ValueEditorGenerator and is rebuilt by
 * Invalidate, which callers use after the filter list changes.
 */
using SIMULTAN.DataMapping;
using SIMULTAN.UI;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Filter
{
    public abstract class DataMappingFilterVM : ServiceProviderVM
    {
        public IEnumerable<DataMappingFilterPropertyVM> AvailableProperties { get; }
        public ICommand RemoveCommand { get; }
        public int Index { get; }
        public abstract DataMappingFilterPropertyVM SelectedProperty { get; set; }

        protected abstract void OnRemoveCommand();
        public abstract void Invalidate();

        public DataMappingFilterVM(IEnumerable<DataMappingFilterPropertyVM> availableProperties, int index, IServicesProvider serviceProvider) : base(serviceProvider)
        {
            AvailableProperties = availableProperties;
            Index = index;
            RemoveCommand = new LCommand((x) => OnRemoveCommand());
        }
    }

    /// <typeparam name="TFilterProperty">The type the property of the filter has</typeparam>
    public class DataMappingFilterVM<TFilter, TRule, TProperty, TFilterProperty> : DataMappingFilterVM
        where TFilter : SimDataMappingFilterBase<TFilterProperty>
        where TRule : SimDataMappingRuleBase<TProperty, TFilter>
    {
        private TRule rule;

        public override DataMappingFilterPropertyVM SelectedProperty
        {
            // Looks up the available property whose Property equals that of the filter at Index,
            // and yields null when none matches; every entry must be a
            // DataMappingFilterPropertyVM<TFilterProperty> or the cast throws.
            get => AvailableProperties.FirstOrDefault(x => ((DataMappingFilterPropertyVM<TFilterProperty>)x).Property.Equals(((SimDataMappingFilterBase<TFilterProperty>)rule.Filter[Index]).Property));
            set
            {
                var filterProp = (DataMappingFilterPropertyVM<TFilterProperty>)value;
                // Replaces the whole filter object rather than editing it, so the existing
                // EditorVM still points to the old filter until Invalidate runs.
                rule.Filter[Index] = filterGenerator(filterProp.Property, filterProp.DefaultValue);
            }
        }

        private Func<TFilterProperty, object, TFilter> filterGenerator;

        private FilterValueEditorVM editorVM;
        public FilterValueEditorVM EditorVM
        {
            get => editorVM;
            set
            {
                editorVM = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="DataMappingFilterVM"/>
        /// </summary>
        public DataMappingFilterVM(TRule rule, IEnumerable<DataMappingFilterPropertyVM> availableProperties, int index,
            Func<TFilterProperty, object, TFilter> filterGenerator,
            IServicesProvider serviceProvider) : base(availableProperties, index, serviceProvider)
        {
            this.rule = rule;
            this.filterGenerator = filterGenerator;
            // rule and filterGenerator are assigned before this line because the SelectedProperty
            // getter reads rule.
            EditorVM = SelectedProperty?.ValueEditorGenerator(rule.Filter[Index], ServiceProvider);
        }

        protected override void OnRemoveCommand()
        {
            this.rule.Filter.RemoveAt(Index);
        }

        public override void Invalidate()
        {
            NotifyPropertyChanged(nameof(SelectedProperty));
            // Raises the SelectedProperty change first so bindings re-read it, then builds a new
            // editor for whatever filter now sits at Index.
            EditorVM = SelectedProperty?.ValueEditorGenerator(rule.Filter[Index], ServiceProvider);
        }

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                EditorVM?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
