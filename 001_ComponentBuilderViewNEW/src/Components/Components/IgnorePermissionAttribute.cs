using SIMULTAN.Data.Components;
using System;

namespace ComponentBuilder.ViewNEW.Components.Components
{
    /// <summary>
    /// Ignores the permission check for the specified property
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnorePermissionAttribute : Attribute
    {
        /// <summary>
        /// Gets the required permission for the user to use this property
        /// </summary>
        public SimComponentAccessPrivilege Permission { get; private set; }

        /// <summary>
        /// Creates a new instance of <see cref="IgnorePermissionAttribute"/>
        /// </summary>
        /// <param name="permission">The required permission</param>
        public IgnorePermissionAttribute(SimComponentAccessPrivilege permission)
        {
            // The value is a flag set. The reference VMs pass Read | Write so that both checks are
            // skipped for a property.
            this.Permission = permission;
        }
    }
}
