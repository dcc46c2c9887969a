using System;
using System.Collections.Generic;
using System.Windows.Input;
using SIMULTAN.Utils;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// Turns the commands of one property of all objects of a <see cref="PropertyItemsGroup"/> into the one command
    /// the property editor runs
    /// </summary>
    public interface ICommandConverter
    {
        /// <summary>
        /// Returns the command to run for the group
        /// </summary>
        /// <param name="group">The group</param>
        /// <param name="commands">The command of the property of each object of the group</param>
        /// <param name="servicesProvider">The services of the application</param>
        /// <returns>The command to run</returns>
        ICommand Convert(PropertyItemsGroup group, IEnumerable<ICommand> commands, IServicesProvider servicesProvider);
    }

    /// <summary>
    /// Marks a command property as a command of the property editor and names the <see cref="ICommandConverter"/>
    /// that joins the commands of all selected objects
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CommandConverterAttribute : Attribute
    {
        /// <summary>
        /// The type of the converter, an <see cref="ICommandConverter"/> with a parameterless constructor
        /// </summary>
        public Type ConverterType { get; }

        /// <summary>
        /// Creates a new <see cref="CommandConverterAttribute"/>
        /// </summary>
        /// <param name="converterType">The type of the converter</param>
        public CommandConverterAttribute(Type converterType)
        {
            this.ConverterType = converterType;
        }
    }
}
