using SIMULTAN.Data.SimMath;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// A (nestable) group of geometry. Layers pass their color and visibility to the geometry on them
    /// </summary>
    public class Layer : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The id of the layer. Unique inside a <see cref="GeometryModelData"/> (shared with the geometry ids)
        /// </summary>
        public ulong Id { get; }

        /// <summary>
        /// The model the layer belongs to
        /// </summary>
        public GeometryModelData Model { get; }

        /// <summary>
        /// The name of the layer
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    NotifyPropertyChanged(nameof(Name));
                }
            }
        }
        private string name;

        /// <summary>
        /// The color of the layer. By default derived from the parent layer
        /// </summary>
        public DerivedColor Color
        {
            get { return color; }
            set
            {
                if (color != value)
                {
                    if (color != null)
                        color.Parent = null;
                    color = value;
                    if (color != null)
                        color.Parent = Parent?.Color;
                    NotifyPropertyChanged(nameof(Color));
                }
            }
        }
        private DerivedColor color;

        /// <summary>
        /// The parent layer, null for layers directly in the model. Set when the layer is added to <see cref="Layers"/>
        /// </summary>
        public Layer Parent
        {
            get { return parent; }
            private set
            {
                if (parent != value)
                {
                    if (parent != null)
                        parent.PropertyChanged -= Parent_PropertyChanged;
                    parent = value;
                    if (parent != null)
                        parent.PropertyChanged += Parent_PropertyChanged;
                    if (color != null)
                        color.Parent = parent?.Color;
                    NotifyPropertyChanged(nameof(Parent));
                    NotifyPropertyChanged(nameof(IsActuallyVisible));
                }
            }
        }
        private Layer parent;

        /// <summary>
        /// The child layers
        /// </summary>
        public ObservableCollection<Layer> Layers { get; } = new ObservableCollection<Layer>();

        /// <summary>
        /// The geometry on this layer
        /// </summary>
        public ObservableCollection<BaseGeometry> Elements { get; } = new ObservableCollection<BaseGeometry>();

        /// <summary>
        /// The visibility set for this layer
        /// </summary>
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    NotifyPropertyChanged(nameof(IsVisible));
                    NotifyPropertyChanged(nameof(IsActuallyVisible));
                }
            }
        }
        private bool isVisible = true;

        /// <summary>
        /// True when this layer and all parent layers are visible
        /// </summary>
        public bool IsActuallyVisible
        {
            get { return isVisible && (parent == null || parent.IsActuallyVisible); }
        }

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the Layer class. The layer has to be added to <see cref="GeometryModelData.Layers"/>
        /// or to the <see cref="Layers"/> of another layer
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="name">The name</param>
        public Layer(GeometryModelData model, string name)
            : this(model.GetFreeId(), model, name)
        { }

        /// <summary>
        /// Initializes a new instance of the Layer class with a given id (used while loading)
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="model">The model</param>
        /// <param name="name">The name</param>
        public Layer(ulong id, GeometryModelData model, string name)
        {
            this.Id = id;
            this.Model = model;
            this.name = name;
            this.color = new DerivedColor(SimColors.White, true);
            model.ReserveId(id);
            this.Layers.CollectionChanged += Layers_CollectionChanged;
        }

        #endregion

        private void Layers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (Layer layer in e.OldItems)
                    if (layer.Parent == this)
                        layer.Parent = null;
            if (e.NewItems != null)
                foreach (Layer layer in e.NewItems)
                    layer.Parent = this;
        }

        /// <summary>
        /// Sets the parent of a layer (used by the model for its root layers)
        /// </summary>
        /// <param name="layer">The layer</param>
        /// <param name="parent">The new parent</param>
        internal static void SetParent(Layer layer, Layer parent)
        {
            layer.Parent = parent;
        }

        private void Parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsActuallyVisible))
                NotifyPropertyChanged(nameof(IsActuallyVisible));
            else if (e.PropertyName == nameof(Color) && color != null)
                color.Parent = parent.Color;
        }
    }
}
