using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// Base of the value text boxes: hosts the <see cref="NoDragDropTextBox"/> in which the value is typed
    /// </summary>
    public abstract class DTTextBoxBase : ContentControl
    {
        /// <summary>
        /// The text box in which the value is typed
        /// </summary>
        protected NoDragDropTextBox TextBox { get; }

        /// <summary>
        /// True while the context menu of the text box is open
        /// </summary>
        public bool IsContextMenuOpen => this.TextBox.IsContextMenuOpen;

        /// <summary>
        /// Initializes the base
        /// </summary>
        protected DTTextBoxBase()
        {
            this.TextBox = new NoDragDropTextBox();
            this.Content = this.TextBox;
            this.Focusable = false;
        }

        /// <summary>
        /// Moves the keyboard focus into the text box and selects its text, so that typing replaces it
        /// </summary>
        public void DTFocus()
        {
            this.TextBox.Focus();
            this.TextBox.SelectAll();
        }
    }

    /// <summary>
    /// A text box that edits a value of type <typeparamref name="T"/>: the text is converted into the value when the
    /// text box loses the focus or Enter is pressed; Escape and text that does not convert restore the value's text
    /// </summary>
    /// <typeparam name="T">The type of the value</typeparam>
    /// <typeparam name="TComparer">Decides whether a new value differs from the old one</typeparam>
    public abstract class DTTextBoxBase<T, TComparer> : DTTextBoxBase where TComparer : IEqualityComparer<T>
    {
        #region Nested types

        /// <summary>
        /// Event arguments of <see cref="ValueChanged"/>
        /// </summary>
        public class ValueChangedEventArgs : EventArgs
        {
            /// <summary>
            /// The value before the change
            /// </summary>
            public T OldValue { get; }
            /// <summary>
            /// The value after the change
            /// </summary>
            public T NewValue { get; }

            /// <summary>
            /// Creates new event arguments
            /// </summary>
            /// <param name="oldValue">The value before the change</param>
            /// <param name="newValue">The value after the change</param>
            public ValueChangedEventArgs(T oldValue, T newValue)
            {
                this.OldValue = oldValue;
                this.NewValue = newValue;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The value
        /// </summary>
        public T Value
        {
            get { return (T)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="Value"/>. Binds two way by default
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(T), typeof(DTTextBoxBase<T, TComparer>),
                new FrameworkPropertyMetadata(default(T), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        /// <summary>
        /// Whether the value can be edited
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="IsReadOnly"/>
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(DTTextBoxBase<T, TComparer>),
                new PropertyMetadata(false, (d, e) => ((DTTextBoxBase<T, TComparer>)d).TextBox.IsReadOnly = (bool)e.NewValue));

        /// <summary>
        /// Decides whether a new value differs from the old one
        /// </summary>
        protected TComparer Comparer { get; }

        #endregion

        /// <summary>
        /// Raised when the value changed
        /// </summary>
        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        /// <summary>
        /// Initializes the text box
        /// </summary>
        /// <param name="comparer">Decides whether a new value differs from the old one</param>
        protected DTTextBoxBase(TComparer comparer)
        {
            this.Comparer = comparer;
            this.TextBox.GotKeyboardFocus += (s, e) => UpdateText();
            this.TextBox.LostKeyboardFocus += (s, e) => Commit();
            this.TextBox.PreviewKeyDown += TextBox_PreviewKeyDown;
            UpdateText();
        }

        #region Conversion

        /// <summary>
        /// Converts the value into the text shown
        /// </summary>
        /// <param name="value">The value</param>
        /// <param name="isEditing">True while the text box has the keyboard focus</param>
        /// <returns>The text</returns>
        protected abstract string StringFromValue(T value, bool isEditing);

        /// <summary>
        /// Converts the typed text into a value
        /// </summary>
        /// <param name="text">The text</param>
        /// <param name="value">The value</param>
        /// <returns>True when the text converts</returns>
        protected abstract bool ValueFromString(string text, out T value);

        #endregion

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBox = (DTTextBoxBase<T, TComparer>)d;
            textBox.UpdateText();
            if (!textBox.Comparer.Equals((T)e.OldValue, (T)e.NewValue))
                textBox.ValueChanged?.Invoke(textBox, new ValueChangedEventArgs((T)e.OldValue, (T)e.NewValue));
        }

        private void UpdateText()
        {
            this.TextBox.Text = StringFromValue(this.Value, this.TextBox.IsKeyboardFocused);
        }

        /// <summary>
        /// Converts the text into the value; restores the text when it does not convert
        /// </summary>
        private void Commit()
        {
            if (!this.IsReadOnly && ValueFromString(this.TextBox.Text, out var value) && !this.Comparer.Equals(value, this.Value))
                this.Value = value;
            else
                UpdateText();
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Commit();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                UpdateText();
                e.Handled = true;
            }
        }
    }
}
