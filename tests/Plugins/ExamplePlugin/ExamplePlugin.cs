using SIMULTAN.Plugins;

namespace ExamplePlugin
{
    /// <summary>
    /// A plugin that the plugin loading tests find and load
    /// </summary>
    public class ExamplePlugin : ISimPlugin
    {
        /// <inheritdoc/>
        public bool Initialize(IPluginData data)
        {
            return true;
        }
    }
}
