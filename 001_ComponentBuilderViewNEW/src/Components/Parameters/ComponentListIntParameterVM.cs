/*
 * Shows an integer component parameter as a row in the component list. The tooltip combines the
 * value, minimum, maximum and unit. Changes to the model's Unit are passed on as changes to this
 * view model's Unit. Drops are handled like the bool variant: function and 3D field values are
 * refused as not understood. Any other dropped list is offered as a Move when the list is
 * writable, the user has ReadWrite access and every value is in the project. Error checks report
 * an out-of-range setter state as an error, and a value source that does not yield an int or
 * double as a warning.
 */
using ComponentBuilder.ViewNEW.Components.Errors;
using ComponentBuilder.ViewNEW.Errors;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.Users;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    public class ComponentListIntParameterVM : BaseComponentListParameterVM<int>
    {
        /// <summary>
        /// Static map shared by every instance. When the model's Unit changes, Unit is raised on
        /// this view model.
        /// </summary>
        private static Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { nameof(SIMULTAN.Data.Components.SimIntegerParameter.Unit), new List<string>() { nameof(Unit) }},
        };

        private SIMULTAN.Data.Components.SimIntegerParameter TypedParameter => (SIMULTAN.Data.Components.SimIntegerParameter)Parameter;

        public override string ValueTooltip
        {
            get
            {
                return string.Format(CultureInfo.InvariantCulture, SIMULTAN.Lang.CM_PARAMETER_TOOLTIP_FORMAT,
                        SIMULTAN.UI.Utils.NumberUtils.ToDisplayString(TypedParameter.Value, SIMULTAN.Lang.UTIL_DEFAULT_DOUBLE_FORMAT),
                        SIMULTAN.UI.Utils.NumberUtils.ToDisplayString(TypedParameter.ValueMin, SIMULTAN.Lang.UTIL_DEFAULT_DOUBLE_FORMAT),
                        SIMULTAN.UI.Utils.NumberUtils.ToDisplayString(TypedParameter.ValueMax, SIMULTAN.Lang.UTIL_DEFAULT_DOUBLE_FORMAT),
                        TypedParameter.Unit);
            }
        }

        public override string Unit => TypedParameter.Unit;

        public ComponentListIntParameterVM(SIMULTAN.Data.Components.SimIntegerParameter parameter,
            ComponentListVM componentListVM, Components.ComponentListComponentVM componentVM,
            IServicesProvider servicesProvider) : base(parameter, componentListVM, componentVM, servicesProvider)
        {
            // Runs after the base constructor, so the error checks see the fully set-up parameter.
            NotifyErrorsChanged();
        }

        public override void Parameter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.Parameter_PropertyChanged(sender, e);
            // The base handles the event first. Property names that are not in the map raise
            // nothing extra.
            if (propertyTranslation.TryGetValue(e.PropertyName, out var translation))
                translation.ForEach(x => NotifyPropertyChanged(x));
        }

        protected override (BaseComponentListVM targetVM, DragDropEffects allowedEffects, string hintText, bool accepts) AcceptsDropLocal(IDataObject data)
        {
            if (!this.ComponentListVM.IsReadOnlyList
                && data.GetDataPresent(typeof(List<SIMULTAN.Data.MultiValues.SimMultiValue>)))
            {
                var vals = (List<SIMULTAN.Data.MultiValues.SimMultiValue>)data.GetData(typeof(List<SIMULTAN.Data.MultiValues.SimMultiValue>));
                // Only the first dropped value is checked. A function or 3D field gives accepts =
                // false.
                if (vals.First() is SIMULTAN.Data.MultiValues.SimMultiValueFunction ||
                    vals.First() is SIMULTAN.Data.MultiValues.SimMultiValueField3D)
                {
                    return (null, DragDropEffects.None, null, false);
                }

                var allInProject = vals.All(x => this.ComponentListVM.Project.IsInProject(x));

                // Without ReadWrite access, or with a value outside the project, the data is still
                // reported as understood but the effect is None.
                if (this.Parameter.Component.HasAccess(UsersManager.CurrentUser, SIMULTAN.Data.Components.SimComponentAccessPrivilege.ReadWrite) && allInProject)
                {
                    return (this, DragDropEffects.Move, null, true);
                }
                else return (null, DragDropEffects.None, null, true);
            }
            return (null, DragDropEffects.None, null, false);
        }

        protected override (bool hasError, bool hasWarning) AddTypeSpecificErrors()
        {
            bool hasError = false;
            bool hasWarning = false;

            // Setter-Errors
            if (Parameter.State.HasFlag(SIMULTAN.Data.Components.SimParameterState.ValueCouldNotBeSet_OutOfRange))
            {
                hasError = true;
                this.Errors.Add(new ComponentListErrorVM(ListItemErrorState.Error,
                    string.Format(SIMULTAN.Lang.CM_STATE_PARAM_OUTOFRANGE, TypedParameter.Value, TypedParameter.ValueMin, TypedParameter.ValueMax),
                    this, this.ComponentListVM));
            }

            // Value Source type matches
            if (TypedParameter.ValueSource != null)
            {
                // The value source is cast to SimMultiValueParameterSource. If GetValue returns
                // null, type is null.
                var type = ((SimMultiValueParameterSource)TypedParameter.ValueSource).GetValue()?.GetType();
                // A double source value passes this check just like an int. For example, a source
                // that yields 2.5 adds no warning. A null type does add one, with an empty type
                // name.
                if (type != typeof(int) && type != typeof(double))
                {
                    hasWarning = true;
                    Errors.Add(new ComponentListErrorVM(ListItemErrorState.Warning,
                        string.Format(SIMULTAN.Lang.CM_PARAMETERS_VALUESOURCE_TYPEMISMATCH, type?.Name, typeof(int).Name),
                        this, ComponentListVM));
                }
            }

            // The flags tell the caller whether an error and a warning were found.
            return (hasError, hasWarning);
        }
    }
}
