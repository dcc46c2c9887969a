namespace SIMULTAN.UI.Utils
{
    /// <summary>
    /// A boolean that can also be undecided, for example when several selected objects have different values
    /// </summary>
    public enum NullableBoolean
    {
        /// <summary>
        /// True
        /// </summary>
        True,
        /// <summary>
        /// False
        /// </summary>
        False,
        /// <summary>
        /// Neither: the objects have different values
        /// </summary>
        Intermediate,
    }

    /// <summary>
    /// Whether component instances propagate parameter changes, joined over several instances
    /// </summary>
    public class InstancePropagationNullableBoolean
    {
        /// <summary>
        /// The joined value
        /// </summary>
        public NullableBoolean Value { get; }

        /// <summary>
        /// True when the value was set by the user (and is to be written into the instances), false when it was read
        /// from the instances
        /// </summary>
        public bool IsSetByUser { get; }

        /// <summary>
        /// Creates a new <see cref="InstancePropagationNullableBoolean"/>
        /// </summary>
        /// <param name="value">The joined value</param>
        /// <param name="isSetByUser">True when the value was set by the user</param>
        public InstancePropagationNullableBoolean(NullableBoolean value, bool isSetByUser)
        {
            this.Value = value;
            this.IsSetByUser = isSetByUser;
        }
    }
}
