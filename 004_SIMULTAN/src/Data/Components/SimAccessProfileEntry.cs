using SIMULTAN.Data.Users;
using System;
using System.ComponentModel;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The rights of one user role on a component, and when the role last wrote, supervized and released it
    /// </summary>
    public class SimAccessProfileEntry : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The role this entry is for
        /// </summary>
        public SimUserRole Role { get; }

        /// <summary>
        /// The rights of the role
        /// </summary>
        public SimComponentAccessPrivilege Access
        {
            get { return access; }
            set
            {
                if (access != value)
                {
                    access = value;
                    NotifyPropertyChanged(nameof(Access));
                    Profile?.OnEntryChanged(this);
                }
            }
        }
        private SimComponentAccessPrivilege access;

        /// <summary>
        /// The last time the role changed the component
        /// </summary>
        public DateTime LastAccessWrite
        {
            get { return lastAccessWrite; }
            set { if (lastAccessWrite != value) { lastAccessWrite = value; NotifyPropertyChanged(nameof(LastAccessWrite)); Profile?.OnEntryChanged(this); } }
        }
        private DateTime lastAccessWrite = DateTime.MinValue;

        /// <summary>
        /// The last time the role supervized the component
        /// </summary>
        public DateTime LastAccessSupervize
        {
            get { return lastAccessSupervize; }
            set { if (lastAccessSupervize != value) { lastAccessSupervize = value; NotifyPropertyChanged(nameof(LastAccessSupervize)); Profile?.OnEntryChanged(this); } }
        }
        private DateTime lastAccessSupervize = DateTime.MinValue;

        /// <summary>
        /// The last time the role released the component
        /// </summary>
        public DateTime LastAccessRelease
        {
            get { return lastAccessRelease; }
            set { if (lastAccessRelease != value) { lastAccessRelease = value; NotifyPropertyChanged(nameof(LastAccessRelease)); Profile?.OnEntryChanged(this); } }
        }
        private DateTime lastAccessRelease = DateTime.MinValue;

        /// <summary>
        /// The profile this entry belongs to
        /// </summary>
        internal SimAccessProfile Profile { get; set; }

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimAccessProfileEntry class
        /// </summary>
        /// <param name="role">The role</param>
        /// <param name="access">The rights of the role</param>
        public SimAccessProfileEntry(SimUserRole role, SimComponentAccessPrivilege access)
        {
            this.Role = role;
            this.access = access;
        }

        /// <summary>
        /// Initializes a new instance of the SimAccessProfileEntry class as a copy of another entry
        /// (the times of the last actions are not copied)
        /// </summary>
        /// <param name="original">The entry to copy</param>
        public SimAccessProfileEntry(SimAccessProfileEntry original)
        {
            if (original == null)
                throw new ArgumentNullException(nameof(original));
            this.Role = original.Role;
            this.access = original.access;
        }

        #endregion

        /// <summary>
        /// Returns true when the role has all the given rights
        /// </summary>
        /// <param name="privilege">The rights to check</param>
        /// <returns>True when all rights are granted</returns>
        public bool HasAccess(SimComponentAccessPrivilege privilege)
        {
            return (Access & privilege) == privilege;
        }
    }
}
