using SIMULTAN.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Handler for events which report a set of geometry
    /// </summary>
    /// <param name="sender">The model data</param>
    /// <param name="geometries">The geometry concerned</param>
    public delegate void GeometryModelDataChangedEventHandler(object sender, IEnumerable<BaseGeometry> geometries);

    /// <summary>
    /// The geometry of a <see cref="GeometryModel"/>: layers, vertices, edges, loops, faces, volumes, polylines,
    /// proxies and geo-references. Keeps the links between geometries consistent and reports changes.
    /// </summary>
    public class GeometryModelData : INotifyPropertyChanged
    {
        #region Collections

        /// <summary>
        /// The root layers
        /// </summary>
        public ObservableCollection<Layer> Layers { get; } = new ObservableCollection<Layer>();
        /// <summary>
        /// All vertices
        /// </summary>
        public ObservableCollection<Vertex> Vertices { get; } = new ObservableCollection<Vertex>();
        /// <summary>
        /// All edges
        /// </summary>
        public ObservableCollection<Edge> Edges { get; } = new ObservableCollection<Edge>();
        /// <summary>
        /// All edge loops
        /// </summary>
        public ObservableCollection<EdgeLoop> EdgeLoops { get; } = new ObservableCollection<EdgeLoop>();
        /// <summary>
        /// All faces
        /// </summary>
        public ObservableCollection<Face> Faces { get; } = new ObservableCollection<Face>();
        /// <summary>
        /// All volumes
        /// </summary>
        public ObservableCollection<Volume> Volumes { get; } = new ObservableCollection<Volume>();
        /// <summary>
        /// All polylines
        /// </summary>
        public ObservableCollection<Polyline> Polylines { get; } = new ObservableCollection<Polyline>();
        /// <summary>
        /// All proxy geometries
        /// </summary>
        public ObservableCollection<ProxyGeometry> ProxyGeometries { get; } = new ObservableCollection<ProxyGeometry>();
        /// <summary>
        /// The geo-references of the model
        /// </summary>
        public ObservableCollection<GeoReference> GeoReferences { get; } = new ObservableCollection<GeoReference>();

        /// <summary>
        /// Enumerates all geometry of the model (vertices, edges, loops, polylines, faces, volumes, proxies)
        /// </summary>
        public IEnumerable<BaseGeometry> Geometries
        {
            get
            {
                return Vertices.Cast<BaseGeometry>().Concat(Edges).Concat(EdgeLoops).Concat(Polylines)
                    .Concat(Faces).Concat(Volumes).Concat(ProxyGeometries);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The model this data belongs to. Set by the <see cref="GeometryModel"/>
        /// </summary>
        public GeometryModel Model
        {
            get { return model; }
            internal set
            {
                model = value;
                NotifyPropertyChanged(nameof(Model));
            }
        }
        private GeometryModel model;

        /// <summary>
        /// The offset surfaces of the faces
        /// </summary>
        public OffsetModel OffsetModel { get; }

        /// <summary>
        /// Creates the timers used to delay updates. May be null
        /// </summary>
        public IDispatcherTimerFactory DispatcherTimerFactory { get; }

        /// <summary>
        /// False while a batch operation runs: changes are collected and handled in <see cref="EndBatchOperation"/>
        /// </summary>
        public bool HandleConsistency { get; private set; } = true;

        /// <summary>
        /// Sets the visibility of all layers and all geometry. Returns True when everything is visible
        /// </summary>
        public bool IsVisible
        {
            get { return Layers.All(x => x.IsVisible) && Geometries.All(x => x.IsVisible); }
            set
            {
                GeometryModelAlgorithms.SetAllVisibility(this, value);
                NotifyPropertyChanged(nameof(IsVisible));
            }
        }

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// Invoked when geometry has been added, removed or reconnected
        /// </summary>
        public event GeometryModelDataChangedEventHandler TopologyChanged;
        /// <summary>
        /// Invoked when the shape or position of geometry has changed
        /// </summary>
        public event GeometryModelDataChangedEventHandler GeometryChanged;
        /// <summary>
        /// Invoked after <see cref="EndBatchOperation"/> has handled the collected changes
        /// </summary>
        public event EventHandler BatchOperationFinished;

        #endregion

        private ulong nextId = 0;
        private int batchDepth = 0;
        private HashSet<BaseGeometry> batchTopology = new HashSet<BaseGeometry>();
        private HashSet<BaseGeometry> batchGeometry = new HashSet<BaseGeometry>();

        #region .CTOR

        /// <summary>
        /// Initializes a new, empty instance of the GeometryModelData class
        /// </summary>
        public GeometryModelData() : this(null)
        { }

        /// <summary>
        /// Initializes a new, empty instance of the GeometryModelData class
        /// </summary>
        /// <param name="dispatcherTimerFactory">Creates the timers used to delay updates. May be null</param>
        public GeometryModelData(IDispatcherTimerFactory dispatcherTimerFactory)
        {
            this.DispatcherTimerFactory = dispatcherTimerFactory;
            this.OffsetModel = new OffsetModel(this);

            Layers.CollectionChanged += Layers_CollectionChanged;
            foreach (var collection in new INotifyCollectionChanged[] { Vertices, Edges, EdgeLoops, Faces, Volumes, Polylines, ProxyGeometries })
                collection.CollectionChanged += Geometry_CollectionChanged;
        }

        #endregion

        #region Ids

        /// <summary>
        /// Returns an id which is not used by any geometry or layer of this model
        /// </summary>
        /// <returns>A free id</returns>
        internal ulong GetFreeId()
        {
            return nextId++;
        }

        /// <summary>
        /// Makes sure that <see cref="GetFreeId"/> does not return the id (used while loading)
        /// </summary>
        /// <param name="id">The used id</param>
        internal void ReserveId(ulong id)
        {
            if (id != ulong.MaxValue && id >= nextId)
                nextId = id + 1;
        }

        /// <summary>
        /// Returns the layer with the given id (searches nested layers as well)
        /// </summary>
        /// <param name="id">The id</param>
        /// <returns>The layer, or null when no layer has this id</returns>
        public Layer LayerFromId(ulong id)
        {
            return AllLayers(Layers).FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Returns the geometry with the given id
        /// </summary>
        /// <param name="id">The id</param>
        /// <returns>The geometry, or null when no geometry has this id</returns>
        public BaseGeometry GeometryFromId(ulong id)
        {
            return Geometries.FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Enumerates the layers and all their nested layers
        /// </summary>
        /// <param name="layers">The layers to start from</param>
        /// <returns>All layers</returns>
        internal static IEnumerable<Layer> AllLayers(IEnumerable<Layer> layers)
        {
            foreach (var layer in layers)
            {
                yield return layer;
                foreach (var child in AllLayers(layer.Layers))
                    yield return child;
            }
        }

        #endregion

        #region Batch operations

        /// <summary>
        /// Starts a batch operation: until <see cref="EndBatchOperation"/>, changes are collected instead of being handled
        /// one by one. Batch operations may be nested.
        /// </summary>
        public void StartBatchOperation()
        {
            batchDepth++;
            HandleConsistency = false;
        }

        /// <summary>
        /// Ends a batch operation. When the outermost batch ends, the changed geometry is made consistent,
        /// <see cref="TopologyChanged"/> and <see cref="GeometryChanged"/> are invoked with all collected geometry,
        /// followed by <see cref="BatchOperationFinished"/>
        /// </summary>
        public void EndBatchOperation()
        {
            if (batchDepth == 0)
                return;
            batchDepth--;
            if (batchDepth > 0)
                return;

            HandleConsistency = true;

            var topology = batchTopology.ToList();
            batchTopology.Clear();
            if (topology.Count > 0)
                TopologyChanged?.Invoke(this, topology);

            //Make changed geometry (and everything containing it) consistent
            var changed = GeometryModelAlgorithms.GetAllAffectedGeometries(batchGeometry.Where(x => x.IsInModel)).ToList();
            batchGeometry.Clear();
            foreach (var volume in changed.OfType<Volume>())
                volume.UpdateOrientations();
            foreach (var container in changed.OfType<BaseEdgeContainer>())
                container.UpdateOrientations();

            batchDepth++; //Collect the notifications of the consistency step
            HandleConsistency = false;
            foreach (var geo in changed)
                geo.MakeConsistent(true, false);
            batchDepth--;
            HandleConsistency = true;
            var notified = batchGeometry.ToList();
            batchGeometry.Clear();
            if (notified.Count > 0)
                GeometryChanged?.Invoke(this, notified);

            OffsetModel.OnGeometryChanged(changed.OfType<Face>());
            BatchOperationFinished?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Change handling

        /// <summary>
        /// Called when the shape of a geometry has changed
        /// </summary>
        /// <param name="geometry">The changed geometry</param>
        internal void OnGeometryChanged(BaseGeometry geometry)
        {
            if (!HandleConsistency)
                batchGeometry.Add(geometry);
            else
            {
                GeometryChanged?.Invoke(this, new BaseGeometry[] { geometry });
                if (geometry is Face face)
                    OffsetModel.OnGeometryChanged(new Face[] { face });
            }
        }

        /// <summary>
        /// Called when geometry has been added, removed or reconnected
        /// </summary>
        /// <param name="geometry">The geometry</param>
        internal void OnTopologyChanged(BaseGeometry geometry)
        {
            if (!HandleConsistency)
                batchTopology.Add(geometry);
            else
                TopologyChanged?.Invoke(this, new BaseGeometry[] { geometry });
        }

        /// <summary>
        /// Returns the collection of the model which stores geometry of the given type
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <returns>The collection</returns>
        internal IList CollectionFor(BaseGeometry geometry)
        {
            switch (geometry)
            {
                case Vertex _: return Vertices;
                case Edge _: return Edges;
                case EdgeLoop _: return EdgeLoops;
                case Polyline _: return Polylines;
                case Face _: return Faces;
                case Volume _: return Volumes;
                case ProxyGeometry _: return ProxyGeometries;
                default: throw new NotSupportedException("Unsupported geometry type");
            }
        }

        private void Geometry_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
                throw new NotSupportedException("Clearing a geometry collection is not supported");

            List<BaseGeometry> changed = new List<BaseGeometry>();
            if (e.OldItems != null)
                foreach (BaseGeometry geo in e.OldItems)
                {
                    geo.OnRemovedFromModel();
                    changed.Add(geo);
                }
            if (e.NewItems != null)
                foreach (BaseGeometry geo in e.NewItems)
                {
                    geo.OnAddedToModel();
                    changed.Add(geo);
                }

            if (!HandleConsistency)
                changed.ForEach(x => batchTopology.Add(x));
            else if (changed.Count > 0)
                TopologyChanged?.Invoke(this, changed);
        }

        private void Layers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                foreach (Layer layer in e.NewItems)
                    Layer.SetParent(layer, null);
        }

        /// <summary>
        /// Reports geometry which has been changed by an operation (e.g. a move) while the automatic handling was switched off:
        /// the geometry and everything containing it is made consistent and <see cref="GeometryChanged"/> is invoked once
        /// </summary>
        /// <param name="geometries">The changed geometry</param>
        public void OnOperationFinished(IEnumerable<BaseGeometry> geometries)
        {
            StartBatchOperation();
            foreach (var geometry in geometries.Where(x => x.IsInModel))
                batchGeometry.Add(geometry);
            EndBatchOperation();
        }

        /// <summary>
        /// Returns all geometry which is shown (<see cref="BaseGeometry.IsActuallyVisible"/>)
        /// </summary>
        /// <returns>The visible geometry</returns>
        public IEnumerable<BaseGeometry> GetAllVisibleGeometries()
        {
            return Geometries.Where(x => x.IsActuallyVisible);
        }

        #endregion

        /// <summary>
        /// Creates a deep copy of the model data. The copy uses the same ids, so geometry of the copy can be
        /// matched with the original by id
        /// </summary>
        /// <returns>The copy</returns>
        public GeometryModelData Clone()
        {
            GeometryModelData copy = new GeometryModelData(DispatcherTimerFactory);
            Dictionary<Layer, Layer> layers = new Dictionary<Layer, Layer>();

            Layer CopyLayer(Layer layer)
            {
                var newLayer = new Layer(layer.Id, copy, layer.Name) { Color = new DerivedColor(layer.Color), IsVisible = layer.IsVisible };
                layers.Add(layer, newLayer);
                foreach (var child in layer.Layers)
                    newLayer.Layers.Add(CopyLayer(child));
                return newLayer;
            }
            foreach (var layer in Layers)
                copy.Layers.Add(CopyLayer(layer));

            Dictionary<BaseGeometry, BaseGeometry> geometries = new Dictionary<BaseGeometry, BaseGeometry>();
            T Copy<T>(T source, T target) where T : BaseGeometry
            {
                target.Color = new DerivedColor(source.Color);
                target.IsVisible = source.IsVisible;
                geometries.Add(source, target);
                return target;
            }

            copy.StartBatchOperation();
            foreach (var v in Vertices)
                Copy(v, new Vertex(v.Id, layers[v.Layer], v.Name, v.Position));
            foreach (var e in Edges)
                Copy(e, new Edge(e.Id, layers[e.Layer], e.Name, e.Vertices.Select(x => (Vertex)geometries[x])));
            foreach (var l in EdgeLoops)
                Copy(l, new EdgeLoop(l.Id, layers[l.Layer], l.Name, l.Edges.Select(x => (Edge)geometries[x.Edge])));
            foreach (var p in Polylines)
                Copy(p, new Polyline(p.Id, layers[p.Layer], p.Name, p.Edges.Select(x => (Edge)geometries[x.Edge])));
            foreach (var f in Faces)
                Copy(f, new Face(f.Id, layers[f.Layer], f.Name, (EdgeLoop)geometries[f.Boundary], f.Orientation,
                    f.Holes.Select(x => (EdgeLoop)geometries[x])));
            foreach (var v in Volumes)
                Copy(v, new Volume(v.Id, layers[v.Layer], v.Name, v.Faces.Select(x => (Face)geometries[x.Face])));
            foreach (var p in ProxyGeometries)
                Copy(p, new ProxyGeometry(p.Id, layers[p.Layer], p.Name, (Vertex)geometries[p.Vertex])
                {
                    Size = p.Size,
                    Rotation = p.Rotation,
                    Positions = p.Positions.ToList(),
                    Normals = p.Normals.ToList(),
                    Indices = p.Indices.ToList(),
                });
            foreach (var g in GeoReferences)
                copy.GeoReferences.Add(new GeoReference((Vertex)geometries[g.Vertex], g.ReferencePoint));
            copy.EndBatchOperation();

            copy.nextId = nextId;
            return copy;
        }
    }
}
