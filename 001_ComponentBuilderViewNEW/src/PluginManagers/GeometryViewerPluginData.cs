/*
 * Hands geometry viewer plugins the plugin manager singleton's importer and exporter lists, read
 * anew on every property access.
 */
using SIMULTAN.Plugins;
using System.Collections.Generic;

namespace ComponentBuilder.ViewNEW.PluginManagers
{
    public class GeometryViewerPluginData : ISimGeometryViewerPluginData
    {
        public List<ISimGeometryImporter> Importer { get => PluginManager.Instance.GeometryImporters; }
        public List<ISimGeometryExporter> Exporter { get => PluginManager.Instance.GeometryExporters; }
    }
}
