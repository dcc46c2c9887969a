/*
 * Extends the geometry property view model for edges with a read-only length and the two endpoint
 * positions. All three are computed from Data on every read, so the view model listens to the
 * edge's GeometryChanged event and raises change notifications for all of them whenever it fires.
 * Dispose removes this subscription before the base class removes its own.
 */
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.UndoRedo;
using SIMULTAN.UI.Utils;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Media3D;

namespace GeometryViewer.View.PropertyEditor
{
    public class EdgePropertyVM : BaseGeometryPropertyVM<Edge>
    {
        public EdgePropertyVM(Edge edge, UndoRedoManager undoManager, MainWindowVM parentVM) : base(edge, undoManager, parentVM)
        {
            this.Data.GeometryChanged += Edge_GeometryChanged;
        }

        private void Edge_GeometryChanged(object sender)
        {
            NotifyPropertyChanged(nameof(Length));
            NotifyPropertyChanged(nameof(Vertex1));
            NotifyPropertyChanged(nameof(Vertex2));
        }


        #region PropertyEditor-Properties
        #region Special Characteristics

        [ReadOnly(true)]
        [DisplayName("GEO_PROP_LENGTH")]
        [LogicalSortKey("C", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double Length
        {
            get
            {
                // Recomputed by EdgeAlgorithms on every read; nothing is cached, so reads after a
                // geometry change return the new length.
                return EdgeAlgorithms.Length(Data);
            }
        }

        [ReadOnly(true)]
        [DisplayName("GEO_PROP_POSITION1")]
        [LogicalSortKey("A", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public Point3D Vertex1
        {
            get
            {
                // Reads Vertices[0] and Vertices[1], so Data must hold at least two vertices or
                // these getters throw.
                return Data.Vertices[0].Position.ToPoint3D();
            }
        }

        [ReadOnly(true)]
        [DisplayName("GEO_PROP_POSITION2")]
        [LogicalSortKey("B", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public Point3D Vertex2
        {
            get
            {
                return Data.Vertices[1].Position.ToPoint3D();
            }
        }

        #endregion
        #endregion PropertyEditor-Properties

        /// <summary>
        /// Unsubscribes only on the first call, guarded by IsDisposed, then lets the base class
        /// release its PropertyChanged handler.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                this.Data.GeometryChanged -= Edge_GeometryChanged;
            }

            base.Dispose(disposing);
        }
    }
}
