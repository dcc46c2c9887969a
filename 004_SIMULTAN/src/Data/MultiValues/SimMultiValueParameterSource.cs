using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SIMULTAN.Data.MultiValues
{
    /// <summary>
    /// Base class for value pointers: sources of a parameter value that point into a value field (<see cref="SimMultiValue"/>)
    /// </summary>
    public abstract class SimMultiValueParameterSource : SimParameterValueSource
    {
        #region Properties

        /// <summary>
        /// The value field this pointer points into
        /// </summary>
        public SimMultiValue ValueField { get; }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the value the pointer points to may have changed. While the event has handlers,
        /// the pointer listens to the changes of its <see cref="ValueField"/>
        /// </summary>
        public event EventHandler ValueChanged
        {
            add
            {
                if (valueChanged == null)
                    ValueField.ValueChanged += ValueField_ValueChanged;
                valueChanged += value;
            }
            remove
            {
                valueChanged -= value;
                if (valueChanged == null)
                    ValueField.ValueChanged -= ValueField_ValueChanged;
            }
        }
        private EventHandler valueChanged;

        /// <summary>
        /// Invokes the <see cref="ValueChanged"/> event
        /// </summary>
        protected void NotifyValueChanged()
        {
            valueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ValueField_ValueChanged(object sender, EventArgs e)
        {
            NotifyValueChanged();
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimMultiValueParameterSource class
        /// </summary>
        /// <param name="valueField">The value field the pointer points into</param>
        protected SimMultiValueParameterSource(SimMultiValue valueField)
        {
            if (valueField == null)
                throw new ArgumentNullException(nameof(valueField));
            this.ValueField = valueField;
        }

        /// <summary>
        /// Returns the value the pointer points to
        /// </summary>
        /// <returns>The value, or null when the pointer points to no value of the field</returns>
        public abstract object GetValue();

        /// <summary>
        /// While the pointer is attached to a parameter, the parameter takes the value the pointer points to,
        /// at once and whenever that value (or an offset parameter of the component) changes
        /// </summary>
        /// <param name="oldParameter">The parameter before the change</param>
        /// <param name="newParameter">The parameter after the change</param>
        protected override void OnTargetParameterChanged(SimBaseParameter oldParameter, SimBaseParameter newParameter)
        {
            if (oldParameter != null)
            {
                this.ValueChanged -= This_ValueChanged;
                DetachOffsetParameters();
            }

            if (newParameter != null)
            {
                AttachOffsetParameters();
                this.ValueChanged += This_ValueChanged;
                newParameter.ConvertValueFrom(GetValue());
            }
        }

        private void This_ValueChanged(object sender, EventArgs e)
        {
            this.TargetParameter?.ConvertValueFrom(GetValue());
        }

        #region Offset Parameters

        /// <summary>
        /// The keys of the reserved parameters (<see cref="ReservedParameterKeys"/>) that move this pointer.
        /// Such parameters are searched in the component of the <see cref="SimParameterValueSource.TargetParameter"/>
        /// </summary>
        protected abstract string[] OffsetParameterKeys { get; }

        private List<SimBaseParameter> offsetParameters = new List<SimBaseParameter>();

        /// <summary>
        /// Returns the value of the offset parameter with the reserved key
        /// </summary>
        /// <param name="key">The reserved key (one of <see cref="OffsetParameterKeys"/>)</param>
        /// <returns>The value of the parameter, or 0 when the component has no such parameter</returns>
        protected double GetOffset(string key)
        {
            var parameter = TargetParameter?.Component?.Parameters.OfType<SimDoubleParameter>().FirstOrDefault(x => x.HasReservedTaxonomyEntry(key));
            return parameter != null ? parameter.Value : 0.0;
        }

        /// <summary>
        /// Adds the offset parameters of this pointer that are missing to the component of the
        /// <see cref="SimParameterValueSource.TargetParameter"/>. The new parameters are 0, so the pointed value stays the same
        /// </summary>
        /// <param name="user">The user who adds the parameters</param>
        /// <exception cref="InvalidOperationException">Thrown when the pointer is not attached to a parameter of a component in a project</exception>
        /// <exception cref="UnauthorizedAccessException">Thrown when the user may not write the component</exception>
        public void CreateValuePointerParameters(SimUser user)
        {
            var component = TargetParameter?.Component;
            var taxonomies = component?.Factory?.ProjectData?.Taxonomies;
            if (taxonomies == null)
                throw new InvalidOperationException("The pointer is not attached to a parameter of a component in a project");
            if (!component.HasAccess(user, SimComponentAccessPrivilege.Write))
                throw new UnauthorizedAccessException("The user may not change the component");

            foreach (var key in OffsetParameterKeys)
            {
                if (!component.Parameters.Any(x => x.HasReservedTaxonomyEntry(key)))
                    component.Parameters.Add(new SimDoubleParameter(ReservedParameterKeys.GetReservedParameter(taxonomies, key), "-", 0.0));
            }

            DetachOffsetParameters();
            AttachOffsetParameters();
        }

        private void AttachOffsetParameters()
        {
            var parameters = TargetParameter?.Component?.Parameters;
            if (parameters == null)
                return;

            offsetParameters = parameters.Where(x => OffsetParameterKeys.Any(key => x.HasReservedTaxonomyEntry(key))).ToList();
            foreach (var parameter in offsetParameters)
                parameter.PropertyChanged += OffsetParameter_PropertyChanged;
        }

        private void DetachOffsetParameters()
        {
            foreach (var parameter in offsetParameters)
                parameter.PropertyChanged -= OffsetParameter_PropertyChanged;
            offsetParameters.Clear();
        }

        private void OffsetParameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SimBaseParameter.Value))
                NotifyValueChanged();
        }

        #endregion
    }
}
