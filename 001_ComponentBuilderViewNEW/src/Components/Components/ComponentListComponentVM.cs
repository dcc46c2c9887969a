/*
 * Presents one SimComponent as a node in a tree-shaped component list and keeps that node in step
 * with the model. The constructor builds child view models for sub-components, placeholders,
 * parameters, calculations, references and assets, as the owning list's GenerationFilter allows.
 * Unless the list is read-only, it also subscribes to the component's collections and events, so
 * later adds and removes create or drop the matching children. Children live in an
 * ObservableCollection whose default view filters by IsMatch and sorts only while the node is
 * expanded. Error state is rebuilt from the access profile, calculator mappings and children, then
 * pushed up to the parent. Dispose undoes the subscriptions and the taxonomy lookup entry and
 * disposes the children.
 */
using ComponentBuilder.ViewNEW.Components.Assets;
using ComponentBuilder.ViewNEW.Components.Calculations;
using ComponentBuilder.ViewNEW.Components.DeleteDialog;
using ComponentBuilder.ViewNEW.Components.Errors;
using ComponentBuilder.ViewNEW.Components.Parameters;
using ComponentBuilder.ViewNEW.Errors;
using SIMULTAN;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.DataMapping;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.TypeEditors;
using SIMULTAN.UI.Converter;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using SitePlanner.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW.Components.Components
{
    /// <summary>
    /// Each instance owns its ChildrenCollection and passes itself to its children as their parent,
    /// while ParentVM points back up. Notifications such as OnChildSortKeyChanged and
    /// NotifyErrorsChanged travel along this chain.
    /// </summary>
    public class ComponentListComponentVM : BaseComponentListVM
    {
        /// <summary>
        /// Supplies the users manager for access checks against the current user and the asset
        /// manager used for file lookups and asset children. The constructor rejects null.
        /// </summary>
        private ExtendedProjectData projectData;

        /// <summary>
        /// Taxonomy entry under which this view model is registered in
        /// ComponentListVM.TaxonomyEntryVMLookup. It is taken from the parent container's slot when
        /// there is one, otherwise from the component's first slot. It is kept so the same key can
        /// be removed when the slot changes and on dispose.
        /// </summary>
        private SimTaxonomyEntry currentTaxonomyEntry;

        public SimComponent Component { get; }
        public override object Data => Component;

        /// <summary>
        /// The child entry that holds this component inside its parent, captured once in the
        /// constructor. It is null for a top-level component, and the handlers that use it check
        /// for that.
        /// </summary>
        public SimChildComponentEntry ComponentEntry { get; }

        private bool isExpanded;
        /// <summary>
        /// Sorting is switched on only while expanded. Expanding installs a
        /// ChildrenAlphabeticSorter on the view, and collapsing clears CustomSort, so a collapsed
        /// node's view keeps collection order. The cast relies on the view built in InitChildren
        /// being a ListCollectionView.
        /// </summary>
        public override bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    NotifyPropertyChanged(nameof(IsExpanded));
                    if (value)
                    {
                        ((ListCollectionView)childrenView).CustomSort = new ChildrenAlphabeticSorter();
                    }
                    else
                    {
                        ((ListCollectionView)childrenView).CustomSort = null;
                    }
                }
            }
        }

        private ObservableCollection<BaseComponentListVM> children;
        /// <summary>
        /// Moves the CollectionChanged subscription from the old collection to the new one.
        /// Children_CollectionChanged, which disposes removed children and refreshes errors, is
        /// therefore attached only to the current collection.
        /// </summary>
        public ObservableCollection<BaseComponentListVM> ChildrenCollection
        {
            get { return children; }
            private set
            {
                if (children != null)
                    children.CollectionChanged -= Children_CollectionChanged;
                children = value;
                if (children != null)
                    children.CollectionChanged += Children_CollectionChanged;
                NotifyPropertyChanged(nameof(ChildrenCollection));
            }
        }

        private ICollectionView childrenView;
        public override ICollectionView ChildrenView => childrenView;

        public string Name
        {
            get { return Component.Name; }
            set { Component.Name = value; }
        }

        public string Description
        {
            get { return Component.Description; }
        }

        /// <summary>
        /// Splits on Environment.NewLine at most once and drops empty entries, so a description
        /// that starts with a blank line yields the text after it. For example, "Wall" + NewLine +
        /// "Exterior" gives "Wall". A null or empty description returns an empty string before the
        /// split is reached.
        /// </summary>
        public string DescriptionFirstLine
        {
            get
            {
                if (string.IsNullOrEmpty(Component.Description))
                    return string.Empty;
                return Component.Description.Split(new[] { Environment.NewLine }, 2, StringSplitOptions.RemoveEmptyEntries).First();
            }
        }

        /// <summary>
        /// A nested component takes its slot from its parent container, and a top-level component
        /// falls back to its first slot. The result is typed object so it can be handed straight to
        /// SlotWithExtensionToStringConverter.
        /// </summary>
        public object Slot
        {
            get
            {
                if (Component.ParentContainer == null)
                    return Component.Slots[0];

                return Component.ParentContainer.Slot;
            }
        }

        /// <summary>
        /// True when the current user lacks write access or the component is automatically
        /// generated; either condition alone makes the item read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get => !this.Component.HasAccess(this.projectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.Write) || this.Component.IsAutomaticallyGenerated;
        }

        public bool IsPublic
        {
            get { return this.Component.Visibility == SimComponentVisibility.Public; }
        }

        /// <summary>
        /// Display text of Slot, recomputed on each read; SortKey uses it when the parent sorts by
        /// slots.
        /// </summary>
        private string LocalizedSlot => SlotWithExtensionToStringConverter.Convert(Slot);

        /// <summary>
        /// A child of a parent whose SortingType is Slots sorts by its localized slot text. Every
        /// other case, including a top-level component with no parent, sorts by Name.
        /// </summary>
        public override string SortKey
        {
            get
            {
                if (Component.Parent != null)
                    if (Component.Parent.SortingType == SimComponentContentSorting.Slots)
                        return LocalizedSlot;
                    else
                        return Name;
                else
                    return Name;
            }
        }

        /// <summary>
        /// A new ComponentInstanceState is built on every read, so bindings pick up current values
        /// whenever State is re-announced.
        /// </summary>
        public ComponentInstanceState State => new ComponentInstanceState(Component);

        /// <summary>
        /// Null for a top-level node. Some handlers below call through it directly, and others use
        /// the null-conditional operator.
        /// </summary>
        public BaseComponentListVM ParentVM { get; set; }
        public override BaseComponentListVM Parent => ParentVM;

        /// <summary>
        /// Children is the filtered and, when expanded, sorted view. UnfilteredChildren is the raw
        /// collection, including items hidden by the filter.
        /// </summary>
        public override IEnumerable Children => ChildrenView;
        public override IEnumerable UnfilteredChildren => ChildrenCollection;

        /// <summary>
        /// Maps a SimComponent property name to the view-model properties to re-announce and to
        /// whether the parent must re-sort. For example, a Name change raises Name here and calls
        /// ParentVM.OnChildSortKeyChanged, since Name can be the sort key. A Description change
        /// raises Description and DescriptionFirstLine but leaves sibling order alone. SortingType
        /// lists no properties but still re-sorts the parent.
        /// </summary>
        private static readonly Dictionary<string, (List<string> notificationProperties, bool parentResort)> propertyTranslation = new Dictionary<string, (List<string> notificationPropertyNames, bool notifyParent)>()
        {
            { nameof(SimComponent.SortingType), (new List<string>(), true) },
            { nameof(SimComponent.Name), (new List<string>() { nameof(Name) }, true) },
            { nameof(SimComponent.Description), (new List<string>() { nameof(Description), nameof(DescriptionFirstLine) }, false) },
            { nameof(SimComponent.InstanceState), (new List<string>() { nameof(State), nameof(CanSelectGeometry) }, false) },
            { nameof(SimComponent.InstanceType), (new List<string>() { nameof(State), nameof(CanSelectGeometry) }, false) },
            { nameof(SimComponent.IsBoundInNetwork), (new List<string>() { nameof(State) }, false) },
            { nameof(SimComponent.IsBoundInSimNetwork), (new List<string>() { nameof(State) }, false) },
            { nameof(SimComponent.IsAutomaticallyGenerated), (new List<string>() { nameof(IsReadOnly)}, false) },
            { nameof(SimComponent.Visibility), (new List<string>() { nameof(IsPublic) }, false)},
            { nameof(SimComponent.ComponentColor), (new List<string>() { nameof(AlternativeLineColor)}, false)},
        };

        /// <summary>
        /// Orders children first by kind, then within one kind by the string order of their
        /// SortKey.
        /// </summary>
        private class ChildrenAlphabeticSorter : IComparer
        {
            /// <summary>
            /// Keyed by exact runtime type, so each concrete child class needs its own entry. The
            /// ranks give the kind order: components 0, component placeholders 1, all parameter
            /// types 5, calculations 10, references 14, reference placeholders 16 and assets 20.
            /// Equal ranks, such as a bool and a double parameter, fall through to the key
            /// comparison.
            /// </summary>
            private static readonly Dictionary<Type, (int order, Func<object, string> sortKey)> typeOrder =
                new Dictionary<Type, (int order, Func<object, string> sortKey)>()
            {
                { typeof(ComponentListComponentVM), (0, x => ((ComponentListComponentVM)x).SortKey) },
                { typeof(ComponentListComponentPlaceholderVM), (1, x => ((ComponentListComponentPlaceholderVM)x).SortKey) },

                { typeof(ComponentListStringParameterVM), (5, x => ((ComponentListStringParameterVM)x).SortKey) },
                { typeof(ComponentListBoolParameterVM), (5, x => ((ComponentListBoolParameterVM)x).SortKey) },
                { typeof(ComponentListIntParameterVM), (5, x => ((ComponentListIntParameterVM)x).SortKey) },
                { typeof(ComponentListEnumParameterVM), (5, x => ((ComponentListEnumParameterVM)x).SortKey) },
                { typeof(ComponentListDoubleParameterVM), (5, x => ((ComponentListDoubleParameterVM)x).SortKey) },

                { typeof(ComponentListCalculationVM), (10, x => ((ComponentListCalculationVM)x).SortKey) },

                { typeof(ComponentListReferenceVM), (14, x => ((ComponentListReferenceVM)x).SortKey) },
                { typeof(ComponentListReferencePlaceholderVM), (16, x => ((ComponentListReferencePlaceholderVM)x).SortKey) },

                { typeof(ComponentListAssetVM), (20, x => ((ComponentListAssetVM)x).SortKey) },
            };

            /// <summary>
            /// A calculation (rank 10) compared with an integer parameter (rank 5) returns 1, so
            /// the parameter comes first. Two components keyed "Beam" and "Wall" compare by string
            /// CompareTo and give -1. A child type with no entry in typeOrder makes the dictionary
            /// indexer throw KeyNotFoundException.
            /// </summary>
            public int Compare(object x, object y)
            {
                var typeOrderX = typeOrder[x.GetType()];
                var typeOrderY = typeOrder[y.GetType()];

                if (typeOrderX.order < typeOrderY.order)
                    return -1;
                if (typeOrderX.order > typeOrderY.order)
                    return 1;

                return typeOrderX.sortKey.Invoke(x).CompareTo(typeOrderY.sortKey.Invoke(y));
            }
        }

        /// <summary>
        /// Recomputed from ComponentColor on each read. A ComponentColor change re-announces it
        /// through propertyTranslation.
        /// </summary>
        public Color AlternativeLineColor => Component.ComponentColor.ToColor();

        private bool hasDataMapping;
        /// <summary>
        /// Raised only on a real change. It is set by NotifyMappingChanged, not by the constructor,
        /// so it stays false until that method runs.
        /// </summary>
        public bool HasDataMapping
        {
            get => this.hasDataMapping;
            private set
            {
                if (this.hasDataMapping != value)
                {
                    this.hasDataMapping = value;
                    this.NotifyPropertyChanged(nameof(HasDataMapping));
                }
            }
        }

        /// <summary>
        /// Returns null rather than an empty sequence when there is no lookup or no entry for this
        /// component, so bindings must tolerate null.
        /// </summary>
        public IEnumerable<ISimDataMappingRuleBase> MappedRules
        {
            get
            {
                if (this.ComponentListVM.MappingLookup != null &&
                    this.ComponentListVM.MappingLookup.TryGetValues(this.Component, out var mapping))
                {
                    return mapping;
                }

                return null;
            }
        }

        /// <summary>
        /// Lists at most three rules, one per line, each formatted with the rule name and its tool
        /// name, then appends a count of the rest. For example, five mapped rules give three lines
        /// followed by the "and more" text with 2. No lookup or no entry yields an empty string.
        /// </summary>
        public string DataMappingTooltip
        {
            get
            {
                if (this.ComponentListVM.MappingLookup != null &&
                    this.ComponentListVM.MappingLookup.TryGetValues(this.Component, out var mapping))
                {
                    var txt = string.Join(Environment.NewLine, mapping
                        .Take(3)
                        .Select(x => string.Format(Lang.CM_COMPONENT_DM_TOOLTIP_FORMAT, x.Name, x.Tool.Name)));
                    if (mapping.Count() > 3)
                        txt += string.Format(Lang.CM_COMPONENT_DM_TOOLTIP_ANDMORE, mapping.Count() - 3);

                    return txt;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Recomputes HasDataMapping from the mapping lookup and re-announces the tooltip and rule
        /// list. It then recurses into component children only; parameter, calculation, reference
        /// and asset children are not visited. An entry whose rule sequence is empty also counts as
        /// no mapping.
        /// </summary>
        internal void NotifyMappingChanged()
        {
            if (this.ComponentListVM.MappingLookup.TryGetValues(this.Component, out var mapping))
            {
                HasDataMapping = mapping.Any();
            }
            else
            {
                HasDataMapping = false;
            }

            this.NotifyPropertyChanged(nameof(DataMappingTooltip));
            this.NotifyPropertyChanged(nameof(MappedRules));

            foreach (var child in children.OfType<ComponentListComponentVM>())
                child.NotifyMappingChanged();
        }

        /// <summary>
        /// Field order matters here. projectData and Component must be set before InitChildren,
        /// because building children checks access through projectData and reads the component's
        /// collections. The commands are created afterwards, and NotifyErrorsChanged runs last so
        /// the first error state already includes the freshly built children.
        /// </summary>
        public ComponentListComponentVM(SimComponent component, ComponentListVM componentListVM, BaseComponentListVM parentVM,
            ExtendedProjectData projectData, IServicesProvider servicesProvider) : base(componentListVM, servicesProvider)
        {
            if (projectData is null)
                throw new ArgumentNullException($"{nameof(projectData)} may not be null");

            if (component is null)
                throw new ArgumentNullException(nameof(component));

            this.projectData = projectData;

            Component = component;
            ComponentEntry = component.ParentContainer;

            ParentVM = parentVM;

            // Children are built recursively, since each child component view model runs this same
            // constructor. The whole readable subtree is therefore created up front.
            InitChildren();

            // In a read-only list no model events are subscribed, so the tree is a snapshot that
            // never updates after construction. Dispose still removes every handler; in C#
            // removing a handler that was never added has no effect.
            if (!this.ComponentListVM.IsReadOnlyList)
            {
                Component.PropertyChanged += Component_PropertyChanged;
                if (ComponentEntry != null)
                    ComponentEntry.PropertyChanged += ComponentEntry_PropertyChanged;
                component.Components.CollectionChanged += ContainedComponents_CollectionChanged;
                // Reference changes are tracked if either reference kind is generated, because the
                // single handler produces both resolved references and placeholders through
                // VMFromReference.
                if (this.ComponentListVM.GenerationFilter.IsMatch(typeof(ComponentListReferenceVM)) ||
                    this.ComponentListVM.GenerationFilter.IsMatch(typeof(ComponentListReferencePlaceholderVM)))
                {
                    component.ReferencedComponents.CollectionChanged += ReferencedComponents_CollectionChanged;
                }

                if (this.ComponentListVM.GenerationFilter.IsMatch(typeof(ComponentListCalculationVM)))
                    component.Calculations.CollectionChanged += ContainedCalculations_CollectionChanged;

                // Instances are watched both for membership and for each instance's own property
                // changes, since State and CanSelectGeometry are derived from instance state.
                component.Instances.CollectionChanged += Instances_CollectionChanged;
                foreach (var instance in component.Instances)
                {
                    instance.PropertyChanged += Instance_PropertyChanged;
                }

                component.AccessChanged += Component_AccessChanged;

                // Parameter and asset changes are tracked only if the current user could read the
                // component at construction time. Component_AccessChanged does not add these
                // subscriptions later.
                if (component.HasAccess(projectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.Read))
                {
                    if (this.ComponentListVM.GenerationFilter.IsMatch(typeof(BaseComponentListParameterVM)))
                        component.Parameters.CollectionChanged += ContainedParameters_CollectionChanged;

                    if (this.ComponentListVM.GenerationFilter.IsMatch(typeof(ComponentListAssetVM)))
                        component.ReferencedAssets.CollectionChanged += ReferencedAssets_CollectionChanged;
                }
            }



            // Registers this view model in the taxonomy lookup only when a first slot exists and
            // has a target. For a nested component the key is the parent container's slot base
            // target, which need not equal the component's own first slot.
            if (component.Slots.FirstOrDefault() != null && component.Slots.First().Target != null)
            {
                if (this.Component.ParentContainer != null)
                {
                    this.currentTaxonomyEntry = this.Component.ParentContainer.Slot.SlotBase.Target;
                }
                else
                {
                    this.currentTaxonomyEntry = component.Slots[0].Target;
                }
                this.ComponentListVM.TaxonomyEntryVMLookup.Add(this.currentTaxonomyEntry, this);
            }

            StartEditCommand = new LCommand(x => OnStartEditCommand(), x => OnStartEditCommand_CanExecute());
            SelectGeometryCommand = new LCommand(x => OnSelectGeometryCommand(), x => OnSelectGeometryCommand_CanExecute());
            OpenInstanceViewerCommand = new LCommand(x => OnOpenInstanceViewerCommand(), x => OnOpenInstanceViewerCommand_CanExecute());

            NotifyErrorsChanged();
        }
        /// <summary>
        /// A child entry may be shown either as a component view model or as a placeholder, so both
        /// kinds matching the entry are removed. Detaching the entry's PropertyChanged handler
        /// stops Child_ComponentContainer_PropertyChanged from firing for an entry that is no
        /// longer a child.
        /// </summary>
        private void ContainedComponentsRemove(IList items)
        {
            foreach (SimChildComponentEntry kvp in items)
            {
                ChildrenCollection.RemoveWhere(x => x is ComponentListComponentVM && ((ComponentListComponentVM)x).ComponentEntry == kvp);
                ChildrenCollection.RemoveWhere(x => x is ComponentListComponentPlaceholderVM && ((ComponentListComponentPlaceholderVM)x).ChildEntry == kvp);
                kvp.PropertyChanged -= Child_ComponentContainer_PropertyChanged;
            }
        }
        /// <summary>
        /// An entry holding a component becomes a view model only if the user can read it and no
        /// child already shows that component, which prevents a duplicate. An empty entry becomes a
        /// placeholder if the filter allows that kind. The handler is attached to every entry, so a
        /// later change of the entry's Component is still caught.
        /// </summary>
        private void ContainedComponentsAdd(IList items)
        {
            foreach (SimChildComponentEntry kvp in items)
            {
                if (kvp.Component != null)
                {
                    if (kvp.Component.HasAccess(this.projectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.Read))
                    {
                        if (!ChildrenCollection.Any(x => x is ComponentListComponentVM && ((ComponentListComponentVM)x).Component == kvp.Component))
                        {
                            var listComponentVM = new ComponentListComponentVM(kvp.Component, this.ComponentListVM, this, projectData, ServiceProvider);
                            ChildrenCollection.Add(listComponentVM);
                        }
                    }
                }
                else if (this.ComponentListVM.GenerationFilter.IsMatch(typeof(ComponentListComponentPlaceholderVM)))
                {
                    var listComponentVM = new ComponentListComponentPlaceholderVM(kvp, this, this.ComponentListVM, projectData, ServiceProvider);
                    ChildrenCollection.Add(listComponentVM);
                }

                kvp.PropertyChanged += Child_ComponentContainer_PropertyChanged;
            }
        }

        /// <summary>
        /// Builds children in a fixed order: sub-components, parameters, calculations, resolved
        /// references, reference placeholders, then assets, each block gated by GenerationFilter.
        /// An unsorted view shows them in this order. Finally the default view of the collection
        /// gets the IsMatch filter and, if the node is already expanded, the sorter.
        /// </summary>
        private void InitChildren()
        {
            this.ChildrenCollection = new ObservableCollection<BaseComponentListVM>();

            // Sub-components the user cannot read are skipped without a placeholder. Their entry
            // still gets the handler, so a later swap of its component is seen.
            foreach (var component in this.Component.Components)
            {
                if (component.Component != null)
                {
                    if (component.Component.HasAccess(this.projectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.Read))
                    {
                        var componentVM = new ComponentListComponentVM(component.Component, this.ComponentListVM, this, this.projectData, this.ServiceProvider);
                        this.ChildrenCollection.Add(componentVM);
                    }
                }
                else if (this.ComponentListVM.GenerationFilter.IsMatch(typeof(ComponentListComponentPlaceholderVM)))
                {
                    var componentPlaceholderVM = new ComponentListComponentPlaceholderVM(component, this, this.ComponentListVM, projectData, ServiceProvider);
                    ChildrenCollection.Add(componentPlaceholderVM);
                }

                component.PropertyChanged += Child_ComponentContainer_PropertyChanged;
            }
            if (this.ComponentListVM.GenerationFilter.IsMatch(typeof(BaseComponentListParameterVM)))
            {
                // Each concrete parameter class maps to its own view model. Any other
                // SimBaseParameter subtype throws NotImplementedException, which aborts
                // construction of this node.
                foreach (var parameter in this.Component.Parameters)
                {
                    if (parameter is SimDoubleParameter)
                    {
                        var param = (SimDoubleParameter)parameter;
                        var paramVM = new ComponentListDoubleParameterVM(param, this.ComponentListVM, this, this.ServiceProvider);
                        this.ChildrenCollection.Add(paramVM);
                    }
                    else if (parameter is SimStringParameter)
                    {
                        var param = (SimStringParameter)parameter;
                        var paramVM = new ComponentListStringParameterVM(param, this.ComponentListVM, this, this.ServiceProvider);
                        this.ChildrenCollection.Add(paramVM);
                    }
                    else if (parameter is SimBoolParameter)
                    {
                        var param = (SimBoolParameter)parameter;
                        var paramVM = new ComponentListBoolParameterVM(param, this.ComponentListVM, this, this.ServiceProvider);
                        this.ChildrenCollection.Add(paramVM);
                    }
                    else if (parameter is SimIntegerParameter)
                    {
                        var param = (SimIntegerParameter)parameter;
                        var paramVM = new ComponentListIntParameterVM(param, this.ComponentListVM, this, this.ServiceProvider);
                        this.ChildrenCollection.Add(paramVM);
                    }
                    else if (parameter is SimEnumParameter)
                    {
                        var param = (SimEnumParameter)parameter;
                        var paramVM = new ComponentListEnumParameterVM(param, this.ComponentListVM, this, this.ServiceProvider);
                        this.ChildrenCollection.Add(paramVM);
                    }
                    else
                        throw new NotImplementedException();
                }
            }

            if (this.ComponentListVM.GenerationFilter.IsMatch(typeof(ComponentListCalculationVM)))
            {
                foreach (var calc in this.Component.Calculations)
                {
                    var calcVM = new ComponentListCalculationVM(calc, this, this.ComponentListVM, ServiceProvider);
                    this.ChildrenCollection.Add(calcVM);
                }
            }

            if (this.ComponentListVM.GenerationFilter.IsMatch(typeof(ComponentListReferenceVM)))
            {
                // References are split by Target in two separate passes. Resolved ones become
                // ComponentListReferenceVM and unresolved ones become placeholders, so every
                // resolved reference precedes every placeholder in construction order.
                foreach (var reference in this.Component.ReferencedComponents.Where(x => x.Target != null))
                {
                    var referenceVM = new ComponentListReferenceVM(reference, this, this.ComponentListVM, ServiceProvider);
                    this.ChildrenCollection.Add(referenceVM);
                }
            }

            if (this.ComponentListVM.GenerationFilter.IsMatch(typeof(ComponentListReferencePlaceholderVM)))
            {
                foreach (var reference in this.Component.ReferencedComponents.Where(x => x.Target == null))
                {
                    var placeholderVM = new ComponentListReferencePlaceholderVM(reference, this, this.ComponentListVM, ServiceProvider);
                    this.ChildrenCollection.Add(placeholderVM);
                }
            }

            if (this.ComponentListVM.GenerationFilter.IsMatch(typeof(ComponentListAssetVM)))
            {
                var assMgrService = ServiceProvider.GetService<IAssetManagerService>();
                foreach (var referenced in Component.ReferencedAssets)
                {
                    ComponentListAssetVM child = new ComponentListAssetVM(referenced, this, this.ComponentListVM, projectData.AssetManager, ServiceProvider);
                    this.ChildrenCollection.Add(child);
                }
            }

            // GetDefaultView returns the shared default view of the collection, and for an
            // ObservableCollection that is a ListCollectionView, which supports CustomSort. The
            // isExpanded field starts false, so on first construction no sorter is set here.
            var view = (ListCollectionView)CollectionViewSource.GetDefaultView(ChildrenCollection);
            if (IsExpanded)
                view.CustomSort = new ChildrenAlphabeticSorter();

            view.Filter = ViewFilter;
            this.childrenView = view;
        }

        /// <summary>
        /// Runs the table-driven notifications first, then special cases. Instance changes
        /// re-evaluate the two geometry and viewer commands. A SortingType change re-sorts this
        /// node's own children, while the table has already re-sorted the parent. A Slots change
        /// re-keys the taxonomy lookup.
        /// </summary>
        private void Component_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (propertyTranslation.TryGetValue(e.PropertyName, out var values))
            {
                values.notificationProperties.ForEach(x => NotifyPropertyChanged(x));
                if (values.parentResort)
                    ParentVM.OnChildSortKeyChanged();
            }

            if (e.PropertyName == nameof(State) ||
                e.PropertyName == nameof(SimComponent.IsBoundInNetwork))
            {
                SelectGeometryCommand.RaiseExecuteChanged();
                OpenInstanceViewerCommand.RaiseExecuteChanged();
            }
            else if (e.PropertyName == nameof(SimComponent.SortingType))
                ChildrenView.Refresh();
            else if (e.PropertyName == nameof(SimComponent.Slots))
            {
                // The old key is removed before the new one is computed, so the lookup never holds
                // this view model under a stale entry. A null new target leaves it unregistered.
                this.ComponentListVM.TaxonomyEntryVMLookup.Remove(this.currentTaxonomyEntry, this);
                this.currentTaxonomyEntry = this.Component.Slots[0].Target;
                if (this.currentTaxonomyEntry != null)
                    this.ComponentListVM.TaxonomyEntryVMLookup.Add(this.currentTaxonomyEntry, this);

                //only if top-level component
                if (Component.ParentContainer == null)
                {
                    // A nested component's slot comes from ComponentEntry and is handled in
                    // ComponentEntry_PropertyChanged. Only a top-level node therefore re-announces
                    // Slot here and asks its parent to re-sort.
                    NotifyPropertyChanged(nameof(Slot));
                    ParentVM?.OnChildSortKeyChanged();
                }
            }
        }

        /// <summary>
        /// Access affects the access warnings, IsReadOnly and every child, so all three are
        /// refreshed, with children told through OnParentAccessChanged.
        /// </summary>
        private void Component_AccessChanged(object sender, EventArgs e)
        {
            NotifyErrorsChanged();
            NotifyPropertyChanged(nameof(IsReadOnly));

            ChildrenCollection.ForEach(x => x.OnParentAccessChanged());
        }

        /// <summary>
        /// Fires when this component's slot inside its parent changes. It re-keys the taxonomy
        /// lookup with the new slot's target, then re-announces Slot and SortKey before the parent
        /// re-sorts, since under slot sorting the key is the slot text.
        /// </summary>
        private void ComponentEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SimChildComponentEntry.Slot))
            {
                this.ComponentListVM.TaxonomyEntryVMLookup.Remove(this.currentTaxonomyEntry, this);
                this.currentTaxonomyEntry = Component.ParentContainer.Slot.SlotBase.Target;
                if (this.currentTaxonomyEntry != null)
                    this.ComponentListVM.TaxonomyEntryVMLookup.Add(this.currentTaxonomyEntry, this);

                NotifyPropertyChanged(nameof(Slot));
                NotifyPropertyChanged(nameof(SortKey));
                ParentVM.OnChildSortKeyChanged();
            }
        }

        /// <summary>
        /// When an entry's Component is swapped, such as a placeholder being filled or a component
        /// being taken out, the entry is handled as a remove followed by an add. A placeholder thus
        /// becomes a component view model or the reverse. The handler is detached and re-attached
        /// along the way, leaving one subscription per entry.
        /// </summary>
        private void Child_ComponentContainer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SimChildComponentEntry.Component))
            {
                var deleted = new List<SimChildComponentEntry>() { (SimChildComponentEntry)sender };
                ContainedComponentsRemove(deleted);
                ContainedComponentsAdd(deleted);
            }
        }

        /// <summary>
        /// Replace is treated as a remove of the old entries followed by an add of the new ones.
        /// Move and Reset are not handled and throw.
        /// </summary>
        private void ContainedComponents_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    ContainedComponentsAdd(e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    ContainedComponentsRemove(e.OldItems);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    ContainedComponentsRemove(e.OldItems);
                    ContainedComponentsAdd(e.NewItems);
                    break;
                default:
                    throw new NotImplementedException("Action not handled by this control");
            }
        }

        /// <summary>
        /// Add mirrors the type switch in InitChildren, and Remove drops parameter children whose
        /// Parameter equals the removed one. Afterwards errors are refreshed here and on each
        /// component listed in MappedToBy, since their calculator mapping errors may depend on
        /// these parameters. Any other action throws.
        /// </summary>
        private void ContainedParameters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var x in e.NewItems)
                        {
                            if (x is SimDoubleParameter)
                            {
                                var param = (SimDoubleParameter)x;
                                var paramVM = new ComponentListDoubleParameterVM(param, this.ComponentListVM, this, this.ServiceProvider);
                                this.ChildrenCollection.Add(paramVM);
                            }
                            else if (x is SimStringParameter)
                            {
                                var param = (SimStringParameter)x;
                                var paramVM = new ComponentListStringParameterVM(param, this.ComponentListVM, this, this.ServiceProvider);
                                this.ChildrenCollection.Add(paramVM);
                            }
                            else if (x is SimBoolParameter)
                            {
                                var param = (SimBoolParameter)x;
                                var paramVM = new ComponentListBoolParameterVM(param, this.ComponentListVM, this, this.ServiceProvider);
                                this.ChildrenCollection.Add(paramVM);
                            }
                            else if (x is SimIntegerParameter)
                            {
                                var param = (SimIntegerParameter)x;
                                var paramVM = new ComponentListIntParameterVM(param, this.ComponentListVM, this, this.ServiceProvider);
                                this.ChildrenCollection.Add(paramVM);
                            }
                            else if (x is SimEnumParameter)
                            {
                                var param = (SimEnumParameter)x;
                                var paramVM = new ComponentListEnumParameterVM(param, this.ComponentListVM, this, this.ServiceProvider);
                                this.ChildrenCollection.Add(paramVM);
                            }
                            else
                                throw new NotImplementedException();
                        }
                        break;
                    }

                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var x in e.OldItems)
                        {
                            var param = (SimBaseParameter)x;
                            ChildrenCollection.RemoveWhere(y => y is BaseComponentListParameterVM && ((BaseComponentListParameterVM)y).Parameter == param);
                        }
                        break;
                    }

                default:
                    throw new NotImplementedException("Action not handled by this control");
            }
            NotifyErrorsChanged();
            Component.MappedToBy.ForEach(x => ComponentListVM.GetVM(x).NotifyErrorsChanged());
        }

        /// <summary>
        /// Calculations are added and removed one by one. Reset drops every calculation child, and
        /// Move leaves the children unchanged. Here calc is typed object, so the removal match
        /// compares references. Errors are then refreshed here and on each component in MappedToBy,
        /// as for parameters.
        /// </summary>
        private void ContainedCalculations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var x in e.NewItems)
                        {
                            var calcVM = new ComponentListCalculationVM((SimCalculation)x, this, this.ComponentListVM, ServiceProvider);
                            this.ChildrenCollection.Add(calcVM);
                        }
                        break;
                    }

                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var calc in e.OldItems)
                        {
                            ChildrenCollection.RemoveWhere(x => x is ComponentListCalculationVM && ((ComponentListCalculationVM)x).Calculation == calc);
                        }
                        break;
                    }

                case NotifyCollectionChangedAction.Reset:
                    {
                        ChildrenCollection.RemoveWhere(x => x is ComponentListCalculationVM);
                        break;
                    }
                case NotifyCollectionChangedAction.Move:
                    break;
                default:
                    throw new NotImplementedException("Action not handled by this control");
            }
            NotifyErrorsChanged();
            Component.MappedToBy.ForEach(x => ComponentListVM.GetVM(x).NotifyErrorsChanged());
        }

        /// <summary>
        /// Any change to the children list refreshes this node's errors, since errors aggregate
        /// children. Removed or replaced children are disposed here, which detaches their model
        /// subscriptions. A Reset carries no old items to dispose, so it throws instead.
        /// </summary>
        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyErrorsChanged();

            if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace)
            {
                foreach (var item in e.OldItems)
                    (item as IDisposable)?.Dispose();
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                throw new NotImplementedException("Clear does not dispose items correctly");
            }
        }

        /// <summary>
        /// Add routes through VMFromReference so the filter decides which kind, if any, is created.
        /// Remove picks the kind to search by the reference's Target at removal time. Any other
        /// action throws.
        /// </summary>
        private void ReferencedComponents_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (SimComponentReference reference in e.NewItems)
                        {
                            var referenceVM = VMFromReference(reference);

                            if (referenceVM != null)
                                ChildrenCollection.Add(referenceVM);
                        }
                        break;
                    }

                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (SimComponentReference oldComponentRef in e.OldItems)
                        {
                            if (oldComponentRef.Target != null)
                                ChildrenCollection.RemoveWhere(x => x is ComponentListReferenceVM && ((ComponentListReferenceVM)x).Reference == oldComponentRef);
                            else
                                ChildrenCollection.RemoveWhere(x => x is ComponentListReferencePlaceholderVM && ((ComponentListReferencePlaceholderVM)x).Reference == oldComponentRef);
                        }
                        break;
                    }

                default:
                    throw new NotImplementedException("Action not handled by this control");
            }
        }

        /// <summary>
        /// Keeps the per-instance PropertyChanged subscriptions aligned with the collection,
        /// skipping null entries. Replace, Move and Reset throw.
        /// </summary>
        private void Instances_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (SimComponentInstance instance in e.NewItems)
                    {
                        if (instance != null)
                            instance.PropertyChanged += Instance_PropertyChanged;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (SimComponentInstance instance in e.OldItems)
                    {
                        if (instance != null)
                            instance.PropertyChanged -= Instance_PropertyChanged;
                    }
                    break;
                default:
                    throw new NotImplementedException("Action not handled by this control");
            }
            NotifyPropertyChanged(nameof(CanSelectGeometry));
            NotifyPropertyChanged(nameof(State));
        }

        /// <summary>
        /// Any property of any instance re-announces State and CanSelectGeometry, without
        /// inspecting the property name.
        /// </summary>
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            NotifyPropertyChanged(nameof(State));
            NotifyPropertyChanged(nameof(CanSelectGeometry));
        }

        /// <summary>
        /// Walks Children, which is the filtered view, so component children currently hidden by
        /// the filter are not visited. The deleted networks are only passed down; each node just
        /// re-announces State.
        /// </summary>
        public void OnNetworkDeleted(IEnumerable<SimFlowNetwork> deletedNetworks)
        {
            this.NotifyPropertyChanged(nameof(State));
            foreach (var child in this.Children.OfType<ComponentListComponentVM>())
                child.OnNetworkDeleted(deletedNetworks);
        }

        public void OnResourceDeleted(ResourceEntry resource)
        {
            this.NotifyPropertyChanged(nameof(State));
            foreach (var child in this.Children.OfType<ComponentListComponentVM>())
                child.OnResourceDeleted(resource);
        }

        /// <summary>
        /// Returns a resolved-reference view model for a reference with a Target and a placeholder
        /// for one without, or null when the filter excludes that kind.
        /// </summary>
        private BaseComponentListVM VMFromReference(SimComponentReference reference)
        {
            if (reference.Target != null)
            {
                if (this.ComponentListVM.GenerationFilter.IsMatch(typeof(ComponentListReferenceVM)))
                {
                    var referenceVM = new ComponentListReferenceVM(reference, this, this.ComponentListVM, this.ServiceProvider);
                    return referenceVM;
                }
            }
            else
            {
                if (this.ComponentListVM.GenerationFilter.IsMatch(typeof(ComponentListReferencePlaceholderVM)))
                {
                    var referenceVM = new ComponentListReferencePlaceholderVM(reference, this, this.ComponentListVM, this.ServiceProvider);
                    return referenceVM;
                }
            }
            return null;
        }
        /// <summary>
        /// Replaces a child reference view model after its reference changed and carries the
        /// selection over. IsSelected is read before Remove, because removing the sender disposes
        /// it through Children_CollectionChanged.
        /// </summary>
        public void ChangeReference(BaseComponentListVM sender, SimComponentReference reference)
        {
            var wasSelected = sender.IsSelected;
            ChildrenCollection.Remove(sender);
            var referenceVM = VMFromReference(reference);
            // VMFromReference returns null when the filter excludes that kind. A null result is
            // not added.
            if (referenceVM != null)
                ChildrenCollection.Add(referenceVM);

            if (wasSelected && referenceVM != null)
                referenceVM.IsSelected = true;
        }

        /// <summary>
        /// Removal matches asset children on their Asset. Actions other than Add and Remove throw.
        /// </summary>
        private void ReferencedAssets_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (Asset o in e.NewItems)
                        {
                            ComponentListAssetVM child = new ComponentListAssetVM(o, this, this.ComponentListVM, projectData.AssetManager, ServiceProvider);
                            this.ChildrenCollection.Add(child);
                        }

                        break;
                    }

                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (Asset ass in e.OldItems)
                        {
                            ChildrenCollection.RemoveWhere(x => x is ComponentListAssetVM && ((ComponentListAssetVM)x).Asset == ass);
                        }
                        break;
                    }

                default:
                    throw new NotImplementedException("This type of action is currently not supported");
            }
        }

        /// <summary>
        /// Refresh re-applies both filter and sort to the children view. On a collapsed node no
        /// sorter is set, so only the filter is re-evaluated.
        /// </summary>
        public override void OnChildSortKeyChanged()
        {
            ChildrenView.Refresh();
        }

        public LCommand SelectGeometryCommand { get; private set; }
        public ICommand StartCopyCommand => this.ComponentListVM.CopyCommand;
        public ICommand StartPasteCommand => this.ComponentListVM.PasteCommand;
        public ICommand StartCutCommand => this.ComponentListVM.CutCommand;

        /// <summary>
        /// True when at least one instance is realized, has NoConnection, and has a geometry
        /// placement whose GeometryId is not ulong.MaxValue.
        /// </summary>
        public bool CanSelectGeometry => IsAnyGeomRefRealized();
        public LCommand OpenInstanceViewerCommand { get; set; }
        public LCommand StartEditCommand { get; private set; }

        /// <summary>
        /// Re-checks the CanExecute rules before entering edit mode, then scrolls the item into
        /// view.
        /// </summary>
        private void OnStartEditCommand()
        {
            if (OnStartEditCommand_CanExecute())
            {
                this.IsEditing = true;
                this.BringIntoView();
            }
        }
        /// <summary>
        /// Editing needs an editable list, an enabled and not read-only item, exactly one selected
        /// object in the list, and write access. Write access is also part of IsReadOnly, so it is
        /// effectively checked twice.
        /// </summary>
        private bool OnStartEditCommand_CanExecute()
        {
            return !this.ComponentListVM.IsReadOnlyList &&
                this.IsEnabled && !this.IsReadOnly &&
                this.ComponentListVM.SelectedObjects.Count == 1 &&
                this.Component.HasAccess(this.projectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.Write);
        }

        /// <summary>
        ///  Contains the state of this relation
        /// </summary>
        private SimInstanceState GetRelationState()
        {
            // For simulation network nodes and edges, the connection state comes from the
            // component's InstanceState and becomes ConnectionFailed if any network placement
            // reports MissingNetwork. For other components, realization comes from the first
            // instance with a geometry placement, and the connection state from the first such
            // instance that is Connected or ConnectionFailed. A missing geometry file then
            // overrides the state with ConnectionFailed.
            SimInstanceConnectionState connectionState = SimInstanceConnectionState.NoConnection;
            var type = Component.InstanceType;
            if (type == SimInstanceType.SimulationNetworkNode || type == SimInstanceType.SimulationNetworkEdge)
            {
                var state = Component.InstanceState;
                connectionState = state.ConnectionState;
                if (HasMissingNetwork())
                {
                    connectionState = SimInstanceConnectionState.ConnectionFailed;
                }
                state = Component.InstanceState;
                return new SimInstanceState(state.IsRealized, connectionState);
            }
            bool isRealized = false;
            // Geometry placements with GeometryId equal to ulong.MaxValue are excluded here, as
            // they are in IsAnyGeomRefRealized and CanSelectGeometry.
            var anyGeomIn = Component.Instances.FirstOrDefault(geom => geom.Placements.Any(p => p is SimInstancePlacementGeometry g && g.GeometryId != ulong.MaxValue));
            if (anyGeomIn != null)
                isRealized = anyGeomIn.State.IsRealized;

            var instanceWithConnection
                = Component.Instances.FirstOrDefault(
                    geom => (geom.State.ConnectionState == SimInstanceConnectionState.Connected
                        || geom.State.ConnectionState == SimInstanceConnectionState.ConnectionFailed)
                    && geom.Placements.Any(p => p is SimInstancePlacementGeometry g
                        && g.GeometryId != ulong.MaxValue));
            if (instanceWithConnection != null)
                connectionState = instanceWithConnection.State.ConnectionState;
            if (HasMissingFile()) connectionState = SimInstanceConnectionState.ConnectionFailed;
            return new SimInstanceState(isRealized, connectionState);
        }


        private bool IsAnyGeomRefRealized()
        {
            // For example, one realized instance with NoConnection and a placement with GeometryId
            // 7 gives true. The same instance in state ConnectionFailed gives false.
            return Component.Instances.Any(geomIn => geomIn.State.IsRealized && geomIn.State.ConnectionState == SimInstanceConnectionState.NoConnection && geomIn.Placements.Any(x => x is SimInstancePlacementGeometry y && y.GeometryId != ulong.MaxValue));
        }

        /// <summary>
        /// A built structure is selected in the site planner only when realized, using the first
        /// geometry placement of the first instance. Any other component opens each distinct
        /// referenced geometry file read-only, focuses the viewer, and then selects every
        /// placement's file and geometry id pair. Exceptions in that branch are shown as a message
        /// rather than propagated.
        /// </summary>
        private void OnSelectGeometryCommand()
        {
            if (this.Component.InstanceType.HasFlag(SimInstanceType.BuiltStructure))
            {
                if (this.Component.InstanceState.IsRealized)
                {
                    var placement = (SimInstancePlacementGeometry)this.Component.Instances[0].Placements.FirstOrDefault(x => x is SimInstancePlacementGeometry);
                    var sitePlannerService = ServiceProvider.GetService<ISitePlannerService>();
                    sitePlannerService.SelectBuilding(placement.FileId, placement.GeometryId, this.ComponentListVM.MainWindowVM.ValueMappingToolVM);
                }
            }
            else
            {
                try
                {
                    var pe = this.ComponentListVM.MainWindowVM.ProjectExplorerVM;
                    AssetManager assets = this.projectData.AssetManager;
                    var geomViewService = ServiceProvider.GetService<IGeometryViewerService>();

                    List<SimInstancePlacementGeometry> inKeys = this.Component.Instances.SelectMany(x => x.Placements).OfType<SimInstancePlacementGeometry>().ToList();

                    // Distinct file ids make a file used by several placements open once. Ids that
                    // do not resolve to a ResourceFileEntry are skipped, but their placements are
                    // still passed to Select.
                    foreach (int referencedFile in inKeys.Select(x => x.FileId).Distinct())
                    {
                        var fileEntry = assets.GetResource(referencedFile) as ResourceFileEntry;
                        if (fileEntry != null)
                        {
                            var instance = geomViewService.Open(fileEntry, OpenMode.OpenReadOnly, this.ComponentListVM.MainWindowVM.ProjectData);
                            instance?.Focus();
                        }
                    }

                    geomViewService.Select(inKeys.Select(x => (x.FileId, x.GeometryId)), true);

                }
                catch (Exception ex)
                {
                    ServiceProvider.GetService<IMessageService>().ShowMessage(string.Format(Lang.CM_COMPONENT_GEOMETRYSELECTFAILED, ex.Message),
                        Lang.CM_COMPONENT_GEOMETRYSELECTFAILED_TITLE);
                }
            }
        }
        /// <summary>
        /// Besides CanSelectGeometry, the list itself must be editable.
        /// </summary>
        private bool OnSelectGeometryCommand_CanExecute()
        {
            return !this.ComponentListVM.IsReadOnlyList && this.CanSelectGeometry;
        }

        private void OnOpenInstanceViewerCommand()
        {
            var instanceViewerService = ServiceProvider.GetService<IInstanceViewerService>();
            instanceViewerService.Open(Component);
        }
        /// <summary>
        /// Enabled whenever the component has any instance, even in a read-only list.
        /// </summary>
        private bool OnOpenInstanceViewerCommand_CanExecute()
        {
            return Component.Instances.Any();
        }

        /// <summary>
        ///  Returns true if geometryId is not within GeometryViewer otherwise false
        /// </summary>
        private bool HasMissingFile()
        {
            // Checked only for components that belong to a Factory. A FileId of -1 is skipped, and
            // the first other id that does not resolve to a ResourceFileEntry makes the result
            // true.
            if (Component.Factory != null)
            {
                AssetManager assets = this.projectData.AssetManager;

                var keys = Component.Instances.SelectMany(x => x.Placements).OfType<SimInstancePlacementGeometry>();
                foreach (SimInstancePlacementGeometry key in keys)
                {
                    if (key.FileId != -1)
                        if (assets.GetResource(key.FileId) as ResourceFileEntry == null)
                            return true;
                }
            }
            return false;
        }

        /// <summary>
        ///  Returns true if network is not within NetworkEditor otherwise false
        /// </summary>
        private bool HasMissingNetwork()
        {
            // Only the first network placement of each instance is inspected. The result is true
            // as soon as one placement carries the MissingNetwork flag.
            if (Component.InstanceType.HasFlag(SimInstanceType.SimulationNetworkEdge) || Component.InstanceType.HasFlag(SimInstanceType.SimulationNetworkNode))
            {
                foreach (SimComponentInstance instance in Component.Instances)
                {
                    if (instance.Placements.FirstOrDefault(x => x is SimInstancePlacementNetwork) is SimInstancePlacementNetwork networkInstance && networkInstance.State.HasFlag(SimInstancePlacementState.MissingNetwork))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Depth-first and pre-order: this node is added before its descendants. The walk uses the
        /// unfiltered collection, so selected items hidden by the filter are also returned.
        /// </summary>
        public override void GetSelectedChildren(IList<BaseComponentListVM> resultList)
        {
            if (this.IsSelected)
                resultList.Add(this);

            if (this.ChildrenCollection != null)
                this.ChildrenCollection.ForEach(x => x.GetSelectedChildren(resultList));
        }

        /// <summary>
        /// Each of these properties returns the list-wide command instance from ComponentListVM, so
        /// item templates can bind to it; no per-item state is captured.
        /// </summary>
        public LCommand CleanUpGeometryReferencesCommand => this.ComponentListVM.CleanUpGeometryReferencesCommand;
        public ICommand UnparentCommand => this.ComponentListVM.UnparentCommand;
        public ICommand AddEdgeLengthParameterCommand => this.ComponentListVM.AddEdgeLengthParameterCommand;
        public ICommand AddFaceAreaParameterCommand => this.ComponentListVM.AddFaceAreaParameterCommand;
        public ICommand AddFaceOrientationParameterCommand => this.ComponentListVM.AddFaceOrientationParameterCommand;
        public ICommand AddFaceInclineParameterCommand => this.ComponentListVM.AddFaceInclineParameterCommand;
        public ICommand AddVolumeFloorElevationParameterCommand => this.ComponentListVM.AddVolumeFloorElevationParameterCommand;
        public ICommand AddVolumeCeilingElevationParameterCommand => this.ComponentListVM.AddVolumeCeilingElevationParameterCommand;
        public ICommand AddVolumeFloorAreaParameterCommand => this.ComponentListVM.AddVolumeFloorAreaParameterCommand;
        public ICommand AddVolumeHeightParameterCommand => this.ComponentListVM.AddVolumeHeightParameterCommand;
        public ICommand AddVolumeVolumeParameterCommand => this.ComponentListVM.AddVolumeVolumeParameterCommand;
        public ICommand AddDinParameterCommand => this.ComponentListVM.AddDinParameterCommand;
        public ICommand AddDoutParameterCommand => this.ComponentListVM.AddDoutParameterCommand;
        public ICommand AddComponentCommand => this.ComponentListVM.AddComponentCommand;
        public ICommand AddReferencePlaceholderCommand => this.ComponentListVM.AddReferencePlaceholderCommand;
        public ICommand AddComponentPlaceholderCommand => this.ComponentListVM.AddComponentPlaceholderCommand;
        public ICommand AddDoubleParameterCommand => this.ComponentListVM.AddDoubleParameterCommand;
        public ICommand AddStringParameterCommand => this.ComponentListVM.AddStringParameterCommand;
        public ICommand AddIntegerParameterCommand => this.ComponentListVM.AddIntegerParameterCommand;
        public ICommand AddBoolParameterCommand => this.ComponentListVM.AddBoolParameterCommand;
        public ICommand AddEnumParameterCommand => this.ComponentListVM.AddEnumParameterCommand;
        public ICommand AddCalculationCommand => this.ComponentListVM.AddCalculationCommand;
        public ICommand SuperviseCommand => this.ComponentListVM.SuperviseCommand;
        public ICommand PublishCommand => this.ComponentListVM.PublishCommand;
        public ICommand DeleteCommand => this.ComponentListVM.DeleteCommand;
        public LCommand DetachCommand => this.ComponentListVM.DetachCommand;
        public bool IsDetachVisible => this.ComponentListVM.IsDetachVisible;

        /// <summary>
        /// Decides the allowed drop effects for four payload kinds, tested in order: parameters,
        /// components, calculations and resource entries. A possible drop returns this view model
        /// with its effects. No project, a read-only list, another payload kind or a failed write
        /// check returns null with None. The third value carries a message only for refused
        /// resource drops.
        /// </summary>
        public override (object vm, DragDropEffects validModes, string location) AcceptsDrop(IDataObject data)
        {
            if (this.ComponentListVM.Project != null && !this.ComponentListVM.IsReadOnlyList)
            {
                if (data.GetDataPresent(typeof(List<SimBaseParameter>)))
                {
                    var pList = (List<SimBaseParameter>)data.GetData(typeof(List<SimBaseParameter>));
                    if (this.Component.AccessLocal[this.projectData.UsersManager.CurrentUser].HasAccess(SimComponentAccessPrivilege.Write))
                    {
                        // Copy is always offered once this component is writable. Link needs every
                        // parameter to be in the project and owned by a component, and no
                        // non-reference parameter here with the same name taxonomy entry. Move
                        // needs writable owners, WriteParent on every parameter and project
                        // membership. For example, an owned, writable project parameter whose name
                        // already exists here as a local parameter gives Copy and Move, but not
                        // Link.
                        DragDropEffects retFlags = DragDropEffects.Copy;
                        bool selfRefInvalid = pList.All(x => this.ComponentListVM.Project.IsInProject(x));
                        if (selfRefInvalid
                            && pList.All(p => p.Component != null
                                && !Component.Parameters.Any(x => x.NameTaxonomyEntry.Equals(p.NameTaxonomyEntry) && x.Propagation != SimInfoFlow.FromReference)))
                        {
                            retFlags |= DragDropEffects.Link;
                        }
                        if (!pList.Any(p => p.Component == null))
                        {
                            bool readOnlyWrite = pList.All(p => p.Component.AccessLocal[this.projectData.UsersManager.CurrentUser].HasAccess(SimComponentAccessPrivilege.Write));
                            bool allAllowWrite = pList.All(p => p.AllowedOperations.HasFlag(SimParameterOperations.WriteParent));
                            if (readOnlyWrite && allAllowWrite && selfRefInvalid)
                            {
                                retFlags |= DragDropEffects.Move;
                            }
                        }
                        return (this, retFlags, null);
                    }
                }
                else if (data.GetDataPresent(typeof(List<SimComponent>)))
                {
                    var cList = (List<SimComponent>)data.GetData(typeof(List<SimComponent>));

                    // Dropping a component onto a component in its own parent chain would make it
                    // its own ancestor. So if any dragged component appears in the chain returned
                    // by GetParents, the whole drop is refused.
                    var parentChain = ComponentWalker.GetParents(Component, true).ToHashSet();
                    if (cList.Any(x => parentChain.Contains(x)))
                    {
                        return (this, DragDropEffects.None, null);
                    }

                    // Copy and Link need write access here and read access to each dragged
                    // subtree. Move additionally needs, for each component, write access on its
                    // parent (or no parent), write access on its whole subtree, not being
                    // automatically generated, and membership in the project.
                    bool readOnlyWrite = Component.AccessLocal[this.projectData.UsersManager.CurrentUser].HasAccess(SimComponentAccessPrivilege.Write);
                    bool readOnlyRead = cList.All(c => c.HasSubtreeAccess(this.projectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.Read));
                    if (readOnlyWrite && readOnlyRead)
                    {
                        bool readOnlyWriteRead = cList.All(c =>
                            (c.Parent == null || c.Parent.AccessLocal[this.projectData.UsersManager.CurrentUser].HasAccess(SimComponentAccessPrivilege.Write))
                                && c.HasSubtreeAccess(this.projectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.Write)
                                && !c.IsAutomaticallyGenerated
                                && this.ComponentListVM.Project.IsInProject(c));
                        DragDropEffects ret = DragDropEffects.Copy | DragDropEffects.Link;
                        if (readOnlyWriteRead)
                        {
                            ret |= DragDropEffects.Move;
                        }
                        return (this, ret, null);
                    }
                }
                else if (data.GetDataPresent(typeof(List<SimCalculation>)))
                {
                    var cList = (List<SimCalculation>)data.GetData(typeof(List<SimCalculation>));

                    // Copy needs only write access here. Move also needs write access on each
                    // calculation's owning component and project membership for every calculation.
                    if (Component.AccessLocal[this.projectData.UsersManager.CurrentUser].HasAccess(SimComponentAccessPrivilege.Write))
                    {
                        bool readOnlyWriteRead = cList.All(x => x.Component.HasAccess(this.projectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.Write)
                            && this.ComponentListVM.Project.IsInProject(x));
                        DragDropEffects ret = DragDropEffects.Copy;
                        if (readOnlyWriteRead)
                        {
                            ret |= DragDropEffects.Move;
                        }
                        return (this, ret, null);
                    }
                }
                else if (data.GetDataPresent(typeof(List<ResourceEntry>)))
                {
                    // Only a list made entirely of ResourceFileEntry items from the project is
                    // linked. Any other entry refuses the drop with the files-only message.
                    var pList = (List<ResourceEntry>)data.GetData(typeof(List<ResourceEntry>));

                    if (pList.All(x => x is ResourceFileEntry && this.ComponentListVM.Project.IsInProject(x)))
                    {
                        return (this, DragDropEffects.Link, null);
                    }
                    return (this, DragDropEffects.None, Lang.CM_ERR_NOT_FILES_ONLY);
                }
            }

            return (null, DragDropEffects.None, null);
        }
        /// <summary>
        /// Carries out the effect for the same payload kinds that AcceptsDrop handles, and relies
        /// on the effect having been chosen from what AcceptsDrop allowed.
        /// </summary>
        public override void Drop(IDataObject data, DragDropEffects effect)
        {
            if (data.GetDataPresent(typeof(List<SimBaseParameter>)))
            {
                List<SimBaseParameter> pList = (List<SimBaseParameter>)data.GetData(typeof(List<SimBaseParameter>));

                if (effect == DragDropEffects.Copy)
                    this.ComponentListVM.CopyOrMoveParameter(pList, DragDropEffects.Copy, this);

                else if (effect == DragDropEffects.Move)
                    this.ComponentListVM.CopyOrMoveParameter(pList, DragDropEffects.Move, this);

                else if (effect == DragDropEffects.Link)
                {
                    // Linking a parameter first ensures this component references the parameter's
                    // owner, then adds a clone marked FromReference with all operations allowed.
                    // Parameters without an owning component are skipped.
                    foreach (var param in pList)
                    {
                        if (param.Component != null)
                        {
                            if (!this.Component.ReferencedComponents.TryFirstOrDefault(x => x.Target != null && x.Target == param.Component, out _))
                            {
                                AddReference(param.Component);
                            }

                            var copy = param.Clone();
                            // The clone is added before AllowedOperations and Propagation are
                            // changed, so handlers reacting to the add still see the clone's
                            // original settings.
                            this.Component.Parameters.Add(copy);
                            copy.AllowedOperations = SimParameterOperations.All;
                            copy.Propagation = SimInfoFlow.FromReference;
                        }
                    }
                }
            }
            else if (data.GetDataPresent(typeof(List<SimComponent>)))
            {
                // The target itself is taken out of the dragged list, so dropping a selection that
                // includes this component acts only on the others.
                var cList = ((List<SimComponent>)data.GetData(typeof(List<SimComponent>))).Where(x => x != Component).ToList();

                if (effect == DragDropEffects.Copy || effect == DragDropEffects.Move)
                {
                    // Each component keeps the slot it has now. A nested component uses its
                    // container's slot, and a top-level one gets a new SimSlot on its first slot
                    // base with extension "0".
                    var slots = cList.Select(x => x.ParentContainer != null ? x.ParentContainer.Slot : new SimSlot(x.Slots[0], "0")).ToList();
                    this.ComponentListVM.CopyOrMoveComponent(cList, slots, effect, this);
                }
                else if (effect == DragDropEffects.Link)
                {
                    // Each dragged component gets a reference in a free slot, but only the slot of
                    // the last one is kept. That reference's view model is then selected and
                    // scrolled into view after expanding this node and clearing the selection. An
                    // empty list leaves droppedSlot Invalid, and nothing is selected.
                    SimSlot droppedSlot = SimSlot.Invalid;

                    foreach (var comp in cList)
                    {
                        droppedSlot = this.AddReference(comp);
                    }

                    if (droppedSlot != SimSlot.Invalid)
                    {
                        this.IsExpanded = true;
                        ComponentListVM.DeselectAll();
                        var newReference = ComponentListVM.GetVM(Component, droppedSlot,
                            new List<Type>() { typeof(ComponentListReferenceVM), typeof(ComponentListReferencePlaceholderVM) });
                        if (newReference != null)
                        {
                            newReference.IsSelected = true;
                            newReference.BringIntoView();
                        }
                    }
                }
            }
            else if (data.GetDataPresent(typeof(List<SimCalculation>)))
            {
                var cList = (List<SimCalculation>)data.GetData(typeof(List<SimCalculation>));

                this.ComponentListVM.CopyOrMoveCalculations(cList, effect, this);
            }
            else if (data.GetDataPresent(typeof(List<ResourceEntry>)))
            {
                var dList = (List<ResourceEntry>)data.GetData(typeof(List<ResourceEntry>));

                // A single PDF opens a page selection dialog. If it is cancelled, the asset is
                // still added with an empty page string. The page is formatted with the invariant
                // culture so the stored text does not vary by locale. Several files, or one file
                // that is not a PDF, are added without a page.
                if (dList.Count == 1 && ((ResourceFileEntry)dList[0]).Extension == ".pdf")
                {
                    var dialogVM = new PageSelectionDialogVM((ResourceFileEntry)dList[0]);
                    var dialog = new PageSelectionDialog(dialogVM)
                    {
                        Owner = ServiceProvider.GetService<Window>()
                    };

                    bool? result = dialog.ShowWindowDialog();

                    string page = string.Empty;
                    if (result == true)
                    {
                        page = dialogVM.Page.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }

                    ComponentMapping.AddAsset(Component, (ResourceFileEntry)dList[0], page);
                    this.IsExpanded = true;
                    return;
                }

                foreach (var entry in dList)
                {
                    ComponentMapping.AddAsset(Component, (ResourceFileEntry)entry, string.Empty);
                    this.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// A component needs write access on itself and, when nested, on its parent. A nested,
        /// automatically generated component is further blocked while any instance is realized with
        /// NoConnection. For example, a generated child with one such instance returns false even
        /// with full access. A top-level component needs only its own write access.
        /// </summary>
        public override bool CanDelete(SimUser user)
        {
            if (Component.HasAccess(user, SimComponentAccessPrivilege.Write))
            {
                if (Component.Parent != null)
                {
                    if (Component.Parent.HasAccess(user, SimComponentAccessPrivilege.Write))
                    {
                        if (Component.IsAutomaticallyGenerated)
                        {
                            return !Component.Instances.Any(x => x.State.IsRealized
                                                                 && x.State.ConnectionState == SimInstanceConnectionState.NoConnection);
                        }
                        return true;
                    }
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// A nested component is removed from its parent's Components through its container entry,
        /// and a top-level one from its factory. In an editable list, the parent view model's
        /// collection handler then drops this view model.
        /// </summary>
        public override void Delete(SimUser user)
        {
            if (this.CanDelete(user))
            {
                if (Component.Parent != null)
                {
                    #region SimNetworkPort
                    // When this condition holds and the parent has instances placed in simulation
                    // networks, the placed elements and their distinct networks are counted for a
                    // warning. Any answer other than OK cancels the delete, including a null
                    // result when no message service is available.
                    if (Component.Parent != null && Component.Parent.InstanceType.HasFlag(SimInstanceType.SimulationNetworkBlock) && Component.InstanceType.HasFlag(SimInstanceType.InPort) || Component.InstanceType.HasFlag(SimInstanceType.OutPort))
                    {
                        List<SimInstancePlacementSimNetwork> collector = new List<SimInstancePlacementSimNetwork>();
                        List<SimNetwork> networks = new List<SimNetwork>();
                        List<BaseSimNetworkElement> elements = new List<BaseSimNetworkElement>();
                        var parentNetworkInstancePlacements = Component.Parent.Instances.Where(i => i.Placements.Any(p => p is SimInstancePlacementSimNetwork)).Select(t => t.Placements);
                        if(parentNetworkInstancePlacements.Count() > 0)
                        {
                            foreach (var parentNetworkInstancePlacement in parentNetworkInstancePlacements)
                            {
                                foreach (var placement in parentNetworkInstancePlacement)
                                {
                                    if (placement is SimInstancePlacementSimNetwork simnwIp)
                                    {
                                        collector.Add(simnwIp);
                                        if (simnwIp.NetworkElement is BaseSimNetworkElement baseSimnwElement)
                                        {
                                            // networks gathers each parent network once, while
                                            // elements counts every placed element. So two
                                            // elements in one network give the counts 2 and 1.
                                            if (!networks.Contains(baseSimnwElement.ParentNetwork))
                                                networks.Add(baseSimnwElement.ParentNetwork);
                                            elements.Add(baseSimnwElement);
                                        }
                                    }
                                }
                            }
                            var assetsEffects = string.Format(Lang.SIMNW_DELETEPORT_WARNING_EFFECTS_BLOCKSELSEWHERE, elements.Count, networks.Count);
                            var parametersDelText = string.Format(Lang.SIMNW_DELETEPORT_WARNING_EFFECTS, assetsEffects, "", "");
                            var result = ServiceProvider.GetService<IMessageService>()?.ShowMessage(parametersDelText,
                                                            MessageBoxButton.OKCancel,
                                                            MessageBoxResult.Cancel,
                                                            Lang.CM_WARNING, MessageType.Warning);
                            if (result != MessageBoxResult.OK) return;
                        }
                    }

                    #endregion
                    Component.Parent.Components.Remove(Component.ParentContainer);
                }
                else
                    Component.Factory.Remove(Component);
            }
        }

        /// <summary>
        /// Reports a problem only for references from owners that are not being deleted, so
        /// deleting a component together with everything that references it raises nothing. At most
        /// one problem is yielded, listing all remaining references.
        /// </summary>
        public override IEnumerable<BaseProblemVM> GetDeleteProblems(IEnumerable<BaseComponentListVM> allDeletingVMs,
            HashSet<object> allDeletingData)
        {
            var references = Component.ReferencedBy.Where(x => !allDeletingData.Contains(x.Owner));
            if (references.Any())
            {
                yield return new ComponentReferencedProblemVM(Component, references.ToList(), projectData.UsersManager);
            }
        }

        /// <summary>
        /// Filters this node through the base class, then refreshes the children view so ViewFilter
        /// re-reads each child's IsMatch.
        /// </summary>
        public override bool Filter(IFilter filter, Regex highlightRegex)
        {
            bool retVal = base.Filter(filter, highlightRegex);

            childrenView.Refresh();

            return retVal;
        }

        /// <summary>
        /// Rebuilds the error list from scratch. It adds at most one access profile warning, one
        /// entry per calculator mapping that has errors, and then every child error. ErrorState is
        /// the worst level seen, with Error over Warning over None. Notifying the parent lets
        /// errors bubble up to the root.
        /// </summary>
        protected override void OnErrorsChanged(bool notifyParent)
        {
            Errors.Clear();
            bool hasWarning = false;
            bool hasError = false;

            // The profile states are checked as exclusive alternatives, so at most one of these
            // warnings is added.
            if (Component.AccessLocal.ProfileState == SimComponentValidity.WriteAfterRelease)
            {
                hasWarning = true;
                Errors.Add(new ComponentListErrorVM(ListItemErrorState.Warning, Lang.CM_COMP_STATE_WRITE_AFTER_RELEASE, this, this.ComponentListVM));
            }
            else if (Component.AccessLocal.ProfileState == SimComponentValidity.WriteAfterSupervize)
            {
                hasWarning = true;
                Errors.Add(new ComponentListErrorVM(ListItemErrorState.Warning, Lang.CM_COMP_STATE_WRITE_AFTER_SUPERVIZE, this, this.ComponentListVM));
            }
            else if (Component.AccessLocal.ProfileState == SimComponentValidity.SupervizeAfterRelease)
            {
                hasWarning = true;
                Errors.Add(new ComponentListErrorVM(ListItemErrorState.Warning, Lang.CM_COMP_STATE_SUPERVIZE_AFTER_RELEASE, this, this.ComponentListVM));
            }

            foreach (var calc in Component.CalculatorMappings)
            {
                var errors = calc.GetErrors(Component).ToList();

                if (errors.Any())
                {
                    string msg = "";
                    bool error = false;

                    // All errors of one mapping are joined into a single message with the append
                    // format. The mapping counts as an Error if any of its errors set error,
                    // otherwise as a Warning. For example, NoCalculation plus SelfReference gives
                    // one Error entry with both texts, while NoOutputMappings alone gives a
                    // Warning.
                    foreach (var y in errors)
                    {
                        string msgCat = "";
                        switch (y)
                        {
                            // Only the first output mapping whose data or calculator parameter has
                            // a propagation other than BiDirectional or Output is named, and the
                            // break leaves the foreach. If no mapping qualifies, msgCat stays
                            // empty and error stays false.
                            case CalculatorMappingErrors.InvalidParameterPropagation:
                                {
                                    foreach (var item in calc.OutputMapping)
                                    {
                                        if (item.DataParameter.Propagation != SimInfoFlow.BiDirectional
                                            && item.DataParameter.Propagation != SimInfoFlow.Output)
                                        {
                                            error = true;
                                            msgCat = string.Format(Lang.CM_CALCMAPPING_ERROR_INVALIDPROPAGATION,
                                                item.DataParameter.NameTaxonomyEntry.GetDisplayName());
                                            break;
                                        }

                                        if (item.CalculatorParameter.Propagation != SimInfoFlow.BiDirectional
                                            && item.CalculatorParameter.Propagation != SimInfoFlow.Output)
                                        {
                                            error = true;
                                            msgCat = string.Format(Lang.CM_CALCMAPPING_ERROR_INVALIDPROPAGATION,
                                                item.CalculatorParameter.NameTaxonomyEntry.GetDisplayName());
                                            break;
                                        }
                                    }
                                    break;
                                }
                            case CalculatorMappingErrors.NoCalculation:
                                {
                                    msgCat = Lang.CM_CALCMAPPING_ERROR_NOCALC;
                                    break;
                                }
                            case CalculatorMappingErrors.NoOutputMappings:
                                {
                                    msgCat = Lang.CM_CALCMAPPING_ERROR_NOOUTPUT;
                                    break;
                                }
                            case CalculatorMappingErrors.SelfReference:
                                {
                                    error = true;
                                    msgCat = Lang.CM_CALCMAPPING_ERROR_SELFREFERENCE;
                                    break;
                                }
                        }
                        if (msg.Length != 0)
                        {
                            msg = string.Format(Lang.CM_CALCMAPPING_ERRORS_FORMAT_APPEND, msg, msgCat);
                        }
                        else
                        {
                            msg = msgCat;
                        }
                    }
                    if (error)
                    {
                        hasError = true;
                    }
                    else
                    {
                        hasWarning = true;
                    }
                    Errors.Add(new ComponentListErrorVM(error ? ListItemErrorState.Error : ListItemErrorState.Warning,
                        string.Format(Lang.CM_CALCMAPPING_ERROR_START, calc.Name, msg), this, this.ComponentListVM));
                }
            }

            // Each child's own state is folded in and its errors copied, so an error deep in the
            // tree appears in the list of every ancestor.
            foreach (var child in ChildrenCollection)
            {
                hasWarning |= child.ErrorState == ListItemErrorState.Warning;
                hasError |= child.ErrorState == ListItemErrorState.Error;
                Errors.AddRange(child.Errors);
            }

            if (hasError)
                this.ErrorState = ListItemErrorState.Error;
            else if (hasWarning)
                this.ErrorState = ListItemErrorState.Warning;
            else
                this.ErrorState = ListItemErrorState.None;

            if (notifyParent && ParentVM != null)
                ParentVM.NotifyErrorsChanged();
        }

        /// <summary>
        /// Children are updated first, then this node through the base implementation, so the
        /// update runs bottom-up.
        /// </summary>
        public override void UpdateErrors()
        {
            foreach (var child in ChildrenCollection)
            {
                child.UpdateErrors();
            }

            base.UpdateErrors();
        }

        /// <summary>
        /// While the main window is closing, nothing is detached or disposed here, and only the
        /// base Dispose runs. Otherwise the model subscriptions and the taxonomy lookup entry are
        /// removed once, guarded by IsDisposed. Then children are disposed, and the entry handlers
        /// attached in InitChildren and ContainedComponentsAdd are removed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.ComponentListVM.MainWindowVM.IsClosing)
            {
                if (!this.IsDisposed)
                {
                    Component.PropertyChanged -= Component_PropertyChanged;

                    Component.Components.CollectionChanged -= ContainedComponents_CollectionChanged;
                    Component.ReferencedComponents.CollectionChanged -= ReferencedComponents_CollectionChanged;
                    Component.Calculations.CollectionChanged -= ContainedCalculations_CollectionChanged;

                    Component.Instances.CollectionChanged -= Instances_CollectionChanged;
                    foreach (var instance in Component.Instances)
                        instance.PropertyChanged -= Instance_PropertyChanged;

                    Component.Parameters.CollectionChanged -= ContainedParameters_CollectionChanged;
                    Component.ReferencedAssets.CollectionChanged -= ReferencedAssets_CollectionChanged;
                    Component.AccessChanged -= Component_AccessChanged;

                    if (ComponentEntry != null)
                        ComponentEntry.PropertyChanged -= ComponentEntry_PropertyChanged;

                    if (this.currentTaxonomyEntry != null)
                        this.ComponentListVM.TaxonomyEntryVMLookup.Remove(this.currentTaxonomyEntry, this);
                }
                if (ChildrenCollection != null)
                    foreach (var child in ChildrenCollection)
                        (child as IDisposable)?.Dispose();

                foreach (var item in Component.Components)
                {
                    item.PropertyChanged -= Child_ComponentContainer_PropertyChanged;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Keeps a child only when its IsMatch is true; an object that is not a list view model is
        /// hidden.
        /// </summary>
        private bool ViewFilter(object obj)
        {
            if (obj is BaseComponentListVM instance)
            {
                return instance.IsMatch;
            }
            return false;
        }

        public void NotifySortingChanged()
        {
        }

        /// <summary>
        /// Gets a free reference slot from ComponentManagement based on the referenced component's
        /// first slot target, then adds the reference. The returned slot lets Drop find the new
        /// reference view model, which the ReferencedComponents handler creates when the reference
        /// is added.
        /// </summary>
        private SimSlot AddReference(SimComponent referenced)
        {
            var slot = ComponentManagement.FindAvailableReferenceSlot(this.Component, new List<SimTaxonomyEntry> { referenced.Slots[0].Target });
            this.Component.ReferencedComponents.Add(new SimComponentReference(slot, referenced));

            return slot;
        }

        /// <summary>
        /// A change in localization alters the slot text, so Slot is re-announced after the base
        /// handling.
        /// </summary>
        internal override void TaxonomyEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.TaxonomyEntry_PropertyChanged(sender, e);

            if (e.PropertyName == nameof(SimTaxonomyEntry.Localization))
            {
                this.NotifyPropertyChanged(nameof(Slot));
            }
        }
    }
}
