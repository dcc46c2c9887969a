using System.ComponentModel;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Base class of the placements of an instance: where (on which geometry, network element, ...) the instance is
    /// </summary>
    public abstract class SimInstancePlacement : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The instance this placement belongs to
        /// </summary>
        public SimComponentInstance Instance
        {
            get { return instance; }
            internal set
            {
                if (instance != value)
                {
                    var old = instance;
                    instance = value;
                    OnInstanceChanged(old, value);
                    NotifyPropertyChanged(nameof(Instance));
                }
            }
        }
        private SimComponentInstance instance;

        /// <summary>
        /// The kind of object the placement is on
        /// </summary>
        public SimInstanceType InstanceType { get; }

        /// <summary>
        /// The state of the placement
        /// </summary>
        public SimInstancePlacementState State
        {
            get { return state; }
            set
            {
                if (state != value)
                {
                    state = value;
                    NotifyPropertyChanged(nameof(State));
                    Instance?.OnPlacementStateChanged();
                }
            }
        }
        private SimInstancePlacementState state = SimInstancePlacementState.Valid;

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

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimInstancePlacement class
        /// </summary>
        /// <param name="instanceType">The kind of object the placement is on</param>
        protected SimInstancePlacement(SimInstanceType instanceType)
        {
            this.InstanceType = instanceType;
        }

        /// <summary>
        /// Called when the placement is added to or removed from an instance
        /// </summary>
        /// <param name="oldInstance">The instance before the change</param>
        /// <param name="newInstance">The instance after the change</param>
        protected virtual void OnInstanceChanged(SimComponentInstance oldInstance, SimComponentInstance newInstance) { }
    }
}
