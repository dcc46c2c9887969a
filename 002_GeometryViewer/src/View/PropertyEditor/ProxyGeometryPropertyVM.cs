/*
 * Wraps one proxy geometry for editing. Name is read-only, while Size and Rotation are exposed as
 * WPF Point3D values whose setters convert the value to SimVector3D and register PropertyUndoItems
 * instead of writing the proxy directly. Rotation maps to the proxy's EulerAngles. PropertyChanged
 * events from the proxy are relayed as notifications for the matching view model properties, and
 * Dispose removes that subscription. A remove command is available only while the model grants the
 * DeleteGeometry permission.
 */
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.UndoRedo;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils.UndoRedo;
using System.ComponentModel;
using System.Windows.Input;

namespace GeometryViewer.View.PropertyEditor
{
    public class ProxyGeometryPropertyVM : ViewModelBase
    {
        private UndoRedoManager undoRedoManager;

        public ProxyGeometry proxyGeometry { get; private set; }

        public string Name
        {
            get
            {
                return proxyGeometry.Name;
            }
        }

        public System.Windows.Media.Media3D.Point3D Size
        {
            get
            {
                return proxyGeometry.Size.ToPoint3D();
            }
            set
            {
                // The value reaches proxyGeometry only through the registered undo item; the
                // getter shows it once the proxy raises PropertyChanged for Size.
                undoRedoManager.Register(new PropertyUndoItem(proxyGeometry, nameof(ProxyGeometry.Size), value.ToSimVector3D()));
            }
        }

        public System.Windows.Media.Media3D.Point3D Rotation
        {
            get
            {
                return proxyGeometry.EulerAngles.ToPoint3D();
            }
            set
            {
                // Writes go to the EulerAngles property, which is the same value the getter reads.
                undoRedoManager.Register(new PropertyUndoItem(proxyGeometry, nameof(ProxyGeometry.EulerAngles), value.ToSimVector3D()));
            }
        }

        public ICommand RemoveProxyGeometryCommand { get; private set; }

        public ProxyGeometryPropertyVM(ProxyGeometry proxyGeometry, UndoRedoManager undoRedoManager)
        {
            this.proxyGeometry = proxyGeometry;
            this.undoRedoManager = undoRedoManager;

            this.proxyGeometry.PropertyChanged += ProxyGeometry_PropertyChanged;
            // The CanExecute check reads the model's permission flags each time it is queried, so
            // the command follows permission changes.
            RemoveProxyGeometryCommand = new LCommand(x => OnRemoveProxyGeometry(), x => proxyGeometry.ModelGeometry.Model.Permissions.GeometryPermissions.HasFlag(GeometryOperationPermissions.DeleteGeometry));
        }

        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                this.proxyGeometry.PropertyChanged -= ProxyGeometry_PropertyChanged;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Redo is called explicitly, so the proxy is removed at once; the item is then registered
        /// so the removal can be undone.
        /// </summary>
        private void OnRemoveProxyGeometry()
        {
            var undoItem = new PropertyVM.RemoveProxyGeometryUndoItem(proxyGeometry.Vertex, proxyGeometry);
            undoItem.Redo();

            undoRedoManager.Register(undoItem);
        }

        /// <summary>
        /// Proxy property names other than these three are ignored.
        /// </summary>
        private void ProxyGeometry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ProxyGeometry.Size))
            {
                NotifyPropertyChanged(nameof(Size));
            }
            else if (e.PropertyName == nameof(ProxyGeometry.Rotation))
            {
                NotifyPropertyChanged(nameof(Rotation));
            }
            else if (e.PropertyName == nameof(ProxyGeometry.Name))
            {
                NotifyPropertyChanged(nameof(Name));
            }
        }
    }
}
