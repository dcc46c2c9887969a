/*
 * Combines the value field commands of several parameters into one command. It takes the value
 * field passed as the command parameter, or asks the selection service for one, then executes
 * every command that accepts it.
 */
using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// Joins the value field commands of several parameters: the user picks one value field, which is then passed to the
    /// command of every parameter
    /// </summary>
    public class SelectMVConverter : ICommandConverter
    {
        /// <inheritdoc />
        public ICommand Convert(PropertyItemsGroup group, IEnumerable<ICommand> commands, IServicesProvider servicesProvider)
        {
            var commandList = commands.Where(x => x != null).ToList();

            // The command is enabled only when at least one command is left after dropping nulls
            // and every one of them accepts the parameter.
            return new LCommand(x =>
            {
                var valueField = x as SimMultiValue;
                if (valueField == null)
                {
                    var selectionService = servicesProvider.GetService<IValueFieldSelectionService>();
                    // A missing service or a cancelled dialog leaves the value field null, and
                    // nothing runs.
                    valueField = selectionService?.SelectValueField(null, servicesProvider.GetService<Window>());
                }

                if (valueField != null)
                {
                    // Each command is checked again with the chosen field, because the enabled
                    // state was tested with the original parameter, which may have been null.
                    foreach (var command in commandList.Where(c => c.CanExecute(valueField)))
                        command.Execute(valueField);
                }
            }, x => commandList.Any() && commandList.All(c => c.CanExecute(x)));
        }
    }
}
