/*
 * Exposes the view ribbon's settings by reading and writing the root model and the UserSettings
 * singleton directly, and holds no values of its own. Changes made elsewhere reach the ribbon
 * because the constructor subscribes to both sources and relays matching property names; Dispose
 * removes those subscriptions.
 */
using GeometryViewer.Model;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using System.ComponentModel;
using System.Windows;

namespace GeometryViewer.View.MainWindow
{
    public class ViewRibbonVM : ViewModelBase
    {
        private MainWindowVM parentVM;

        /// <summary>
        /// The setter raises no notification itself; the ribbon updates when RootModel reports that
        /// CleanupTolerance changed, which RootModel_PropertyChanged relays.
        /// </summary>
        public double CleanupTolerance { get => parentVM.RootModel.CleanupTolerance; set
            {
                parentVM.RootModel.CleanupTolerance = value;
            }
        }

        public bool ShowOffsetSurfaces { get => UserSettings.Instance.ShowOffsetSurfaces;
            set => UserSettings.Instance.ShowOffsetSurfaces = value;
        }

        /// <summary>
        /// Point size is stored as a square Size, and the getter reads only Width.
        /// </summary>
        public double PointSize { get => UserSettings.Instance.PointSize.Width;
            set => UserSettings.Instance.PointSize = new Size(value, value);
        }

        /// <summary>
        /// The cast truncates, so a size of 3.7 shows as 3.
        /// </summary>
        public string PointSizeText => ((int)PointSize).ToString();


        public float GeometryTransparency { get => UserSettings.Instance.GeometryTransparency;
            set
            {
                UserSettings.Instance.GeometryTransparency = value;
                NotifyPropertyChanged(nameof(GeometryTransparency));
            }
        }


        public bool InfiniteZoomEnabled { get => UserSettings.Instance.IsInfiniteZoomEnabled; 
            set
            { 
                UserSettings.Instance.IsInfiniteZoomEnabled = value;
                NotifyPropertyChanged(nameof(InfiniteZoomEnabled));
            }
        }

        public ViewRibbonVM(MainWindowVM parentVM)
        {
            this.parentVM = parentVM;
            this.parentVM.RootModel.PropertyChanged += RootModel_PropertyChanged;
            UserSettings.Instance.PropertyChanged += UserSettings_PropertyChanged;
        }

        private void RootModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Comparing against this view model's property name works because it matches the root
            // model's property name.
            if(e.PropertyName == nameof(CleanupTolerance))
            {
                NotifyPropertyChanged(nameof(CleanupTolerance));
            }
        }

        /// <summary>
        /// A PointSize change also refreshes PointSizeText, which derives from it.
        /// </summary>
        private void UserSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(UserSettings.Instance.ShowOffsetSurfaces))
            {
                NotifyPropertyChanged(nameof(ShowOffsetSurfaces));
                return;
            }

            if(e.PropertyName == nameof(UserSettings.Instance.PointSize))
            {
                NotifyPropertyChanged(nameof(PointSize));
                NotifyPropertyChanged(nameof(PointSizeText));
                return;
            }

            if (e.PropertyName == nameof(UserSettings.Instance.IsInfiniteZoomEnabled))
            {
                NotifyPropertyChanged(nameof(InfiniteZoomEnabled));
            }
        }

        /// <summary>
        /// Unsubscribing matters most for the singleton, whose event would otherwise keep this view
        /// model referenced after disposal. The IsDisposed check limits the unsubscribing to the
        /// first call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                UserSettings.Instance.PropertyChanged -= UserSettings_PropertyChanged;
                this.parentVM.RootModel.PropertyChanged -= RootModel_PropertyChanged;
            }
            base.Dispose(disposing);
        }
    }
}
