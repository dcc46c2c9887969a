using ComponentBuilder.ViewNEW.ProjectExplorer.ResourceVM;
using SIMULTAN.Data.Assets;
using SIMULTAN.UI.Filters;
using System.Text.RegularExpressions;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.Dialogs
{
    /// <summary>
    /// Filters resources based on an extension filter
    /// </summary>
    public class ExtensionResourceFilter : IResourceFilter
    {
        /// <summary>
        /// The regular expression that filters the resources
        /// </summary>
        private Regex filterRegex;

        /// <summary>
        /// Creates a new extension filter
        /// </summary>
        /// <param name="extensionFilter">The extension filter to apply. Formatted like a windows file filter (e.g. "*.jpg;*.png")</param>
        public ExtensionResourceFilter(string extensionFilter)
        {
            // Builds one anchored, case-insensitive pattern; for example "*.jpg;*.png" gives
            // ^(.*\.jpg|.*\.png)$.
            var result = "";
            var filterParts = extensionFilter.Split(';');
            foreach (var filterPart in filterParts)
            {
                //Escape existing regex
                var regexPart = Regex.Escape(filterPart);

                //Replace wildcard characters
                regexPart = regexPart.Replace("\\?", ".?").Replace("\\*", ".*");
                // Each part ends with '|', and the last one is cut off below before the pattern is
                // anchored.
                result += regexPart + "|";
            }

            // An empty filter string yields ^()$, which matches only an empty name.
            filterRegex = new Regex("^(" + result.Substring(0, result.Length - 1) + ")$", RegexOptions.IgnoreCase);
        }

        /// <inheritdoc />
        public (bool FilterPassed, Regex Regex) FilterResource(BaseResourceVM resource)
        {
            //Only filter files
            if (resource.Resource is ResourceDirectoryEntry)
                return (true, null);
            else if (resource.Resource is ResourceFileEntry fileVM)
                return (this.filterRegex.IsMatch(fileVM.Name), null);
            else
                return (false, null);
        }

        /// <inheritdoc />
        public (IFilter filter, Regex projectRegex) GetTreeFilter()
        {
            // This filter acts only on the resource list, so no tree filter or highlighter is
            // supplied.
            return (null, null);
        }
    }
}
