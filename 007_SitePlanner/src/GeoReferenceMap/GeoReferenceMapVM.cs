using SIMULTAN;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.SitePlanner;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Input;
using SIMULTAN.Data.Geometry;

namespace SitePlanner.GeoReferenceMap
{
    /// <summary>
    /// The viewmodel responsible for managing a GeoMap
    /// </summary>
    [ContextRibbonGroup("PART_Contextual_GeoReferenceMap")]    
    public class GeoReferenceMapVM : BaseDockWidgetVM
    {
        /// <summary>
        /// Key that tags the property-editor group shown by this editor, so Dispose and
        /// OnTabSelected clear only groups this editor put there.
        /// </summary>
        private static string GEOREF_KEY = "georeference";

        /// <summary>
        /// The SitePlannerManager used for managing loaded maps
        /// </summary>
        private SitePlannerManager SitePlannerManager { get; set; }

        /// <summary>
        /// The GeoMap being managed by this viewmodel
        /// </summary>
        public GeoMap GeoMap { get; private set; }

        /// <summary>
        /// The path to the image of the GeoMap
        /// </summary>
        public FileInfo MapImagePath
        {
            get
            {
                // Without an image resource there is no path; IsEditingEnabled then reports false.
                if (GeoMap.MapImageRes == null)
                    return null;

                return new FileInfo(GeoMap.MapImageRes.ResourceFile.CurrentFullPath);
            }
        }

        /// <summary>
        /// The GeoReferences defined in the GeoMap being edited
        /// </summary>
        public ObservableCollection<ImageGeoReferenceVM> GeoReferences { get; private set; }

        private ImageGeoReferenceVM selectedGeoReference;
        /// <summary>
        /// The currently selected GeoReference
        /// </summary>
        public ImageGeoReferenceVM SelectedGeoReference
        {
            get => selectedGeoReference;
            set
            {
                // Setting the same item again does nothing, so the property editor is not rebuilt
                // needlessly.
                if (selectedGeoReference != value)
                {
                    // Unselect the old GeoReference
                    if (selectedGeoReference != null)
                        selectedGeoReference.IsSelected = false;

                    // Select the new GeoReference
                    selectedGeoReference = value;

                    // Ensure the GeoReference is shown in the PropertyEditor
                    var propertyEditorService = ServiceProvider.GetService<IPropertyEditorService>();
                    // The property editor is cleared even when the new selection is null, so a
                    // deselected marker never stays visible there.
                    propertyEditorService.ClearItems();
                    if (selectedGeoReference != null)
                    {
                        selectedGeoReference.IsSelected = true;
                        // A fresh GeoReferencePropertyVM is built for every selection; it edits
                        // the model ImageGeoReference directly, not the wrapper.
                        var propertyGroup = new PropertyItemsGroup(Lang.SP_GEOMAP_PROPERTY_NAME,
                            GEOREF_KEY, new List<object>() { new GeoReferencePropertyVM(selectedGeoReference.GeoReference) });
                        propertyEditorService.SetItems(new List<PropertyItemsGroup>() { propertyGroup }, true);
                    }
                    NotifyPropertyChanged(nameof(SelectedGeoReference));
                }
            }
        }
        /// <summary>
        /// True iff the image is edited
        /// iff a valid image is imported
        /// </summary>
        public bool IsEditingEnabled => MapImagePath != null && MapImagePath.Exists;

        /// <summary>
        /// Flag indicating whether a valid GeoReferencing is defined
        /// </summary>
        public bool IsGeoReferencingInvalid
        {
            get
            {
                // Without a usable image nothing is flagged as invalid, so the warning only
                // appears once editing is possible.
                if (IsEditingEnabled)
                    return !GeoReferenceAlgorithms.ValidateGeoReferences(
                        GeoMap.GeoReferences.Select(x => new GeoRefPoint(new SimPoint3D(x.ImagePosition.X, x.ImagePosition.Y, 0.0), x.ReferencePoint)).ToList());

                return false;
            }
        }

