using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SIMULTAN.Utils;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// Standard <see cref="ICustomTypeDescriptor"/> for
    /// the <see cref="PropertyEditor"/>
    /// </summary>
    /// <typeparam name="T">The type of the cast</typeparam>
    public class PropertyEditorTypeDescriptor<T> : PropertyEditorTypeDescriptor, ICustomTypeDescriptor, INotifyPropertyChanged, IPropertyTypeCastable<T>, IDisposable where T : class
    {
        #region Disposing

        /// <summary>
        /// Indicates whether this instance is already disposed
        /// </summary>
        protected bool IsDisposed { get; private set; }
        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Fields

        /// <summary>
        /// Deleagte for creating the <see cref="PropertyDescriptor"/>s
        /// </summary>
        protected Func<PropertyDescriptor, object, PropertyDescriptor> creator;
        /// <summary>
        /// Built on demand by GetProperties; Dispose disposes its entries and then clears it.
        /// </summary>
        private List<PropertyDescriptor> propDescr;
        #endregion

        #region ValueProperty

        /// <summary>
        /// Value for which the <see cref="PropertyDescriptor"/>s should be created
        /// </summary>
        public object Value { get; private set; }
        #endregion

        #region Ctor 

        /// <summary>
        /// Creates a new <see cref="PropertyEditorTypeDescriptor"/>
        /// </summary>
        /// <param name="value">Value to be used to store inside the <see cref="PropertyEditor"/></param>
        /// <param name="creator">function to create the corresponding properties from the given attributes</param>
        public PropertyEditorTypeDescriptor(object value, Func<PropertyDescriptor, object, PropertyDescriptor> creator)
        {
            this.creator = creator;
            this.Value = value;

            // This subscription keeps the wrapper reachable from Value until Dispose removes it.
            if (value is INotifyPropertyChanged changed)
                changed.PropertyChanged += Value_PropertyChanged;
        }
        #endregion

        #region EventHandler 

        /// <summary>
        /// Forward for the <see cref="Value"/>'s change event
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">arguments of the event</param>
        protected virtual void Value_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-raised with this wrapper as sender, so bindings to the wrapper see changes made
            // on Value.
            PropertyChanged?.Invoke(this, e);
        }
        #endregion

        #region Interface Impl
        /// <inheritdoc />
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(Value);
        }

        /// <inheritdoc />
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(Value);
        }

        /// <inheritdoc />
        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(Value);
        }

        /// <inheritdoc />
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(Value);
        }

        /// <inheritdoc />
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(Value);
        }

        /// <inheritdoc />
        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(Value);
        }

        /// <inheritdoc />
        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(Value, editorBaseType);
        }

        /// <inheritdoc />
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(Value);
        }

        /// <inheritdoc />
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(Value, attributes);
        }

        /// <inheritdoc />
        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties((Attribute[])null);
        }

        /// <summary>
        /// Returns all properties by creating them via the delegate form the base values properties
        /// </summary>
        /// <param name="attributes">Attributes which shall be transfered</param>
        /// <returns>Converted properties</returns>
        public virtual PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Built only once: the attribute filter of the first call decides the list, and later
            // calls return it whatever attributes they pass.
            if (propDescr == null)
            {
                propDescr = new List<PropertyDescriptor>();
                foreach (PropertyDescriptor descr in TypeDescriptor.GetProperties(this.Value, attributes))
                {
                    // The creator gets each original descriptor of Value plus Value itself and
                    // returns the descriptor the editor will use.
                    propDescr.Add(this.creator(descr, Value));
                }
            }

            // A new collection on every call, so callers cannot alter the cached list.
            return new PropertyDescriptorCollection(propDescr.ToArray());
        }

        /// <inheritdoc />
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Descriptors are handed this wrapper, not Value, as their component object.
            return this;
        }

        /// <summary>
        /// Casts this <see cref="PropertyEditorTypeDescriptor"/>
        /// or the stored <see cref="PropertyEditorTypeDescriptor.Value"/> as the
        /// generic <see cref="T"/>-typed class, if it is possible
        /// <para>Firstly tests if the <see cref="PropertyEditorTypeDescriptor.Value"/> 
        /// is an instance of <see cref="T"/>, then if this object can cast this, else null</para>
        /// </summary>
        /// <returns>casted object or null</returns>
        public T Cast()
        {
            // Value is checked first; only if it is not a T is it asked to cast, which lets nested
            // descriptors unwrap to the inner object. Returns null when neither applies.
            if (Value is T)
                return (T)Value;

            if (Value is IPropertyTypeCastable<T> castable)
                return castable.Cast();

            return null;
        }
        #endregion

        #region IDisposable Impl
        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Clean up all resources which have to be cleaned up...
        /// </summary>
        /// <param name="disposing">if this is called from Dispose or destructor</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                // Unsubscribe before disposing Value so that no change raised during its disposal
                // is forwarded.
                if (Value is INotifyPropertyChanged changed)
                    changed.PropertyChanged -= Value_PropertyChanged;

                // This wrapper owns Value: disposing the wrapper also disposes Value, so Value
                // must not be used afterwards.
                if (Value is IDisposable disposable)
                    disposable.Dispose();

                if (this.propDescr != null)
                {
                    // Only created descriptors that implement IDisposable are disposed.
                    propDescr.OfType<IDisposable>().ForEach(x => x.Dispose());
                    propDescr = null;
                }

                // Set after the cleanup, so any later Dispose call does nothing.
                IsDisposed = true;
            }
        }
        #endregion
    }
}
