using SIMULTAN.Data.Components;
using System;

namespace ComponentBuilder.ViewNEW.Components.Components
{
    /// <summary>
    /// Requires the user to have access to the parent component, when the user tries to modify data of a property
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class RequiresParentPermissionAttribute : Attribute
    {
        /// <summary>
        /// Gets the required permission for the user to use this property
        /// </summary>
        public SimComponentAccessPrivilege RequestedAccess { get; private set; }

        /// <summary>
        /// Gets the required parent permission for the user to use this property
        /// </summary>
        public SimComponentAccessPrivilege ParentAccess { get; private set; }

        /// <summary>
        /// Creates a new instance of <see cref="RequiresParentPermissionAttribute"/>
        /// </summary>
        /// <param name="requestedAccess">The required permission</param>
        /// <param name="parentAccess">The required parent permission</param>
        public RequiresParentPermissionAttribute(SimComponentAccessPrivilege requestedAccess, SimComponentAccessPrivilege parentAccess)
        {
            // To use RequestedAccess on the property, the user needs ParentAccess on the parent
            // component. Pairing Read with None means reading needs no parent right.
            this.RequestedAccess = requestedAccess;
            this.ParentAccess = parentAccess;
        }

        /// <summary>
        /// The <see cref="Attribute.TypeId"/>
        /// </summary>
        public override object TypeId
        {
            // Returning the instance keeps every repeated attribute on a property. With the
            // default type-based TypeId, TypeDescriptor attribute collections would keep only one.
            get { return this; }
        }
    }
}
