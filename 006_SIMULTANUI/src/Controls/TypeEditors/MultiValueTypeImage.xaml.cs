/*
 * UserControl that exposes a SimMultiValueType as the bindable Value dependency property. It is
 * registered without metadata, so it defaults to null and runs no change callback.
 */
using SIMULTAN.Data.MultiValues;
using System.Windows;
using System.Windows.Controls;

namespace SIMULTAN.UI.Controls.TypeEditors
{
    public class MultiValueTypeImage : UserControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(SimMultiValueType), typeof(MultiValueTypeImage));
        public SimMultiValueType Value
        {
            get { return (SimMultiValueType)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }
}
