using SIMULTAN.Data.Geometry;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;

#if NETCOREAPP
using System.Runtime.Loader;
#endif

namespace SIMULTAN.Plugins
{
    /// <summary>
    /// Manages plugins of the SIMULTAN API
    /// </summary>
    public abstract class PluginManager
    {
        #region SINGLETON

        private static PluginManager instance = null;

        /// <summary>
        /// Gets the singleton PluginManager instance
        /// Types deriving from <see cref="PluginManager"/> shoud call <see cref="Initialize(PluginManager)"/> to replace the instance with an instance of this type
        /// </summary>
        public static PluginManager Instance
        {
            get { return instance; }
        }
        #endregion

        #region STATIC

        /// <summary>
        /// The default directory for plugin assemblies
        /// <para>
        /// The default is the `plugins` directory in the directory of the entry assembly
        /// </para>
        /// </summary>
        public static DirectoryInfo DefaultPluginDirectory
        {
            get
            {
                var entry_assembly = Assembly.GetEntryAssembly();
                if (entry_assembly == null)
                    return null;

                return new DirectoryInfo(Path.Combine(Path.GetDirectoryName(entry_assembly.Location), "plugins"));
            }
        }

        /// <summary>
        /// Replace the singleton <see cref="PluginManager"/> instance with another instance
        /// </summary>
        /// <param name="instance">The new instance</param>
        protected static void Initialize(PluginManager instance)
        {
            PluginManager.instance = instance;
        }

        /// <summary>
        /// The directories, where plugin assemblies can be found
        /// </summary>
        public static List<DirectoryInfo> PluginDirectories { get; set; } = new List<DirectoryInfo> { DefaultPluginDirectory };

        #endregion


        /// <summary>
        /// The plugin assemblies
        /// </summary>
        public List<Assembly> PluginAssemblies { get; private set; } = new List<Assembly>();

        /// <summary>
        /// The plugins 
        /// </summary>
        public ObservableCollection<ISimPlugin> Plugins { get; private set; } = new ObservableCollection<ISimPlugin>();

        /// <summary>
        /// A list of active geometry importers
        /// </summary>
        public List<ISimGeometryImporter> GeometryImporters { get; } = new List<ISimGeometryImporter>();

        /// <summary>
        /// A list of active geometry exporters
        /// </summary>
        public List<ISimGeometryExporter> GeometryExporters { get; } = new List<ISimGeometryExporter>();


        /// <summary>
        /// Constructs a new plugin manager
        /// </summary>
        protected PluginManager()
        {
        }
    }
}
