using SIMULTAN.UI;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.PluginManagers.VersionDialog
{
    /// <summary>
    /// Base VM for the version selection dialog. Derived classes fill the list of versions
    /// </summary>
    public abstract class BaseVersionDialogVM : ViewModelBase
    {
        /// <summary>
        /// The view of all versions that can be selected
        /// </summary>
        public ICollectionView VersionsView
        {
            get { return this.versionsView; }
            protected set
            {
                this.versionsView = value;
                NotifyPropertyChanged();
            }
        }
        private ICollectionView versionsView;

        /// <summary>
        /// The currently selected version
        /// </summary>
        public VersionVM SelectedVersion
        {
            get { return this.selectedVersion; }
            set
            {
                this.selectedVersion = value;
                NotifyPropertyChanged();
            }
        }
        private VersionVM selectedVersion;
    }
}
