namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// Starts programs and opens files outside of the application
    /// </summary>
    public interface IStartExternalProcessService
    {
        /// <summary>
        /// Starts a program
        /// </summary>
        /// <param name="fileName">The path of the program</param>
        /// <param name="arguments">The command line arguments</param>
        void Start(string fileName, string arguments);

        /// <summary>
        /// Opens a file or an address
        /// </summary>
        /// <param name="path">The file or address</param>
        /// <param name="useShellExecute">True to open it with the program the system has registered for it</param>
        void Open(string path, bool useShellExecute);
    }
}
