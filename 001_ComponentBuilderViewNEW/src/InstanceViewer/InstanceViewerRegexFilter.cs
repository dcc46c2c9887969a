/*
 * Decides by item type whether a tree row matches the search regex: instances match by name,
 * geometry placements by name, geometry id, file id or the name of the asset the file id resolves
 * to.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Projects;
using SIMULTAN.UI.Filters;
using System;
using System.Text.RegularExpressions;

namespace ComponentBuilder.ViewNEW.InstanceViewer
{
    public class InstanceViewerRegexFilter : BaseRegexFilter<BaseInstanceListItemVM>
    {
        public InstanceViewerRegexFilter(Regex filter) : base(filter, null)
        {

        }

        protected override bool IsMatchInternal(BaseInstanceListItemVM item)
        {
            switch (item)
            {
                // Groups never match on their own.
                case InstanceViewerGroupVM groupVM:
                    return false;
                case InstanceViewerInstanceVM instanceVM:
                    return Filter.IsMatch(instanceVM.Name);
                case InstanceViewerGeometryPlacementVM geometryPlacementVM:
                    // The cheap text checks come first, and the asset is looked up only when none
                    // match; for example, the regex "12" matches a placement whose file id is 12
                    // without any lookup.
                    if (Filter.IsMatch(geometryPlacementVM.Name) ||
                        Filter.IsMatch(geometryPlacementVM.GeometryPlacement.GeometryId.ToString()) ||
                        Filter.IsMatch(geometryPlacementVM.GeometryPlacement.FileId.ToString()))
                        return true;

                    // Resolves the asset by file id; when no resource is found the result is null
                    // and the placement does not match.
                    var geometryAsset = geometryPlacementVM.Placement.Instance.Factory.ProjectData.AssetManager.GetResource(geometryPlacementVM.GeometryPlacement.FileId);
                    if (geometryAsset != null && Filter.IsMatch(geometryAsset.Name)) return true;
                    return false;
                default:
                    // Any item type not listed above throws NotSupportedException.
                    throw new NotSupportedException("Type not supported");
            }
        }
    }
}
