/*
 * Base classes for view models that present a pointer into a multi-value as a parameter's value
 * source. The non-generic base gives callers a common Edit entry point and disposal. The generic
 * base stores the typed pointer and exposes the multi-value's name and type. It also relays
 * renames of the multi-value as PropertyChanged for MultiValueName. Derived classes add their own
 * subscriptions and remove them in their Dispose override before calling the base.
 */
using ComponentBuilder.ViewNEW.Components.Parameters;
using SIMULTAN.Data;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI.Converter;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.Components.ValuePointer
{
    public abstract class BaseMVPointerVM : IDisposable
    {
        public abstract void Edit(SimMultiValue multiValue, SimMultiValueParameterSource initialPointer, IEnumerable<BaseParameterValuePropertyVM> targets);
        protected bool IsDisposed { get; private set; }
        public void Dispose()
        {
            this.Dispose(true);
        }
        protected virtual void Dispose(bool isDisposing)
        {
            this.IsDisposed = false;
        }
    }

    public abstract class BaseMVPointerVM<T> : BaseMVPointerVM, INotifyPropertyChanged where T : SimMultiValueParameterSource
    {
        protected T Pointer { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string prop)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }

        public string MultiValueName => Pointer.ValueField.Name;

        public SimMultiValueType MVType => MVToEnumConverter.Convert(Pointer.ValueField);

        public BaseMVPointerVM(T pointer)
        {
            // A null pointer is rejected up front because every property reads through
            // Pointer.ValueField.
            if (pointer == null) { throw new ArgumentNullException(nameof(pointer) + " may not be null"); }

            this.Pointer = pointer;

            // Subscribing to the multi-value itself lets MultiValueName update on renames; Dispose
            // removes this handler.
            this.Pointer.ValueField.PropertyChanged += ValueField_PropertyChanged;
        }

        private void ValueField_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SimMultiValue.Name))
            {
                NotifyPropertyChanged(nameof(MultiValueName));
            }
        }

        /// <summary>
        /// Gets the target of the <see cref="Pointer"/> as text
        /// </summary>
        public abstract string PointerText { get; }

        /// <summary>
        /// Unhooks the rename handler while IsDisposed is false, then passes on to the base
        /// Dispose.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (!this.IsDisposed)
            {
                this.Pointer.ValueField.PropertyChanged -= ValueField_PropertyChanged;
            }
            base.Dispose(isDisposing);
        }
    }
}
