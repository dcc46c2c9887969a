/*
 * Wraps a property descriptor of a geometry view model so that the property editor can show it
 * read-only when the model's geometry permissions lack the flag named by the property's
 * RequiresGeometryPermissionAttribute.
 */
using SIMULTAN.UI.Controls.PropertyEditor;
using System;

namespace GeometryViewer.View.PropertyEditor
{
    internal class BaseGeometryPropertyDescriptor : BaseModifierPropertyDescriptor
    {
        private BaseGeometryPropertyVM value;
        public BaseGeometryPropertyVM Value => this.value;

        public override bool IsReadOnly => isReadOnly || base.IsReadOnly;

        private bool isReadOnly = false;

        public BaseGeometryPropertyDescriptor(System.ComponentModel.PropertyDescriptor descriptor,
            BaseGeometryPropertyVM value) : base(descriptor)
        {
            if (value == null) throw new ArgumentNullException($"{nameof(value)} may not be null");
            this.value = value;

            if (descriptor.Attributes[typeof(RequiresGeometryPermissionAttribute)] is RequiresGeometryPermissionAttribute attr)
            {
                // HasFlag needs every bit of the required permission, and the result is fixed at
                // construction.
                isReadOnly = !value.Model.Model.Permissions.GeometryPermissions.HasFlag(attr.Permission);
            }
        }
    }
}
