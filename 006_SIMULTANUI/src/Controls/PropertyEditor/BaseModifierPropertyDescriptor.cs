using System;
using System.ComponentModel;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// A <see cref="PropertyDescriptor"/> that forwards to another descriptor (<see cref="ParentDescriptor"/>), so that
    /// derived classes can change parts of it (for example <see cref="IsReadOnly"/>). A component that is a
    /// <see cref="PropertyEditorTypeDescriptor"/> is replaced by its <see cref="PropertyEditorTypeDescriptor.Value"/>
    /// before it is handed on
    /// </summary>
    public class BaseModifierPropertyDescriptor : PropertyDescriptor, IDisposable
    {
        #region Properties

        /// <summary>
        /// The descriptor this one forwards to
        /// </summary>
        public PropertyDescriptor ParentDescriptor { get; }

        /// <summary>
        /// Indicates whether this instance is already disposed
        /// </summary>
        protected bool IsDisposed { get; private set; }

        #endregion

        /// <summary>
        /// Creates a new <see cref="BaseModifierPropertyDescriptor"/>
        /// </summary>
        /// <param name="descriptor">The descriptor to forward to</param>
        public BaseModifierPropertyDescriptor(PropertyDescriptor descriptor) : base(descriptor)
        {
            this.ParentDescriptor = descriptor;
        }

        /// <summary>
        /// Returns the object the parent descriptor works on
        /// </summary>
        /// <param name="component">The component as the property editor gives it</param>
        /// <returns>The value of a <see cref="PropertyEditorTypeDescriptor"/>, otherwise the component</returns>
        protected static object Unwrap(object component)
        {
            if (component is PropertyEditorTypeDescriptor typeDescriptor)
                return typeDescriptor.Value;
            return component;
        }

        #region PropertyDescriptor

        /// <inheritdoc />
        public override AttributeCollection Attributes => this.ParentDescriptor.Attributes;

        /// <inheritdoc />
        public override Type ComponentType => this.ParentDescriptor.ComponentType;

        /// <inheritdoc />
        public override bool IsReadOnly => this.ParentDescriptor.IsReadOnly;

        /// <inheritdoc />
        public override Type PropertyType => this.ParentDescriptor.PropertyType;

        /// <inheritdoc />
        public override bool CanResetValue(object component)
        {
            return this.ParentDescriptor.CanResetValue(Unwrap(component));
        }

        /// <inheritdoc />
        public override object GetValue(object component)
        {
            return this.ParentDescriptor.GetValue(Unwrap(component));
        }

        /// <inheritdoc />
        public override void ResetValue(object component)
        {
            this.ParentDescriptor.ResetValue(Unwrap(component));
        }

        /// <summary>
        /// Sets the value through the parent descriptor. Derived read-only descriptors may do nothing
        /// </summary>
        /// <param name="component">The component</param>
        /// <param name="value">The new value</param>
        public override void SetValue(object component, object value)
        {
            this.ParentDescriptor.SetValue(Unwrap(component), value);
        }

        /// <inheritdoc />
        public override bool ShouldSerializeValue(object component)
        {
            return this.ParentDescriptor.ShouldSerializeValue(Unwrap(component));
        }

        /// <inheritdoc />
        public override void AddValueChanged(object component, EventHandler handler)
        {
            this.ParentDescriptor.AddValueChanged(Unwrap(component), handler);
        }

        /// <inheritdoc />
        public override void RemoveValueChanged(object component, EventHandler handler)
        {
            this.ParentDescriptor.RemoveValueChanged(Unwrap(component), handler);
        }

        #endregion

        #region IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Releases what the descriptor holds. Derived classes remove their event handlers here
        /// </summary>
        /// <param name="isDisposing">True when called from <see cref="Dispose()"/></param>
        protected virtual void Dispose(bool isDisposing)
        {
            this.IsDisposed = true;
        }

        #endregion
    }
}
