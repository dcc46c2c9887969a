using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Users;
using System;

namespace ComponentBuilder.ViewNEW.Components.Components
{
    /// <summary>
    /// Requires the user to be member of the the <see cref="SimUserRole"/> provided
    /// </summary>
    public class RequiresRoleAttribute : Attribute
    {
        /// <summary>
        /// The required <see cref="SimUserRole"/> for the user
        /// </summary>
        public SimUserRole Role { get; private set; }

        /// <summary>
        /// Creates a new instance of <see cref="RequiresRoleAttribute"/>
        /// </summary>
        /// <param name="role">The required role for the user</param>
        public RequiresRoleAttribute(SimUserRole role)
        {
            // Without AttributeUsage the defaults apply: any target, at most one per element,
            // inherited.
            this.Role = role;
        }
    }
}
