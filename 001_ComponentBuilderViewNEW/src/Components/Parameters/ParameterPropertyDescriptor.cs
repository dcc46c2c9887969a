/*
 * Wraps the property descriptor of a parameter view-model property and decides its visibility and
 * read-only state for a property editor. The constructor copies the wrapped descriptor's
 * attributes and hides FilterTags unless the parameter's value source comes from geometry. It then
 * works out read-only once, from the view-model, an optional required-operation attribute on the
 * parent descriptor, the current user's write access to the parameter's component, and the parent
 * descriptor's own read-only flag. IsReadOnly and Attributes return these stored results.
 */
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Users;
using SIMULTAN.UI.Controls.PropertyEditor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// Property descriptor for the Parameter properties
    /// </summary>
    public class ParameterPropertyDescriptor : BaseModifierPropertyDescriptor
    {
        /// <summary>
        /// The parameter view-model this descriptor describes; the constructor rejects other types.
        /// </summary>
        BaseParameterPropertyVM value;
        bool isReadOnly;
        AttributeCollection attributes;
        SimUsersManager usersManager;
        /// <summary>
        /// Optional; when the parent descriptor has no such attribute, no operation check is made.
        /// </summary>
        ParameterWritePermissionAttribute writePermissionAttribute;

        /// <inheritdoc />
        public override AttributeCollection Attributes => this.attributes;

        /// <inheritdoc />
        public ParameterPropertyDescriptor(PropertyDescriptor descriptor, object value, SimUsersManager usersManager)
            : base(descriptor)
        {
            this.usersManager = usersManager;

            this.value = value as BaseParameterPropertyVM;
            // Only BaseParameterPropertyVM instances are accepted; any other object causes an
            // ArgumentException.
            if (this.value == null) { throw new ArgumentException(string.Format(Lang.CM_EXC_PROP_WRONG_TYPE, typeof(SimComponent).FullName, value.GetType().FullName)); }

            this.writePermissionAttribute = base.ParentDescriptor.Attributes[typeof(ParameterWritePermissionAttribute)] as ParameterWritePermissionAttribute;

            List<Attribute> attributes = new List<Attribute>();
            attributes.AddRange(descriptor.Attributes.OfType<Attribute>());

            // FilterTags stays visible only when the value source is a geometry parameter source;
            // a null or any other source adds Browsable(false).
            if (descriptor.Name == nameof(BaseParameterPropertyVM.FilterTags))
            {
                var vs = this.value.Parameter.ValueSource;
                if (vs == null || !(vs is SIMULTAN.Data.Geometry.SimGeometryParameterSource))
                {
                    attributes.Add(new BrowsableAttribute(false));
                }
            }

            // The attribute set is fixed here, so later changes to the value source do not update
            // FilterTags visibility.
            this.attributes = new AttributeCollection(attributes.ToArray());
            // Read-only is calculated once here and then cached in isReadOnly.
            UpdateReadonly();
        }

        /// <inheritdoc />
        public override bool IsReadOnly => this.isReadOnly;

        /// <summary>
        /// Each check after the first can only add read-only; e.g. a parameter that allows the
        /// required operation but whose component denies the current role Write access ends up
        /// read-only.
        /// </summary>
        private void UpdateReadonly()
        {
            // A read-only view-model stops the remaining checks.
            if (this.value.IsReadOnly)
            {
                this.isReadOnly = true;
                return;
            }

            if (this.writePermissionAttribute != null)
            {
                // Plain assignment is fine here because this is the first check to set the flag;
                // the later checks combine with |=.
                this.isReadOnly = !this.value.Parameter.AllowedOperations.HasFlag(this.writePermissionAttribute.RequiredOperation);
            }

            SimComponent component = this.value.Parameter.Component;
            if (component != null)
            {
                // Access is looked up for the current user's role in the component's local access
                // profile.
                SimAccessProfileEntry accessRole = component.AccessLocal[usersManager.CurrentUser.Role];
                this.isReadOnly |= !accessRole.Access.HasFlag(SimComponentAccessPrivilege.Write);      // Required for all parameters
            }

            // A read-only parent descriptor makes this property read-only too.
            this.isReadOnly |= base.ParentDescriptor.IsReadOnly;
        }

    }
}
