/*
 * Specializes the generic text box base for uint values with a UIntComparer, converting through
 * NumberUtils in both directions.
 */
using SIMULTAN.UI.Utils;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SIMULTAN.UI.Controls
{
    public class UIntTextBox : DTTextBoxBase<uint, UIntComparer>
    {
        public UIntTextBox() : base(new UIntComparer())
        {
        }

        protected override string StringFromValue(uint value, bool isEditing)
        {
            // Uses one format whether or not the box is being edited, because isEditing is not
            // read.
            return NumberUtils.ToDisplayString(value);
        }

        protected override bool ValueFromString(string text, out uint value)
        {
            return (NumberUtils.TryFromDisplayString(text, out value));
        }
    }
}
