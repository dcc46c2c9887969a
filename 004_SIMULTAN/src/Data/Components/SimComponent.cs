using SIMULTAN.Data.Assets;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// A component: the basic data object of a project. Holds parameters, calculations, child components (in slots),
    /// references to other components and instances (placements on geometry or networks)
    /// </summary>
    public partial class SimComponent : SimNamedObject<SimComponentCollection>
    {
        #region Properties

        /// <summary>
        /// A free text describing the component
        /// </summary>
        public string Description
        {
            get { return description; }
            set { if (description != value) { description = value; NotifyPropertyChanged(nameof(Description)); } }
        }
        private string description = string.Empty;

        /// <summary>
        /// The parameters of the component
        /// </summary>
        public SimComponentParameterCollection Parameters { get; }

        /// <summary>
        /// The child entries (slots holding child components or placeholders)
        /// </summary>
        public SimChildComponentCollection Components { get; }

        /// <summary>
        /// The slots (taxonomy entries) this component may be put into. The first one is used by default
        /// </summary>
        public ObservableCollection<SimTaxonomyEntryReference> Slots { get; } = new ObservableCollection<SimTaxonomyEntryReference>();

        /// <summary>
        /// The calculations of the component
        /// </summary>
        public SimCalculationCollection Calculations { get; }

        /// <summary>
        /// The instances (placements on geometry, networks, ...) of the component
        /// </summary>
        public SimComponentInstanceCollection Instances { get; }

        /// <summary>
        /// The references of this component to other components
        /// </summary>
        public SimComponentReferenceCollection ReferencedComponents { get; }

        /// <summary>
        /// The references of other components to this component
        /// </summary>
        public IEnumerable<SimComponentReference> ReferencedBy => referencedBy;
        private List<SimComponentReference> referencedBy = new List<SimComponentReference>();

        /// <summary>
        /// The assets (documents, files) of the component
        /// </summary>
        public ObservableCollection<Asset> ReferencedAssets { get; } = new ObservableCollection<Asset>();

        /// <summary>
        /// The mappings of this component onto calculator components
        /// </summary>
        public ObservableCollection<CalculatorMapping> CalculatorMappings { get; } = new ObservableCollection<CalculatorMapping>();

        /// <summary>
        /// The components that use this component as calculator (through a <see cref="CalculatorMapping"/>)
        /// </summary>
        public IEnumerable<SimComponent> MappedToBy => mappedToBy;
        private List<SimComponent> mappedToBy = new List<SimComponent>();

        /// <summary>
        /// The kind of objects the instances of this component are placed on
        /// </summary>
        public SimInstanceType InstanceType
        {
            get { return instanceType; }
            set { if (instanceType != value) { instanceType = value; NotifyPropertyChanged(nameof(InstanceType)); } }
        }
        private SimInstanceType instanceType = SimInstanceType.None;

        /// <summary>
        /// The state of the instances: realized when any instance is realized, with the connection state of the
        /// first instance that has one
        /// </summary>
        public SimInstanceState InstanceState
        {
            get
            {
                var isRealized = Instances.Any(x => x.State.IsRealized);
                var connected = Instances.FirstOrDefault(x => x.State.ConnectionState != SimInstanceConnectionState.Unknown);
                return new SimInstanceState(isRealized, connected == null ? SimInstanceConnectionState.Unknown : connected.State.ConnectionState);
            }
        }

        /// <summary>
        /// True when an instance of the component is placed in a (flow) network
        /// </summary>
        public bool IsBoundInNetwork => Instances.Any(x => x.Placements.Any(p => p is SimInstancePlacementNetwork));

        /// <summary>
        /// True when an instance of the component is placed in a simulation network
        /// </summary>
        public bool IsBoundInSimNetwork => Instances.Any(x => x.Placements.Any(p => p is SimInstancePlacementSimNetwork));

        /// <summary>
        /// How the children are sorted
        /// </summary>
        public SimComponentContentSorting SortingType
        {
            get { return sortingType; }
            set { if (sortingType != value) { sortingType = value; NotifyPropertyChanged(nameof(SortingType)); } }
        }
        private SimComponentContentSorting sortingType = SimComponentContentSorting.ByName;

        /// <summary>
        /// Who may see the component
        /// </summary>
        public SimComponentVisibility Visibility
        {
            get { return visibility; }
            set { if (visibility != value) { visibility = value; NotifyPropertyChanged(nameof(Visibility)); } }
        }
        private SimComponentVisibility visibility = SimComponentVisibility.AlwaysVisible;

        /// <summary>
        /// The color the component is displayed in
        /// </summary>
        public SimColor ComponentColor
        {
            get { return componentColor; }
            set { if (componentColor != value) { componentColor = value; NotifyPropertyChanged(nameof(ComponentColor)); } }
        }
        private SimColor componentColor = SimColors.White;

        /// <summary>
        /// True when the component was created by the program and not by a user
        /// </summary>
        public bool IsAutomaticallyGenerated
        {
            get { return isAutomaticallyGenerated; }
            set { if (isAutomaticallyGenerated != value) { isAutomaticallyGenerated = value; NotifyPropertyChanged(nameof(IsAutomaticallyGenerated)); } }
        }
        private bool isAutomaticallyGenerated;

        /// <summary>
        /// The rights of the user roles on this component
        /// </summary>
        public SimAccessProfile AccessLocal
        {
            get { return accessLocal; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(nameof(value));
                if (accessLocal != value)
                {
                    if (accessLocal != null)
                        accessLocal.Owner = null;
                    accessLocal = value;
                    accessLocal.Owner = this;
                    NotifyPropertyChanged(nameof(AccessLocal));
                    OnAccessChanged();
                }
            }
        }
        private SimAccessProfile accessLocal;

        /// <summary>
        /// The child entry holding this component. Null for components that are not children
        /// </summary>
        public SimChildComponentEntry ParentContainer
        {
            get { return parentContainer; }
            private set
            {
                if (parentContainer != value)
                {
                    parentContainer = value;
                    NotifyPropertyChanged(nameof(ParentContainer));
                    NotifyPropertyChanged(nameof(Parent));
                }
            }
        }
        private SimChildComponentEntry parentContainer;

        /// <summary>
        /// The parent component. Null for components that are not children
        /// </summary>
        public SimComponent Parent => ParentContainer?.Parent;

        /// <summary>
        /// The global id (the project) part of the component's id
        /// </summary>
        public Guid GlobalID => Id.GlobalId;

        #endregion

        #region Events

        /// <summary>
        /// Invoked when the rights on the component have changed
        /// </summary>
        public event EventHandler AccessChanged;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimComponent class, owned by the administrator role
        /// </summary>
        public SimComponent() : this(SimUserRole.Administrator) { }

        /// <summary>
        /// Initializes a new instance of the SimComponent class
        /// </summary>
        /// <param name="ownerRole">The role owning the component (gets all rights)</param>
        public SimComponent(SimUserRole ownerRole)
        {
            this.Parameters = new SimComponentParameterCollection(this);
            this.Components = new SimChildComponentCollection(this);
            this.Calculations = new SimCalculationCollection(this);
            this.Instances = new SimComponentInstanceCollection(this);
            this.ReferencedComponents = new SimComponentReferenceCollection(this);
            this.AccessLocal = new SimAccessProfile(ownerRole);
            TrackWriteAccess();
        }

        /// <summary>
        /// Initializes a new instance of the SimComponent class as a deep copy of another component: parameters,
        /// calculations, children, slots, references and rights are copied, instances are not
        /// </summary>
        /// <param name="original">The component to copy</param>
        public SimComponent(SimComponent original)
        {
            if (original == null)
                throw new ArgumentNullException(nameof(original));

            this.Parameters = new SimComponentParameterCollection(this);
            this.Components = new SimChildComponentCollection(this);
            this.Calculations = new SimCalculationCollection(this);
            this.Instances = new SimComponentInstanceCollection(this);
            this.ReferencedComponents = new SimComponentReferenceCollection(this);
            this.AccessLocal = new SimAccessProfile(original.AccessLocal);

            this.Name = original.Name;
            this.description = original.description;
            this.instanceType = original.instanceType;
            this.sortingType = original.sortingType;
            this.visibility = original.visibility;
            this.componentColor = original.componentColor;
            this.isAutomaticallyGenerated = original.isAutomaticallyGenerated;

            foreach (var slot in original.Slots)
                this.Slots.Add(new SimTaxonomyEntryReference(slot.Target));

            var parameterMap = new Dictionary<SimBaseParameter, SimBaseParameter>();
            foreach (var parameter in original.Parameters)
            {
                var copy = parameter.Clone();
                parameterMap.Add(parameter, copy);
                this.Parameters.Add(copy);
            }

            foreach (var child in original.Components)
            {
                var childCopy = child.Component == null ? null : new SimComponent(child.Component);
                this.Components.Add(new SimChildComponentEntry(new SimSlot(child.Slot), childCopy));
                if (child.Component != null)
                    CollectParameterMap(child.Component, childCopy, parameterMap);
            }

            foreach (var calculation in original.Calculations)
                this.Calculations.Add(calculation.Copy(parameterMap));

            foreach (var reference in original.ReferencedComponents)
                this.ReferencedComponents.Add(new SimComponentReference(new SimSlot(reference.Slot), reference.Target));

            foreach (var asset in original.ReferencedAssets)
                this.ReferencedAssets.Add(asset);

            TrackWriteAccess();
        }

        private static void CollectParameterMap(SimComponent original, SimComponent copy, Dictionary<SimBaseParameter, SimBaseParameter> map)
        {
            for (int i = 0; i < original.Parameters.Count; i++)
                map[original.Parameters[i]] = copy.Parameters[i];
            for (int i = 0; i < original.Components.Count; i++)
            {
                if (original.Components[i].Component != null)
                    CollectParameterMap(original.Components[i].Component, copy.Components[i].Component, map);
            }
        }

        #endregion

        #region Access

        /// <summary>
        /// Returns true when the role of the user has all the given rights on this component
        /// </summary>
        /// <param name="user">The user</param>
        /// <param name="privilege">The rights to check</param>
        /// <returns>True when access is granted</returns>
        public bool HasAccess(SimUser user, SimComponentAccessPrivilege privilege)
        {
            if (user == null)
                return false;
            return AccessLocal[user.Role].HasAccess(privilege);
        }

        /// <summary>
        /// Returns true when the role of the user has the rights on this component and on all its children (recursively)
        /// </summary>
        /// <param name="user">The user</param>
        /// <param name="privilege">The rights to check</param>
        /// <returns>True when access is granted on the whole subtree</returns>
        public bool HasSubtreeAccess(SimUser user, SimComponentAccessPrivilege privilege)
        {
            if (!HasAccess(user, privilege))
                return false;
            return Components.All(x => x.Component == null || x.Component.HasSubtreeAccess(user, privilege));
        }

        internal void OnAccessChanged()
        {
            AccessChanged?.Invoke(this, EventArgs.Empty);
        }

        private static readonly HashSet<string> writeProperties = new HashSet<string>
        {
            nameof(Name), nameof(Description), nameof(InstanceType), nameof(ComponentColor), nameof(Visibility),
        };

        private void TrackWriteAccess()
        {
            this.PropertyChanged += (s, e) =>
            {
                if (writeProperties.Contains(e.PropertyName))
                    RecordWriteAccess();
            };
            this.Parameters.CollectionChanged += (s, e) => RecordWriteAccess();
            this.Calculations.CollectionChanged += (s, e) => RecordWriteAccess();
            this.Components.CollectionChanged += (s, e) => RecordWriteAccess();
        }

        /// <summary>
        /// Stores the time of a change of the component for the role of the project's current user
        /// (<see cref="SimAccessProfileEntry.LastAccessWrite"/>). Changes of components outside a project, without
        /// a logged in user or while access checking is disabled (<see cref="AccessCheckingDisabler"/>) are not recorded
        /// </summary>
        internal void RecordWriteAccess()
        {
            if (Factory != null && !Factory.EnableAccessChecking)
                return;

            var user = Factory?.ProjectData?.UsersManager?.CurrentUser;
            if (user != null)
                AccessLocal[user.Role].LastAccessWrite = DateTime.Now;
        }

        #endregion

        #region Children, Parameters, Calculations, Instances

        internal void OnChildAdded(SimChildComponentEntry entry, SimComponent child)
        {
            // A component that is somewhere else is moved: it leaves its old entry or the root components
            if (child.ParentContainer != null && child.ParentContainer != entry)
                child.ParentContainer.Component = null;
            else if (child.ParentContainer == null && child.Factory != null)
                child.Factory.Remove(child);

            child.ParentContainer = entry;
            child.Factory = this.Factory;
        }

        internal void DetachFromParent()
        {
            if (ParentContainer != null)
                ParentContainer.Component = null;
        }

        internal void OnChildRemoved(SimChildComponentEntry entry, SimComponent child)
        {
            if (child.ParentContainer == entry)
            {
                // The calculations of this component and of its parents cannot reach the child's parameters anymore
                var parameters = new List<SimBaseParameter>();
                CollectParameters(child, parameters);
                for (var current = this; current != null; current = current.Parent)
                {
                    foreach (var calculation in current.Calculations)
                        parameters.ForEach(calculation.UnbindParameter);
                }

                child.Factory = null;
                child.ParentContainer = null;
            }
        }

        private static void CollectParameters(SimComponent component, List<SimBaseParameter> parameters)
        {
            parameters.AddRange(component.Parameters);
            foreach (var child in component.Components)
            {
                if (child.Component != null)
                    CollectParameters(child.Component, parameters);
            }
        }

        internal void OnParameterAdded(SimBaseParameter parameter)
        {
            parameter.Component = this;
            parameter.Factory = this.Factory;
            AssignId(parameter);
            foreach (var instance in Instances)
                instance.AddParameterValue(parameter);
            UpdateParameterStates();
        }

        internal void OnParameterRemoved(SimBaseParameter parameter)
        {
            foreach (var instance in Instances)
                instance.RemoveParameterValue(parameter);

            // Calculations of this component and of its parents lose their binding to the parameter
            for (var current = this; current != null; current = current.Parent)
            {
                foreach (var calculation in current.Calculations)
                    calculation.UnbindParameter(parameter);
            }

            FreeId(parameter);
            parameter.Factory = null;
            parameter.Component = null;
            UpdateParameterStates();
        }

        internal void OnCalculationAdded(SimCalculation calculation)
        {
            calculation.Component = this;
            calculation.Factory = this.Factory;
            AssignId(calculation);
        }

        internal void OnCalculationRemoved(SimCalculation calculation)
        {
            FreeId(calculation);
            calculation.Factory = null;
            calculation.Component = null;
        }

        internal void OnInstanceAdded(SimComponentInstance instance)
        {
            instance.Component = this;
            instance.Factory = this.Factory;
            AssignId(instance);
            foreach (var parameter in Parameters)
                instance.AddParameterValue(parameter);
            NotifyPropertyChanged(nameof(InstanceState));
        }

        internal void OnInstanceRemoved(SimComponentInstance instance)
        {
            FreeId(instance);
            instance.Factory = null;
            instance.Component = null;
            NotifyPropertyChanged(nameof(InstanceState));
        }

        /// <summary>
        /// Passes a new value on to the parameters of referencing components that take their value from this component
        /// </summary>
        internal void OnParameterValueChanged(SimBaseParameter parameter)
        {
            foreach (var reference in referencedBy.ToList())
                reference.Owner?.UpdateParameterStates();
        }

        internal void OnInstanceStateChanged()
        {
            NotifyPropertyChanged(nameof(InstanceState));
        }

        internal void OnReferenceAdded(SimComponentReference reference)
        {
            reference.Owner = this;
            if (Factory?.ProjectData != null)
                reference.RestoreReferences(Factory.ProjectData.IdGenerator);
            UpdateParameterStates();
        }

        internal void OnReferenceRemoved(SimComponentReference reference)
        {
            reference.Owner = null;
            UpdateParameterStates();
        }

        internal void AddReferencedBy(SimComponentReference reference)
        {
            if (!referencedBy.Contains(reference))
            {
                referencedBy.Add(reference);
                NotifyPropertyChanged(nameof(ReferencedBy));
            }
        }

        internal void RemoveReferencedBy(SimComponentReference reference)
        {
            if (referencedBy.Remove(reference))
                NotifyPropertyChanged(nameof(ReferencedBy));
        }

        internal void AddMappedToBy(SimComponent component)
        {
            mappedToBy.Add(component);
            NotifyPropertyChanged(nameof(MappedToBy));
        }

        internal void RemoveMappedToBy(SimComponent component)
        {
            if (mappedToBy.Remove(component))
                NotifyPropertyChanged(nameof(MappedToBy));
        }

        /// <summary>
        /// Updates the states of the parameters that depend on the referenced components: parameters taking their value
        /// from a reference get it (or <see cref="SimParameterState.ReferenceNotFound"/>), other parameters with the
        /// name of a referenced parameter get <see cref="SimParameterState.HidesReference"/>
        /// </summary>
        internal void UpdateParameterStates()
        {
            foreach (var parameter in Parameters)
            {
                var referenced = parameter.Propagation == SimInfoFlow.FromReference ? parameter.GetReferencedParameter() : FindReferencedParameter(parameter);
                var state = parameter.State & ~(SimParameterState.HidesReference | SimParameterState.ReferenceNotFound);

                if (parameter.Propagation == SimInfoFlow.FromReference)
                {
                    if (referenced == null || referenced.GetType() != parameter.GetType())
                        state |= SimParameterState.ReferenceNotFound;
                    else
                        parameter.ConvertValueFrom(referenced.Value);
                }
                else if (referenced != null)
                    state |= SimParameterState.HidesReference;

                parameter.State = state;
            }
        }

        private SimBaseParameter FindReferencedParameter(SimBaseParameter parameter)
        {
            foreach (var reference in ReferencedComponents)
            {
                var found = reference.Target?.Parameters.FirstOrDefault(x => x.NameTaxonomyEntry.Equals(parameter.NameTaxonomyEntry));
                if (found != null)
                    return found;
            }
            return null;
        }

        #endregion

        #region Factory and Ids

        /// <inheritdoc />
        protected override void OnFactoryChanged(SimComponentCollection newFactory, SimComponentCollection oldFactory)
        {
            var oldProject = oldFactory?.ProjectData;
            if (oldProject != null)
                oldProject.IdGenerator.Remove(this);
            AssignId(this);

            foreach (var parameter in Parameters)
            {
                if (oldProject != null) oldProject.IdGenerator.Remove(parameter);
                parameter.Factory = newFactory;
                AssignId(parameter);
            }
            foreach (var calculation in Calculations)
            {
                if (oldProject != null) oldProject.IdGenerator.Remove(calculation);
                calculation.Factory = newFactory;
                AssignId(calculation);
            }
            foreach (var instance in Instances)
            {
                if (oldProject != null) oldProject.IdGenerator.Remove(instance);
                instance.Factory = newFactory;
                AssignId(instance);
            }
            foreach (var child in Components)
            {
                if (child.Component != null)
                    child.Component.Factory = newFactory;
            }

            // References that were loaded by id find their targets once the component is part of a project
            if (newFactory?.ProjectData != null)
            {
                foreach (var reference in ReferencedComponents)
                    reference.RestoreReferences(newFactory.ProjectData.IdGenerator);
            }
        }

        private void AssignId(SimObjectNew obj)
        {
            var project = Factory?.ProjectData;
            if (project == null)
                return;

            if (obj.Id.LocalId == 0)
                project.IdGenerator.NextId(obj, project.Owner);
            else
                project.IdGenerator.Reserve(obj, new SimId(project.Owner, obj.Id.LocalId));
        }

        private void FreeId(SimObjectNew obj)
        {
            Factory?.ProjectData?.IdGenerator.Remove(obj);
        }

        #endregion

        /// <inheritdoc />
        public override string ToString()
        {
            return Name;
        }
    }
}
