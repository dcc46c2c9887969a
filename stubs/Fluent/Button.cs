// Stands in for Fluent.Button of the Fluent.Ribbon package.
using System.Windows;

namespace Fluent
{
    /// <summary>
    /// A button in a ribbon group: its header with a large icon above it, or a small icon beside it.
    /// </summary>
    public class Button : System.Windows.Controls.Button
    {
        #region Properties

        /// <summary>
        /// The text of the button.
        /// </summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
        /// <summary>
        /// The property of <see cref="Header"/>.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(Button), new PropertyMetadata(null));

        /// <summary>
        /// The small icon (an image source or its path).
        /// </summary>
        public object Icon
        {
            get { return GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
        /// <summary>
        /// The property of <see cref="Icon"/>.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(nameof(Icon), typeof(object), typeof(Button), new PropertyMetadata(null));

        /// <summary>
        /// The large icon (an image source or its path).
        /// </summary>
        public object LargeIcon
        {
            get { return GetValue(LargeIconProperty); }
            set { SetValue(LargeIconProperty, value); }
        }
        /// <summary>
        /// The property of <see cref="LargeIcon"/>.
        /// </summary>
        public static readonly DependencyProperty LargeIconProperty =
            DependencyProperty.Register(nameof(LargeIcon), typeof(object), typeof(Button), new PropertyMetadata(null));

        /// <summary>
        /// Large shows the large icon above the header, Small the small icon beside it.
        /// </summary>
        public RibbonControlSize SizeDefinition
        {
            get { return (RibbonControlSize)GetValue(SizeDefinitionProperty); }
            set { SetValue(SizeDefinitionProperty, value); }
        }
        /// <summary>
        /// The property of <see cref="SizeDefinition"/>.
        /// </summary>
        public static readonly DependencyProperty SizeDefinitionProperty =
            DependencyProperty.Register(nameof(SizeDefinition), typeof(RibbonControlSize), typeof(Button), new PropertyMetadata(RibbonControlSize.Large));

        /// <summary>
        /// The keyboard shortcut of the command, shown small under the header.
        /// </summary>
        public string InputGestureText
        {
            get { return (string)GetValue(InputGestureTextProperty); }
            set { SetValue(InputGestureTextProperty, value); }
        }
        /// <summary>
        /// The property of <see cref="InputGestureText"/>.
        /// </summary>
        public static readonly DependencyProperty InputGestureTextProperty =
            DependencyProperty.Register(nameof(InputGestureText), typeof(string), typeof(Button), new PropertyMetadata(null));

        #endregion

        static Button()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Button), new FrameworkPropertyMetadata(typeof(Button)));
        }
    }
}