        private double zoomFactor;
        public double ZoomFactor
        {
            get => zoomFactor;
            set
            {
                zoomFactor = value;
                NotifyPropertyChanged(nameof(ZoomFactor));
            }
        }

        private double horizontalScroll;
        public double HorizontalScroll
        {
            get => horizontalScroll;
            set
            {
                horizontalScroll = value;
                NotifyPropertyChanged(nameof(HorizontalScroll));
            }
        }

        private double verticalScroll;
        public double VerticalScroll
        {
            get => verticalScroll;
            set
            {
                verticalScroll = value;
                NotifyPropertyChanged(nameof(VerticalScroll));
            }
        }

        /// <summary>
        /// Indicates whether a new GeoReference is being added currently
        /// </summary>
        public bool IsAddingGeoReference { get; private set; }


        /// <summary>
        /// Command for adding a new GeoReference to the GeoMap
        /// </summary>
        public ICommand AddGeoReferenceCommand { get; private set; }

        /// <summary>
        /// Command for removing the selected GeoReference 
        /// </summary>
        public ICommand RemoveGeoReferenceCommand { get; private set; }

        /// <summary>
        /// Command for loading the image for the GeoMap
        /// </summary>
        public ICommand LoadMapCommand { get; private set; }

        /// <summary>
        /// Every model reference gets a wrapper here; later additions to the model are not wrapped
        /// by this class, which instead adds wrappers itself in OnAddGeoReferenceCommand.
        /// </summary>
        public GeoReferenceMapVM(IServicesProvider servicesProvider, GeoMap geoMap, SitePlannerManager sitePlannerManager) : base("GeoReferenceMapVM", servicesProvider)
        {
            Title = string.Format("{0} - {1}", Lang.SP_GEOMAP_TITLE, geoMap.GeoMapFile.Name);
            GeoMap = geoMap;
            SitePlannerManager = sitePlannerManager;

            GeoReferences = new ObservableCollection<ImageGeoReferenceVM>();
            foreach (var gr in GeoMap.GeoReferences)
            {
                GeoReferences.Add(new ImageGeoReferenceVM(gr));
            }

            AddGeoReferenceCommand = new LCommand(x => { OnAddGeoReferenceCommand(); });
            RemoveGeoReferenceCommand = new LCommand(x => { OnRemoveGeoReferenceCommand(); });
            LoadMapCommand = new LCommand(x => { OnLoadMapCommand(); });

            IsAddingGeoReference = false;

            GeoMap.PropertyChanged += GeoMap_PropertyChanged;
            GeoMap.GeoMapFile.PropertyChanged += GeoMapFile_PropertyChanged;
            // Collection and item subscriptions keep IsGeoReferencingInvalid current whenever a
            // marker is added, removed, moved or given new coordinates.
            GeoMap.GeoReferences.CollectionChanged += GeoReferences_CollectionChanged;
            foreach (var item in GeoMap.GeoReferences)
            {
                item.PropertyChanged += GeoReference_PropertyChanged;
            }
        }

        /// <summary>
        /// Disposing also closes the map in the SitePlannerManager, so this viewmodel's lifetime
        /// ends the open map.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                GeoMap.PropertyChanged -= GeoMap_PropertyChanged;
                GeoMap.GeoMapFile.PropertyChanged -= GeoMapFile_PropertyChanged;

                var propertyEditorService = ServiceProvider.GetService<IPropertyEditorService>();
                // Clears the property editor only when every shown group belongs to a georeference
                // editor, leaving other editors' groups alone.
                if (propertyEditorService.Items != null)
                    if (propertyEditorService.Items.All(x => x.Key.Equals(GEOREF_KEY)))
                        propertyEditorService.ClearItems();                

