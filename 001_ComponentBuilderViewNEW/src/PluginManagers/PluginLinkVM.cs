using SIMULTAN.UI;
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.PluginManagers
{
    /// <summary>
    /// Provides a wrapper around Strings with bound command <see cref="OpenLinkCommand"/>
    /// </summary>
    public class PluginLinkVM
    {
        /// <summary>
        /// Whats the title for this link
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// The hyperlink for that title
        /// </summary>
        public string Uri { get; }

        /// <summary>
        /// The command to execute when this link's button is clicked on
        /// </summary>
        public ICommand OpenLinkCommand { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="title">The link's button's title</param>
        /// <param name="uri">The link's target</param>
        public PluginLinkVM(string title, string uri)
        {
            this.Title = title;
            this.Uri = uri;

            this.OpenLinkCommand = new LCommand((x) => this.OnOpenLinkCommand());
        }

        /// <summary>
        /// The logic to execute when the link's button is pressed.
        /// Opens the web-link
        /// </summary>
        private void OnOpenLinkCommand()
        {
            // UseShellExecute is required on .NET Core and later to open a URL with the default
            // browser; without it Start tries to run the string as an executable.
            _ = Process.Start(new ProcessStartInfo { FileName = Uri, UseShellExecute = true });
        }
    }
}
