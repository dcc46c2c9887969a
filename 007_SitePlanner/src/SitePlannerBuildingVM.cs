/*
 * Wraps a SitePlannerBuilding for display, exposing the name of its geometry resource file and a
 * selection flag. The constructor subscribes to that resource file's PropertyChanged, so a rename
 * of the file is raised again as a change of Name. Dispose takes the subscription off once,
 * guarded by IsDisposed.
 */
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.SitePlanner;
using SIMULTAN.UI;
using System.ComponentModel;

namespace SitePlanner
{
    public class SitePlannerBuildingVM : ViewModelBase
    {
        public SitePlannerBuilding Building { get; private set; }

        public string Name
        {
            get
            {
                // Read through the resource file on every access, so no copy of the name is kept
                // that could go stale.
                return Building.GeometryModelRes.ResourceFile.NameWithoutExtension;
            }
        }

        private bool isSelected;

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // Setting the same value again raises no notification.
                if(isSelected != value)
                {
                    isSelected = value;
                    NotifyPropertyChanged(nameof(IsSelected));
                }
            }
        }

        public SitePlannerBuildingVM(SitePlannerBuilding building)
        {
            this.Building = building;

            building.GeometryModelRes.ResourceFile.PropertyChanged += ResourceFile_PropertyChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                Building.GeometryModelRes.ResourceFile.PropertyChanged -= ResourceFile_PropertyChanged;
            }
            base.Dispose(disposing);
        }

        private void ResourceFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other property of the file are ignored because they do not affect
            // Name.
            if(e.PropertyName == "NameWithoutExtension")
            {
                NotifyPropertyChanged(nameof(Name));
            }
        }
    }
}
