using SIMULTAN.Data.SimMath;
using SIMULTAN.Projects;
using System;
using System.ComponentModel;

namespace SIMULTAN.Data.SitePlanner
{
    /// <summary>
    /// A building of a <see cref="SitePlannerProject"/>, placed from a geometry file (.simgeo).
    /// Components are attached to it through geometry placements with the key of the site planner file and <see cref="ID"/>
    /// </summary>
    public class SitePlannerBuilding : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The id of the building, unique in the site planner projects of a project
        /// </summary>
        public ulong ID { get; }

        /// <summary>
        /// The geometry file of the building
        /// </summary>
        public ResourceReference GeometryModelRes { get; }

        /// <summary>
        /// The color of the building when no value mapping colors it
        /// </summary>
        public SimColor CustomColor
        {
            get { return customColor; }
            set
            {
                if (customColor != value)
                {
                    customColor = value;
                    NotifyPropertyChanged(nameof(CustomColor));
                }
            }
        }
        private SimColor customColor = SimColors.White;

        /// <summary>
        /// The site planner project the building belongs to. Set when the building is added to
        /// <see cref="SitePlannerProject.Buildings"/>
        /// </summary>
        public SitePlannerProject Project { get; internal set; }

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the SitePlannerBuilding class
        /// </summary>
        /// <param name="id">The id of the building (see <see cref="SitePlannerManager.GenerateUniqueBuildingID"/>)</param>
        /// <param name="geometryModelRes">The geometry file of the building</param>
        public SitePlannerBuilding(ulong id, ResourceReference geometryModelRes)
        {
            this.ID = id;
            this.GeometryModelRes = geometryModelRes ?? throw new ArgumentNullException(nameof(geometryModelRes));
        }
    }
}
