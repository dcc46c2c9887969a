namespace SIMULTAN.Data
{
    /// <summary>
    /// Base class for data objects that have a name
    /// </summary>
    /// <typeparam name="TFactory">Type of the managed collection the object is stored in</typeparam>
    public abstract class SimNamedObject<TFactory> : SimObjectNew<TFactory> where TFactory : class, ISimManagedCollection
    {
        #region Properties

        /// <summary>
        /// The name of the object
        /// </summary>
        public virtual string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    NotifyPropertyChanged(nameof(Name));
                }
            }
        }
        private string name;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimNamedObject class with an empty id
        /// </summary>
        protected SimNamedObject() : base() { }

        /// <summary>
        /// Initializes a new instance of the SimNamedObject class with a given id (used while loading)
        /// </summary>
        /// <param name="id">The id of the object</param>
        protected SimNamedObject(SimId id) : base(id) { }

        #endregion
    }
}
