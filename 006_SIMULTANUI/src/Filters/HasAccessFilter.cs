using SIMULTAN.Data.Components;

namespace SIMULTAN.UI.Filters
{
    /// <summary>
    /// Filter which lets components pass on which the current user of their project has the given rights
    /// </summary>
    public class HasAccessFilter : ChainableFilter<SimComponent>
    {
        private SimComponentAccessPrivilege privilege;

        /// <summary>
        /// Initializes a new instance of the HasAccessFilter class
        /// </summary>
        /// <param name="privilege">The rights the current user must have</param>
        /// <param name="chainedFilter">A filter which must also match, or null</param>
        public HasAccessFilter(SimComponentAccessPrivilege privilege, IFilter<SimComponent> chainedFilter = null)
            : base(chainedFilter)
        {
            this.privilege = privilege;
        }

        /// <inheritdoc />
        protected override bool IsMatchInternal(SimComponent item)
        {
            return item.HasAccess(item.Factory?.ProjectData?.UsersManager?.CurrentUser, privilege);
        }
    }
}
