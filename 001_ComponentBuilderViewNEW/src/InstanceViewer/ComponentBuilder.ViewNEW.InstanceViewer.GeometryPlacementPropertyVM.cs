/*
 * Wraps a geometry placement as a view model for the property editor. GeometryId and ResourceFile
 * are read-only values recomputed from the placement on each read and shown in the general
 * category. Placement itself is hidden from the editor by Browsable(false).
 */
using SIMULTAN.Data.Components;
using SIMULTAN.UI;
using System.ComponentModel;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.SimMath;
using SIMULTAN;

namespace ComponentBuilder.ViewNEW.InstanceViewer
{
    /// <summary>
    /// Wrapper class for a <see cref="SimInstancePlacementGeometry"/> placement
    /// </summary>
    public class GeometryPlacementPropertyVM : SIMULTAN.UI.ViewModelBase
    {
        /// <summary>
        /// Gets the geometry placement
        /// </summary>
        [Browsable(false)]
        public SimInstancePlacementGeometry Placement { get; }

        [DisplayName(nameof(Lang.CM_INSTANCEVIEWER_PROPS_GEOMETRYID))]
        [LogicalSortKey("A", "A")]
        [Category(nameof(Lang.CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL))]
        public int GeometryId => (int)(this.Placement.GeometryId);
        [DisplayName(nameof(Lang.CM_INSTANCEVIEWER_PROPS_RESOURCE))]
        [LogicalSortKey("A", "A")]
        [Category(nameof(Lang.CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL))]
        public string ResourceFile
        {
            get
            {
                // The file id is resolved through the project's asset manager on every read, so a
                // renamed or removed resource shows up the next time the editor asks. When no
                // resource is found, the formatted not-found text with the raw file id is returned
                // instead.
                ResourceEntry res = this.Placement.Instance.Factory.ProjectData.AssetManager.GetResource(Placement.FileId);
                if (res != null)
                    return res.Name;
                else
                    return string.Format(Lang.CM_INSTANCEVIEWER_FILENOTFOUND, Placement.FileId);
            }
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="placement">The geometry placement</param>
        public GeometryPlacementPropertyVM(SimInstancePlacementGeometry placement)
        {
            this.Placement = placement;
        }
    }
}
