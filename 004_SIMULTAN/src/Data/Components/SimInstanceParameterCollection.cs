using System;
using System.Collections;
using System.Collections.Generic;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The values the parameters of a component have in one instance
    /// </summary>
    public class SimInstanceParameterCollection : IEnumerable<KeyValuePair<SimBaseParameter, object>>
    {
        #region Properties

        private Dictionary<SimBaseParameter, object> values = new Dictionary<SimBaseParameter, object>();

        /// <summary>
        /// The instance the values belong to
        /// </summary>
        public SimComponentInstance Instance { get; }

        /// <summary>
        /// Gets or sets the value of a parameter in this instance. Values are converted to the value type of the parameter
        /// </summary>
        /// <param name="parameter">The parameter</param>
        /// <returns>The value in this instance</returns>
        public object this[SimBaseParameter parameter]
        {
            get
            {
                if (!values.TryGetValue(parameter, out var value))
                    throw new KeyNotFoundException("The parameter does not belong to the component of the instance");
                return value;
            }
            set
            {
                if (parameter == null)
                    throw new ArgumentNullException(nameof(parameter));
                if (!values.ContainsKey(parameter))
                    throw new KeyNotFoundException("The parameter does not belong to the component of the instance");

                var converted = Convert(parameter, value);
                if (!Equals(values[parameter], converted))
                {
                    values[parameter] = converted;
                    Instance.OnParameterValueChanged(this, parameter);
                }
            }
        }

        /// <summary>
        /// The number of values
        /// </summary>
        public int Count => values.Count;

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimInstanceParameterCollection class
        /// </summary>
        /// <param name="instance">The instance the values belong to</param>
        public SimInstanceParameterCollection(SimComponentInstance instance)
        {
            this.Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        /// <summary>
        /// Returns true when the collection holds a value for the parameter
        /// </summary>
        /// <param name="parameter">The parameter</param>
        /// <returns>True when a value exists</returns>
        public bool Contains(SimBaseParameter parameter)
        {
            return values.ContainsKey(parameter);
        }

        internal void Add(SimBaseParameter parameter, object value)
        {
            values[parameter] = Convert(parameter, value);
        }

        internal void Remove(SimBaseParameter parameter)
        {
            values.Remove(parameter);
        }

        private static object Convert(SimBaseParameter parameter, object value)
        {
            switch (parameter)
            {
                case SimDoubleParameter _:
                    return SimDoubleParameter.ConvertFromValue(value);
                case SimIntegerParameter _:
                    return SimIntegerParameter.ConvertFromValue(value);
                case SimBoolParameter _:
                    return SimBoolParameter.ConvertFromValue(value);
                case SimStringParameter _:
                    return SimStringParameter.ConvertFromValue(value);
                default:
                    return value;
            }
        }

        /// <inheritdoc />
        public IEnumerator<KeyValuePair<SimBaseParameter, object>> GetEnumerator()
        {
            return values.GetEnumerator();
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
