using SIMULTAN.Data.SimMath;
using System.Collections.Generic;
using System.ComponentModel;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Handler for the <see cref="BaseGeometry.GeometryChanged"/> event
    /// </summary>
    /// <param name="sender">The geometry which has changed</param>
    public delegate void GeometryChangedEventHandler(object sender);

    /// <summary>
    /// Base class for all geometric elements (vertices, edges, edge loops, polylines, faces, volumes, proxies)
    /// </summary>
    public abstract class BaseGeometry : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The id of the geometry. Unique inside a <see cref="GeometryModelData"/>
        /// </summary>
        public ulong Id { get; internal set; }

        /// <summary>
        /// The name of the geometry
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
        /// The color of the geometry. By default derived from the color of the <see cref="Layer"/>
        /// </summary>
        public DerivedColor Color
        {
            get { return color; }
            set
            {
                if (color != value)
                {
                    if (color != null)
                    {
                        color.PropertyChanged -= Color_PropertyChanged;
                        color.Parent = null;
                    }
                    color = value;
                    if (color != null)
                    {
                        color.Parent = layer?.Color;
                        color.PropertyChanged += Color_PropertyChanged;
                    }
                    NotifyPropertyChanged(nameof(Color));
                }
            }
        }
        private DerivedColor color;

        /// <summary>
        /// The layer the geometry belongs to. Changing the layer moves the geometry between the layers' elements
        /// (both layers have to belong to the same model)
        /// </summary>
        public Layer Layer
        {
            get { return layer; }
            set
            {
                if (layer != value)
                {
                    var old = layer;
                    if (old != null)
                    {
                        old.Elements.Remove(this);
                        old.PropertyChanged -= Layer_PropertyChanged;
                    }
                    layer = value;
                    if (layer != null)
                    {
                        if (IsInModel)
                            layer.Elements.Add(this);
                        layer.PropertyChanged += Layer_PropertyChanged;
                    }
                    if (color != null)
                        color.Parent = layer?.Color;
                    NotifyPropertyChanged(nameof(Layer));
                    NotifyPropertyChanged(nameof(IsActuallyVisible));
                }
            }
        }
        private Layer layer;

        /// <summary>
        /// The model data this geometry belongs to (the model of the <see cref="Layer"/>)
        /// </summary>
        public GeometryModelData ModelGeometry { get { return layer?.Model; } }

        /// <summary>
        /// The visibility set for this geometry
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
        /// True when the geometry is shown: it is visible and its layer (and all parent layers) are visible
        /// </summary>
        public bool IsActuallyVisible
        {
            get { return isVisible && (layer == null || layer.IsActuallyVisible); }
        }

        /// <summary>
        /// True while the geometry is part of the collections of its model
        /// </summary>
        internal bool IsInModel { get; set; }

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes the <see cref="PropertyChanged"/> event
        /// </summary>
        /// <param name="property">The name of the property</param>
        protected void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// Invoked when the geometry (position, shape) has changed
        /// </summary>
        public event GeometryChangedEventHandler GeometryChanged;

        /// <summary>
        /// Invokes the <see cref="GeometryChanged"/> event and tells the model about the change
        /// </summary>
        protected void NotifyGeometryChanged()
        {
            GeometryChanged?.Invoke(this);
            ModelGeometry?.OnGeometryChanged(this);
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the BaseGeometry class with a new id taken from the layer's model
        /// </summary>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        protected BaseGeometry(Layer layer, string name)
            : this(layer.Model.GetFreeId(), layer, name)
        { }

        /// <summary>
        /// Initializes a new instance of the BaseGeometry class with a given id (used while loading)
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        protected BaseGeometry(ulong id, Layer layer, string name)
        {
            this.Id = id;
            this.name = name;
            this.Layer = layer;
            this.Color = new DerivedColor(layer.Color.Color, true);
            layer.Model.ReserveId(id);
        }

        #endregion

        #region Model

        /// <summary>
        /// Adds the geometry to the collections of its model (and links it to the geometry it references)
        /// </summary>
        /// <returns>True when the geometry has been added, False when it was already part of the model</returns>
        public bool AddToModel()
        {
            if (IsInModel)
                return false;
            var list = ModelGeometry.CollectionFor(this);
            if (!list.Contains(this))
                list.Add(this);
            return true;
        }

        /// <summary>
        /// Removes the geometry from the collections of its model (and unlinks it from the geometry it references)
        /// </summary>
        /// <returns>True when the geometry has been removed, False when it was not part of the model</returns>
        public bool RemoveFromModel()
        {
            if (!IsInModel)
                return false;
            ModelGeometry.CollectionFor(this).Remove(this);
            return true;
        }

        /// <summary>
        /// Called by the model when the geometry enters the model. Links the geometry to the geometry it references
        /// </summary>
        internal virtual void OnAddedToModel()
        {
            IsInModel = true;
            if (layer != null && !layer.Elements.Contains(this))
                layer.Elements.Add(this);
        }

        /// <summary>
        /// Called by the model when the geometry leaves the model. Unlinks the geometry from the geometry it references
        /// </summary>
        internal virtual void OnRemovedFromModel()
        {
            IsInModel = false;
            layer?.Elements.Remove(this);
        }

        /// <summary>
        /// Recalculates derived data (normals, orientations) and optionally notifies about the change
        /// </summary>
        /// <param name="notifyGeometryChanged">When True, the <see cref="GeometryChanged"/> event is invoked</param>
        /// <param name="propagate">When True, the geometry containing this geometry is made consistent as well</param>
        public virtual void MakeConsistent(bool notifyGeometryChanged = true, bool propagate = true)
        {
            if (notifyGeometryChanged)
                NotifyGeometryChanged();
            if (propagate)
                foreach (var parent in ContainingGeometry())
                    parent.MakeConsistent(notifyGeometryChanged, true);
        }

        /// <summary>
        /// Returns the geometry which directly contains this geometry (e.g. the edges of a vertex)
        /// </summary>
        /// <returns>The directly containing geometry</returns>
        internal abstract IEnumerable<BaseGeometry> ContainingGeometry();

        #endregion

        private void Color_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DerivedColor.Color))
                NotifyPropertyChanged(nameof(Color));
        }

        private void Layer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Layer.IsActuallyVisible))
                NotifyPropertyChanged(nameof(IsActuallyVisible));
            else if (e.PropertyName == nameof(Layer.Color) && color != null)
                color.Parent = layer.Color;
        }
    }
}
