/*
 * Backs a dock panel that shows the project's geometry models and their layers as a tree, plus a
 * sorted, filtered list of the geometries in one chosen layer. The tree is rebuilt from the main
 * window's root model in OnLayersChanged, and tree selection flows through OnSelectionChanges into
 * SelectedLayers. The last selected layer then drives the geometry list, which follows that
 * layer's element collection and the user's list settings. Selection is mirrored both ways with
 * the shared GeometrySelectionModel, and a flag stops the two directions from feeding back into
 * each other. Adding, deleting, moving and linking all register undo items with the
 * UndoRedoManager instead of changing the data directly.
 */
using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.Assets;
using SIMULTAN.Serializer;
using SIMULTAN.UI;
using SIMULTAN.UI.Collections;
using SIMULTAN.UI.Communication;
using SIMULTAN.UI.Comparer;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using MessageType = SIMULTAN.UI.Communication.MessageType;
using SIMULTAN.Utils;
using SIMULTAN.Utils.UndoRedo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Data;
using SIMULTAN.UI.Debugging;
using SIMULTAN.Serializer.SimGeo;
using GeometryViewer.Model;
using SIMULTAN.UI.UndoRedo;
using System.Windows.Input;

namespace GeometryViewer.View.GeometryManager
{
    public class GeometryManagerVM : BaseDockWidgetVM
    {
        /// <summary>
        /// Shared geometry selection; its SelectionChanged event is subscribed in the constructor
        /// and released in Dispose.
        /// </summary>
        private GeometrySelectionModel selectionModel;

        /// <summary>
        /// Current filters and highlight pattern, kept so that view models built later (tree
        /// rebuilds, new geometry entries) can be filtered the same way.
        /// </summary>
        private IFilter layersFilter;
        private IFilter geometriesFilter;
        private Regex highlightRegex;

        private MainWindowVM parentVM;

        /// <summary>
        /// Layer whose elements fill Geometries; this instance is subscribed to its
        /// Elements.CollectionChanged for as long as it stays selected.
        /// </summary>
        private Layer selectedLayer;

        /// <summary>
        /// True only while SelectionModel_SelectionChanged is copying selection into the list, so
        /// that OnGeometriesSelectionChanged does not push that partial state back.
        /// </summary>
        private bool isSelectionChanging;
        public UserSettings UserSettings => UserSettings.Instance;

        /// <summary>
        /// Maps each data layer to its tree view model; OnLayersChanged uses it to carry expansion
        /// state over a rebuild, and OnAddLayer uses it to start editing or expand nodes.
        /// </summary>
        public Dictionary<Layer, LayerVM> LayerLookup { get; private set; }

        public UndoRedoManager UndoManager { get; private set; }

        /// <summary>
        /// Top-level tree nodes; OnLayersChanged fills it with one node built from the main
        /// window's root model.
        /// </summary>
        public List<GeometryModelVM> RootModel { get; private set; }
        public BulkObservableCollection<BaseGeometryVM> Geometries { get; private set; }
        public ICollectionView GeometriesView { get; private set; }

        public List<BaseLayerListVM> SelectedLayers { get; private set; }

        public MainWindowVM ParentVM => parentVM;

        public LCommand AddLayerCommand { get; private set; }

        public LCommand DeleteCommand { get; private set; }

        public ICommand ShowAllCommand { get; private set; }

        public ICommand HideAllCommand { get; private set; }

        public ICommand LinkGeometryModelCommand { get; private set; }

        public ICommand LinkNetworkCommand => parentVM.HomeRibbonVM.LinkNetworkCommand;

