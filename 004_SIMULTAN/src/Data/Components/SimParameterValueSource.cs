namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Base class for the sources a parameter takes its value from (e.g., a pointer into a value field)
    /// </summary>
    public abstract class SimParameterValueSource
    {
        /// <summary>
        /// The parameter this source delivers the value for. Set when the source is assigned to
        /// <see cref="SimBaseParameter.ValueSource"/>
        /// </summary>
        public SimBaseParameter TargetParameter
        {
            get { return targetParameter; }
            internal set
            {
                if (targetParameter != value)
                {
                    var old = targetParameter;
                    targetParameter = value;
                    OnTargetParameterChanged(old, value);
                }
            }
        }
        private SimBaseParameter targetParameter;

        /// <summary>
        /// Creates a copy of this source that is not attached to a parameter
        /// </summary>
        /// <returns>The copy</returns>
        public abstract SimParameterValueSource Clone();

        /// <summary>
        /// Called when the source is attached to or detached from a parameter
        /// </summary>
        /// <param name="oldParameter">The parameter before the change</param>
        /// <param name="newParameter">The parameter after the change</param>
        protected virtual void OnTargetParameterChanged(SimBaseParameter oldParameter, SimBaseParameter newParameter) { }
    }
}
