using SIMULTAN.Data.Taxonomy;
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
    /// Joins the taxonomy entry commands of several parameters: the user picks one taxonomy entry, which is then passed
    /// to the command of every parameter
    /// </summary>
    public class SelectTEConverter : ICommandConverter
    {
        /// <inheritdoc />
        public ICommand Convert(PropertyItemsGroup group, IEnumerable<ICommand> commands, IServicesProvider servicesProvider)
        {
            var commandList = commands.Where(x => x != null).ToList();

            return new LCommand(x =>
            {
                var entry = x as SimTaxonomyEntry;
                if (entry == null)
                {
                    var selectionService = servicesProvider.GetService<ITaxonomyEntrySelectionService>();
                    entry = selectionService?.SelectTaxonomyEntry(null, servicesProvider.GetService<Window>());
                }

                if (entry != null)
                {
                    foreach (var command in commandList.Where(c => c.CanExecute(entry)))
                        command.Execute(entry);
                }
            }, x => commandList.Any() && commandList.All(c => c.CanExecute(x)));
        }
    }
}