                SitePlannerManager.CloseSitePlannerMap(GeoMap);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// When the tab becomes active again the selected marker is shown in the property editor
        /// again, since another editor may have replaced it.
        /// </summary>
        public override void OnTabSelected()
        {
            var propertyEditorService = ServiceProvider.GetService<IPropertyEditorService>();
            if (propertyEditorService.Items != null)
                if (propertyEditorService.Items.All(x => x.Key.Equals(GEOREF_KEY)))
                    propertyEditorService.ClearItems();

            if (SelectedGeoReference != null)
            {
                var propertyGroup = new PropertyItemsGroup(Lang.SP_GEOMAP_PROPERTY_NAME,
                    GEOREF_KEY, new List<object>() { new GeoReferencePropertyVM(SelectedGeoReference.GeoReference) });
                propertyEditorService.SetItems(new List<PropertyItemsGroup>() { propertyGroup }, true);
            }
        }

        /// <summary>
        /// Opens a file dialog allowing to select a map
        /// If a map was selected it is written into the <see cref="GeoMap"/>
        /// </summary>
        private void OnLoadMapCommand()
        {
            string filter = string.Format("{0} ({1})|{2}", Lang.SP_GEOMAP_MAP_FILE, Lang.SP_GEOMAP_MAP_FILTER, Lang.SP_GEOMAP_MAP_FILTER_EXT);
            ResourceFileEntry resource = ServiceProvider.GetService<IProjectService>().OpenFile(Lang.SP_GEOMAP_MAP, filter, null);

            // Don't change the map if the resource is invalid or unchanged
            if (resource == null || (MapImagePath != null && resource.Name == MapImagePath.Name))
                return;

            bool retainGeoRefs = true;
            // The question is only asked when an image is already loaded and markers exist;
            // otherwise retainGeoRefs stays true.
            if (IsEditingEnabled && GeoReferences.Count > 0)
            {
                var res = ServiceProvider.GetService<IMessageService>().ShowMessage(Lang.SP_GEOMAP_OVERRIDE_MAP,
                MessageBoxButton.YesNoCancel, 
                MessageBoxResult.No, "", MessageType.Question, null);

                switch (res)
                {
                    case MessageBoxResult.Cancel:
                        return;
                    case MessageBoxResult.Yes:
                        retainGeoRefs = true;
                        break;
                    case MessageBoxResult.No:
                        retainGeoRefs = false;
                        break;
                }
            }

            // The model is cleared before the view collection so the model's Remove events detach
            // the item handlers.
            if (resource != null)
            {
                // When retainGeoRefs is false the markers are cleared; when it is true they are
                // kept on the new image.
                if (!retainGeoRefs)
                {
                    GeoMap.GeoReferences.Clear();
                    GeoReferences.Clear();
                }

                var assetManager = ServiceProvider.GetService<IAssetManagerService>();
                GeoMap.MapImageRes = new SIMULTAN.Projects.ResourceReference(assetManager.CurrentProjectGuid, resource);
            }
        }

