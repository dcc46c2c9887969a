/*
 * Describes one choice a filter row can offer: a filter property, its display text, the default
 * value used when that property is picked, and a factory that builds the value editor for a
 * filter. The generic subclass carries the typed property so the filter view model can compare it
 * against the property of an existing filter.
 */
using SIMULTAN.DataMapping;
using SIMULTAN.UI;
using SIMULTAN.Utils;
using System;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Filter
{
    public abstract class DataMappingFilterPropertyVM : ViewModelBase
    {
        public string DisplayText { get; }
        public object DefaultValue { get; }
        public Func<SimDataMappingFilterBase, IServicesProvider, FilterValueEditorVM> ValueEditorGenerator { get; }

        protected DataMappingFilterPropertyVM(string displayText, object defaultValue, Func<SimDataMappingFilterBase, IServicesProvider, FilterValueEditorVM> valueEditorGenerator)
        {
            DisplayText = displayText;
            DefaultValue = defaultValue;
            ValueEditorGenerator = valueEditorGenerator;
        }
    }

    public class DataMappingFilterPropertyVM<TFilterProperty> : DataMappingFilterPropertyVM
    {
        public TFilterProperty Property { get; }

        public DataMappingFilterPropertyVM(TFilterProperty property, string displayText, object defaultValue, Func<SimDataMappingFilterBase, IServicesProvider, FilterValueEditorVM> valueEditorGenerator)
            : base(displayText, defaultValue, valueEditorGenerator)
        {
            Property = property;
        }
    }
}
