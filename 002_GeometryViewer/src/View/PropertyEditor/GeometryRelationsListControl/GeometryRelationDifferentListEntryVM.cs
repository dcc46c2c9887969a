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
    /// generated from <see cref="SimGeometryRelation"/>s where either the Source or the Target is not <see cref="Geometry"/>
    /// </summary>
    public class GeometryRelationDifferentListEntryVM : BaseGeometryRelationListEntryVM
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="geometryRelations">All corresponding geometry relations</param>
        /// <param name="filter">The filter with which this entry was created</param>
        /// <param name="mainWindowVM">Access to the main <see cref="MainWindowVM"/></param>
        public GeometryRelationDifferentListEntryVM(IEnumerable<SimGeometryRelation> geometryRelations, GeometryRelationsListFilter filter, MainWindowVM mainWindowVM)
             : base(geometryRelations, filter, mainWindowVM)
        { }
    }
}
