using ComponentBuilder.ViewNEW.Components.Parameters;
using ComponentBuilder.ViewNEW.Components.ValuePointer;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.Parameters.ParamEditorControls
{
    /// <summary>
    /// Base class for the editors of parameter values. Edits the values of one or more parameters at once:
    /// reading shows the value of the first one, writing sets all of them. Value fields dropped onto the editor
    /// become the value source of every edited parameter.
    /// </summary>
    /// <typeparam name="TValueVM">The view model type of a parameter value</typeparam>
    /// <typeparam name="TValue">The type of the value</typeparam>
    public abstract class BaseParameterValueEditorControl<TValueVM, TValue> : Control, INotifyPropertyChanged
        where TValueVM : BaseParameterValuePropertyVM
    {
        #region Properties

        /// <summary>
        /// The value view models edited by this control (a single <typeparamref name="TValueVM"/> or a collection of them)
        /// </summary>
        public object Values
        {
            get { return GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }
        /// <summary>
        /// The underlying property
        /// </summary>
        public static readonly DependencyProperty ValuesProperty =
            DependencyProperty.Register("Values", typeof(object), typeof(BaseParameterValueEditorControl<TValueVM, TValue>),
                new PropertyMetadata(null, Values_Changed));

        private static void Values_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (BaseParameterValueEditorControl<TValueVM, TValue>)d;

            foreach (var oldValue in ToTyped(e.OldValue))
                oldValue.PropertyChanged -= control.Value_PropertyChanged;
            foreach (var newValue in ToTyped(e.NewValue))
                newValue.PropertyChanged += control.Value_PropertyChanged;

            control.NotifyPropertyChanged(nameof(Value));
            control.NotifyPropertyChanged(nameof(IsReadOnly));
            control.ValuePointerChanged();
        }

        /// <summary>
        /// The edited values as <typeparamref name="TValueVM"/>
        /// </summary>
        protected IEnumerable<TValueVM> ValuesTyped
        {
            get { return ToTyped(Values); }
        }

        /// <summary>
        /// The value shown by the editor. Setting it writes all edited values.
        /// </summary>
        public abstract TValue Value { get; set; }

        /// <summary>
        /// True when nothing is bound or when any of the edited values is read-only
        /// </summary>
        public virtual bool IsReadOnly
        {
            get
            {
                if (Values == null) { return true; }
                return ValuesTyped.Any(x => x.IsValueReadonly);
            }
        }

        /// <summary>
        /// True when the edited values differ from each other
        /// </summary>
        public bool HasMultipleValues
        {
            get
            {
                var values = ValuesTyped.ToList();
                return values.Skip(1).Any(x => !CompareValues(values[0], x));
            }
        }

        /// <summary>
        /// The value source of the first edited value, null when it has none
        /// </summary>
        public SIMULTAN.Data.Components.SimParameterValueSource ValueSource
        {
            get { return ValuesTyped.FirstOrDefault()?.ValueSource; }
        }

        /// <summary>
        /// Opens the dialog of the value field that chooses where the value source of the edited values points to (a
        /// cell of a table, a point of a function, ...) and sets the chosen pointer on all edited values
        /// </summary>
        public ICommand EditValuePointerCommand { get; }

        #endregion

        /// <summary>
        /// Creates a new editor
        /// </summary>
        protected BaseParameterValueEditorControl()
        {
            this.EditValuePointerCommand = new LCommand(x => OnEditValuePointerCommand(),
                x => ValueSource is SimMultiValueParameterSource && ValuesTyped.All(v => v.CanAssignValueField()));
        }

        #region Events

        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event
        /// </summary>
        /// <param name="property">The name of the changed property</param>
        protected void NotifyPropertyChanged([CallerMemberName] string property = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        #region Command Logic

        /// <summary>
        /// Called when a property of one of the edited values changes. Derived classes handle their value
        /// properties and call this base version first.
        /// </summary>
        protected virtual void Value_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BaseParameterValuePropertyVM.IsValueReadonly))
            {
                NotifyPropertyChanged(nameof(IsReadOnly));
            }
            else if (e.PropertyName == nameof(BaseParameterValuePropertyVM.ValueSource))
            {
                ValuePointerChanged();
            }
        }

        /// <summary>
        /// Tells bindings that the value source, the read-only state and the equality of the values may have changed
        /// </summary>
        protected void ValuePointerChanged()
        {
            NotifyPropertyChanged(nameof(ValueSource));
            NotifyPropertyChanged(nameof(IsReadOnly));
            NotifyPropertyChanged(nameof(HasMultipleValues));
        }

        #endregion

        private void OnEditValuePointerCommand()
        {
            var pointer = (SimMultiValueParameterSource)ValueSource;
            var pointerVM = ValuePointerVMFactory.Create(pointer);
            if (pointerVM != null)
            {
                pointerVM.Edit(pointer.ValueField, pointer, ValuesTyped.ToList());
                pointerVM.Dispose();
            }
        }

        #region Helper

        /// <summary>
        /// Returns True when both values show the same value
        /// </summary>
        protected abstract bool CompareValues(TValueVM value1, TValueVM value2);

        /// <summary>
        /// Returns True when the dragged data can be dropped onto this editor
        /// </summary>
        protected abstract bool CanDrop(IDataObject data);

        private static IEnumerable<TValueVM> ToTyped(object values)
        {
            if (values is TValueVM single)
                return new TValueVM[] { single };
            if (values is IEnumerable enumerable)
                return enumerable.OfType<TValueVM>();
            return Enumerable.Empty<TValueVM>();
        }

        #endregion

        #region Drag And Drop

        /// <inheritdoc/>
        protected override void OnDragEnter(DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = (!IsReadOnly && CanDrop(e.Data)) ? DragDropEffects.Link : DragDropEffects.None;
        }

        /// <inheritdoc/>
        protected override void OnDragOver(DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = (!IsReadOnly && CanDrop(e.Data)) ? DragDropEffects.Link : DragDropEffects.None;
        }

        /// <inheritdoc/>
        protected override void OnDrop(DragEventArgs e)
        {
            // The first dropped value field becomes the value source of every edited value
            if (!IsReadOnly && CanDrop(e.Data))
            {
                var valueField = ((List<SimMultiValue>)e.Data.GetData(typeof(List<SimMultiValue>))).First();
                foreach (var value in ValuesTyped)
                {
                    value.ValueSource = valueField.CreateNewPointer();
                }
            }
            e.Handled = true;
            base.OnDrop(e);
        }

        #endregion
    }
}
