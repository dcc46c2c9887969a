using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using SIMULTAN.Utils;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// Converter for the attached property <see cref="PropertyEditorCommandManager.ConverterProperty"/>. 
    /// The <see cref="ICommandConverter.Convert(PropertyItemsGroup, IEnumerable{ICommand}, IServicesProvider)"/> 
    /// returns the first <see cref="ICommand"/> of the <see cref="PropertyItemsGroup.CommandBindings"/> field.
    /// </summary>
    public class FirstCommandCommandConverter : ICommandConverter
    {
        /// <inheritdoc/>
        public ICommand Convert(PropertyItemsGroup group, IEnumerable<ICommand> commands, IServicesProvider servicesProvider)
        {
            // Returns null when commands is empty; group and servicesProvider are not used, and
            // every command after the first is ignored.
            return commands.FirstOrDefault();
        }
    }
}
