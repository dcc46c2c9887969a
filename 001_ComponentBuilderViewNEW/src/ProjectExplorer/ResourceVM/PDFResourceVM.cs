using Microsoft.Win32;
using SIMULTAN.Data.Assets;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.ResourceVM
{
    /// <summary>
    /// ViewModel for resources with PDF files
    /// </summary>
    public class PDFResourceVM : ResourceVM
    {
        /// <summary>
        /// Creates a new instance of <see cref="PDFResourceVM"/>
        /// </summary>
        /// <param name="resource">The respective resource</param>
        /// <param name="projectexplorerVM">Link to the <see cref="ProjectExplorerVM"/></param>
        /// <param name="project">Link to the current project</param>
        /// <param name="serviceProvider">The service provider for access to all UI services</param>
        public PDFResourceVM(ResourceEntry resource, ProjectExplorerVM projectexplorerVM, SIMULTAN.Projects.HierarchicalProject project, IServicesProvider serviceProvider)
            : base(resource, projectexplorerVM, project, serviceProvider)
        {
        }

        /// <inheritdoc />
        protected override void OnOpenCommand()
        {
            if (OnOpenCommand_CanExecute())
            {
                // Opens on page 1.
                Open(this.Resource, 1, this.ServiceProvider);
                this.IsSelected = true;
            }
        }

        /// <inheritdoc />
        protected override bool OnOpenCommand_CanExecute()
        {
            return Resource.Exists;
        }

        /// <summary>
        /// Opens a resource file in Adobe Acrobat Reader with the command line
        /// </summary>
        /// <param name="resource">The resource that should be opened</param>
        /// <param name="page">Number of the page that should be shown</param>
        /// <param name="serviceProvider">The service provider for access to all UI services</param>
        public static void Open(ResourceEntry resource, int page, IServicesProvider serviceProvider)
        {
            // Any failure, including registry access or process start, is swallowed so opening a
            // PDF never throws to the caller.
            try
            {
                // Stays empty when neither registry key gives a value, which selects the
                // shell-open fallback below.
                string acrobatPath = string.Empty;

                // Check LOCAL MACHINE\Software\Microsoft\Windows\CurrentVersion\App Paths\AcroRd32.exe (Acrobat Reader 32bit)
                var lmKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software")?.OpenSubKey(@"Microsoft")?.OpenSubKey(@"Windows")?.OpenSubKey(@"CurrentVersion")?.OpenSubKey(@"App Paths")?.OpenSubKey("AcroRd32.exe");
                // The empty name reads the key's default value, which holds the executable path.
                object value = lmKey?.GetValue("");

                if (value == null)
                {
                    // Check LOCAL MACHINE\Software\Classes\acrobat\shell\open\command (Adobe Acrobat 32bit?)
                    var lmKeyAcrobat = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software")?.OpenSubKey(@"Classes")?.OpenSubKey(@"acrobat")?.OpenSubKey(@"shell")?.OpenSubKey(@"open")?.OpenSubKey(@"command");    // Acrobat Reader 32bit
                    object acrobatValue = lmKeyAcrobat?.GetValue("");

                    if (acrobatValue != null)
                    {
                        // The command value holds the quoted executable followed by arguments, for
                        // example "C:\x\Acrobat.exe" "%1"; only the first quoted part is kept and
                        // quoted again.
                        acrobatPath = acrobatValue.ToString();

                        // Remove everything after " (this is an argument for Acrobat Reader)
                        string[] split = acrobatPath.Split(new string[] { "\"" }, System.StringSplitOptions.RemoveEmptyEntries);
                        acrobatPath = "\"" + split[0] + "\"";
                    }
                }
                else
                {
                    acrobatPath = value.ToString();
                }

                if (!string.IsNullOrEmpty(acrobatPath))
                {
                    // For page 3 and file C:\a.pdf the arguments become /A "page=3" "C:\a.pdf".
                    string arguments = "/A \"page=" + page + "\" \"" + resource.CurrentFullPath + "\"";
                    var sps = serviceProvider.GetService<IStartExternalProcessService>();
                    sps.Start(acrobatPath, arguments);
                }
                else
                {
                    // Opens the file with the shell's default application.
                    serviceProvider.GetService<IStartExternalProcessService>()?.Open(resource.CurrentFullPath, true);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
