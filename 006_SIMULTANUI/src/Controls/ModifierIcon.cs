/*
 * Control holding an image object and a ModifierIconModifier value as dependency properties, so
 * both can be bound and styled; it has no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace SIMULTAN.UI.Controls
{
    public class ModifierIcon : Control
    {
        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register("Image", typeof(object), typeof(ModifierIcon));
        public object Image
        {
            get { return GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so Modifier starts at the enum's default value.
        /// </summary>
        public static readonly DependencyProperty ModifierProperty =
            DependencyProperty.Register("Modifier", typeof(ModifierIconModifier), typeof(ModifierIcon));
        public ModifierIconModifier Modifier
        {
            get { return (ModifierIconModifier)GetValue(ModifierProperty); }
            set { SetValue(ModifierProperty, value); }
        }
    }
}
