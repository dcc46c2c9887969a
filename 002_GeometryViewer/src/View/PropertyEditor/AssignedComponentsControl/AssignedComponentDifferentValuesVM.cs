using GeometryViewer.View.Viewport;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace GeometryViewer.View.PropertyEditor.AssignedComponentsControl
{
    /// <summary>
    /// The row in the assigned-components list that stands for all components which are not assigned to every selected geometry
    /// </summary>
    public class AssignedComponentDifferentValuesVM : AssignedComponentEntryVM
    {
        /// <summary>
        /// The components assigned to every selected geometry
        /// </summary>
        public List<SimComponent> CommonComponents { get; }

        /// <summary>
        /// The selected geometry
        /// </summary>
        public IEnumerable<BaseGeometry> Geometry { get; }

        /// <summary>
        /// Initializes a new instance of the AssignedComponentDifferentValuesVM class
        /// </summary>
        /// <param name="commonComponents">The components assigned to every selected geometry, with their instance count</param>
        /// <param name="geometry">The selected geometry</param>
        /// <param name="parentVM">The main view model of the viewer</param>
        public AssignedComponentDifferentValuesVM(List<(SimComponent component, int count)> commonComponents, IEnumerable<BaseGeometry> geometry,
            MainWindowVM parentVM)
            : base(parentVM)
        {
            this.CommonComponents = commonComponents != null ? commonComponents.Select(x => x.component).ToList() : new List<SimComponent>();
            this.Geometry = geometry;
        }

        /// <summary>
        /// Removes, from each geometry, every component of a supported instance type that is not assigned to all selected geometries
        /// </summary>
        public override void OnDisAssocComponent()
        {
            var toUnassign = new Dictionary<BaseGeometry, List<SimComponent>>();

            foreach (var geo in this.Geometry)
            {
                var different = geo.ModelGeometry.Model.Exchange.GetComponents(geo).Where(x => !CommonComponents.Contains(x)
                    && (x.InstanceType & AssignedComponentsControl.SupportedInstanceTypes) != 0).Distinct().ToList();
                if (different.Count > 0)
                    toUnassign[geo] = different;
            }

            if (toUnassign.Count > 0)
                ParentVM.UndoManager.Register(new ComponentUnassignUndoItem(toUnassign, ParentVM.ProjectData.ComponentGeometryExchange));
        }

        /// <inheritdoc />
        public override void AttachEvents()
        {
        }

        /// <inheritdoc />
        public override void DetachEvents()
        {
        }
    }
}
