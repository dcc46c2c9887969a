using SIMULTAN.Data.Components;

namespace SIMULTAN.UI.Filters
{
    /// <summary>
    /// Filter which lets components pass on which, and on all of whose subcomponents, the current user of their
    /// project has the given rights
    /// </summary>
    public class HasSubtreeAccessFilter : ChainableFilter<SimComponent>
    {
        private SimComponentAccessPrivilege privilege;

        /// <summary>
        /// Initializes a new instance of the HasSubtreeAccessFilter class
        /// </summary>
        /// <param name="privilege">The rights the current user must have on the whole subtree</param>
        /// <param name="chainedFilter">A filter which must also match, or null</param>
        public HasSubtreeAccessFilter(SimComponentAccessPrivilege privilege, IFilter<SimComponent> chainedFilter = null)
            : base(chainedFilter)
        {
            this.privilege = privilege;
        }

        /// <inheritdoc />
        protected override bool IsMatchInternal(SimComponent item)
        {
            return item.HasSubtreeAccess(item.Factory?.ProjectData?.UsersManager?.CurrentUser, privilege);
        }
    }
}
