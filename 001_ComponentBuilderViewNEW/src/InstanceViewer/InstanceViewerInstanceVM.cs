using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Exceptions;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Controls.TypeEditors;
using SIMULTAN.UI.I18N;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.InstanceViewer
{
    /// <summary>
    /// View model for one component instance in the instance list, with its placements as
    /// filterable, name-sorted children.
    /// </summary>
    public class InstanceViewerInstanceVM : BaseInstanceListItemVM
    {
        /// <summary>
        /// Maps a property name raised by the instance to the view model properties that must be
        /// re-raised, so bindings to Name update when the instance is renamed.
        /// </summary>
        private static Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            {"Name", new List<string>() { nameof(Name) } },
        };

        /// <inheritdoc cref="SIMULTAN.Data.SimNamedObject{T}.Name"/>
        public string Name
        {
            get => Instance.Name;
            set => Instance.Name = value;
        }

        /// <summary>
        /// Gets the state of the instance
        /// </summary>
        public ComponentInstanceState InstanceState { get; }
        /// <summary>
        /// The instance that is shown in this viewmodel
        /// </summary>
        public SimComponentInstance Instance { get; }

        public ObservableCollection<InstanceViewerPlacementVM> Placements { get; } = new ObservableCollection<InstanceViewerPlacementVM>();

        public ICollectionView PlacementsView { get; private set; }

        public override System.Collections.IEnumerable Children => PlacementsView;
        public override System.Collections.IEnumerable UnfilteredChildren => Placements;



        /// <inheritdoc cref="InstanceViewerWidgetVM.DeleteCommand"/>
        public ICommand DeleteCommand => InstanceViewerWidgetVM.DeleteCommand;

        /// <summary>
        /// Navigates to the placements
        /// </summary>
        public ICommand GoToCommand { get; }



        /// <summary>
        /// Creates a new instance of <see cref="InstanceViewerInstanceVM"/>
        /// </summary>
        /// <param name="instance">The instance that this VM should represent</param>
        /// <param name="instanceViewerWidgetVM">The instance viewer widget VM</param>
        /// <param name="servicesProvider">The service provider</param>
        public InstanceViewerInstanceVM(SimComponentInstance instance, InstanceViewerWidgetVM instanceViewerWidgetVM, IServicesProvider servicesProvider) : base(instanceViewerWidgetVM, servicesProvider)
        {
            this.Instance = instance;
            // The state is built once here and is not recomputed when the instance changes later.
            this.InstanceState = new ComponentInstanceState(instance);

            // Existing placements are added before the collection change handler is attached, so
            // none is added twice.
            foreach (var item in instance.Placements)
            {
                AddPlacement(item);
            }

            // The default view is shared by every binding to Placements, so sorting and filtering
            // set here apply wherever the collection is shown.
            var defaultListCollectionView = (ListCollectionView)CollectionViewSource.GetDefaultView(Placements);
            defaultListCollectionView.SortDescriptions.Add(new SortDescription(nameof(InstanceViewerPlacementVM.Name), ListSortDirection.Ascending));
            // Live sorting keeps the order right when a placement name changes without being
            // removed and re-added.
            defaultListCollectionView.IsLiveSorting = true;
            defaultListCollectionView.LiveSortingProperties.Add(nameof(InstanceViewerPlacementVM.Name));
            // Children only shows placements whose IsMatch is set; UnfilteredChildren always
            // returns all of them.
            defaultListCollectionView.Filter = ViewFilter;
            PlacementsView = defaultListCollectionView;

            instance.PropertyChanged += Instance_PropertyChanged;
            instance.Placements.CollectionChanged += Placements_CollectionChanged;


            this.GoToCommand = new LCommand((x) => this.OnGoToCommand());
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (propertyTranslation.TryGetValue(e.PropertyName, out var translations))
            {
                translations.ForEach(x => NotifyPropertyChanged(x));
            }
        }

        /// <summary>
        /// Only Add and Remove are mirrored; a Reset, Replace or Move on the instance's placements
        /// throws.
        /// </summary>
        private void Placements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (SimInstancePlacement item in e.NewItems.OfType<SimInstancePlacement>())
                    {
                        AddPlacement(item);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (SimInstancePlacement item in e.OldItems.OfType<SimInstancePlacement>())
                    {
                        RemovePlacement(item);
                    }
                    break;
                default: throw new NotImplementedException("Operation not implemented");
            }
        }

        /// <summary>
        /// Adds this item first, then every selected placement, so the result can hold the instance
        /// together with some of its own placements.
        /// </summary>
        public override void GetSelectedItems(List<BaseInstanceListItemVM> resultList)
        {
            if (IsSelected)
                resultList.Add(this);
            foreach (var item in Placements)
            {
                item.GetSelectedItems(resultList);
            }
        }

        /// <summary>
        /// Handler for <see cref="GoToCommand"/>
        /// </summary>
        private void OnGoToCommand()
        {
            InstanceViewerWidgetVM.GoToPlacements(Instance.Placements);
        }

        /// <summary>
        /// Placement types other than the three handled here get no view model and never show in
        /// the list.
        /// </summary>
        private void AddPlacement(SimInstancePlacement placement)
        {
            switch (placement)
            {
                case SimInstancePlacementGeometry geometryPlacement:
                    Placements.Add(new InstanceViewerGeometryPlacementVM(geometryPlacement, InstanceViewerWidgetVM, this.ServiceProvider));
                    break;
                case SimInstancePlacementSimNetwork simNetworkPlacement:
                    Placements.Add(new InstanceViewerSimNetworkPlacementVM(simNetworkPlacement, InstanceViewerWidgetVM, this.ServiceProvider));
                    break;
                // The sim network case must stay before this one if SimInstancePlacementSimNetwork
                // derives from SimInstancePlacementNetwork, because the first matching case wins.
                case SimInstancePlacementNetwork networkPlacement:
                    Placements.Add(new InstanceViewerNetworkPlacementVM(networkPlacement, InstanceViewerWidgetVM, this.ServiceProvider));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Every view model wrapping this placement is removed and disposed, so none keeps a
        /// reference to it.
        /// </summary>
        private void RemovePlacement(SimInstancePlacement placement)
        {
            Placements.RemoveWhere(x => x.Placement == placement, x => x.Dispose());
        }

        /// <summary>
        /// Detaching from the instance events lets this view model be collected while the instance
        /// lives on; the IsDisposed check keeps a second call from detaching twice.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (!this.IsDisposed)
            {
                Instance.PropertyChanged -= Instance_PropertyChanged;
                Instance.Placements.CollectionChanged -= Placements_CollectionChanged;
            }
            base.Dispose(isDisposing);
        }

        private bool ViewFilter(object obj)
        {
            return obj is InstanceViewerPlacementVM instanceViewerPlacementVM && instanceViewerPlacementVM.IsMatch;
        }

        /// <summary>
        /// The base filter updates IsMatch for this item and its children, so the view refresh has
        /// to come after it to use the new values.
        /// </summary>
        public override bool Filter(SIMULTAN.UI.Filters.IFilter filter, System.Text.RegularExpressions.Regex highlightRegex)
        {
            var result = base.Filter(filter, highlightRegex);
            this.PlacementsView.Refresh();
            return result;
        }
    }
}
