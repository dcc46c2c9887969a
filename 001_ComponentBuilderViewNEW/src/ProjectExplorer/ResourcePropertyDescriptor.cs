using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using System;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.ProjectExplorer
{
    /// <summary>
    /// PropertyDescriptor for (readonly) display of MetaData
    /// </summary>
    public class ResourcePropertyDescriptor : BaseModifierPropertyDescriptor
    {
        /// <summary>
        /// Starts as read-only. The constructor always overwrites it.
        /// </summary>
        private bool isReadOnly = true;

        /// <summary>
        /// Creates a new ResourcePropertyDescriptor
        /// </summary>
        /// <param name="descriptor">The original descriptor</param>
        /// <param name="resource">The resource the property belongs to</param>
        /// <param name="userManager">The user manager</param>
        public ResourcePropertyDescriptor(System.ComponentModel.PropertyDescriptor descriptor, ResourceEntry resource, SimUsersManager userManager) : base(descriptor)
        {
            if (descriptor.Attributes[typeof(OwnerOnlyAttribute)] is OwnerOnlyAttribute attribute)
            {
                // An owner-only property is editable only when the current user's role equals the
                // resource's writing-access role, or when that role is 0. In that case the wrapped
                // descriptor's own read-only flag is ignored.
                this.isReadOnly = (userManager.CurrentUser.Role != resource.UserWithWritingAccess && userManager.CurrentUser.Role != 0);
            }
            else
            {
                // Properties without the attribute keep the wrapped descriptor's read-only state.
                this.isReadOnly = descriptor.IsReadOnly;
            }
        }

        /// <summary>
        /// Is this property read-only?
        /// </summary>
        public override bool IsReadOnly
        {
            get { return isReadOnly; }
        }
    }

    /// <summary>
    /// Attribute to mark properties that can only be modified by the resource owner
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class OwnerOnlyAttribute : Attribute
    {
    }
}
