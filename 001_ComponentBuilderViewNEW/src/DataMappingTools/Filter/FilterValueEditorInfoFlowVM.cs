/*
 * Presents a filter's SimInfoFlow value through an InfoFlowEditValue wrapper; the getter builds a
 * new wrapper on each read and falls back to Output when the filter has no value, and the setter
 * writes the wrapped value back.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.DataMapping;
using SIMULTAN.UI.Controls.TypeEditors;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Filter
{
    public class FilterValueEditorInfoFlowVM : FilterValueEditorVM
    {
        public InfoFlowEditValue InfoFlow
        {
            get
            {
                if (Filter.Value != null)
                    return new InfoFlowEditValue((SimInfoFlow)Filter.Value);
                return new InfoFlowEditValue(SimInfoFlow.Output);
            }
            set
            {
                Filter.Value = value.Value;
            }
        }

        public FilterValueEditorInfoFlowVM(SimDataMappingFilterBase filter, IServicesProvider serviceProvider) : base(filter, serviceProvider)
        {
        }
    }
}
