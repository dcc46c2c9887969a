using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace SIMULTAN.UI.Controls.FastTreeView
{
    /// <summary>
    /// The text box in which a row's item (a <see cref="BaseTreeViewItemVM"/> or another item with an IsEditing property)
    /// is edited: shown while <see cref="BaseTreeViewItemVM.IsEditing"/> is true, it takes the keyboard focus when shown
    /// and ends the editing, through its binding to IsEditing, on Enter or when it loses the keyboard focus. Its Text is bound by the template (usually to the item's Name)
    /// </summary>
    public class FastTreeViewItemEditBox : TextBox
    {
        /// <summary>
        /// Creates a new <see cref="FastTreeViewItemEditBox"/>
        /// </summary>
        public FastTreeViewItemEditBox()
        {
            this.SetBinding(VisibilityProperty, new Binding(nameof(BaseTreeViewItemVM.IsEditing))
            {
                Converter = new BooleanToVisibilityConverter(),
                Mode = BindingMode.TwoWay,
                FallbackValue = Visibility.Collapsed,
            });
            this.IsVisibleChanged += (s, e) =>
            {
                if (this.IsVisible)
                {
                    this.Focus();
                    this.SelectAll();
                }
            };
        }

        /// <inheritdoc />
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                EndEditing();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        /// <inheritdoc />
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            EndEditing();
        }

        /// <summary>
        /// Writes a changed text into the item and ends its editing
        /// </summary>
        private void EndEditing()
        {
            var binding = GetBindingExpression(TextProperty);
            if (binding != null && binding.IsDirty)
                binding.UpdateSource();

            this.SetCurrentValue(VisibilityProperty, Visibility.Collapsed);
        }
    }
}
