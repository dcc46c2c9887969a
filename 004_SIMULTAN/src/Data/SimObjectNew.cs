using System.ComponentModel;

namespace SIMULTAN.Data
{
    /// <summary>
    /// Base class for all data objects that are identified by a <see cref="SimId"/> and notify about changes
    /// </summary>
    public abstract class SimObjectNew : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The id of the object. The id is assigned when the object is added to a managed collection
        /// (or when it is loaded from a file)
        /// </summary>
        public SimId Id
        {
            get { return id; }
            internal set
            {
                if (id != value || id.Location != value.Location)
                {
                    id = value;
                    NotifyPropertyChanged(nameof(Id));
                }
            }
        }
        private SimId id;

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes the <see cref="PropertyChanged"/> event
        /// </summary>
        /// <param name="property">The name of the property that has changed</param>
        protected void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimObjectNew class with an empty id
        /// </summary>
        protected SimObjectNew()
        {
            this.id = SimId.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the SimObjectNew class with a given id (used while loading)
        /// </summary>
        /// <param name="id">The id of the object</param>
        protected SimObjectNew(SimId id)
        {
            this.id = id;
        }

        #endregion
    }

    /// <summary>
    /// Base class for data objects that are stored in a managed collection (their factory)
    /// </summary>
    /// <typeparam name="TFactory">Type of the managed collection the object is stored in</typeparam>
    public abstract class SimObjectNew<TFactory> : SimObjectNew where TFactory : class, ISimManagedCollection
    {
        #region Properties

        /// <summary>
        /// The managed collection this object is stored in. Null when the object is not part of a project
        /// </summary>
        public TFactory Factory
        {
            get { return factory; }
            internal set
            {
                if (factory != value)
                {
                    var oldFactory = factory;
                    factory = value;
                    OnFactoryChanged(value, oldFactory);
                    NotifyPropertyChanged(nameof(Factory));
                }
            }
        }
        private TFactory factory;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimObjectNew class with an empty id
        /// </summary>
        protected SimObjectNew() : base() { }

        /// <summary>
        /// Initializes a new instance of the SimObjectNew class with a given id (used while loading)
        /// </summary>
        /// <param name="id">The id of the object</param>
        protected SimObjectNew(SimId id) : base(id) { }

        #endregion

        /// <summary>
        /// Called after the <see cref="Factory"/> has changed. Derived classes pass the factory on to their children
        /// </summary>
        /// <param name="newFactory">The new factory</param>
        /// <param name="oldFactory">The factory before the change</param>
        protected virtual void OnFactoryChanged(TFactory newFactory, TFactory oldFactory) { }
    }
}