        /// <summary>
        /// Called when <see cref="AddGeoReferenceCommand"/> is executed
        /// <para>Instead of directly adding the new GeoReference to the GeoMap
        /// it is added to the <see cref="GeoReferences"/> and selected, the 
        /// <see cref="IsAddingGeoReference"/> flag is set to true. Then the <see cref="OnAddingGeoReferenceStarted"/>
        /// event is raised.</para>
        /// <para>GeoReferences are actually added in the <see cref="CommitAddingGeoReference"/> method.</para>
        /// </summary>
        private void OnAddGeoReferenceCommand()
        {
            // Only one pending marker may exist at a time; a repeated command while adding is
            // ignored.
            if (!IsAddingGeoReference)
            {
                // The new marker is added to the view collection only; the model gets it in
                // CommitAddingGeoReference, so CancelAddingGeoReference needs to touch only the
                // view.
                var geoRef = new ImageGeoReferenceVM(new ImageGeoReference());
                GeoReferences.Add(geoRef);
                SelectedGeoReference = geoRef;
                IsAddingGeoReference = true;

                OnAddingGeoReferenceStarted?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Removes the selected GeoReference from the <see cref="GeoReferences"/> and the <see cref="GeoMap"/>
        /// <para>Does nothing if <see cref="IsAddingGeoReference"/> is true</para>
        /// </summary>
        private void OnRemoveGeoReferenceCommand()
        {
            // Removing while adding would drop the pending marker, which is not yet in the model.
            if (!IsAddingGeoReference)
            {
                var geoRef = SelectedGeoReference;
                if (geoRef != null)
                {
                    // The selection is cleared first so the property editor no longer shows the
                    // marker being removed.
                    SelectedGeoReference = null;
                    GeoMap.GeoReferences.Remove(geoRef.GeoReference);
                    GeoReferences.Remove(geoRef);
                }
            }
        }

        /// <summary>
        /// Event to signal to the view that a new GeoReference is being added which will require directly interacting with the map image
        /// </summary>
        public event AddingGeoReferenceHandler OnAddingGeoReferenceStarted;
        public delegate void AddingGeoReferenceHandler(object sender, EventArgs e);

        /// <summary>
        /// Finishes adding a new GeoReference
        /// <para>The pending GeoReference is added to the <see cref="GeoMap"/> and <see cref="IsAddingGeoReference"/> is set to false</para>
        /// </summary>
        public void CommitAddingGeoReference()
        {
            // Expects the pending marker to still be selected; adding the model item triggers the
            // collection handler and a validity update.
            IsAddingGeoReference = false;
            GeoMap.GeoReferences.Add(SelectedGeoReference.GeoReference);
        }

        /// <summary>
        /// Cancels adding a new GeoReference
        /// <para>The pending GeoReference is removed from the viewmodel and <see cref="IsAddingGeoReference"/> is set to false</para>
        /// </summary>
        public void CancelAddingGeoReference()
        {
            // Does nothing outside adding mode, so an existing committed marker is never removed
            // here.
            if (IsAddingGeoReference)
            {
                var geoRef = SelectedGeoReference;
                if (geoRef != null)
                    GeoReferences.Remove(geoRef);

                SelectedGeoReference = null;
                IsAddingGeoReference = false;
            }
        }

        /// <summary>
        /// Called when one of the properties of the <see cref="GeoMap"/> is changed
        /// <para>When the <see cref="GeoMap.MapImageRes"/> is changed the <see cref="MapImagePath"/> will change too</para>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GeoMap_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(GeoMap.MapImageRes))
            {
                NotifyPropertyChanged(nameof(MapImagePath));
                NotifyPropertyChanged(nameof(IsEditingEnabled));
            }
        }

        private void GeoMapFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Title = string.Format("{0} - {1}", Lang.SP_GEOMAP_TITLE, GeoMap.GeoMapFile.Name);
        }

        private void GeoReference_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(nameof(IsGeoReferencingInvalid));
        }

        /// <summary>
        /// Adding and removing handlers by action keeps exactly one handler per model marker; a
        /// Reset action changes no subscriptions.
        /// </summary>
        private void GeoReferences_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (ImageGeoReference geoReference in e.NewItems)
                {
                    geoReference.PropertyChanged += GeoReference_PropertyChanged;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (ImageGeoReference geoReference in e.OldItems)
                {
                    geoReference.PropertyChanged -= GeoReference_PropertyChanged;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                foreach (ImageGeoReference geoReference in e.OldItems)
                {
                    geoReference.PropertyChanged -= GeoReference_PropertyChanged;
                }
                foreach (ImageGeoReference geoReference in e.NewItems)
                {
                    geoReference.PropertyChanged += GeoReference_PropertyChanged;
                }
            }

            NotifyPropertyChanged(nameof(IsGeoReferencingInvalid));
        }
    }
}
