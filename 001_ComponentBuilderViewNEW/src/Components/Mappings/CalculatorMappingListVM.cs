using ComponentBuilder.ViewNEW;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.Windows;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.Mappings
{
    /// <summary>
    /// ViewModel for a list of <see cref="CalculatorMapping"/>s
    /// </summary>
    public class CalculatorMappingListVM : ServiceProviderVM
    {
        /// <summary>
        /// The parent <see cref="ComponentListVM"/>
        /// </summary>
        public ComponentListVM ComponentList { get; }
        /// <summary>
        /// The <see cref="SIMULTAN.Data.Components.SimComponent"/> to show the mappings of
        /// </summary>
        public SimComponent Component { get; }

        /// <summary>
        /// The <see cref="SIMULTAN.Projects.HierarchicalProject"/> of the corresponding <see cref="Component"/>
        /// </summary>
        public HierarchicalProject RootProject { get; }

        private bool hasNoMappings;
        /// <summary>
        /// Accessor if the property <see cref="Mappings"/> is empty.
        /// </summary>
        public bool HasNoMappings
        {
            get { return hasNoMappings; }
            set
            {
                hasNoMappings = value;
                NotifyPropertyChanged(nameof(HasNoMappings));
            }
        }

        /// <summary>
        /// Command to add a new <see cref="CalculatorMapping"/> to the <see cref="Component"/>
        /// </summary>
        public ICommand AddMappingCommand { get; }

        /// <summary>
        /// Collection of already existing <see cref="CalculatorMapping"/>s
        /// </summary>
        public ObservableCollection<CalculatorMappingVM> Mappings { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="component">The <see cref="SimComponent"/> to show the mappings of</param>
        /// <param name="isSingleSelected">True if only this <see cref="SimComponentVM"/> is selected</param>
        /// <param name="hasNoMappings">Initial value for <see cref="HasNoMappings"/></param>
        /// <param name="componentList">The <see cref="ComponentListVM"/> instance to listen to</param>
        /// <param name="rootProject">The <see cref="HierarchicalProject"/> of the corresponding <see cref="component"/></param>
        /// <param name="serviceProvider">The service provider</param>
        public CalculatorMappingListVM(SimComponent component, bool isSingleSelected, bool hasNoMappings, ComponentListVM componentList,
            HierarchicalProject rootProject, IServicesProvider serviceProvider) : base(serviceProvider)
        {
            this.ComponentList = componentList;
            this.RootProject = rootProject;

            this.Component = component;
            this.AddMappingCommand = new LCommand(x => OnAddMappingCommand(), x => isSingleSelected);

            this.HasNoMappings = hasNoMappings;

            // When more than one component is selected the list stays empty and is never
            // subscribed to the component's mappings, so it only shows mappings for a single
            // selection.
            if (!isSingleSelected)
                this.Mappings = new ObservableCollection<CalculatorMappingVM>();
            else
            {
                this.Mappings = new ObservableCollection<CalculatorMappingVM>(
                    component.CalculatorMappings.Select(x => new CalculatorMappingVM(x, this, serviceProvider)));

                // This subscription is what keeps Mappings in sync after construction; adding or
                // removing a mapping through the core updates the list without the commands
                // touching Mappings directly.
                component.CalculatorMappings.CollectionChanged += CalculatorMappings_CollectionChanged;
            }
        }

        private void CalculatorMappings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled; a Reset, Replace or Move on the component's
            // mappings throws instead of being silently ignored.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    foreach (var item in e.NewItems)
                    {
                        this.Mappings.Add(new CalculatorMappingVM((CalculatorMapping)item, this, ServiceProvider));
                        if (this.HasNoMappings)
                            this.HasNoMappings = false;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:

                    foreach (var item in e.OldItems)
                    {
                        // Matches by the wrapped mapping instance, so each removed core mapping
                        // disposes exactly its own view model and unhooks its PropertyChanged
                        // handler.
                        this.Mappings.RemoveFirst(x => x.Mapping == item, out CalculatorMappingVM vm);
                        vm.Dispose();
                        // Recomputed after each removal so that removing the last mapping sets
                        // HasNoMappings to true, e.g. removing 2 of 2 mappings ends with Count 0.
                        this.HasNoMappings = this.Mappings.Count == 0;
                    }
                    break;
                default:
                    throw new NotSupportedException("Operation not supported");
            }
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                this.Mappings.ForEach(x => x.Dispose());
                // Unsubscribing is harmless when no handler was added for a multi-selection list.
                this.Component.CalculatorMappings.CollectionChanged -= CalculatorMappings_CollectionChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates a new instance of a <see cref="CalculatorMapping"/> to the corresponding <see cref="Component"/>
        /// </summary>
        private void OnAddMappingCommand()
        {
            var compVM = this.ComponentList.GetVM(this.Component);
            var componentSelectionService = ServiceProvider.GetService<IComponentSelectionService>();

            // The component itself is excluded, so a mapping from a component to itself cannot be
            // chosen.
            var componentFilter = new PredicateFilter<SimComponent>(x => x != this.Component);
            var mappingComp = componentSelectionService.SelectComponent(new IFilter<SimComponent>[] { componentFilter });

            // A cancelled selection returns before any mapping is created, so nothing needs to be
            // removed.
            if (mappingComp == null)
                return;

            //Find a free default. Without this the component would think that our new mapping is a duplicate of an existing mapping
            var newName = Lang.CM_CALCMAPPING_NEWNAME;
            int counter = 1;
            // The counter grows until an unused name is found; with the plain default name and the
            // first collision name both taken, the loop ends on the second collision name.
            while (this.Component.CalculatorMappings.Any(x => x.Name == newName))
            {
                newName = string.Format(Lang.CM_CALCMAPPING_NEWNAME_COLLISION, counter);
                counter++;
            }

            // The mapping is already added to the component here, before the dialog opens, so the
            // list picks it up through the collection change even while editing.
            var mapping = ComponentMapping.CreateMappingTo(this.Component, newName, mappingComp);
            var mappingWindowVM = new EditMappingWindowVM(mapping, this.Component, RootProject, ServiceProvider);

            var mappingWindow = new EditMappingWindow(mappingWindowVM) { Owner = ServiceProvider.GetService<System.Windows.Window>() };
            // On cancel the mapping is removed again, which also removes its view model from the
            // list; only a confirmed dialog commits the edits.
            if (mappingWindow.ShowWindowDialog() != true)
                ComponentMapping.RemoveMapping(this.Component, mapping);
            else
                mappingWindowVM.CommitChanges();

            // The component's error state is refreshed on both paths, since a mapping was added
            // and possibly removed.
            compVM.NotifyErrorsChanged();
        }


    }
}
