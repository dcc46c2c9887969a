using SIMULTAN.Data.Components;
using SIMULTAN.UI.Controls.TypeEditors;
using SIMULTAN.Utils;
using SIMULTAN;

namespace ComponentBuilder.ViewNEW.InstanceViewer
{
    /// <summary>
    /// ViewModel to display a <see cref="SimInstancePlacementGeometry"/> placement
    /// </summary>
    public class InstanceViewerGeometryPlacementVM : InstanceViewerPlacementVM
    {
        /// <inheritdoc />
        public override string Name
        {
            get
            {
                // The resource is resolved on every read of Name. If it is missing, the
                // unknown-file text is used.
                var fileObject = this.GeometryPlacement.Instance.Factory.ProjectData.AssetManager.GetResource(GeometryPlacement.FileId);
                string filename = Lang.CM_INSTANCEVIEWER_UNKNOWN_FILE;
                if (fileObject != null)
                    filename = fileObject.Name;
                // The format receives the geometry id first and the file name second.
                return string.Format(Lang.CM_INSTANCE_GEOPLACEMENT_FORMAT, GeometryPlacement.GeometryId, filename);
            }
        }
        /// <inheritdoc />
        public override SimInstancePlacement Placement => this.GeometryPlacement;

        /// <summary>
        /// Gets the state of this instance
        /// </summary>
        public ComponentInstanceState InstanceState
        {
            get
            {
                // A new state is created on every read. The placement's full instance type is
                // passed twice, the network type is None, and both flags are false.
                return new ComponentInstanceState(GeometryPlacement.InstanceType,
                    GeometryPlacement.InstanceType,
                    SimInstanceType.None,
                    false,
                    false);
            }
        }



        /// <summary>
        /// Gets the geometry placement
        /// </summary>
        public SimInstancePlacementGeometry GeometryPlacement { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="placement">The geometry placement</param>
        /// <param name="instanceViewerWidgetVM">The instance viewer widget view model that holds this placement</param>
        /// <param name="serviceProvider">The service provider</param>
        public InstanceViewerGeometryPlacementVM(SimInstancePlacementGeometry placement,
            InstanceViewerWidgetVM instanceViewerWidgetVM,
            IServicesProvider serviceProvider) : base(instanceViewerWidgetVM, serviceProvider)
        {
            this.GeometryPlacement = placement;
        }

        /// <inheritdoc />
        protected override void OnGoToCommand()
        {
            // Navigates to this single placement only.
            this.InstanceViewerWidgetVM.GoToPlacements(new[] { this.Placement });
        }
    }
}
