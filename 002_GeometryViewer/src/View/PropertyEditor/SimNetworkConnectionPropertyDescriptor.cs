/*
 * Wraps one relation view model, given at construction, as a read-only property descriptor so a
 * property editor can show it. GetValue hands back that stored relation for any component, and
 * PropertyType reports SimNetworkRelationVM. Change notification goes through
 * NotifyPropertyChanged, which raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GeometryViewer.View.PropertyEditor
{
    class SimNetworkConnectionPropertyDescriptor
        : PropertyDescriptor, INotifyPropertyChanged
    {
        /// <summary>
        /// The relation returned by every GetValue call; it is assigned once, in the constructor.
        /// </summary>
        private SimNetworkRelationVM value;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling member's name when no argument is
        /// passed, so a property can notify about itself without naming it.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override Type ComponentType => throw new NotImplementedException();

        /// <summary>
        /// Always true, so editors treat the shown relation as not editable here.
        /// </summary>
        public override bool IsReadOnly => true;

        public override Type PropertyType => typeof(SimNetworkRelationVM);

        public SimNetworkConnectionPropertyDescriptor(SimNetworkRelationVM value, string name, params Attribute[] attributes) : base(name, attributes)
        {
            this.value = value;
        }

        public override bool CanResetValue(object component)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The component argument is ignored: every caller gets the same stored relation.
        /// </summary>
        public override object GetValue(object component)
        {
            return value;
        }

        public override void ResetValue(object component)
        {
            throw new NotImplementedException();
        }

        public override void SetValue(object component, object value)
        {
            throw new NotImplementedException();
        }

        public override bool ShouldSerializeValue(object component)
        {
            throw new NotImplementedException();
        }
    }
}
