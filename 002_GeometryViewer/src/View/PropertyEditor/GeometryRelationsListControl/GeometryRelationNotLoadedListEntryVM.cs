using SIMULTAN;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils.UndoRedo;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace GeometryViewer.View.PropertyEditor.GeometryRelationsListControl
{
    /// <summary>
    /// Represents an entry in the list of geometry relations (see <see cref="GeometryRelationsListControl"/>) 
    /// generated from existing <see cref="SimGeometryRelation"/>s where the other end of the relation points to a <see cref="SimBaseGeometryReference"/>
    /// whose <see cref="SimBaseGeometryReference.ParentModel"/> is not loaded
    /// </summary>
    public class GeometryRelationNotLoadedListEntryVM : BaseGeometryRelationListEntryVM
    {
        /// <summary>
        /// The geometry file that holds the other geometry
        /// </summary>
        public ResourceEntry GeometryFile { get; }
        /// <summary>
        /// The source or target geometry reference of the corresponding geometry relations
        /// </summary>
        public SimBaseGeometryReference GeometryReference { get; }

        /// <summary>
        /// The name of the other geometry
        /// </summary>
        public string Name => string.Format(Lang.GEO_RELATION_NOT_LOADED_NAME_FORMAT, GeometryReference.BaseGeometryId, GeometryFile.Name);
       
        /// <summary>
        /// The relation type of all corresponding geometry relations
        /// </summary>
        public string RelationType
        {
            get
            {
                // Only the first relation is checked, so an entry must hold at least one relation.
                if (this.GeometryRelations.First().RelationType != null)
                    return TaxonomyLocalizationUtils.GetDisplayName(this.GeometryRelations.First().RelationType.Target);
                return "";
            }
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="geometryRelations">All corresponding geometry relations</param>
        /// <param name="geometryFile">The geometry file that holds the source or target geometry reference</param>
        /// <param name="reference">The source or target geometry referene</param>
        /// <param name="filter">The filter with which this entry was created</param>
        /// <param name="mainWindowVM">Access to the main <see cref="MainWindowVM"/></param>
        public GeometryRelationNotLoadedListEntryVM(IEnumerable<SimGeometryRelation> geometryRelations, ResourceEntry geometryFile, SimBaseGeometryReference reference, GeometryRelationsListFilter filter, MainWindowVM mainWindowVM)
            : base(geometryRelations, filter, mainWindowVM)
        {
            // Neither value is checked here; Name reads both later.
            this.GeometryFile = geometryFile;
            this.GeometryReference = reference;
        }
    }
}
