using System;
using System.Collections.ObjectModel;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The parameter library of a project: parameters kept as templates, which can be copied into components
    /// </summary>
    public class ParameterFactory
    {
        /// <summary>
        /// The parameters of the library
        /// </summary>
        public ObservableCollection<SimBaseParameter> ParameterRecord { get; } = new ObservableCollection<SimBaseParameter>();

        /// <summary>
        /// Adds a copy of a parameter to the library
        /// </summary>
        /// <param name="parameter">The parameter to copy</param>
        /// <returns>The copy in the library</returns>
        public SimBaseParameter CopyRecord(SimBaseParameter parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException(nameof(parameter));

            var copy = parameter.Clone();
            ParameterRecord.Add(copy);
            return copy;
        }
    }
}
