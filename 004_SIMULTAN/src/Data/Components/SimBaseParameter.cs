using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Base class of all parameters of a <see cref="SimComponent"/>. The value itself is held by the typed
    /// <see cref="SimBaseParameter{T}"/>
    /// </summary>
    public abstract class SimBaseParameter : SimObjectNew<SimComponentCollection>
    {
        #region Properties

        /// <summary>
        /// The name of the parameter, either a text or a taxonomy entry
        /// </summary>
        public SimTaxonomyEntryOrString NameTaxonomyEntry
        {
            get { return nameTaxonomyEntry; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(nameof(value));
                if (!value.Equals(nameTaxonomyEntry))
                {
                    nameTaxonomyEntry = value;
                    NotifyChanged(nameof(NameTaxonomyEntry));
                    Component?.UpdateParameterStates();
                }
            }
        }
        private SimTaxonomyEntryOrString nameTaxonomyEntry;

        /// <summary>
        /// A free text describing the parameter
        /// </summary>
        public string Description
        {
            get { return description; }
            set { if (description != value) { description = value; NotifyChanged(nameof(Description)); } }
        }
        private string description = string.Empty;

        /// <summary>
        /// The categories the parameter belongs to
        /// </summary>
        public SimCategory Category
        {
            get { return category; }
            set { if (category != value) { category = value; NotifyChanged(nameof(Category)); } }
        }
        private SimCategory category = SimCategory.None;

        /// <summary>
        /// The direction in which information flows through this parameter
        /// </summary>
        public SimInfoFlow Propagation
        {
            get { return propagation; }
            set
            {
                if (propagation != value)
                {
                    propagation = value;
                    NotifyChanged(nameof(Propagation));
                    Component?.UpdateParameterStates();
                }
            }
        }
        private SimInfoFlow propagation = SimInfoFlow.Input;

        /// <summary>
        /// How changes of the value reach the instance values of the component's instances
        /// </summary>
        public SimParameterInstancePropagation InstancePropagationMode
        {
            get { return instancePropagationMode; }
            set
            {
                if (instancePropagationMode != value)
                {
                    instancePropagationMode = value;
                    NotifyChanged(nameof(InstancePropagationMode));
                }
            }
        }
        private SimParameterInstancePropagation instancePropagationMode = SimParameterInstancePropagation.Local;

        /// <summary>
        /// The operations that may be performed on this parameter
        /// </summary>
        public SimParameterOperations AllowedOperations
        {
            get { return allowedOperations; }
            set { if (allowedOperations != value) { allowedOperations = value; NotifyChanged(nameof(AllowedOperations)); } }
        }
        private SimParameterOperations allowedOperations;

        /// <summary>
        /// True when the parameter was created by the program (e.g., from the geometry) and not by a user
        /// </summary>
        public bool IsAutomaticallyGenerated
        {
            get { return isAutomaticallyGenerated; }
            set { if (isAutomaticallyGenerated != value) { isAutomaticallyGenerated = value; NotifyChanged(nameof(IsAutomaticallyGenerated)); } }
        }
        private bool isAutomaticallyGenerated;

        /// <summary>
        /// The errors of this parameter
        /// </summary>
        public SimParameterState State
        {
            get { return state; }
            internal set { if (state != value) { state = value; NotifyChanged(nameof(State)); } }
        }
        private SimParameterState state = SimParameterState.Valid;

        /// <summary>
        /// The source the value is taken from. Null when the value is stored in the parameter
        /// </summary>
        public SimParameterValueSource ValueSource
        {
            get { return valueSource; }
            set
            {
                if (valueSource != value)
                {
                    if (value != null && value.TargetParameter != null && value.TargetParameter != this)
                        throw new ArgumentException("The value source is already used by another parameter");

                    if (valueSource != null)
                        valueSource.TargetParameter = null;
                    valueSource = value;
                    if (valueSource != null)
                        valueSource.TargetParameter = this;

                    NotifyChanged(nameof(ValueSource));
                }
            }
        }
        private SimParameterValueSource valueSource;

        /// <summary>
        /// The value of the parameter (untyped). Setting converts the object to the value type of the parameter
        /// </summary>
        public object Value
        {
            get { return GetValue(); }
            set { ConvertValueFrom(value); }
        }

        /// <summary>
        /// The component this parameter belongs to. Null when the parameter is not part of a component
        /// </summary>
        public SimComponent Component
        {
            get { return component; }
            internal set
            {
                if (component != value)
                {
                    component = value;
                    NotifyPropertyChanged(nameof(Component));
                }
            }
        }
        private SimComponent component;

        /// <summary>
        /// The calculations of the component (and of its parents) that read or write this parameter
        /// </summary>
        public IReadOnlyCollection<SimCalculation> ReferencingCalculations
        {
            get
            {
                var result = new List<SimCalculation>();
                var doubleParameter = this as SimDoubleParameter;
                if (doubleParameter == null)
                    return result;

                for (var current = Component; current != null; current = current.Parent)
                {
                    result.AddRange(current.Calculations.Where(x =>
                        x.InputParams.ContainsValue(doubleParameter) || x.ReturnParams.ContainsValue(doubleParameter)));
                }
                return result;
            }
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimBaseParameter class with a text name
        /// </summary>
        /// <param name="name">The name of the parameter</param>
        /// <param name="allowedOperations">The operations that may be performed on the parameter</param>
        protected SimBaseParameter(string name, SimParameterOperations allowedOperations)
            : this(new SimTaxonomyEntryOrString(name), allowedOperations) { }

        /// <summary>
        /// Initializes a new instance of the SimBaseParameter class with a taxonomy entry as name
        /// </summary>
        /// <param name="nameTaxonomyEntry">The taxonomy entry naming the parameter</param>
        /// <param name="allowedOperations">The operations that may be performed on the parameter</param>
        protected SimBaseParameter(SimTaxonomyEntry nameTaxonomyEntry, SimParameterOperations allowedOperations)
            : this(new SimTaxonomyEntryOrString(nameTaxonomyEntry), allowedOperations) { }

        /// <summary>
        /// Initializes a new instance of the SimBaseParameter class
        /// </summary>
        /// <param name="name">The name of the parameter</param>
        /// <param name="allowedOperations">The operations that may be performed on the parameter</param>
        protected SimBaseParameter(SimTaxonomyEntryOrString name, SimParameterOperations allowedOperations)
        {
            this.nameTaxonomyEntry = name ?? throw new ArgumentNullException(nameof(name));
            this.allowedOperations = allowedOperations;
        }

        /// <summary>
        /// Initializes a new instance of the SimBaseParameter class as a copy of another parameter. The copy does not
        /// belong to a component
        /// </summary>
        /// <param name="original">The parameter to copy</param>
        protected SimBaseParameter(SimBaseParameter original)
        {
            if (original == null)
                throw new ArgumentNullException(nameof(original));

            this.nameTaxonomyEntry = new SimTaxonomyEntryOrString(original.NameTaxonomyEntry);
            this.description = original.description;
            this.category = original.category;
            this.propagation = original.propagation;
            this.instancePropagationMode = original.instancePropagationMode;
            this.allowedOperations = original.allowedOperations;
            this.isAutomaticallyGenerated = original.isAutomaticallyGenerated;
            this.state = original.state;
            if (original.valueSource != null)
            {
                this.valueSource = original.valueSource.Clone();
                this.valueSource.TargetParameter = this;
            }
        }

        #endregion

        /// <summary>
        /// Creates a copy of this parameter which does not belong to a component
        /// </summary>
        /// <returns>The copy</returns>
        public abstract SimBaseParameter Clone();

        /// <summary>
        /// Returns true when the user has the given right on the component of this parameter.
        /// A parameter without component can be accessed freely
        /// </summary>
        /// <param name="user">The user</param>
        /// <param name="privilege">The right to check</param>
        /// <returns>True when access is granted</returns>
        public bool HasAccess(SimUser user, SimComponentAccessPrivilege privilege)
        {
            if (Component == null)
                return true;
            return Component.HasAccess(user, privilege);
        }

        /// <summary>
        /// Returns the parameter the value really comes from: for a parameter taking its value from a reference
        /// (<see cref="SimInfoFlow.FromReference"/>) the parameter with the same name in a referenced component,
        /// otherwise this parameter. Null when the referenced parameter does not exist
        /// </summary>
        /// <returns>The parameter holding the value</returns>
        public SimBaseParameter GetReferencedParameter()
        {
            if (Propagation != SimInfoFlow.FromReference)
                return this;
            if (Component == null)
                return null;

            foreach (var reference in Component.ReferencedComponents)
            {
                var found = reference.Target?.Parameters.FirstOrDefault(x => x.NameTaxonomyEntry.Equals(NameTaxonomyEntry));
                if (found != null)
                    return found.GetReferencedParameter();
            }
            return null;
        }

        /// <summary>
        /// Returns true when the parameter is named by the reserved parameter (taxonomy entry of the reserved parameter
        /// taxonomy) with the given key
        /// </summary>
        /// <param name="key">The key of the reserved parameter (see <see cref="ReservedParameterKeys"/>)</param>
        /// <returns>True when the parameter is this reserved parameter</returns>
        public bool HasReservedTaxonomyEntry(string key)
        {
            var entry = NameTaxonomyEntry.TaxonomyEntryReference?.Target;
            return entry != null && entry.Key == key && entry.Taxonomy != null && entry.Taxonomy.Key == ReservedParameterKeys.TaxonomyKey;
        }

        /// <summary>
        /// Sets the value from any object, converting it to the value type of the parameter
        /// </summary>
        /// <param name="value">The value to convert</param>
        public abstract void ConvertValueFrom(object value);

        /// <summary>
        /// Returns the value as object
        /// </summary>
        /// <returns>The value</returns>
        protected abstract object GetValue();

        /// <summary>
        /// Notifies that a property has changed, also through <see cref="SimComponentCollection.ParameterPropertyChanged"/>
        /// </summary>
        /// <param name="property">The name of the property</param>
        protected void NotifyChanged(string property)
        {
            NotifyPropertyChanged(property);
            Factory?.OnParameterPropertyChanged(this, property);
            if (property != nameof(State))
                Component?.RecordWriteAccess();
        }

        /// <summary>
        /// Passes the current value on to the instances of the component, as the <see cref="InstancePropagationMode"/> says
        /// </summary>
        protected void PropagateValueToInstances()
        {
            if (Component == null || InstancePropagationMode == SimParameterInstancePropagation.Undefined)
                return;

            foreach (var instance in Component.Instances)
            {
                if (InstancePropagationMode != SimParameterInstancePropagation.Local || instance.PropagateParameterChanges)
                    instance.SetParameterValue(this, Value);
            }
        }
    }
}
