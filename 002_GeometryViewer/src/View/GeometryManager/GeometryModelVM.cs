using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Geometry;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace GeometryViewer.View.GeometryManager
{
    /// <summary>
    /// A geometry model in the layer tree of the geometry manager. Its children are the top level layers of the model and
    /// the models linked into it
    /// </summary>
    public class GeometryModelVM : BaseLayerListVM
    {
        private GeometrySelectionModel selectionModel;
        /// <summary>
        /// The files of the models above this one, so that models linking each other are not shown endlessly
        /// </summary>
        private HashSet<ResourceFileEntry> visitedFiles;

        /// <summary>
        /// The geometry model
        /// </summary>
        public GeometryModel Model { get; }

        /// <summary>
        /// The model this model is linked into, or null for the root model
        /// </summary>
        public GeometryModel ParentModel { get; }

        /// <summary>
        /// True when this model is linked into another model
        /// </summary>
        public bool IsLinked { get; }

        /// <summary>
        /// The top level layers of the model
        /// </summary>
        public ObservableCollection<LayerVM> Layers { get; } = new ObservableCollection<LayerVM>();

        /// <summary>
        /// The models linked into this model
        /// </summary>
        public ObservableCollection<GeometryModelVM> ChildModels { get; } = new ObservableCollection<GeometryModelVM>();

        /// <summary>
        /// The name of the model
        /// </summary>
        public string Title => Model.Name;

        /// <inheritdoc />
        public override IEnumerable Children => Layers.Cast<BaseLayerListVM>().Concat(ChildModels).ToList();

        /// <summary>
        /// Initializes a new instance of the GeometryModelVM class
        /// </summary>
        /// <param name="model">The geometry model</param>
        /// <param name="parentModel">The model this model is linked into, or null for the root model</param>
        /// <param name="parentVM">The geometry manager view model</param>
        /// <param name="selectionModel">The selection model of the viewer</param>
        /// <param name="visitedFiles">The files of the models above this one (including the root model)</param>
        /// <param name="isLinked">True when this model is linked into another model</param>
        public GeometryModelVM(GeometryModel model, GeometryModel parentModel, GeometryManagerVM parentVM, GeometrySelectionModel selectionModel,
            HashSet<ResourceFileEntry> visitedFiles, bool isLinked)
            : base(parentVM)
        {
            this.Model = model;
            this.ParentModel = parentModel;
            this.selectionModel = selectionModel;
            this.visitedFiles = visitedFiles;
            this.IsLinked = isLinked;
            this.IsExpanded = true;

            this.Model.PropertyChanged += this.Model_PropertyChanged;
            this.Model.Replaced += this.Model_Replaced;
            this.Model.LinkedModels.CollectionChanged += this.LinkedModels_CollectionChanged;

            AttachGeometry(this.Model.Geometry);
            LoadLayers();
            LoadChildModels();
        }

        private void LoadLayers()
        {
            foreach (var layer in Layers)
                layer.Dispose();
            Layers.Clear();

            var geometry = Model.Geometry;
            if (geometry != null)
            {
                for (int i = 0; i < geometry.Layers.Count; i++)
                    Layers.Add(new LayerVM(geometry.Layers[i], ParentVM, selectionModel, i));
            }
            NotifyPropertyChanged(nameof(Children));
        }

        private void LoadChildModels()
        {
            foreach (var child in ChildModels)
                child.Dispose();
            ChildModels.Clear();

            foreach (var linked in Model.LinkedModels)
            {
                if (linked.File != null && visitedFiles.Contains(linked.File))
                    continue;

                var files = new HashSet<ResourceFileEntry>(visitedFiles);
                if (linked.File != null)
                    files.Add(linked.File);
                ChildModels.Add(new GeometryModelVM(linked, Model, ParentVM, selectionModel, files, true));
            }
            NotifyPropertyChanged(nameof(Children));
        }

        private void AttachGeometry(GeometryModelData geometry)
        {
            if (geometry != null)
                geometry.Layers.CollectionChanged += this.Layers_CollectionChanged;
        }

        private void DetachGeometry(GeometryModelData geometry)
        {
            if (geometry != null)
                geometry.Layers.CollectionChanged -= this.Layers_CollectionChanged;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(GeometryModel.Name))
                NotifyPropertyChanged(nameof(Title));
        }

        private void Model_Replaced(object sender, GeometryModelReplacedEventArgs e)
        {
            DetachGeometry(e.OldGeometry);
            AttachGeometry(e.NewGeometry);
            LoadLayers();
        }

        private void Layers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            LoadLayers();
        }

        private void LinkedModels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            LoadChildModels();
        }

        /// <inheritdoc />
        public override void GetSelectedChildren(IList<BaseLayerListVM> resultList)
        {
            if (IsSelected) { resultList.Add(this); }
            foreach (var layer in Layers)
                layer.GetSelectedChildren(resultList);
            foreach (var child in ChildModels)
                child.GetSelectedChildren(resultList);
        }

        /// <inheritdoc />
        public override (object sourceObject, DragDropEffects dropEffect, string format) AcceptsDrop(IDataObject data)
        {
            // Layers dropped onto a model become top level layers of that model
            if (data.GetDataPresent(typeof(List<Layer>)))
            {
                foreach (Layer dropLayer in data.GetData(typeof(List<Layer>)) as List<Layer>)
                {
                    if (!ParentVM.CanMoveLayer(dropLayer, this))
                    { return (null, DragDropEffects.None, null); }
                }

                return (this, DragDropEffects.Move, null);
            }

            return (null, DragDropEffects.None, null);
        }

        /// <inheritdoc />
        public override void Drop(IDataObject data, DragDropEffects effect, DropMode dropMode)
        {
            if (effect == DragDropEffects.Move && data.GetDataPresent(typeof(List<Layer>)))
            {
                var layers = data.GetData(typeof(List<Layer>)) as List<Layer>;
                ParentVM.MoveLayer(layers, this, DropMode.Reparent);
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool isDisposing)
        {
            if (!IsDisposed)
            {
                this.Model.PropertyChanged -= this.Model_PropertyChanged;
                this.Model.Replaced -= this.Model_Replaced;
                this.Model.LinkedModels.CollectionChanged -= this.LinkedModels_CollectionChanged;
                DetachGeometry(this.Model.Geometry);

                foreach (var layer in Layers)
                    layer.Dispose();
                foreach (var child in ChildModels)
                    child.Dispose();
            }

            base.Dispose(isDisposing);
        }
    }
}
