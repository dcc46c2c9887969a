/*
 * Matches geometry items, either view models or raw geometry, when the regex hits their name or
 * their id as text. A null item, a null regex or any other item type never matches.
 */
using GeometryViewer.View.GeometryManager;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI.Filters;
using System.Text.RegularExpressions;

namespace GeometryViewer.View.Filter
{
    internal class BaseGeometryRegexFilter : BaseRegexFilter<object>
    {
        public BaseGeometryRegexFilter(Regex filter, IFilter<object> chainedFilter = null)
            : base(filter, chainedFilter) { }

        protected override bool IsMatchInternal(object item)
        {
            if (Filter == null || item == null) { return false; }

            if (item is BaseGeometryVM geometryVM)
            {
                // The view model is matched through its wrapped geometry, so both forms filter
                // alike.
                return Filter.IsMatch(geometryVM.Geometry.Name) || Filter.IsMatch(geometryVM.Geometry.Id.ToString());
            }

            if (item is BaseGeometry geometry)
            {
                return Filter.IsMatch(geometry.Name) || Filter.IsMatch(geometry.Id.ToString());
            }

            return false;
            
        }
    }
}
