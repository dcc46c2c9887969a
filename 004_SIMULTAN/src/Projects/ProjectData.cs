using SIMULTAN.Data;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Data.SitePlanner;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.Data.ValueMappings;
using SIMULTAN.DataMapping;
using SIMULTAN.Exchange;
using SIMULTAN.Utils;
using System.ComponentModel;

namespace SIMULTAN.Projects
{
    /// <summary>
    /// Holds the data managers of a project (components, value fields, taxonomies, users, assets, ...) together with the
    /// id generator and the services (synchronization, timers) the managers need
    /// </summary>
    public class ProjectData
    {
        #region Properties

        /// <summary>
        /// The project these managers currently belong to. Null while no project is loaded
        /// </summary>
        public HierarchicalProject Owner { get; internal set; }

        /// <summary>
        /// Generates the ids of all objects in this project data
        /// </summary>
        public SimIdGenerator IdGenerator { get; }

        /// <summary>
        /// Synchronizes calls from background threads with the thread the data belongs to
        /// </summary>
        public ISynchronizeInvoke SynchronizationContext { get; }

        /// <summary>
        /// Creates the timers used by the managers
        /// </summary>
        public IDispatcherTimerFactory DispatcherTimerFactory { get; }

        /// <summary>
        /// The components
        /// </summary>
        public SimComponentCollection Components { get; private set; }

        /// <summary>
        /// The user-defined lists of components
        /// </summary>
        public SimUserComponentListCollection UserComponentLists { get; private set; }

        /// <summary>
        /// The geometry models loaded from the geometry files of the project
        /// </summary>
        public SimGeometryModelCollection GeometryModels { get; private set; }

        /// <summary>
        /// Connects the components with the geometry of the geometry models
        /// </summary>
        public ComponentGeometryExchange ComponentGeometryExchange { get; private set; }

        /// <summary>
        /// The relations between geometries
        /// </summary>
        public SimGeometryRelationCollection GeometryRelations { get; private set; }

        /// <summary>
        /// The flow networks
        /// </summary>
        public SimNetworkFactory NetworkManager { get; private set; }

        /// <summary>
        /// The SimNetworks (networks of blocks, ports and connectors)
        /// </summary>
        public SimNetworkCollection SimNetworks { get; private set; }

        /// <summary>
        /// The value mappings (how values of value fields are shown as colors)
        /// </summary>
        public SimValueMappingCollection ValueMappings { get; private set; }

        /// <summary>
        /// The site plans and maps read from the resource files of the project
        /// </summary>
        public SitePlannerManager SitePlannerManager { get; private set; }

        /// <summary>
        /// The tools which map component data to Excel sheets
        /// </summary>
        public SimDataMappingToolCollection DataMappingTools { get; private set; }

        /// <summary>
        /// The library of parameters (exported and imported as parameter files, not stored in the project)
        /// </summary>
        public ParameterFactory ParameterLibraryManager { get; private set; }

        /// <summary>
        /// The value fields (tables, functions, 3D fields)
        /// </summary>
        public SimMultiValueCollection ValueManager { get; private set; }

        /// <summary>
        /// The taxonomies
        /// </summary>
        public SimTaxonomyCollection Taxonomies { get; private set; }

        /// <summary>
        /// The users of the project
        /// </summary>
        public SimUsersManager UsersManager { get; private set; }

        /// <summary>
        /// The resources (files and folders) of the project
        /// </summary>
        public AssetManager AssetManager { get; private set; }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the ProjectData class with empty managers
        /// </summary>
        /// <param name="synchronizationContext">Synchronizes calls from background threads</param>
        /// <param name="dispatcherTimerFactory">Creates the timers used by the managers</param>
        public ProjectData(ISynchronizeInvoke synchronizationContext, IDispatcherTimerFactory dispatcherTimerFactory)
        {
            this.SynchronizationContext = synchronizationContext;
            this.DispatcherTimerFactory = dispatcherTimerFactory;
            this.IdGenerator = new SimIdGenerator();

            this.Components = new SimComponentCollection(this);
            this.UserComponentLists = new SimUserComponentListCollection(this);
            this.GeometryModels = new SimGeometryModelCollection(this);
            this.ComponentGeometryExchange = new ComponentGeometryExchange(this);
            this.GeometryRelations = new SimGeometryRelationCollection(this);
            this.NetworkManager = new SimNetworkFactory(this);
            this.SimNetworks = new SimNetworkCollection(this);
            this.ValueMappings = new SimValueMappingCollection(this);
            this.SitePlannerManager = new SitePlannerManager(this);
            this.DataMappingTools = new SimDataMappingToolCollection(this);
            this.ParameterLibraryManager = new ParameterFactory();
            this.ValueManager = new SimMultiValueCollection(this);
            this.Taxonomies = new SimTaxonomyCollection(this);
            this.UsersManager = new SimUsersManager();
            this.AssetManager = new AssetManager(this);
        }

        #endregion

        /// <summary>
        /// Removes the data of the project (everything but the users) from the managers. Called when a project is closed
        /// </summary>
        internal void ClearData()
        {
            this.SitePlannerManager.ClearRecords();
            this.ValueMappings.Clear();
            this.DataMappingTools.Clear();
            this.GeometryRelations.Clear();
            // Removing the networks removes the instances placed in them, so they go before the components
            this.SimNetworks.Clear();
            this.NetworkManager.NetworkRecord.Clear();
            this.UserComponentLists.Clear();
            this.Components.Clear();
            this.ValueManager.Clear();
            this.Taxonomies.Clear();
            this.AssetManager.Reset();
        }

        /// <summary>
        /// Empties all managers and removes the owner. Called after a project has been unloaded
        /// </summary>
        public void Reset()
        {
            this.ClearData();

            this.UsersManager.Users.Clear();
            this.UsersManager.CurrentUser = null;
            this.UsersManager.EncryptionKey = null;

            this.Owner = null;
        }
    }
}
