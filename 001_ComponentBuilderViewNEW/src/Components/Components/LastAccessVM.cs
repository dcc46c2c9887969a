using SIMULTAN.Data.Users;
using System;

namespace ComponentBuilder.ViewNEW.Components.Components
{
    /// <summary>
    /// Represents the VM for the date of the last access by a specified role
    /// </summary>
    public class LastAccessVM
    {
        /// <summary>
        /// True if the item was never accessed, false otherwise
        /// </summary>
        public bool IsNever { get { return Date == DateTime.MinValue; } }

        /// <summary>
        /// The access Role
        /// </summary>
        public SimUserRole Role { get; private set; }

        /// <summary>
        /// The date of the last access
        /// </summary>
        public DateTime Date { get; private set; }

        /// <summary>
        /// Creates a new <see cref="LastAccessVM"/>
        /// </summary>
        /// <param name="role">The access role</param>
        /// <param name="date">The date of the last access</param>
        public LastAccessVM(SimUserRole role, DateTime date)
        {
            this.Role = role;
            // DateTime.MinValue is the marker for "never accessed". IsNever is true only for that
            // exact value, so a real access date must differ from it.
            this.Date = date;
        }
    }
}
