using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using System.Collections.ObjectModel;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// A parameter value source which takes the value of each instance from a property of the geometry the instance is placed on.
    /// The instance values are set by the <see cref="SIMULTAN.Exchange.ComponentGeometryExchange"/>
    /// </summary>
    public class SimGeometryParameterSource : SimParameterValueSource
    {
        /// <summary>
        /// The geometry property
        /// </summary>
        public SimGeometrySourceProperty GeometryProperty { get; }

        /// <summary>
        /// Taxonomy entries the user attached to the source (edited in the component editor, copied with the source)
        /// </summary>
        public ObservableCollection<SimTaxonomyEntryReference> FilterTags { get; } = new ObservableCollection<SimTaxonomyEntryReference>();

        /// <summary>
        /// Initializes a new instance of the SimGeometryParameterSource class
        /// </summary>
        /// <param name="geometryProperty">The geometry property</param>
        public SimGeometryParameterSource(SimGeometrySourceProperty geometryProperty)
        {
            this.GeometryProperty = geometryProperty;
        }

        /// <inheritdoc />
        public override SimParameterValueSource Clone()
        {
            var copy = new SimGeometryParameterSource(GeometryProperty);
            foreach (var tag in FilterTags)
                copy.FilterTags.Add(new SimTaxonomyEntryReference(tag));
            return copy;
        }
    }
}
