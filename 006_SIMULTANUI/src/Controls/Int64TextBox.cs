/*
 * Specializes the generic text box base for long values by passing it an Int64Comparer and
 * converting text both ways through NumberUtils.
 */
using SIMULTAN.UI.Utils;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SIMULTAN.UI.Controls
{
    public class Int64TextBox : DTTextBoxBase<long, Int64Comparer>
    {
        public Int64TextBox() : base(new Int64Comparer())
        {
        }

        /// <summary>
        /// isEditing is ignored, so the same text is shown while editing and while not.
        /// </summary>
        protected override string StringFromValue(long value, bool isEditing)
        {
            return NumberUtils.ToDisplayString(value);
        }

        protected override bool ValueFromString(string text, out long value)
        {
            return (NumberUtils.TryFromDisplayString(text, out value));
        }
    }
}