        public GeometryManagerVM(MainWindowVM parentVM, UndoRedoManager undoManager, GeometrySelectionModel selectionModel)
            : base("GeometryManager", parentVM.ServiceProvider)
        {
            UndoManager = undoManager;
            base.Title = Lang.GEO_MANAGER_TITLE;
            LayerLookup = new Dictionary<Layer, LayerVM>();
            RootModel = new List<GeometryModelVM>();
            this.selectionModel = selectionModel;
            this.selectionModel.SelectionChanged += SelectionModel_SelectionChanged;

            this.parentVM = parentVM;
            SelectedLayers = new List<BaseLayerListVM>();
            Geometries = new BulkObservableCollection<BaseGeometryVM>();
            // The list is sorted by geometry type first and by name second, and live sorting
            // re-sorts entries when those values change.
            GeometriesView = new ListCollectionView(Geometries)
            {
                CustomSort = new GeometriesComparer(),
                IsLiveSorting = true
            };
            // An item is hidden only when it is a geometry view model, a layers filter is set and
            // its IsMatch is false; with no layers filter set, every entry passes.
            GeometriesView.Filter = delegate(object x)
            {
                BaseGeometryVM baseGeometryVM = x as BaseGeometryVM;
                return baseGeometryVM == null || layersFilter == null || baseGeometryVM.IsMatch;
            };
            // Enabled only when exactly one tree node is selected and its model grants
            // CreateLayer, whether that node is a layer or a whole model.
            AddLayerCommand = new LCommand(delegate
            {
                OnAddLayer();
            }, delegate
            {
                return SelectedLayers.Count == 1 && ((SelectedLayers.First() is LayerVM && ((LayerVM)SelectedLayers.First()).Layer.Model.Model.Permissions.LayerPermissions.HasFlag(LayerOperationPermissions.CreateLayer)) || (SelectedLayers.First() is GeometryModelVM && ((GeometryModelVM)SelectedLayers.First()).Model.Permissions.LayerPermissions.HasFlag(LayerOperationPermissions.CreateLayer)));
            });
            // Enabled when any selected node can be removed: a layer whose model grants
            // DeleteLayer, as long as at least one top-level layer of the first root node stays
            // unselected, or a linked model other than the root model, when the root model allows
            // unlinking.
            DeleteCommand = new LCommand(delegate
            {
                OnDelete();
            }, (object x) => SelectedLayers.Count > 0 && SelectedLayers.Any((BaseLayerListVM vm) => (vm is LayerVM && ((LayerVM)vm).Layer.Model.Model.Permissions.LayerPermissions.HasFlag(LayerOperationPermissions.DeleteLayer) && RootModel.First().Layers.Count > Enumerable.Count(RootModel.First().Layers, (LayerVM y) => SelectedLayers.Contains(y))) || (vm is GeometryModelVM && (((GeometryModelVM)vm).ParentModel != null || ((GeometryModelVM)vm).Model != parentVM.RootModel) && ParentVM.RootModel.Permissions.ModelPermissions.HasFlag(GeometryModelOperationPermissions.AllowUnlinkExternalModels))));
            ShowAllCommand = new LCommand(delegate
            {
                SetAllVisibility(isVisible: true);
            });
            HideAllCommand = new LCommand(delegate
            {
                SetAllVisibility(isVisible: false);
            });
            LinkGeometryModelCommand = new LCommand(delegate
            {
                OnLinkGeometryModel();
            }, delegate
            {
                return parentVM.RootModel.Permissions.ModelPermissions.HasFlag(GeometryModelOperationPermissions.AllowLinkExternalModels);
            });
            UserSettings.PropertyChanged += UserSettings_PropertyChanged;
            // Builds the initial tree; this needs the lookup, the lists and the commands above to
            // exist already.
            OnLayersChanged();
        }

