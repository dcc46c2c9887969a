using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils.UndoRedo;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace GeometryViewer.View.PropertyEditor.GeometryRelationsListControl
{
    /// <summary>
    /// Represents an entry in the list of geometry relations (see <see cref="GeometryRelationsListControl"/>) 
    /// generated from existing <see cref="SimGeometryRelation"/>s
    /// </summary>
    public class GeometryRelationListEntryVM : BaseGeometryRelationListEntryVM
    {
        /// <summary>
        /// The other geometry
        /// </summary>
        public BaseGeometry Geometry { get; }

        /// <summary>
        /// The other geometry's name
        /// </summary>
        public string Name => Geometry.Name;

        /// <summary>
        /// The relation type of all corresponding geometry relations
        /// </summary>
        public string RelationType
        {
            // Only the first relation's type is shown, so this relies on every relation in the
            // entry sharing one type.
            get
            {
                if (this.GeometryRelations.First().RelationType != null)
                    return TaxonomyLocalizationUtils.GetDisplayName(this.GeometryRelations.First().RelationType.Target);
                // An empty string stands for a relation with no type.
                return "";
            }
        }

        /// <summary>
        /// Command to select the other geometry
        /// </summary>
        public ICommand GoToCommand { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="geometryRelations">All corresponding geometry relations</param>
        /// <param name="geometry">The other geometry</param>
        /// <param name="filter">The filter with which this entry was created</param>
        /// <param name="mainWindowVM">Access to the main <see cref="MainWindowVM"/></param>
        public GeometryRelationListEntryVM(IEnumerable<SimGeometryRelation> geometryRelations, BaseGeometry geometry, GeometryRelationsListFilter filter, MainWindowVM mainWindowVM)
            : base(geometryRelations, filter, mainWindowVM)
        {
            this.Geometry = geometry;
            // Unlike the other entry types, this one has a loaded geometry, so only here can the
            // user jump to it.
            this.GoToCommand = new LCommand(_ => OnGoToCommand());
        }

        private void OnGoToCommand()
        {
            // Selects the other geometry and passes true as the second argument to Select.
            MainWindowVM.SelectionModel.Select(Geometry, true);
        }
    }
}
