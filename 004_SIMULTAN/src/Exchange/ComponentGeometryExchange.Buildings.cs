using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.SitePlanner;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace SIMULTAN.Exchange
{
    /// <summary>
    /// Handler for the <see cref="ComponentGeometryExchange.BuildingAssociationChanged"/> event
    /// </summary>
    /// <param name="sender">The exchange</param>
    /// <param name="affectedBuildings">The buildings whose attached components have changed</param>
    public delegate void BuildingAssociationChangedEventHandler(object sender, IEnumerable<SitePlannerBuilding> affectedBuildings);

    /// <summary>
    /// Handler for the <see cref="ComponentGeometryExchange.BuildingComponentParamaterChanged"/> event
    /// </summary>
    /// <param name="sender">The exchange</param>
    /// <param name="affectedBuilding">The building whose component has a changed parameter</param>
    public delegate void BuildingComponentParameterChangedEventHandler(object sender, SitePlannerBuilding affectedBuilding);

    public partial class ComponentGeometryExchange
    {
        /// <summary>
        /// Invoked when components have been attached to or removed from site planner buildings
        /// </summary>
        public event BuildingAssociationChangedEventHandler BuildingAssociationChanged;

        /// <summary>
        /// Invoked when a parameter of a component attached to a building (of an open site planner project) has changed
        /// </summary>
        public event BuildingComponentParameterChangedEventHandler BuildingComponentParamaterChanged;

        private static bool Refers(SimInstancePlacementGeometry placement, SitePlannerBuilding building)
        {
            var file = building.Project?.SitePlannerFile;
            return file != null && placement.FileId == file.Key && placement.GeometryId == building.ID
                && placement.InstanceType == SimInstanceType.SiteplannerBuilding;
        }

        /// <summary>
        /// Returns the building a placement refers to
        /// </summary>
        /// <param name="placement">The placement</param>
        /// <returns>The building, or null when the site planner project is not open or has no such building</returns>
        private SitePlannerBuilding GetBuilding(SimInstancePlacementGeometry placement)
        {
            if (placement.InstanceType != SimInstanceType.SiteplannerBuilding || ProjectData.SitePlannerManager == null)
                return null;
            var resource = ProjectData.AssetManager.GetResource(placement.FileId) as ResourceFileEntry;
            if (resource == null)
                return null;
            var project = ProjectData.SitePlannerManager.GetSitePlannerProjectByFile(new FileInfo(resource.CurrentFullPath));
            return project?.Buildings.FirstOrDefault(x => x.ID == placement.GeometryId);
        }

        /// <summary>
        /// Returns the placements which attach components to the building
        /// </summary>
        /// <param name="building">The building</param>
        /// <returns>The placements</returns>
        public IEnumerable<SimInstancePlacementGeometry> GetPlacements(SitePlannerBuilding building)
        {
            return AllPlacements().Where(p => Refers(p, building)).ToList();
        }

        /// <summary>
        /// Returns the components attached to the building (each once)
        /// </summary>
        /// <param name="building">The building</param>
        /// <returns>The components</returns>
        public IEnumerable<SimComponent> GetComponents(SitePlannerBuilding building)
        {
            return GetPlacements(building).Select(p => p.Instance?.Component).Where(c => c != null).Distinct().ToList();
        }

        /// <summary>
        /// Attaches a component to a building (unless it is attached already)
        /// </summary>
        /// <param name="component">The component</param>
        /// <param name="building">The building (has to belong to a site planner project)</param>
        public void Associate(SimComponent component, SitePlannerBuilding building)
        {
            var file = building.Project?.SitePlannerFile;
            if (file == null)
                throw new ArgumentException("The building does not belong to a site planner project");
            if (!component.Instances.Any(i => i.Placements.OfType<SimInstancePlacementGeometry>().Any(p => Refers(p, building))))
                component.Instances.Add(new SimComponentInstance(new SimInstancePlacementGeometry(file.Key, building.ID, SimInstanceType.SiteplannerBuilding)));
            BuildingAssociationChanged?.Invoke(this, new SitePlannerBuilding[] { building });
        }

        /// <summary>
        /// Removes the placements of a component on a building. Instances left without placements are removed
        /// </summary>
        /// <param name="component">The component</param>
        /// <param name="building">The building</param>
        public void Disassociate(SimComponent component, SitePlannerBuilding building)
        {
            foreach (var instance in component.Instances.ToList())
            {
                foreach (var placement in instance.Placements.OfType<SimInstancePlacementGeometry>().Where(p => Refers(p, building)).ToList())
                    instance.Placements.Remove(placement);
                if (instance.Placements.Count == 0)
                    component.Instances.Remove(instance);
            }
            BuildingAssociationChanged?.Invoke(this, new SitePlannerBuilding[] { building });
        }

        private void Components_BuildingParameterChanged(object sender, PropertyChangedEventArgs e)
        {
            var component = (sender as SimBaseParameter)?.Component;
            if (component == null || BuildingComponentParamaterChanged == null)
                return;
            var buildings = component.Instances.SelectMany(i => i.Placements).OfType<SimInstancePlacementGeometry>()
                .Select(GetBuilding).Where(b => b != null).Distinct().ToList();
            foreach (var building in buildings)
                BuildingComponentParamaterChanged(this, building);
        }
    }
}
