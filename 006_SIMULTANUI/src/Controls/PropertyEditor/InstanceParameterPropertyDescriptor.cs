/*
 * Exposes one parameter of a component instance as a PropertyDescriptor, so the property editor
 * shows and edits the instance's own persistent value for that parameter. The descriptor keeps the
 * instance and the parameter together. GetValue and SetValue ignore their component argument and
 * read or write instance.InstanceParameterValuesPersistent indexed by the parameter. PropertyType
 * and SetValue use the same switch over the parameter subclasses, so the type reported to the
 * editor matches the cast applied on write. IsReadOnly combines the parameter's propagation mode,
 * its allowed operations and the current user's write access to the owning component.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.UI.Utils;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.Taxonomy;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// PropertyDescriptor for <see cref="SimBaseParameter"/>
    /// </summary>
    public class InstanceParameterPropertyDescriptor : PropertyDescriptor, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged

        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event
        /// </summary>
        /// <param name="propertyName">Name of the changed property</param>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The sender is this descriptor. When called without an argument, CallerMemberName
            // fills in the calling member's name.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Fields

        /// <summary>
        /// Assigned only in the constructor, so the instance cannot change afterwards, unlike the
        /// settable Parameter.
        /// </summary>
        private SimComponentInstance instance;

        #endregion

        #region Properties

        /// <inheritdoc/>
        public override string Name => this.Parameter.Id.ToString();

        /// <summary>
        /// The associated parameter
        /// </summary>
        public SimBaseParameter Parameter { get; set; }

        /// <summary>
        /// The component instance with the value
        /// </summary>
        public SimComponentInstance Instance => this.instance;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new <see cref="InstanceParameterPropertyDescriptor"/>
        /// </summary>
        /// <param name="groupName">The group the property belongs to</param>
        /// <param name="instance">The component instance</param>
        /// <param name="parameter">The parameter to convert into an descriptor</param>
        public InstanceParameterPropertyDescriptor(string groupName, SimComponentInstance instance, SimBaseParameter parameter) :
            this(instance, parameter, new Attribute[] { new CategoryAttribute(groupName) })
        {

        }

        /// <summary>
        /// Creates a new <see cref="InstanceParameterPropertyDescriptor"/>
        /// </summary>
        /// <param name="instance">The component instance</param>
        /// <param name="parameter">The parameter to convert into an descriptor</param>
        /// <param name="attributes">The attributes of this descriptor</param>
        public InstanceParameterPropertyDescriptor(SimComponentInstance instance, SimBaseParameter parameter, params Attribute[] attributes) :
            base(parameter.NameTaxonomyEntry.GetDisplayName(), attributes)
        {
            // The base constructor has already read parameter.NameTaxonomyEntry for the display
            // name, so a null parameter throws before this line runs.
            this.instance = instance;
            this.Parameter = parameter;
        }

        #endregion

        /// <inheritdoc/>
        public override Type ComponentType => typeof(SimComponentInstance);

        /// <inheritdoc/>
        public override bool IsReadOnly
        {
            get
            {
                // Local propagation is locked while the instance propagates parameter changes. For
                // example, Local with PropagateParameterChanges true gives true.
                if (this.Parameter.InstancePropagationMode == SimParameterInstancePropagation.Local &&
                    this.instance.PropagateParameterChanges)
                    return true;

                // ReadOnly propagation mode makes the property read-only whatever the user's
                // access.
                if (this.Parameter.InstancePropagationMode == SimParameterInstancePropagation.ReadOnly)
                    return true;

                // Otherwise the property is editable only when the EditValue flag is allowed and
                // the current user holds Write access to the owning component.
                return this.Parameter == null || !this.Parameter.AllowedOperations.HasFlag(SimParameterOperations.EditValue) ||
                    !this.instance.Component.HasAccess(this.instance.Component.Factory.ProjectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.Write);
            }
        }
        /// <inheritdoc/>
        public override Type PropertyType
        {
            get
            {
                // Maps each parameter subclass to the CLR type the editor works with. For example,
                // SimEnumParameter reports SimTaxonomyEntryReference rather than an enum type.
                if (this.Parameter is SimDoubleParameter dp)
                    return typeof(double);
                else if (this.Parameter is SimIntegerParameter ip)
                    return typeof(int);
                else if (this.Parameter is SimEnumParameter ep)
                    return typeof(SimTaxonomyEntryReference);
                else if (this.Parameter is SimBoolParameter bp)
                    return typeof(bool);
                else if (this.Parameter is SimStringParameter sp)
                    return typeof(string);
                // Any other parameter subclass is presented as a string.
                return typeof(string);
            }
        }
        /// <inheritdoc/>
        public override bool CanResetValue(object component) => false;

        /// <inheritdoc/>
        public override object GetValue(object component)
        {
            // The component argument is ignored. The value always comes from the stored instance's
            // persistent values for this parameter.
            return this.instance.InstanceParameterValuesPersistent[this.Parameter];
        }

        /// <inheritdoc/>
        public override void ResetValue(object component)
        {
        }

        /// <inheritdoc/>
        public override void SetValue(object component, object value)
        {
            // The value is cast to the type PropertyType reports. A boxed value of another type,
            // such as a boxed int for a double parameter, throws InvalidCastException. Parameters
            // of any other subclass are not written at all.
            if (this.Parameter is SimDoubleParameter dp)
                this.instance.InstanceParameterValuesPersistent[this.Parameter] = (double)value;
            else if (this.Parameter is SimIntegerParameter ip)
                this.instance.InstanceParameterValuesPersistent[this.Parameter] = (int)value;
            else if (this.Parameter is SimEnumParameter ep)
                this.instance.InstanceParameterValuesPersistent[this.Parameter] = (SimTaxonomyEntryReference)value;
            else if (this.Parameter is SimBoolParameter bp)
                this.instance.InstanceParameterValuesPersistent[this.Parameter] = (bool)value;
            else if (this.Parameter is SimStringParameter sp)
                this.instance.InstanceParameterValuesPersistent[this.Parameter] = (string)value;
        }

        /// <inheritdoc/>
        public override bool ShouldSerializeValue(object component)
        {
            // Together with CanResetValue returning false, this means the editor never offers a
            // reset or marks the value as changed from a default.
            return false;
        }
    }
}
