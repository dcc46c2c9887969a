using SIMULTAN.Data.Users;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The rights of all user roles on a component. The owner role of a component has all rights,
    /// every other role may read it
    /// </summary>
    public class SimAccessProfile : IEnumerable<SimAccessProfileEntry>
    {
        #region Properties

        private Dictionary<SimUserRole, SimAccessProfileEntry> entries = new Dictionary<SimUserRole, SimAccessProfileEntry>();

        /// <summary>
        /// Returns the entry of a role
        /// </summary>
        /// <param name="role">The role</param>
        /// <returns>The entry of the role</returns>
        public SimAccessProfileEntry this[SimUserRole role] => entries[role];

        /// <summary>
        /// Returns the entry of the role of a user
        /// </summary>
        /// <param name="user">The user</param>
        /// <returns>The entry of the user's role</returns>
        public SimAccessProfileEntry this[SimUser user] => entries[user.Role];

        /// <summary>
        /// The state of the profile, derived from the order of the last write, supervize and release actions
        /// </summary>
        public SimComponentValidity ProfileState
        {
            get
            {
                var lastWrite = entries.Values.Max(x => x.LastAccessWrite);
                var lastSupervize = entries.Values.Max(x => x.LastAccessSupervize);
                var lastRelease = entries.Values.Max(x => x.LastAccessRelease);

                if (lastRelease != DateTime.MinValue && lastWrite > lastRelease)
                    return SimComponentValidity.WriteAfterRelease;
                if (lastRelease != DateTime.MinValue && lastSupervize > lastRelease)
                    return SimComponentValidity.SupervizeAfterRelease;
                if (lastSupervize != DateTime.MinValue && lastWrite > lastSupervize)
                    return SimComponentValidity.WriteAfterSupervize;
                return SimComponentValidity.Valid;
            }
        }

        /// <summary>
        /// The component that uses this profile
        /// </summary>
        internal SimComponent Owner { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Invoked when the rights or the action times of a role change
        /// </summary>
        public event EventHandler AccessChanged;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimAccessProfile class. The owner role gets all rights, the other roles may read
        /// </summary>
        /// <param name="ownerRole">The role owning the component</param>
        public SimAccessProfile(SimUserRole ownerRole)
        {
            foreach (var role in Enum.GetValues(typeof(SimUserRole)).Cast<SimUserRole>().Distinct())
            {
                var access = role == ownerRole ? SimComponentAccessPrivilege.All : SimComponentAccessPrivilege.Read;
                AddEntry(new SimAccessProfileEntry(role, access));
            }
        }

        /// <summary>
        /// Initializes a new instance of the SimAccessProfile class with the same rights as another profile
        /// </summary>
        /// <param name="original">The profile to copy</param>
        public SimAccessProfile(SimAccessProfile original)
        {
            if (original == null)
                throw new ArgumentNullException(nameof(original));
            foreach (var entry in original.entries.Values)
                AddEntry(new SimAccessProfileEntry(entry));
        }

        /// <summary>
        /// Initializes a new instance of the SimAccessProfile class from given entries (used while loading).
        /// Roles without entry may read
        /// </summary>
        /// <param name="profileEntries">The entries</param>
        public SimAccessProfile(IEnumerable<SimAccessProfileEntry> profileEntries)
        {
            if (profileEntries == null)
                throw new ArgumentNullException(nameof(profileEntries));
            foreach (var entry in profileEntries)
                AddEntry(entry);
            foreach (var role in Enum.GetValues(typeof(SimUserRole)).Cast<SimUserRole>().Distinct())
            {
                if (!entries.ContainsKey(role))
                    AddEntry(new SimAccessProfileEntry(role, SimComponentAccessPrivilege.Read));
            }
        }

        #endregion

        private void AddEntry(SimAccessProfileEntry entry)
        {
            if (entry.Profile != null)
                throw new ArgumentException("The entry already belongs to a profile");
            entry.Profile = this;
            entries[entry.Role] = entry;
        }

        internal void OnEntryChanged(SimAccessProfileEntry entry)
        {
            AccessChanged?.Invoke(this, EventArgs.Empty);
            Owner?.OnAccessChanged();
        }

        /// <inheritdoc />
        public IEnumerator<SimAccessProfileEntry> GetEnumerator()
        {
            return entries.Values.GetEnumerator();
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
