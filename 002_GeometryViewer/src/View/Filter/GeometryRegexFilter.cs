using SIMULTAN.UI.Filters;
using System.Linq;
using GeometryViewer.View.GeometryManager;
using System.Text.RegularExpressions;

namespace GeometryViewer.View.Filter
{
    /// <summary>
    /// A filter for GeometryManager <see cref="BaseLayerListVM"/> items.
    /// It only filters the geometry models and the layers, as the elements are already filtered by the listplugin.
    /// </summary>
    public class GeometryRegexFilter : BaseRegexFilter<BaseLayerListVM>
    {
        /// <summary>
        /// Creates a new instance of <see cref="GeometryRegexFilter"/>
        /// </summary>
        /// <param name="filter">The search Regex</param>
        /// <param name="chainedFilter">The next filter in the filter Chain</param>
        public GeometryRegexFilter(Regex filter, IFilter<BaseLayerListVM> chainedFilter = null)
            : base(filter, chainedFilter) { }

        /// <inheritdoc />
        protected override bool IsMatchInternal(BaseLayerListVM item)
        {
            // Without a regex nothing matches.
            if (Filter == null) { return false; }

            if (item is GeometryModelVM modelVM)
            {
                return Filter.IsMatch(modelVM.Title);
            }
            else if (item is LayerVM layerVM)
            {
                // A layer matches by its title or by the name or id of one of its own elements.
                // Elements of sublayers are not checked here, so an empty layer can match only by
                // title.
                return Filter.IsMatch(layerVM.Title) || layerVM.Layer.Elements.Any(x => Filter.IsMatch(x.Name) || Filter.IsMatch(x.Id.ToString()));
            }

            // Item types other than models and layers never match.
            return false;

            
        }
    }
}
