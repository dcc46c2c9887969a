using SIMULTAN.Data.Components;
using System;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// Defines the required permission to access a property of a <see cref="SimBaseParameter"/>
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ParameterWritePermissionAttribute : Attribute
    {
        /// <summary>
        /// The required <see cref="SimBaseParameter"/> permission to allow writing to a parameter
        /// </summary>
        public SimParameterOperations RequiredOperation { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterWritePermissionAttribute"/> class.
        /// </summary> 
        /// <param name="requiredPermission">The required permission</param>
        public ParameterWritePermissionAttribute(SimParameterOperations requiredPermission)
        {
            // Only one attribute is allowed per property, so each property declares exactly one
            // required operation.
            RequiredOperation = requiredPermission;
        }
    }
}
