using System.ComponentModel;

namespace SIMULTAN.UI.Debugging
{
    /// <summary>
    /// Switches the display of debug information (ids, internal objects) on and off for the whole application
    /// </summary>
    public class DebuggingManager : INotifyPropertyChanged
    {
        /// <summary>
        /// The manager of the application
        /// </summary>
        public static DebuggingManager Instance { get; } = new DebuggingManager();

        private DebuggingManager()
        {
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// True when debug information is shown
        /// </summary>
        public bool ShowDebugInfo
        {
            get { return this.showDebugInfo; }
            set
            {
                if (this.showDebugInfo != value)
                {
                    this.showDebugInfo = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ShowDebugInfo)));
                }
            }
        }
        private bool showDebugInfo = false;
    }
}
