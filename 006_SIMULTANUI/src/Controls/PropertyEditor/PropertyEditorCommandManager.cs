using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using SIMULTAN.Utils;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// Attached properties that give a button in the editor template of a row the command of a command property marked
    /// with <see cref="CommandConverterAttribute"/>: the commands of all objects of the row's group
    /// (<see cref="PropertyItemsGroup.CommandBindings"/>), joined by the property's <see cref="ICommandConverter"/>
    /// </summary>
    public static class PropertyEditorCommandManager
    {
        /// <summary>
        /// The name of the command property whose joined command the button runs. The button's data context is the row
        /// </summary>
        public static readonly DependencyProperty CommandNameProperty =
            DependencyProperty.RegisterAttached("CommandName", typeof(string), typeof(PropertyEditorCommandManager),
                new PropertyMetadata(null, OnCommandChanged));

        /// <summary>
        /// Returns the name of the command property
        /// </summary>
        /// <param name="depObj">The button</param>
        /// <returns>The name of the command property</returns>
        public static string GetCommandName(DependencyObject depObj)
        {
            return (string)depObj.GetValue(CommandNameProperty);
        }
        /// <summary>
        /// Sets the name of the command property
        /// </summary>
        /// <param name="depObj">The button</param>
        /// <param name="value">The name of the command property</param>
        public static void SetCommandName(DependencyObject depObj, string value)
        {
            depObj.SetValue(CommandNameProperty, value);
        }

        /// <summary>
        /// The services the converters get. Set on the <see cref="PropertyEditor"/>, it is inherited by the buttons in its rows
        /// </summary>
        public static readonly DependencyProperty ServicesProviderProperty =
            DependencyProperty.RegisterAttached("ServicesProvider", typeof(IServicesProvider), typeof(PropertyEditorCommandManager),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, OnCommandChanged));

        /// <summary>
        /// Returns the services the converters get
        /// </summary>
        /// <param name="depObj">The element</param>
        /// <returns>The services provider</returns>
        public static IServicesProvider GetServicesProvider(DependencyObject depObj)
        {
            return (IServicesProvider)depObj.GetValue(ServicesProviderProperty);
        }
        /// <summary>
        /// Sets the services the converters get
        /// </summary>
        /// <param name="depObj">The element</param>
        /// <param name="value">The services provider</param>
        public static void SetServicesProvider(DependencyObject depObj, IServicesProvider value)
        {
            depObj.SetValue(ServicesProviderProperty, value);
        }

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ButtonBase button && GetCommandName(button) != null)
            {
                button.DataContextChanged -= Button_DataContextChanged;
                button.DataContextChanged += Button_DataContextChanged;
                UpdateCommand(button);
            }
        }

        private static void Button_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateCommand((ButtonBase)sender);
        }

        private static void UpdateCommand(ButtonBase button)
        {
            string name = GetCommandName(button);
            var group = (button.DataContext as PropertyItemsRow)?.Category.Group;
            if (group == null || !group.CommandBindings.TryGetValue(name, out var commands))
            {
                button.Command = null;
                return;
            }

            var attribute = TypeDescriptor.GetProperties(group.Items[0])[name].GetAttribute<CommandConverterAttribute>();
            var converter = (ICommandConverter)Activator.CreateInstance(attribute.ConverterType);
            button.Command = converter.Convert(group, commands, GetServicesProvider(button));
        }
    }
}
