using SIMULTAN.Data.Components;

namespace SIMULTAN.UI.Controls.PropertyEditor.Descriptors
{
    /// <summary>
    /// A type descriptor whose properties include the instance parameters of a component instance
    /// </summary>
    public interface IHasInstancePropertiesTypeDescriptor
    {
        /// <summary>
        /// Whether changes of the component's parameters are propagated into the instance's values
        /// </summary>
        /// <param name="instance">The component instance</param>
        /// <returns>True when parameter changes are propagated</returns>
        bool PropagateParameterChanges(SimComponentInstance instance);
    }
}
