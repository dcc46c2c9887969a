using System.Reflection;
using System.Resources;

namespace SIMULTAN.UI.Localize
{
    /// <summary>
    /// A source of localized texts: a resource of an assembly, registered at the <see cref="LocalizationProvider"/>
    /// </summary>
    public class LocalizationAssembly
    {
        /// <summary>
        /// The full name of the resource (for example "SIMULTAN.Lang")
        /// </summary>
        internal string BaseName { get; }

        /// <summary>
        /// The assembly that holds the resource (and whose satellite assemblies hold the translations)
        /// </summary>
        internal Assembly Assembly { get; }

        /// <summary>
        /// The resource manager reading the resource
        /// </summary>
        internal ResourceManager ResourceManager { get; }

        /// <summary>
        /// Creates a new localization source
        /// </summary>
        /// <param name="baseName">The full name of the resource (for example "SIMULTAN.Lang")</param>
        /// <param name="assembly">The assembly that holds the resource</param>
        public LocalizationAssembly(string baseName, Assembly assembly)
        {
            this.BaseName = baseName;
            this.Assembly = assembly;
            this.ResourceManager = new ResourceManager(baseName, assembly);
        }
    }
}
