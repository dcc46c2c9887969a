namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// How a change of a parameter value reaches the instance values of the component's instances
    /// </summary>
    public enum SimParameterInstancePropagation
    {
        /// <summary>
        /// Changes are not passed on, the instances keep their own values
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Changes are passed on to instances that have <see cref="SimComponentInstance.PropagateParameterChanges"/> set.
        /// Instances without propagation may hold their own value
        /// </summary>
        Local = 1,
        /// <summary>
        /// Changes are passed on to all instances, also to those that do not propagate parameter changes
        /// </summary>
        Absolute = 2,
        /// <summary>
        /// Changes are passed on to all instances, the instance values may not be edited
        /// </summary>
        ReadOnly = 3,
    }
}
