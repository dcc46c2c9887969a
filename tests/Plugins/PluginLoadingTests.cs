using ComponentBuilder.Util;
using SIMULTAN.Plugins;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Xunit;

namespace SIMULTAN.Tests.Plugins
{
    /// <summary>
    /// The program's plugin loading with the example plugin (tests/Plugins/ExamplePlugin) in a plugin directory, the way
    /// a plugin installed from an archive is found and loaded. Under Mono the manager starts on an empty plugin directory
    /// and plugins are not initialized: adding them needs Dispatcher.Invoke(Action), which Mono's WindowsBase lacks, and
    /// initializing them needs WPF (the message service and the plugin data name WPF windows)
    /// </summary>
    public class PluginLoadingTests
    {
        [Fact]
        public void LoadPluginFindsPluginTypesAndSkipsBrokenAssemblies()
        {
            var root = new DirectoryInfo(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            var pluginDirectory = root.CreateSubdirectory("ExamplePlugin");
            var pluginFile = Path.Combine(pluginDirectory.FullName, "ExamplePlugin.dll");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExamplePlugin", "ExamplePlugin.dll"), pluginFile);
            File.WriteAllText(Path.Combine(pluginDirectory.FullName, "Broken.dll"), "not an assembly");
            File.WriteAllText(Path.Combine(pluginDirectory.FullName, "ExamplePlugin.simpluginspec"), "ExamplePlugin 1.0.0\n");
            // A dynamic assembly has no file; it must not keep the plugins from being found
            AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("Dynamic" + Guid.NewGuid().ToString("N")), AssemblyBuilderAccess.Run);
            try
            {
                PluginManager.PluginDirectories = new List<DirectoryInfo> { new DirectoryInfo(Path.Combine(root.FullName, "none")) };
                ComponentBuilderPluginManager.Initialize(null, new List<FileInfo>());

                var (plugin, types) = Assert.Single(ComponentBuilderPluginManager.Instance.LoadPlugin(pluginDirectory));
                Assert.Equal(pluginFile, plugin.Location);
                Assert.Equal("ExamplePlugin.ExamplePlugin", Assert.Single(types).FullName);

                var info = ComponentBuilderPluginManager.GetPluginInfo(pluginDirectory).Item1;
                Assert.Equal(("ExamplePlugin", pluginDirectory), (info.Id, info.Directory));
            }
            finally
            {
                root.Delete(true);
            }
        }
    }
}
