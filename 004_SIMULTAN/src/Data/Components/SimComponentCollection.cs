using SIMULTAN.Projects;
using System;
using System.ComponentModel;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Holds the root components of a project and acts as factory for all components, parameters, calculations and
    /// instances of the project. Adding a component hands out the ids of the component and of everything it contains.
    /// Adding a child component moves it out of its parent
    /// </summary>
    public class SimComponentCollection : SimManagedCollection<SimComponent>
    {
        #region Events

        /// <summary>
        /// Invoked when a property of any parameter of the project's components has changed. The sender is the parameter
        /// </summary>
        public event PropertyChangedEventHandler ParameterPropertyChanged;

        internal void OnParameterPropertyChanged(SimBaseParameter parameter, string property)
        {
            ParameterPropertyChanged?.Invoke(parameter, new PropertyChangedEventArgs(property));
        }

        #endregion

        #region Properties

        /// <summary>
        /// When False, changes of components are not recorded as write access of the current user's role
        /// (<see cref="SimAccessProfileEntry.LastAccessWrite"/>). Set through <see cref="AccessCheckingDisabler.Disable"/>
        /// </summary>
        public bool EnableAccessChecking { get; internal set; } = true;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimComponentCollection class
        /// </summary>
        /// <param name="owner">The project data this collection belongs to</param>
        public SimComponentCollection(ProjectData owner) : base(owner) { }

        #endregion

        #region Collection Implementation

        /// <inheritdoc />
        protected override void InsertItem(int index, SimComponent item)
        {
            CheckAdd(item);
            base.InsertItem(index, item);
            item.Factory = this;
        }

        /// <inheritdoc />
        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            item.Factory = null;
        }

        /// <inheritdoc />
        protected override void ClearItems()
        {
            var items = new SimComponent[this.Count];
            this.CopyTo(items, 0);
            base.ClearItems();
            foreach (var item in items)
                item.Factory = null;
        }

        /// <inheritdoc />
        protected override void SetItem(int index, SimComponent item)
        {
            CheckAdd(item);
            var old = this[index];
            base.SetItem(index, item);
            old.Factory = null;
            item.Factory = this;
        }

        private void CheckAdd(SimComponent item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if (item.Factory != null && item.Factory != this)
                throw new ArgumentException("The component is already part of another project");
            if (item.Factory == this && item.ParentContainer == null)
                throw new ArgumentException("The component is already a root component");

            // A child component is moved: it leaves its parent and becomes a root component
            item.DetachFromParent();
        }

        #endregion
    }
}
