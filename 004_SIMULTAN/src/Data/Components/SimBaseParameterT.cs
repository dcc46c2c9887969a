using SIMULTAN.Data.Taxonomy;
using System.Collections.Generic;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// A parameter with a value of type <typeparamref name="T"/>
    /// </summary>
    /// <typeparam name="T">The value type</typeparam>
    public abstract class SimBaseParameter<T> : SimBaseParameter
    {
        #region Properties

        /// <summary>
        /// The value of the parameter. Values that the parameter does not accept (see <see cref="AcceptValue"/>) are not
        /// set, the reason is stored in <see cref="SimBaseParameter.State"/>
        /// </summary>
        public new T Value
        {
            get { return value; }
            set
            {
                var rejection = AcceptValue(value);
                this.State = (this.State & ~(SimParameterState.ValueCouldNotBeSet_NaN | SimParameterState.ValueCouldNotBeSet_OutOfRange)) | rejection;
                if (rejection != SimParameterState.Valid)
                    return;

                if (!EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    this.value = value;
                    NotifyChanged(nameof(Value));
                    PropagateValueToInstances();
                    Component?.OnParameterValueChanged(this);
                }
            }
        }
        private T value;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimBaseParameter class with a text name
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="value">The initial value</param>
        /// <param name="allowedOperations">The allowed operations</param>
        protected SimBaseParameter(string name, T value, SimParameterOperations allowedOperations)
            : base(name, allowedOperations)
        {
            this.value = value;
        }

        /// <summary>
        /// Initializes a new instance of the SimBaseParameter class with a taxonomy entry as name
        /// </summary>
        /// <param name="nameTaxonomyEntry">The taxonomy entry naming the parameter</param>
        /// <param name="value">The initial value</param>
        /// <param name="allowedOperations">The allowed operations</param>
        protected SimBaseParameter(SimTaxonomyEntry nameTaxonomyEntry, T value, SimParameterOperations allowedOperations)
            : base(nameTaxonomyEntry, allowedOperations)
        {
            this.value = value;
        }

        /// <summary>
        /// Initializes a new instance of the SimBaseParameter class as a copy of another parameter
        /// </summary>
        /// <param name="original">The parameter to copy</param>
        protected SimBaseParameter(SimBaseParameter<T> original) : base(original)
        {
            this.value = original.value;
        }

        #endregion

        /// <summary>
        /// Checks whether a value may be set. Returns <see cref="SimParameterState.Valid"/> when it may, else the reason
        /// </summary>
        /// <param name="value">The value to check</param>
        /// <returns>The reason why the value cannot be set, or Valid</returns>
        protected virtual SimParameterState AcceptValue(T value)
        {
            return SimParameterState.Valid;
        }

        /// <summary>
        /// Converts any object to the value type of this parameter
        /// </summary>
        /// <param name="value">The object to convert</param>
        /// <returns>The converted value</returns>
        protected abstract T ConvertValue(object value);

        /// <inheritdoc />
        protected override object GetValue()
        {
            return this.value;
        }

        /// <inheritdoc />
        public override void ConvertValueFrom(object value)
        {
            this.Value = ConvertValue(value);
        }
    }
}
