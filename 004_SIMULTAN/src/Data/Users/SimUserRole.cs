namespace SIMULTAN.Data.Users
{
    /// <summary>
    /// The roles of the users of a project. A role decides which components and resources a user may write
    /// </summary>
    public enum SimUserRole
    {
        /// <summary>
        /// Administrator: may edit everything, including the users
        /// </summary>
        Administrator = 0,
        /// <summary>
        /// Moderator
        /// </summary>
        Moderator = 1,
        /// <summary>
        /// Energy network operator
        /// </summary>
        EnergyNetworkOperator = 2,
        /// <summary>
        /// Energy supplier
        /// </summary>
        EnergySupplier = 3,
        /// <summary>
        /// Building developer
        /// </summary>
        BuildingDeveloper = 4,
        /// <summary>
        /// Building operator
        /// </summary>
        BuildingOperator = 5,
        /// <summary>
        /// Architecture
        /// </summary>
        Architecture = 6,
        /// <summary>
        /// Fire safety
        /// </summary>
        FireSafety = 7,
        /// <summary>
        /// Building physics
        /// </summary>
        BuildingPhysics = 8,
        /// <summary>
        /// Mechanical, electrical, plumbing, heating, ventilation and air conditioning
        /// </summary>
        MepHvac = 9,
        /// <summary>
        /// Process measuring and control
        /// </summary>
        ProcessMeasuringControl = 10,
        /// <summary>
        /// Building contractor
        /// </summary>
        BuildingContractor = 11,
        /// <summary>
        /// Guest: reads only
        /// </summary>
        Guest = 12,
    }
}
