/*
 * Extends the geometry property view model for faces with computed values: normal, area, minimum
 * and maximum offset areas, height range, sizes and a floor flag. Each value is recomputed from
 * Data by FaceAlgorithms on every read, with no caching. Two sources can make them stale: the
 * face's own GeometryChanged event and the offset model's OffsetSurfaceChanged event on the face's
 * model. Both handlers call NotifyPropertyUpdate, which raises a notification for every computed
 * property. Dispose removes both subscriptions.
 */
using SIMULTAN.Data;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.UndoRedo;
using SIMULTAN.UI.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Media3D;

namespace GeometryViewer.View.PropertyEditor
{
    public class FacePropertyVM : BaseGeometryPropertyVM<Face>
    {
        public FacePropertyVM(Face face, UndoRedoManager undoManager, MainWindowVM parentVM) : base(face, undoManager, parentVM)
        {
            this.Data.GeometryChanged += Face_GeometryChanged;
            // The offset model belongs to the whole model, so this handler also fires for offset
            // changes on other faces.
            this.Data.ModelGeometry.OffsetModel.OffsetSurfaceChanged += OffsetModel_OffsetSurfaceChanged;
        }

        /// <summary>
        /// The modifiedFaces list is not checked, so every change to an offset surface refreshes
        /// all rows of this face.
        /// </summary>
        private void OffsetModel_OffsetSurfaceChanged(object sender, IEnumerable<Face> modifiedFaces)
        {
            NotifyPropertyUpdate();
        }

        /// <summary>
        /// Both event handlers funnel here, so a new computed property must be added to this list
        /// or the editor keeps showing its old value after a change.
        /// </summary>
        private void NotifyPropertyUpdate()
        {
            // Raises change notifications for all derived properties.
            NotifyPropertyChanged(nameof(Normal));
            NotifyPropertyChanged(nameof(Area));
            NotifyPropertyChanged(nameof(MinOffsetArea));
            NotifyPropertyChanged(nameof(MaxOffsetArea));
            NotifyPropertyChanged(nameof(Size));
            NotifyPropertyChanged(nameof(MaxSize));
            NotifyPropertyChanged(nameof(MinSize));
            NotifyPropertyChanged(nameof(IsFloor));
            NotifyPropertyChanged(nameof(MinHeight));
            NotifyPropertyChanged(nameof(HeightMax));
        }

        private void Face_GeometryChanged(object sender)
        {
            NotifyPropertyUpdate();
        }

        #region PropertyEditor-Properties
        #region Special Characteristics

        [DisplayName("GEO_PROP_NORMAL")]
        [LogicalSortKey("A", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public Point3D Normal
        {
            get
            {
                return Data.Normal.ToPoint3D();
            }
        }

        [DisplayName("GEO_PROP_AREA")]
        [LogicalSortKey("B", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double Area
        {
            get
            {
                // Computed by FaceAlgorithms.Area on every read.
                return FaceAlgorithms.Area(Data);
            }
        }

        [DisplayName("GEO_PROP_MINAREA")]
        [LogicalSortKey("C", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double MinOffsetArea
        {
            get
            {
                // AreaMinMax returns a tuple: Item2 feeds this row and Item3 the maximum row, and
                // Item1 is not used here. Each getter calls AreaMinMax separately, so one refresh
                // computes it twice.
                return FaceAlgorithms.AreaMinMax(Data).Item2;
            }
        }

        [DisplayName("GEO_PROP_MAXAREA")]
        [LogicalSortKey("D", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double MaxOffsetArea
        {
            get
            {
                return FaceAlgorithms.AreaMinMax(Data).Item3;
            }
        }

        [DisplayName("GEO_PROP_HEIGHTMIN")]
        [LogicalSortKey("E", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double MinHeight
        {
            get
            {
                // HeightMinMax returns a tuple: Item1 is the minimum and Item2 the maximum; it is
                // also computed once per getter.
                return FaceAlgorithms.HeightMinMax(Data).Item1;
            }
        }

        [DisplayName("GEO_PROP_HEIGHTMAX")]
        [LogicalSortKey("F", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double HeightMax
        {
            get
            {
                return FaceAlgorithms.HeightMinMax(Data).Item2;
            }
        }

        [ReadOnly(true)]
        [DisplayName("GEO_PROP_SIZE")]
        [LogicalSortKey("G", "B")]
        [EditorTemplate("SizeRepresenterTemplate", ResourcePath = "pack://application:,,,/GeometryViewer;Component/View/PropertyEditor/GeometryViewerPropertyEditorTemplates.xaml")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public Size Size
        {
            get
            {
                // FaceAlgorithms.Size returns three sizes: Item1 feeds Size, Item2 MinSize and
                // Item3 MaxSize. Each is converted to a WPF Size for the template.
                return FaceAlgorithms.Size(Data).Item1.ToSize();
            }
        }

        [ReadOnly(true)]
        [DisplayName("GEO_PROP_MINSIZE")]
        [LogicalSortKey("H", "B")]
        [EditorTemplate("SizeRepresenterTemplate", ResourcePath = "pack://application:,,,/GeometryViewer;Component/View/PropertyEditor/GeometryViewerPropertyEditorTemplates.xaml")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public Size MinSize
        {
            get
            {
                return FaceAlgorithms.Size(Data).Item2.ToSize();
            }
        }

        [ReadOnly(true)]
        [DisplayName("GEO_PROP_MAXSIZE")]
        [LogicalSortKey("I", "B")]
        [EditorTemplate("SizeRepresenterTemplate", ResourcePath = "pack://application:,,,/GeometryViewer;Component/View/PropertyEditor/GeometryViewerPropertyEditorTemplates.xaml")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public Size MaxSize
        {
            get
            {
                return FaceAlgorithms.Size(Data).Item3.ToSize();
            }
        }

        [DisplayName("GEO_PROP_ISFLOOR")]
        [LogicalSortKey("J", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public bool IsFloor
        {
            get
            {
                // The row shows the result of FaceAlgorithms.IsFloorOrCeiling for this face.
                return FaceAlgorithms.IsFloorOrCeiling(Data);
            }
        }
        #endregion Special Characteristics


        #endregion PropertyEditor-Properties

        /// <summary>
        /// The offset model is looked up again through Data.ModelGeometry at disposal, and both
        /// handlers are removed only on the first call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                this.Data.GeometryChanged -= Face_GeometryChanged;
                this.Data.ModelGeometry.OffsetModel.OffsetSurfaceChanged -= OffsetModel_OffsetSurfaceChanged;
            }

            base.Dispose(disposing);
        }
    }
}
