namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Whether a right (<see cref="SimComponentAccessPrivilege"/>) is granted in several access profiles at once
    /// </summary>
    public enum AccessTypeModifier
    {
        /// <summary>No profile grants the right</summary>
        None = 0,
        /// <summary>Some profiles grant the right, others do not</summary>
        Any = 1,
        /// <summary>All profiles grant the right</summary>
        All = 2,
    }
}
