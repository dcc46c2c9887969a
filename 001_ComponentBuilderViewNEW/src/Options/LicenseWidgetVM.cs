/*
 * Builds the license page of the options by parsing a localized XAML resource into a FlowDocument
 * and adding an attribution entry for each allowed BruTile map tile source. The constructor first
 * collects name and attribution pairs from the tile sources. It then parses the resource, fills
 * the list named "BruTileAttribution" and wires every hyperlink to open in the system's default
 * handler. If no resource manager has the resource, an IOException is thrown. Apply always reports
 * that nothing needs applying.
 */
using BruTile.Predefined;
using BruTile.Web;
using SIMULTAN.UI.Localize;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Navigation;

namespace ComponentBuilder.ViewNEW.Options
{
    /// <summary>
    /// ViewModel of the license widget in the Options page
    /// </summary>
    public class LicenseWidgetVM : BaseOptionsWidgetVM
    {
        /// <summary>
        /// The flow document. Includes all license information.
        /// </summary>
        public FlowDocument Document { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="serviceProvider">The service provider of the calling object</param>
        public LicenseWidgetVM(IServicesProvider serviceProvider) : base(SIMULTAN.Lang.CM_OPT_LICENSE_TITLE, serviceProvider)
        {
            #region Document

            // The same key is used for the lookup and for the error message when no resource
            // manager has it.
            var resKey = "license";

            //Get brutile
            var bruTileAttrs = new List<(string, BruTile.Attribution)>();
            // Attributions are gathered before parsing, one list entry per tile source, in the
            // order the tile manager yields them.
            foreach (KnownTileSource zoomBarTileSource in SitePlanner.Viewport.DynamicTiles.DynamicTileManager.AllowedTileSources)
            {
                HttpTileSource source = KnownTileSources.Create(zoomBarTileSource);
                bruTileAttrs.Add((source.Name, source.Attribution));
            }

            var res = GetResource(resKey);
            if (res != null)
            {
                if (res is string)
                {
                    var flowDoc = XamlReader.Parse(res as string) as FlowDocument;

                    // The resource XAML must name a List element this way; the new entries are
                    // appended after any items it already holds.
                    var bruTileList = flowDoc.FindName("BruTileAttribution") as List;

                    foreach (var item in bruTileAttrs)
                    {
                        var paragraph = new Paragraph();
                        var listitem = new ListItem(paragraph);
                        var name = item.Item1;
                        var text = item.Item2.Text;
                        var url = item.Item2.Url;
                        paragraph.Inlines.Add((new Bold(new Run(name + " "))));
                        paragraph.Inlines.Add(new Run(text + " "));
                        // A source with an empty URL gets only its bold name and text; otherwise
                        // the link is added on its own line below them.
                        if (url.Length > 0)
                        {
                            var hyperlink = new Hyperlink(new Run(url)) { NavigateUri = new Uri(url) };
                            paragraph.Inlines.Add(new LineBreak());
                            paragraph.Inlines.Add(hyperlink);
                        }
                        bruTileList.ListItems.Add(listitem);
                    }

                    // This runs after the attribution loop, so the links added there are wired as
                    // well as any links written in the resource itself.
                    SIMULTAN.Utils.CollectionExtensions.ForEach(SIMULTAN.UI.Utils.XamlUtils.FindLogicalChildren<Hyperlink>(flowDoc), (x) =>
                    {
                        x.RequestNavigate += Hyperlink_RequestNavigate;
                    });

                    Document = flowDoc;
                }
            }
            else
                throw new System.IO.IOException($"Unable to find resource: {resKey}");
            #endregion
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute lets the OS open the URL with its default browser instead of
            // treating it as an executable path.
            Process.Start(new ProcessStartInfo
            {
                FileName = e.Uri.AbsoluteUri,
                UseShellExecute = true
            });
        }

        private object GetResource(string key)
        {
            // The first manager that returns a non-null object wins, so earlier managers take
            // precedence; the result is null when none has the key.
            foreach (var resMgr in LocalizationProvider.Instance.ResourceManagers)
            {
                var res = resMgr.GetObject(key);
                if (res != null)
                    return res;
            }

            return null;
        }

        /// <inheritdoc/>
        public override bool Apply() => false;
    }
}
