/*
 * Marks a property with the GeometryOperationPermissions value passed to its constructor, which is
 * readable through Permission.
 */
using SIMULTAN.Data.Geometry;
using System;

namespace GeometryViewer.View.PropertyEditor
{
    [AttributeUsage(AttributeTargets.Property)]
    public class RequiresGeometryPermissionAttribute : Attribute
    {
        public GeometryOperationPermissions Permission { get; private set; }
        public RequiresGeometryPermissionAttribute(GeometryOperationPermissions permission)
        {
            Permission = permission;
        }
    }
}
