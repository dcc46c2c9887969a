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
    /// that is not loaded
    /// </summary>
    public class GeometryRelationMissingListEntryVM : BaseGeometryRelationListEntryVM
    {
        /// <summary>
        /// The source or target geometry reference of the corresponding geometry relations
        /// </summary>
        public SimBaseGeometryReference GeometryReference { get; }

        /// <summary>
        /// The other geometry's name
        /// </summary>
        public string Name => GeometryReference.BaseGeometryId.ToString();
       
        /// <summary>
        /// The relation type of all corresponding geometry relations
        /// </summary>
        public string RelationType
        {
            get
            {
                // Shows the type of the first relation only; a relation with no type shows an
                // empty string.
                if (this.GeometryRelations.First().RelationType != null)
                    return TaxonomyLocalizationUtils.GetDisplayName(this.GeometryRelations.First().RelationType.Target);
                return "";
            }
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="geometryRelations">All corresponding geometry relations</param>
        /// <param name="reference">The source or target geometry referene</param>
        /// <param name="filter">The filter with which this entry was created</param>
        /// <param name="mainWindowVM">Access to the main <see cref="MainWindowVM"/></param>
        public GeometryRelationMissingListEntryVM(IEnumerable<SimGeometryRelation> geometryRelations, SimBaseGeometryReference reference, GeometryRelationsListFilter filter, MainWindowVM mainWindowVM)
            : base(geometryRelations, filter, mainWindowVM)
        {
            // The reference is kept as given; Name reads it later, so it must not be null.
            this.GeometryReference = reference;
        }
    }
}
