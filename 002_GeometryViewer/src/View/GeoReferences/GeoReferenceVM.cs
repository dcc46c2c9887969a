/*
 * Wraps one GeoReference for display, showing its model name, its vertex label and its reference
 * point as formatted strings. The constructor subscribes to change notifications from both the
 * reference and its vertex. A vertex rename raises PropertyChanged for VertexName, and a reference
 * point change raises it for Position. A vertex move, or a reference point change, asks the parent
 * manager to re-evaluate consistency.
 */
using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI.Localize;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GeometryViewer.View.GeoReferences
{
    /// <summary>
    /// ViewModel for <see cref="GeoReference"/>
    /// </summary>
    public class GeoReferenceVM : INotifyPropertyChanged
    {
        private GeoReferenceManagerVM parentVM;

        public GeoReference Reference { get; private set; }

        public string ModelName => Reference.Vertex.ModelGeometry.Model.Name;
        public string VertexName => string.Format(Lang.GEO_GEOREF_VERTEX_FORMAT, Reference.Vertex.Name, Reference.Vertex.Id);
        
        /// <summary>
        /// Formatting uses the UI culture, so the decimal separator follows the interface language.
        /// </summary>
        public string Position => string.Format(LocalizationProvider.Instance.UICulture, Lang.GEO_VEC3_FORMAT,
            Reference.ReferencePoint.X, Reference.ReferencePoint.Y, Reference.ReferencePoint.Z);

        public event PropertyChangedEventHandler PropertyChanged;

        public GeoReferenceVM(GeoReference reference, GeoReferenceManagerVM parentVM)
        {
            this.parentVM = parentVM;

            this.Reference = reference;
            this.Reference.PropertyChanged += Reference_PropertyChanged;
            // The vertex is watched separately because its name and position belong to the vertex,
            // not to the reference.
            this.Reference.Vertex.PropertyChanged += Vertex_PropertyChanged;
        }

        private void Vertex_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A position change leaves every displayed string unchanged. It can still change
            // whether the references agree, so only the parent's consistency check runs.
            if (e.PropertyName == nameof(Reference.Vertex.Name))
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(VertexName)));
            else if (e.PropertyName == nameof(Reference.Vertex.Position))
                parentVM.EvaluateConsistency();
        }

        private void Reference_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any other property change on the reference is ignored.
            if (e.PropertyName == nameof(Reference.ReferencePoint))
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Position)));
                parentVM.EvaluateConsistency();
            }
        }

    }
}
