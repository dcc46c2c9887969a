using System.Collections.Generic;
using System.ComponentModel;
using SIMULTAN.Data.Components;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// Row of an instance parameter (<see cref="InstanceParameterPropertyDescriptor"/>): shows the parameter's name as it is,
    /// since it is no localization key
    /// </summary>
    public class InstanceParameterPropertyItemsRow : PropertyItemsRow
    {
        /// <summary>
        /// The parameter whose instance values the row shows
        /// </summary>
        public SimBaseParameter Parameter { get; }

        /// <inheritdoc />
        public override string DisplayName => this.FirstDescriptor.DisplayName;

        /// <summary>
        /// Creates a new <see cref="InstanceParameterPropertyItemsRow"/>
        /// </summary>
        /// <param name="parameter">The parameter</param>
        /// <param name="items">The objects (at least one)</param>
        /// <param name="descriptors">The descriptor of the property for each object</param>
        /// <param name="category">The category the row belongs to</param>
        public InstanceParameterPropertyItemsRow(SimBaseParameter parameter, List<object> items, Dictionary<object, PropertyDescriptor> descriptors,
            PropertyItemsCategory category) : base(items, descriptors, category)
        {
            this.Parameter = parameter;
        }
    }
}
