using System.Diagnostics;

namespace SIMULTAN.UI.Services.GenericWPFService
{
    /// <summary>
    /// Starts programs and opens files with <see cref="Process"/>
    /// </summary>
    public class StartExternalProcessService : IStartExternalProcessService
    {
        /// <inheritdoc />
        public void Start(string fileName, string arguments)
        {
            Process.Start(new ProcessStartInfo(fileName, arguments));
        }

        /// <inheritdoc />
        public void Open(string path, bool useShellExecute)
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = useShellExecute });
        }
    }
}
