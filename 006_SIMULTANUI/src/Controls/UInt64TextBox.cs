/*
 * Specializes the generic text box base for ulong values with a UInt64Comparer, using NumberUtils
 * for display text and parsing.
 */
using SIMULTAN.UI.Utils;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SIMULTAN.UI.Controls
{
    public class UInt64TextBox : DTTextBoxBase<ulong, UInt64Comparer>
    {
        public UInt64TextBox() : base(new UInt64Comparer())
        {
        }

        protected override string StringFromValue(ulong value, bool isEditing)
        {
            return NumberUtils.ToDisplayString(value);
        }

        protected override bool ValueFromString(string text, out ulong value)
        {
            // The returned bool is NumberUtils' parse result as is, with no further check added
            // here.
            return (NumberUtils.TryFromDisplayString(text, out value));
        }
    }
}
