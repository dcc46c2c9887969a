/*
 * Wraps a RecentFileInfo for display in the recent-projects list, exposing its file name, folder,
 * full path and last access time. Changes to the wrapped entry's LastAccess are passed on as a
 * change of LastAccessString. The open command hands the entry back to the parent OpenProjectVM.
 */
using ComponentBuilder.Settings;
using SIMULTAN.UI;
using System;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.MainWindowContent.RecentProjects
{
    public class RecentCompactProjectVM : BaseRecentProjectVM
    {
        private RecentFileInfo file;
        private OpenProjectVM parentVM;

        public RecentFileInfo File
        {
            get => this.file;
        }

        public string FileName
        {
            get => this.file.File.Name;
        }

        public string FolderPath
        {
            get => this.file.File.DirectoryName;
        }

        public override DateTime LastAccess
        {
            get => this.file.LastAccess;
        }

        public string FullPath
        {
            get => this.file.File.FullName;
        }

        public ICommand OpenCommand
        {
            get;
            protected set;
        }

        public RecentCompactProjectVM(RecentFileInfo file, OpenProjectVM parentVM)
        {
            this.file = file;
            this.parentVM = parentVM;

            this.OpenCommand = new LCommand((x) => OnOpenCommand());

            this.file.PropertyChanged += File_PropertyChanged;
        }

        private void File_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // LastAccessString has no backing value of its own, so its change is announced
            // whenever the underlying LastAccess changes.
            if (e.PropertyName == nameof(this.file.LastAccess))
                this.NotifyPropertyChanged(nameof(this.LastAccessString));
        }

        private void OnOpenCommand()
        {
            // Opening is done by the parent, which receives this same RecentFileInfo instance.
            this.parentVM.OpenProject(this.file);
        }
    }
}