        private void UserSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "GeometryListShowVertices":
                case "GeometryListShowEdges":
                case "GeometryListShowFaces":
                case "GeometryListShowVolumes":
                case "GeometryListShowProxyGeometries":
                case "GeometryListShowPolyLines":
                case "GeometryListShowEdgeLoops":
                    // The visible geometry types changed, so the list for the selected layer is
                    // rebuilt from scratch with notifications suppressed; disposing the old
                    // entries first releases them before they are dropped.
                    if (selectedLayer != null)
                    {
                        Geometries.SuppressNotification = true;
                        Geometries.ForEach((BaseGeometryVM x) => x.Dispose());
                        Geometries.Clear();
                        foreach (BaseGeometry element in selectedLayer.Elements)
                        {
                            AddGeometryVM(element);
                        }
                        Geometries.SuppressNotification = false;
                    }
                    break;
            }
        }

        private void SelectionModel_SelectionChanged(object sender, GeometrySelectionModel.SelectionChangedEventArgs args)
        {
            // While this flag is set, IsSelected changes that are made here are not written back
            // to the selection model.
            isSelectionChanging = true;
            if (args.Added != null)
            {
                foreach (BaseGeometry geometry in args.Added)
                {
                    // Geometries missing from the list are skipped, because the list only shows
                    // one layer and only the enabled geometry types.
                    BaseGeometryVM baseGeometryVM = Geometries.FirstOrDefault((BaseGeometryVM x) => x.Geometry == geometry);
                    if (baseGeometryVM != null)
                    {
                        baseGeometryVM.IsSelected = true;
                    }
                }
            }
            if (args.Removed != null)
            {
                foreach (BaseGeometry removedGeometry in args.Removed)
                {
                    BaseGeometryVM removedGeometryVM = Geometries.FirstOrDefault((BaseGeometryVM x) => x.Geometry == removedGeometry);
                    if (removedGeometryVM != null)
                    {
                        removedGeometryVM.IsSelected = false;
                    }
                }
            }
            isSelectionChanging = false;
        }

        public void OnGeometriesSelectionChanged()
        {
            // Sends every geometry whose list entry is selected to the selection model at once,
            // unless the change came from the selection model itself.
            if (!isSelectionChanging)
            {
                IEnumerable<BaseGeometry> geometries = from x in Geometries
                    where x.IsSelected
                    select x.Geometry;
                selectionModel.Select(geometries, true);
            }
        }

        internal void OnSelectionChanges(SIMULTAN.UI.Controls.FastTreeView.MultiSelectionChangedReason reason)
        {
            // Rebuilds the selection snapshot from the tree, then updates the geometry list and
            // the command states from it.
            SelectedLayers = GetSelectedVMs().ToList();
            SelectedLayers_CollectionChanged();
        }

        private IList<BaseLayerListVM> GetSelectedVMs()
        {
            List<BaseLayerListVM> resultList = new List<BaseLayerListVM>();
            // Each model node adds its selected descendants to the shared result list.
            RootModel.ForEach(delegate(GeometryModelVM x)
            {
                x.GetSelectedChildren(resultList);
            });
            return resultList;
        }

        public void OnLayersChanged()
        {
            // Disposes and drops the whole tree; a copy of the old lookup is kept so expansion
            // state can survive the rebuild.
            RootModel.ForEach(delegate(GeometryModelVM x)
            {
                x.Dispose();
            });
            RootModel.Clear();
            Dictionary<Layer, LayerVM> oldMapping = new Dictionary<Layer, LayerVM>(LayerLookup);
            LayerLookup.Clear();
            AddModel(parentVM.RootModel, null);
            // Filters and highlighting are applied again because the new view models start
            // unfiltered.
            SetFilter();
            // Expansion is restored only for layers that existed before; the old and new view
            // models are matched by their Layer key, so new layers keep their default state.
            foreach (KeyValuePair<Layer, LayerVM> mapping in LayerLookup)
            {
                if (oldMapping.TryGetValue(mapping.Key, out var value))
                {
                    mapping.Value.IsExpanded = value.IsExpanded;
                }
            }
        }

        private void AddModel(GeometryModel model, GeometryModel parentModel)
        {
            // The set handed to the new node holds only the root model's file.
            RootModel.Add(new GeometryModelVM(model, parentModel, this, selectionModel, new HashSet<ResourceFileEntry> { ParentVM.RootModel.File }, false));
        }

        /// <summary>
        /// Stores the new filters, then reapplies them to the tree and to the geometry list.
        /// </summary>
        public void SetFilter(IFilter layersFilter, IFilter geometriesFilter, Regex highlightRegex)
        {
            this.layersFilter = layersFilter;
            this.geometriesFilter = geometriesFilter;
            this.highlightRegex = highlightRegex;
            SetFilter();
        }

        private void SetFilter()
        {
            // The tree uses the layers filter and the list entries use the geometries filter, and
            // both use the same highlight pattern.
            RootModel.ForEach(delegate(GeometryModelVM x)
            {
                x.Filter(layersFilter, highlightRegex);
            });
            Geometries.ForEach(delegate(BaseGeometryVM x)
            {
                x.Filter(geometriesFilter, highlightRegex);
            });
            // Refresh is needed because the view filter reads IsMatch, and changing it does not
            // re-filter the view by itself.
            GeometriesView.Refresh();
        }

        /// <summary>
        /// Searches every layer of the model at any depth, so new layer names stay unique across
        /// the whole model and not just among siblings.
        /// </summary>
        private bool LayerNameAlreadyUsed(string name, GeometryModelData m)
        {
            return m.Layers.Any((Layer x) => LayerNameAlreadyUsed(name, x));
        }

        private bool LayerNameAlreadyUsed(string name, Layer l)
        {
            if (l.Name == name)
            {
                return true;
            }
            return l.Layers.Any((Layer x) => LayerNameAlreadyUsed(name, x));
        }

        private void DeleteSelectedLayer(ObservableCollection<LayerVM> layers, List<IUndoItem> undoItems)
        {
            // Depth-first: a selected layer is deleted with its content and its children are not
            // visited; an unselected layer is searched for selected descendants. After a deletion,
            // i is stepped back so the same index is checked again, because the next sibling moves
            // into it once the removed layer's entry leaves the collection.
            for (int i = 0; i < layers.Count; i++)
            {
                if (layers[i].IsSelected)
                {
                    undoItems.AddRange(LayerAlgorithms.DeleteLayerAndContent(layers[i].Layer));
                    i--;
                }
                else
                {
                    DeleteSelectedLayer(layers[i].Layers, undoItems);
                }
            }
        }

        private void DeleteSelectedLinkedModel(ObservableCollection<GeometryModelVM> models, List<IUndoItem> undoItems)
        {
            // Without the unlink permission nothing is collected, so no linked model can be
            // removed.
            if (!parentVM.RootModel.Permissions.ModelPermissions.HasFlag(GeometryModelOperationPermissions.AllowUnlinkExternalModels))
            {
                return;
            }
            for (int i = 0; i < models.Count; i++)
            {
                // A selected linked model is unlinked from its parent's LinkedModels as one undo
                // item, and its children are not searched; otherwise the search goes down into its
                // child models.
                if (models[i].IsSelected && (models[i].ParentModel != null || models[i].Model != parentVM.RootModel))
                {
                    undoItems.Add(CollectionUndoItem.Remove(models[i].ParentModel.LinkedModels, models[i].Model));
                }
                else
                {
                    DeleteSelectedLinkedModel(models[i].ChildModels, undoItems);
                }
            }
        }

        private void DeleteSelected(List<IUndoItem> undoItems)
        {
            // For each root node, linked-model removals go straight into the outer list, while
            // layer deletions for that model are packed into one batch item bound to the model's
            // geometry data.
            for (int i = 0; i < RootModel.Count; i++)
            {
                GeometryModelVM geometryModelVM = RootModel[i];
                if (parentVM.RootModel.Permissions.ModelPermissions.HasFlag(GeometryModelOperationPermissions.AllowUnlinkExternalModels))
                {
                    DeleteSelectedLinkedModel(geometryModelVM.ChildModels, undoItems);
                }
                if (geometryModelVM.Model.Permissions.LayerPermissions.HasFlag(LayerOperationPermissions.DeleteLayer))
                {
                    List<IUndoItem> list = new List<IUndoItem>();
                    DeleteSelectedLayer(geometryModelVM.Layers, list);
                    // An empty batch is not registered, so models with no selected layers add
                    // nothing.
                    if (list.Count > 0)
                    {
                        undoItems.Add(new BatchOperationGroupUndoItem(geometryModelVM.Model.Geometry, list));
                    }
                }
            }
        }

        private void OnSelectedLayerChanged(Layer layer)
        {
            // Unsubscribing from the previous layer first stops its element changes from editing
            // the list after another layer has been chosen.
            if (selectedLayer != null)
            {
                selectedLayer.Elements.CollectionChanged -= SelectedLayer_Geometry_CollectionChanged;
            }
            // Notifications are suppressed during the bulk rebuild and turned back on at the end,
            // so the view receives one update.
            Geometries.SuppressNotification = true;
            Geometries.ForEach(delegate(BaseGeometryVM x)
            {
                x.Dispose();
            });
            Geometries.Clear();
            selectedLayer = layer;
            // A null layer leaves the list empty and subscribes to nothing.
            if (layer != null)
            {
                layer.Elements.CollectionChanged += SelectedLayer_Geometry_CollectionChanged;
                foreach (BaseGeometry element in layer.Elements)
                {
                    AddGeometryVM(element);
                }
            }
            Geometries.SuppressNotification = false;
        }

        private bool ShouldShowGeometry(BaseGeometry geo)
        {
            // Each geometry type has its own user setting; types not matched below are never
            // shown.
            if (geo is Vertex && UserSettings.GeometryListShowVertices)
            {
                return true;
            }
            if (geo is Edge && UserSettings.GeometryListShowEdges)
            {
                return true;
            }
            if (geo is Face && UserSettings.GeometryListShowFaces)
            {
                return true;
            }
            if (geo is Volume && UserSettings.GeometryListShowVolumes)
            {
                return true;
            }
            if (geo is ProxyGeometry && UserSettings.GeometryListShowProxyGeometries)
            {
                return true;
            }
            if (geo is Polyline && UserSettings.GeometryListShowPolyLines)
            {
                return true;
            }
            // Edge loops also need the debugging manager's debug info switched on.
            return geo is EdgeLoop && UserSettings.GeometryListShowEdgeLoops && DebuggingManager.Instance.ShowDebugInfo;
        }

        private void SelectedLayer_Geometry_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Keeps the list in step with the selected layer's elements: added elements get
            // entries through the usual visibility and filter checks, and removed or reset ones
            // have their entries disposed before they are taken out.
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (object newItem in e.NewItems)
                    {
                        AddGeometryVM((BaseGeometry)newItem);
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    // Entries are disposed before removal because RemoveWhere only takes them out
                    // of the collection.
                    Geometries.Where((BaseGeometryVM x) => e.OldItems.Contains(x.Geometry)).ForEach(delegate(BaseGeometryVM x)
                    {
                        x.Dispose();
                    });
                    foreach (object item in e.OldItems)
                    {
                        Geometries.RemoveWhere((BaseGeometryVM x) => x.Geometry == item);
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    Geometries.ForEach(delegate(BaseGeometryVM x)
                    {
                        x.Dispose();
                    });
                    Geometries.Clear();
                    break;
                default:
                    // Move and Replace changes are not handled and end in an exception.
                    throw new NotImplementedException("\"I did something wrong\", ~~XY, 27.05.2020");
            }
        }

        private void AddGeometryVM(BaseGeometry g)
        {
            // An entry is created only when its type is enabled in the user settings and it
            // matches the geometries filter.
            if (ShouldShowGeometry(g) && BaseGeometryVM.IsFilterMatch(g, geometriesFilter))
            {
                BaseGeometryVM baseGeometryVM = new BaseGeometryVM(g, this);
                Geometries.Add(baseGeometryVM);
                // A new entry copies the geometry's current selection state, so a selection made
                // elsewhere shows up when the layer is opened.
                if (selectionModel.IsSelected(g))
                {
                    baseGeometryVM.IsSelected = true;
                }
            }
        }

        private void OnAddLayer()
        {
            GeometryModelData model = null;
            Layer parentLayer = null;
            // Runs only when exactly one tree node is selected, the same rule as the command's
            // can-execute check.
            if (SelectedLayers.Count != 1)
            {
                return;
            }
            // A selected model gets a new top-level layer, and a selected layer gets a new child
            // layer in its own model.
            if (SelectedLayers[0] is GeometryModelVM)
            {
                model = ((GeometryModelVM)SelectedLayers[0]).Model.Geometry;
            }
            else if (SelectedLayers[0] is LayerVM)
            {
                parentLayer = ((LayerVM)SelectedLayers[0]).Layer;
                model = parentLayer.Model;
            }
            if (model == null || !model.Model.Permissions.LayerPermissions.HasFlag(LayerOperationPermissions.CreateLayer))
            {
                return;
            }
            // Picks the first unused number; for example, if "New Layer 1" and "New Layer 2" exist
            // anywhere in the model, i ends at 3.
            string text = "New Layer {0}";
            int i = 1;
            while (LayerNameAlreadyUsed(string.Format(text, i), model))
            {
                i++;
            }
            Layer layer = new Layer(model, string.Format(text, i));
            // Adding the layer through the undo manager both inserts it and makes the insertion
            // undoable.
            if (parentLayer != null)
            {
                UndoManager.Register(CollectionUndoItem.Add(parentLayer.Layers, layer));
            }
            else
            {
                UndoManager.Register(CollectionUndoItem.Add(model.Layers, layer));
            }
            // If registering the add already created a view model for the new layer, it is put
            // into name-editing mode at once.
            if (LayerLookup.ContainsKey(layer))
            {
                LayerLookup[layer].IsEditing = true;
            }
            // The parent is expanded so the new child is visible in the tree.
            if (parentLayer != null)
            {
                LayerLookup[parentLayer].IsExpanded = true;
            }
            // A child layer takes its parent's colour, and this is set after the add has been
            // registered.
            if (parentLayer != null)
            {
                layer.Color.Color = parentLayer.Color.Color;
            }
        }

        private void OnDelete()
        {
            // All deletions go into one group, so a single undo restores every removed layer and
            // linked model; nothing is registered when nothing was deleted.
            List<IUndoItem> list = new List<IUndoItem>();
            DeleteSelected(list);
            if (list.Count > 0)
            {
                UndoManager.Register(new GroupUndoItem(list));
            }
        }

        private void OnShowAll()
        {
            foreach (GeometryModel model in parentVM.Models)
            {
                foreach (Layer layer in model.Geometry.Layers)
                {
                    layer.IsVisible = true;
                }
                model.Geometry.IsVisible = true;
                model.Geometry.Geometries.ForEach(delegate(BaseGeometry x)
                {
                    x.IsVisible = true;
                });
            }
        }

        /// <summary>
        /// Applies the visibility to every model of the main window through the geometry model
        /// algorithms.
        /// </summary>
        private void SetAllVisibility(bool isVisible)
        {
            foreach (GeometryModel model in parentVM.Models)
            {
                GeometryModelAlgorithms.SetAllVisibility(model.Geometry, isVisible);
            }
        }

        private void OnLinkGeometryModel()
        {
            // The same permission is checked here as in the command's can-execute check.
            if (!parentVM.RootModel.Permissions.ModelPermissions.HasFlag(GeometryModelOperationPermissions.AllowLinkExternalModels))
            {
                return;
            }
            ResourceFileEntry resourceFileEntry = ServiceProvider.GetService<IProjectService>().OpenFile(Lang.GEO_LINK_GEOMETRY_OFD_TITLE, $"{Lang.GEO_GEOMETRY_FILES} ({Lang.GEO_GEOMETRY_FILES_FILTER})|{Lang.GEO_GEOMETRY_FILES_FILTER}|{Lang.GEO_ALL_FILES} ({"*.*"})|{"*.*"}", ParentVM.MainWindow);
            // Nothing happens when the dialog is cancelled or the chosen file does not exist.
            if (resourceFileEntry != null && resourceFileEntry.Exists)
            {
                FileInfo fileInfo = new FileInfo(resourceFileEntry.CurrentFullPath);
                // The file is registered as a project resource only if it is not one already, and
                // the resource entry is then fetched from the asset manager either way.
                if (!parentVM.ProjectData.AssetManager.ResourceFileEntryExists(fileInfo))
                {
                    parentVM.ProjectData.AssetManager.AddResourceEntry(fileInfo);
                }
                ResourceFileEntry resource = parentVM.ProjectData.AssetManager.GetResource(fileInfo);
                // A file that is already open as one of the models is rejected with an error
                // message, compared by full path.
                if (parentVM.Models.Any((GeometryModel x) => x.File.CurrentFullPath == fileInfo.FullName))
                {
                    CommunicationProvider.Instance.ShowMessage(Lang.GEO_MODEL_ALREADY_LINKED, MessageType.Error);
                    return;
                }
                List<SimGeoIOError> list = new List<SimGeoIOError>();
                // Load problems are collected in the list and each one is shown as a translated
                // error message; the loaded model is still linked afterwards.
                GeometryModel geometryModel = SimGeoIO.Load(resource, parentVM.ProjectData, list);
                foreach (SimGeoIOError item in list)
                {
                    CommunicationProvider.Instance.ShowMessage(string.Format(SimGeoErrorReasonTranslation.Translation[item.Reason], item.Data), MessageType.Error);
                }
                // Linking is done through the undo manager so it can be undone.
                UndoManager.Register(CollectionUndoItem.Add(parentVM.RootModel.LinkedModels, geometryModel));
            }
        }

        private void SelectedLayers_CollectionChanged()
        {
            // When several layers are selected, the last one in the selection list decides which
            // layer's geometries are shown; selecting only model nodes clears the list.
            LayerVM layerVM = (LayerVM)SelectedLayers.LastOrDefault((BaseLayerListVM x) => x is LayerVM);
            if (layerVM == null)
            {
                OnSelectedLayerChanged(null);
            }
            else
            {
                OnSelectedLayerChanged(layerVM.Layer);
            }
            // Both commands depend on SelectedLayers, so their can-execute state is refreshed
            // here.
            DeleteCommand.RaiseExecuteChanged();
            AddLayerCommand.RaiseExecuteChanged();
        }

        public void MoveLayer(List<Layer> layers, object dropTarget, BaseLayerListVM.DropMode dropMode)
        {
            if (layers == null || dropTarget == null)
            {
                return;
            }
            // Reparent uses the dropped-on layer as the new parent; a drop on a model node leaves
            // it null, which means top level.
            Layer targetLayer = null;
            if (dropTarget is LayerVM targetVM)
            {
                targetLayer = targetVM.Layer;
            }
            List<IUndoItem> list = new List<IUndoItem>();
            foreach (Layer layer in layers)
            {
                int oldPos;
                int newPos;
                switch (dropMode)
                {
                    case BaseLayerListVM.DropMode.Reparent:
                        list.Add(new LayerMoveUndoItem(layer, layer.Parent, targetLayer));
                        break;
                    case BaseLayerListVM.DropMode.Before:
                        // The old position is taken from the parent layer's list, or from the
                        // model's top-level list when the layer has no parent.
                        oldPos = ((layer.Parent != null) ? layer.Parent.Layers.IndexOf(layer) : layer.Model.Layers.IndexOf(layer));
                        newPos = 0;
                        // Before: the layer is placed at the target's current index among the
                        // target's siblings. On a model node, the target and index stay null and
                        // 0, so the layer goes first at top level.
                        if (dropTarget is LayerVM beforeVM)
                        {
                            if (beforeVM.Layer.Parent != null)
                            {
                                targetLayer = beforeVM.Layer.Parent;
                                newPos = targetLayer.Layers.IndexOf(beforeVM.Layer);
                            }
                            else
                            {
                                targetLayer = null;
                                newPos = beforeVM.Layer.Model.Layers.IndexOf(beforeVM.Layer);
                            }
                        }
                        list.Add(new LayerReorderUndoItem(layer, layer.Parent, oldPos, targetLayer, newPos));
                        break;
                    case BaseLayerListVM.DropMode.After:
                        oldPos = ((layer.Parent != null) ? layer.Parent.Layers.IndexOf(layer) : layer.Model.Layers.IndexOf(layer));
                        newPos = 0;
                        if (dropTarget is LayerVM afterVM)
                        {
                            if (afterVM.Layer.Parent != null)
                            {
                                targetLayer = afterVM.Layer.Parent;
                                // After: one past the target's index; for example, a target at
                                // index 2 gives newPos 3.
                                newPos = targetLayer.Layers.IndexOf(afterVM.Layer) + 1;
                            }
                            else
                            {
                                targetLayer = null;
                                newPos = afterVM.Layer.Model.Layers.IndexOf(afterVM.Layer) + 1;
                            }
                        }
                        list.Add(new LayerReorderUndoItem(layer, layer.Parent, oldPos, targetLayer, newPos));
                        break;
                }
            }
            // Items are applied in descending order of old position, so removing a layer never
            // moves a sibling that is still waiting to move; for layers at 5 and 2, 5 moves first
            // and index 2 stays valid. Reparent items sort as -1 and run last.
            list = (from x in list
                orderby x is LayerReorderUndoItem ? ((LayerReorderUndoItem)x).OldPos : (-1) descending
                select x).ToList();
            // All moves of one drop form one group, so a single undo reverts them.
            UndoManager.Register(new GroupUndoItem(list));
        }

        public bool CanDragLayers()
        {
            // Any selected layer whose model lacks ChangeParent blocks the drag, and the drag also
            // needs at least one selected layer; model nodes are ignored.
            foreach (LayerVM item in SelectedLayers.Where((BaseLayerListVM x) => x is LayerVM))
            {
                if (!item.Layer.Model.Model.Permissions.LayerPermissions.HasFlag(LayerOperationPermissions.ChangeParent))
                {
                    return false;
                }
            }
            return Enumerable.Count(SelectedLayers, (BaseLayerListVM x) => x is LayerVM) > 0;
        }

        public bool CanMoveLayer(Layer layer, object dropTarget)
        {
            if (dropTarget == null)
            {
                return false;
            }
            if (dropTarget is LayerVM layerVM)
            {
                Layer target = layerVM.Layer;
                // Layers can only move within their own model.
                if (target.Model != layer.Model)
                {
                    return false;
                }
                // Walks from the target up to the top level; if the dragged layer is met on the
                // way, the drop would put it inside its own subtree. For example, dragging A onto
                // its grandchild C finds C, then B, then A, so the move is refused.
                while (target != null)
                {
                    if (target == layer)
                    {
                        return false;
                    }
                    target = target.Parent;
                }
                return true;
            }
            if (!(dropTarget is GeometryModelVM geometryModelVM))
            {
                return false;
            }
            // A drop on a model node is allowed only for that model's own layers.
            if (geometryModelVM.Model.Geometry != layer.Model)
            {
                return false;
            }
            return true;
        }

        protected override void Dispose(bool isDisposing)
        {
            // Unhooks every event this instance subscribed to, so the selection model, the
            // settings and the last shown layer stop calling into it after disposal.
            selectionModel.SelectionChanged -= SelectionModel_SelectionChanged;
            UserSettings.PropertyChanged -= UserSettings_PropertyChanged;
            if (selectedLayer != null)
            {
                selectedLayer.Elements.CollectionChanged -= SelectedLayer_Geometry_CollectionChanged;
            }
            Geometries.ForEach(delegate(BaseGeometryVM x)
            {
                x.Dispose();
            });
            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Orders list entries by geometry type index first, then by name using the base
        /// alphanumeric comparison; for example, two entries of the same type named "Face 2" and
        /// "Face 10" are ordered by that comparison. Any item that is not a geometry view model
        /// compares as equal.
        /// </summary>
        private class GeometriesComparer : AlphaNumericComparer
        {
            public override int Compare(object x, object y)
            {
                BaseGeometryVM left = x as BaseGeometryVM;
                if (left == null)
                {
                    return 0;
                }
                BaseGeometryVM right = y as BaseGeometryVM;
                if (right == null)
                {
                    return 0;
                }
                int result = left.GeometryTypeSortIndex - right.GeometryTypeSortIndex;
                if (result == 0)
                {
                    result = base.Compare(left.Name, right.Name);
                }
                return result;
            }
        }
    }
}
