using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// An instance of a component: the component placed on one or more objects (geometry, network elements, ...).
    /// Holds its own values of the component's parameters, which follow the component's values as the
    /// <see cref="SimBaseParameter.InstancePropagationMode"/> of each parameter says
    /// </summary>
    public class SimComponentInstance : SimNamedObject<SimComponentCollection>
    {
        #region Properties

        /// <summary>
        /// The component this is an instance of
        /// </summary>
        public SimComponent Component
        {
            get { return component; }
            internal set
            {
                if (component != value)
                {
                    component = value;
                    NotifyPropertyChanged(nameof(Component));
                }
            }
        }
        private SimComponent component;

        /// <summary>
        /// Where the instance is placed
        /// </summary>
        public ObservableCollection<SimInstancePlacement> Placements { get; } = new ObservableCollection<SimInstancePlacement>();

        /// <summary>
        /// The values of the component's parameters in this instance (stored in the project)
        /// </summary>
        public SimInstanceParameterCollection InstanceParameterValuesPersistent { get; }

        /// <summary>
        /// The values of the component's parameters in this instance while a calculation runs (not stored). Follow the
        /// persistent values
        /// </summary>
        public SimInstanceParameterCollection InstanceParameterValuesTemporary { get; }

        /// <summary>
        /// When true, changes of the component's parameters with <see cref="SimParameterInstancePropagation.Local"/>
        /// are passed on to this instance. Switching it on takes over the component's current values
        /// </summary>
        public bool PropagateParameterChanges
        {
            get { return propagateParameterChanges; }
            set
            {
                if (propagateParameterChanges != value)
                {
                    propagateParameterChanges = value;
                    NotifyPropertyChanged(nameof(PropagateParameterChanges));

                    if (propagateParameterChanges && Component != null)
                    {
                        foreach (var parameter in Component.Parameters.Where(x => x.InstancePropagationMode != SimParameterInstancePropagation.Undefined))
                            SetParameterValue(parameter, parameter.Value);
                    }
                }
            }
        }
        private bool propagateParameterChanges = true;

        /// <summary>
        /// The state of the instance: realized when it has a placement and all placements are valid
        /// </summary>
        public SimInstanceState State
        {
            get
            {
                var isRealized = Placements.Count > 0 && Placements.All(x => x.State == SimInstancePlacementState.Valid);
                var connection = Placements.Count == 0 ? SimInstanceConnectionState.NoConnection :
                    (isRealized ? SimInstanceConnectionState.Connected : SimInstanceConnectionState.ConnectionFailed);
                return new SimInstanceState(isRealized, connection);
            }
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimComponentInstance class without placement
        /// </summary>
        public SimComponentInstance()
        {
            this.InstanceParameterValuesPersistent = new SimInstanceParameterCollection(this);
            this.InstanceParameterValuesTemporary = new SimInstanceParameterCollection(this);
            this.Placements.CollectionChanged += Placements_CollectionChanged;
        }

        /// <summary>
        /// Initializes a new instance of the SimComponentInstance class with a placement
        /// </summary>
        /// <param name="placement">The placement</param>
        public SimComponentInstance(SimInstancePlacement placement) : this()
        {
            if (placement == null)
                throw new ArgumentNullException(nameof(placement));
            this.Placements.Add(placement);
        }

        #endregion

        private void Placements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (SimInstancePlacement placement in e.OldItems)
                    placement.Instance = null;
            }
            if (e.NewItems != null)
            {
                foreach (SimInstancePlacement placement in e.NewItems)
                {
                    if (placement.Instance != null && placement.Instance != this)
                        throw new ArgumentException("The placement already belongs to another instance");
                    placement.Instance = this;
                }
            }
            OnPlacementStateChanged();
        }

        internal void OnPlacementStateChanged()
        {
            NotifyPropertyChanged(nameof(State));
            component?.OnInstanceStateChanged();
        }

        #region Parameter values

        internal void AddParameterValue(SimBaseParameter parameter)
        {
            InstanceParameterValuesPersistent.Add(parameter, parameter.Value);
            InstanceParameterValuesTemporary.Add(parameter, parameter.Value);
        }

        internal void RemoveParameterValue(SimBaseParameter parameter)
        {
            InstanceParameterValuesPersistent.Remove(parameter);
            InstanceParameterValuesTemporary.Remove(parameter);
        }

        /// <summary>
        /// Sets the value of a parameter in this instance (persistent and temporary)
        /// </summary>
        /// <param name="parameter">The parameter</param>
        /// <param name="value">The value</param>
        internal void SetParameterValue(SimBaseParameter parameter, object value)
        {
            if (!InstanceParameterValuesPersistent.Contains(parameter))
                return;
            InstanceParameterValuesPersistent[parameter] = value;
            InstanceParameterValuesTemporary[parameter] = value;
        }

        internal void OnParameterValueChanged(SimInstanceParameterCollection collection, SimBaseParameter parameter)
        {
            if (collection == InstanceParameterValuesPersistent)
            {
                InstanceParameterValuesTemporary.Add(parameter, InstanceParameterValuesPersistent[parameter]);
                NotifyPropertyChanged(nameof(InstanceParameterValuesPersistent));
            }
            else
                NotifyPropertyChanged(nameof(InstanceParameterValuesTemporary));
        }

        #endregion
    }
}
