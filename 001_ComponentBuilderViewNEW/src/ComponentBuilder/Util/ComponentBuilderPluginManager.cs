/*
 * Discovers, loads and initializes plugins on top of the base PluginManager. The private
 * constructor reads the first plugin directory for subfolders holding a .simpluginspec file, drops
 * dependencies that no found plugin satisfies, and orders the rest so dependencies load first. It
 * then appends plugins from the other directories, which are recognised by a DLL named after their
 * folder. Only DLLs that contain ISimPlugin implementations are loaded and instantiated through
 * AddPlugin. Initialize builds the manager, registers it with the base class and then runs each
 * plugin's initialization with the shared IPluginData, while an AssemblyResolve handler finds
 * satellite resources and dependencies next to plugin assemblies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using SIMULTAN.AutoUpdate.DataTransferLibrary;
using SIMULTAN.Plugins;
using SIMULTAN.UI.Localize;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;

namespace ComponentBuilder.Util
{
	public class ComponentBuilderPluginManager : PluginManager
	{
		/// <summary>
		/// Captured on the constructing thread; AddPlugin and RemovePlugin change the Plugins
		/// collection through it.
		/// </summary>
		private Dispatcher dispatcher;
		/// <summary>
		/// Set by InitializePlugins, so InitializePlugin can pass it to plugins and reach the
		/// message service only after Initialize has run.
		/// </summary>
		private IPluginData data;

		/// <summary>
		/// The cast relies on Initialize having registered a ComponentBuilderPluginManager as the
		/// base singleton.
		/// </summary>
		public new static ComponentBuilderPluginManager Instance
		{
			get
			{
				return (ComponentBuilderPluginManager)PluginManager.Instance;
			}
		}

		private ComponentBuilderPluginManager()
		{
			dispatcher = Dispatcher.CurrentDispatcher;

			// Registered before any plugin DLL is loaded, so dependencies of those DLLs can be
			// resolved during loading.
			AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

			List<(PluginDepencencyInfo, List<PluginDepencencyInfo>)> pluginDrafts = new List<(PluginDepencencyInfo, List<PluginDepencencyInfo>)>();
			// Only the first directory holds spec-based plugins, and only these go through
			// dependency ordering.
			if (PluginDirectories[0].Exists)
				pluginDrafts.AddRange(FindPluginsNEW(PluginDirectories[0]));

			// After this step every remaining dependency names a found plugin, so
			// OrderPluginDependencies can only fail on circular dependencies.
			RemoveNonPluginDependencies(pluginDrafts);
			var plugins = OrderPluginDependencies(pluginDrafts);

			// Plugins from the remaining directories are appended after the ordered list without
			// any dependency check.
			foreach (var item in PluginDirectories.Skip(1).Where(x => x.Exists))
				plugins.AddRange(FindDebugPlugins(item));

			foreach (var plugin in plugins)
			{
				foreach (var pluginType in LoadPlugin(plugin.Directory))
				{
					// Localization is not registered here; InitializePlugin does that later, when
					// data is available.
					AddPlugin(pluginType.Item1, pluginType.Item2, initLocalization: false);
				}
			}
		}

		public static void Initialize(IPluginData data, IList<FileInfo> ignoredPlugins)
		{
			ComponentBuilderPluginManager manager = new ComponentBuilderPluginManager();
			PluginManager.Initialize(manager);
			manager.InitializePlugins(data, ignoredPlugins);
		}

		/// <summary>
		/// Tries, in order: a loaded assembly with the exact full name; for resource assemblies,
		/// culture subfolders next to the owning plugin assembly; a same-named file next to the
		/// requesting assembly; and finally a loaded assembly with the same simple name and an
		/// equal or higher version. Returning null leaves the failure to the runtime.
		/// </summary>
		private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			var targetAssemblyName = new AssemblyName(args.Name);
			var assemblyFileName = targetAssemblyName.Name + ".dll";
			var assemblies = AppDomain.CurrentDomain.GetAssemblies();

			var alredyLoadedAssembly = assemblies.FirstOrDefault(x => x.FullName == args.Name);
			if (alredyLoadedAssembly != null)
				return alredyLoadedAssembly;

			// For example, MyPlugin.resources with culture de-AT becomes MyPlugin.resources.dll,
			// owned by a loaded plugin assembly ending in MyPlugin.dll.
			if (assemblyFileName.EndsWith(".resources.dll"))
			{
				var owningAssemblyName = assemblyFileName.Replace(".resources.dll", ".dll");

				var owningAssembly = this.PluginAssemblies.FirstOrDefault(x => x.Location.EndsWith(owningAssemblyName));
				if (owningAssembly == null)
					return null;

				string owningAssemblyDirectory = Path.GetDirectoryName(owningAssembly.Location);

				// Walks from the specific culture to its parents, for example de-AT, then de, and
				// stops at the invariant culture.
				for (var culture = targetAssemblyName.CultureInfo; culture != CultureInfo.InvariantCulture; culture = culture.Parent)
				{
					var resourceFileLocation = Path.Combine(owningAssemblyDirectory, culture.Name, assemblyFileName);

					if (File.Exists(resourceFileLocation))
					{
						var assemblyFromFileNameAssembly = LoadAssembly(resourceFileLocation);
						if (assemblyFromFileNameAssembly != null)
							return assemblyFromFileNameAssembly;
					}
				}
			}

			try
			{
				if (args.RequestingAssembly == null)
					return null;

				if (string.IsNullOrEmpty(args.RequestingAssembly.Location))
					return null;

				string requestingAssemblyLocation = Path.Combine(Path.GetDirectoryName(args.RequestingAssembly.Location), assemblyFileName);
				if (File.Exists(requestingAssemblyLocation))
					return Assembly.LoadFile(requestingAssemblyLocation);

				// Accepts newer versions: a request for 2.0 is met by a loaded 2.1 but not by 1.9.
				var compatibleAssembly = assemblies.FirstOrDefault(x =>
				{
					var assemblyName = x.GetName();
					return
						assemblyName.Name == targetAssemblyName.Name &&
						assemblyName.Version >= targetAssemblyName.Version;
				});

				if (compatibleAssembly != null)
					return compatibleAssembly;
			}
			catch (FileNotFoundException)
			{
			}

			return null;
		}

		/// <summary>
		/// A plugin whose assembly path is already in ignoredPlugins is passed initialize false and
		/// counts as success. Each plugin that fails to initialize is appended to the caller's
		/// list.
		/// </summary>
		private void InitializePlugins(IPluginData data, IList<FileInfo> ignoredPlugins)
		{
			this.data = data;
			foreach (var plugin in this.Plugins)
			{
				if (!this.InitializePlugin(plugin, !ignoredPlugins.Any(x => x.FullName == plugin.GetType().Assembly.Location)))
				{
					ignoredPlugins.Add(new FileInfo(plugin.GetType().Assembly.Location));
				}
			}
		}

		/// <summary>
		/// With initialize false it returns true without touching the plugin. Otherwise it
		/// registers the localization dictionary named by the attribute and returns the plugin's
		/// own Initialize result. Any exception is shown to the user and yields false.
		/// </summary>
		public bool InitializePlugin(ISimPlugin plugin, bool initialize)
		{
			try
			{
				if (initialize)
				{
					if (plugin.GetType().GetCustomAttribute(typeof(SimPluginLocalizationAssemblyAttribute)) is SimPluginLocalizationAssemblyAttribute locAssemblyAttr)
					{
						LocalizationProvider.Instance.RegisterDictionary(
							new LocalizationAssembly(locAssemblyAttr.LocalizationAssembly.FullName,
							locAssemblyAttr.LocalizationAssembly.Assembly));
					}

					return plugin.Initialize(data);
				}

				return true;
			}
			catch (Exception ex)
			{
				data.ServiceProvider.GetService<IMessageService>().ShowMessage(
					string.Format(SIMULTAN.Lang.CM_PLUGIN_FAILEDTOINIT, plugin.GetType().Assembly.GetName().Name, ex.Message),
					SIMULTAN.Lang.CM_PLUGIN_FAILEDTOINIT_TITLE);
			}

			return false;
		}

		/// <summary>
		/// Each DLL is first inspected in a MetadataLoadContext, whose resolver sees the runtime
		/// directory, all loaded non-dynamic assemblies and the DLL's own folder. Only DLLs with at
		/// least one type assignable to ISimPlugin are loaded with Assembly.LoadFile. Their types
		/// are then mapped to runtime types by full name, and a DLL that fails at any step is
		/// skipped.
		/// </summary>
		public IEnumerable<(Assembly plugin, List<Type> types)> LoadPlugin(DirectoryInfo directory)
		{
			List<(Assembly, List<Type>)> cs = new List<(Assembly, List<Type>)>();

			var libDir = FindLibDirectory(directory);

			if (libDir.Exists)
			{
				foreach (var dll in libDir.EnumerateFiles("*.dll", SearchOption.TopDirectoryOnly))
				{
					try
					{
						List<string> alldllPaths = new List<string>();
						alldllPaths.AddRange(Directory.GetFiles(RuntimeEnvironment.GetRuntimeDirectory(), "*.dll"));
						alldllPaths.AddRange(AppDomain.CurrentDomain.GetAssemblies().Where(x => !x.IsDynamic).Select(x => x.Location));
						alldllPaths.AddRange(Directory.GetFiles(Path.GetDirectoryName(dll.FullName), "*.dll"));
						var assemblyLoadContext = new MetadataLoadContext(new PathAssemblyResolver(alldllPaths), null);
						var simPluginsAssembly = assemblyLoadContext.LoadFromAssemblyName("SIMULTAN.Plugins");
						var spassIPlugin = simPluginsAssembly.GetType("SIMULTAN.Plugins.ISimPlugin");
						// The metadata context is disposed after inspection; only the type full
						// names are carried over to the loaded assembly.
						using (assemblyLoadContext)
						{

							List<Type> pluginTypes = assemblyLoadContext.LoadFromAssemblyPath(dll.FullName).GetTypes().Where(x => spassIPlugin.IsAssignableFrom(x)).ToList();
							if (pluginTypes.Count > 0)
							{
								var fullDllAssembly = Assembly.LoadFile(dll.FullName);
								cs.Add((fullDllAssembly, pluginTypes.Select(x => fullDllAssembly.GetType(x.FullName)).ToList()));
							}
						}

					}
					catch (Exception) { }
				}
			}

			return cs;
		}

		/// <summary>
		/// Compares locations case-insensitively and reuses a match, so the same file is not loaded
		/// twice.
		/// </summary>
		private static Assembly LoadAssembly(string assemblyPath)
		{
			var existingAssembly = AppDomain.CurrentDomain.GetAssemblies()
				.FirstOrDefault(x => !x.IsDynamic && string.Equals(x.Location, assemblyPath, StringComparison.OrdinalIgnoreCase));

			if (existingAssembly != null)
				return existingAssembly;

			return Assembly.LoadFile(assemblyPath);
		}

		/// <summary>
		/// A subfolder counts only if GetPluginInfo finds a spec file; otherwise it returns (null,
		/// null) and is skipped.
		/// </summary>
		private static List<(PluginDepencencyInfo, List<PluginDepencencyInfo>)> FindPluginsNEW(DirectoryInfo pluginDirectory)
		{
			List<(PluginDepencencyInfo, List<PluginDepencencyInfo>)> foundPlugins = new List<(PluginDepencencyInfo, List<PluginDepencencyInfo>)>();

			foreach (var dir in pluginDirectory.GetDirectories())
			{
				var pluginInfo = GetPluginInfo(dir);

				if (pluginInfo.Item1 != null)
					foundPlugins.Add(pluginInfo);
			}

			return foundPlugins;
		}

		/// <summary>
		/// Folder Foo counts only if it contains Foo.dll. The file version of that DLL becomes the
		/// plugin's Version, and Version.Parse throws if that version is missing or not numeric.
		/// </summary>
		private static List<PluginDepencencyInfo> FindDebugPlugins(DirectoryInfo pluginDirectory)
		{
			List<PluginDepencencyInfo> foundPlugins = new List<PluginDepencencyInfo>();

			foreach (var dir in pluginDirectory.GetDirectories())
			{
				var libDir = FindLibDirectory(dir);

				if (libDir.Exists)
				{
					FileInfo entryFile = new FileInfo(Path.Combine(libDir.FullName, dir.Name + ".dll"));
					if (entryFile.Exists)
					{
						FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(entryFile.FullName);

						foundPlugins.Add(new PluginDepencencyInfo()
						{
							Id = dir.Name,
							Version = Version.Parse(versionInfo.FileVersion),
							Directory = dir
						});
					}
				}
			}

			return foundPlugins;
		}

		/// <summary>
		/// Uses the first spec file found and stamps the folder onto the parsed plugin info.
		/// </summary>
		public static (PluginDepencencyInfo, List<PluginDepencencyInfo>) GetPluginInfo(DirectoryInfo pluginDirectory)
		{
			var specFile = pluginDirectory.EnumerateFiles("*.simpluginspec", SearchOption.TopDirectoryOnly).FirstOrDefault();
			var libDir = FindLibDirectory(pluginDirectory);

			if (specFile != null && libDir.Exists)
			{
				var pluginInfo = SimPluginParser.ParseSpec(specFile);
				pluginInfo.Item1.Directory = pluginDirectory;

				return pluginInfo;
			}
			else
				return (null, null);
		}

		/// <summary>
		/// Each installed name is looked up in the plugin directories in order, and the first
		/// existing folder wins. The highest required version is kept for each dependency: if A
		/// needs X 1.0 and B needs X 1.2, the result maps X to 1.2.
		/// </summary>
		public static Dictionary<string, Version> GetDependencies(IEnumerable<string> installedPlugins)
		{
			Dictionary<string, Version> res = new Dictionary<string, Version>();

			foreach (var installedPlugin in installedPlugins)
			{
				var installationDirectory = new DirectoryInfo("doesnotexist");
				foreach (var directory in PluginDirectories)
				{
					installationDirectory = new DirectoryInfo(Path.Combine(directory.FullName, installedPlugin));
					if (installationDirectory.Exists)
						break;
				}

				if (installationDirectory.Exists)
				{
					var pluginInfo = GetPluginInfo(installationDirectory);
					if (pluginInfo.Item2 == null)
						continue;

					foreach (var dep in pluginInfo.Item2)
					{
						if (res.TryGetValue(dep.Id, out var version))
						{
							if (version < dep.Version)
							{
								res[dep.Id] = dep.Version;
							}
						}
						else
						{
							res.Add(dep.Id, dep.Version);
						}
					}
				}
			}

			return res;
		}

		/// <summary>
		/// Returns the Id and version of every installed plugin whose spec lists dependencyName, at
		/// any version. Two entries with the same Id would make Add throw.
		/// </summary>
		public static Dictionary<string, Version> GetDependingPlugins(string dependencyName, IEnumerable<string> installedPlugins)
		{
			Dictionary<string, Version> res = new Dictionary<string, Version>();

			foreach (var installedPlugin in installedPlugins)
			{
				var installationDirectory = new DirectoryInfo("doesnotexist");
				foreach (var directory in PluginDirectories)
				{
					installationDirectory = new DirectoryInfo(Path.Combine(directory.FullName, installedPlugin));
					if (installationDirectory.Exists)
						break;
				}

				if (installationDirectory.Exists)
				{
					var pluginInfo = GetPluginInfo(installationDirectory);

					if (pluginInfo.Item2 != null && pluginInfo.Item2.Any(x => x.Id == dependencyName))
						res.Add(pluginInfo.Item1.Id, pluginInfo.Item1.Version);
				}
			}

			return res;
		}

		/// <summary>
		/// Repeatedly sweeps the input list from back to front, moving each plugin whose
		/// dependencies are all met by already ordered plugins of an equal or higher version. It
		/// empties the input list. If a full sweep moves nothing, for example when two plugins
		/// depend on each other, it throws.
		/// </summary>
		private static List<PluginDepencencyInfo> OrderPluginDependencies(List<(PluginDepencencyInfo, List<PluginDepencencyInfo>)> plugins)
		{
			List<PluginDepencencyInfo> orderedPlugins = new List<PluginDepencencyInfo>();

			while (plugins.Count > 0)
			{
				bool canRemoveALeast1Plugin = false;

				for (int i = plugins.Count - 1; i >= 0; i--)
				{
					if (plugins[i].Item2.All(x => orderedPlugins.Any(op => op.Id == x.Id && op.Version >= x.Version)))
					{
						orderedPlugins.Add(plugins[i].Item1);
						plugins.RemoveAt(i);
						canRemoveALeast1Plugin = true;
					}
				}

				if (!canRemoveALeast1Plugin)
					throw new Exception("Failed to resolve plugin dependencies");
			}

			return orderedPlugins;
		}

		/// <summary>
		/// Edits the lists in place. A dependency on X 2.0 is removed when only X 1.5 was found, so
		/// ordering does not wait for it.
		/// </summary>
		private static void RemoveNonPluginDependencies(List<(PluginDepencencyInfo, List<PluginDepencencyInfo>)> plugins)
		{
			foreach (var plugin in plugins)
			{
				for (int i = plugin.Item2.Count - 1; i >= 0; i--)
				{
					if (plugins.Any(x => x.Item1.Id == plugin.Item2[i].Id && x.Item1.Version >= plugin.Item2[i].Version))
						continue;
					else
						plugin.Item2.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Plugin DLLs are expected directly in the plugin's root folder.
		/// </summary>
		public static DirectoryInfo FindLibDirectory(DirectoryInfo pluginRootDirectory)
		{
			return pluginRootDirectory;
		}

		public static DirectoryInfo FindPluginRootFromAssembly(Assembly assembly)
		{
			return new DirectoryInfo(Path.GetDirectoryName(assembly.Location));
		}


		/// <summary>
		/// Creates each type through its parameterless constructor. A failing type is skipped,
		/// except when a debugger is attached, in which case the exception propagates. The assembly
		/// joins PluginAssemblies, which AssemblyResolve searches for resources, only if at least
		/// one instance was added.
		/// </summary>
		public void AddPlugin(Assembly assembly, List<Type> pluginTypes, bool initLocalization)
		{
			try
			{
				bool hasAdded = false;

				foreach (var pluginType in pluginTypes)
				{
					try
					{
						var pluginInstance = (ISimPlugin)Activator.CreateInstance(pluginType);

						if (initLocalization)
							this.InitializePlugin(pluginInstance, false);

						// The collection is changed on the dispatcher thread captured at
						// construction.
						dispatcher.Invoke(() => this.Plugins.Add(pluginInstance));
						hasAdded = true;
					}
					catch (Exception) when (!Debugger.IsAttached)
					{ }
				}

				if (hasAdded)
					PluginAssemblies.Add(assembly);
			}
			catch (Exception) when (!Debugger.IsAttached)
			{ }
		}

		/// <summary>
		/// Removes the assembly and every plugin whose type comes from it, on the dispatcher
		/// thread; exceptions are ignored.
		/// </summary>
		public void RemovePlugin(Assembly assembly)
		{
			try
			{
				dispatcher.Invoke(() =>
				{
					PluginAssemblies.Remove(assembly);
					this.Plugins.RemoveWhere(x => x.GetType().Assembly == assembly);
				});
			}
			catch (Exception) { }
		}
	}
}
