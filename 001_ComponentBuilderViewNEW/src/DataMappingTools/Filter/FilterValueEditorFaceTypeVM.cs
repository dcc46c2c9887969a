/*
 * Lets the user pick one of four face directions as a filter value. Each editor wraps the shared
 * static direction list in its own FaceTypeItemVM objects; the selection is found by matching the
 * filter's enum value against those wrappers, and setting it writes the wrapped enum back to the
 * filter.
 */
using SIMULTAN.DataMapping;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Linq;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Filter
{
    public class FaceTypeItemVM
    {
        public SimDataMappingFaceType Value { get; }

        public FaceTypeItemVM(SimDataMappingFaceType value)
        {
            Value = value;
        }
    }

    public class FilterValueEditorFaceTypeVM : FilterValueEditorVM
    {
        private static List<SimDataMappingFaceType> availableTypes = new List<SimDataMappingFaceType>
        {
            SimDataMappingFaceType.North,
            SimDataMappingFaceType.East,
            SimDataMappingFaceType.South,
            SimDataMappingFaceType.West,
        };

        public IEnumerable<FaceTypeItemVM> AvailableTypes { get; }

        public FaceTypeItemVM SelectedType
        {
            // Matching is by Value because the wrapper instances are created per editor, so
            // comparing references would never find a match.
            get => AvailableTypes.First(x => x.Value == (SimDataMappingFaceType)Filter.Value);
            set => Filter.Value = value.Value;
        }

        public FilterValueEditorFaceTypeVM(SimDataMappingFilterBase filter, IServicesProvider serviceProvider) : base(filter, serviceProvider)
        {
            AvailableTypes = availableTypes.Select(x => new FaceTypeItemVM(x)).ToList();
        }

        protected override void OnValueChanged()
        {
            NotifyPropertyChanged(nameof(SelectedType));
            base.OnValueChanged();
        }
    }
}
