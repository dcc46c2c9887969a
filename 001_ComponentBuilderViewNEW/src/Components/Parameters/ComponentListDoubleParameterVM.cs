/*
 * Shows a double component parameter as a row in the component list. The tooltip combines the
 * value, minimum, maximum and unit. Changes to the model's Unit are passed on as changes to this
 * view model's Unit. A dropped multi-value list is accepted when the list is writable, the user
 * has ReadWrite access and every value is in the project. Deleting the parameter reports a problem
 * when calculations outside the same deletion still reference it. Error checks turn the
 * parameter's setter state flags and its value source type into warnings or errors.
 */
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.DeleteDialog;
using ComponentBuilder.ViewNEW.Components.Errors;
using ComponentBuilder.ViewNEW.Errors;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.Users;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    public class ComponentListDoubleParameterVM : BaseComponentListParameterVM<double>
    {
        /// <summary>
        /// Maps a model property name to the view model properties that must be raised again. The
        /// map is static and shared by every instance. When the model's Unit changes, Unit is
        /// raised here too.
        /// </summary>
        private static Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { nameof(SIMULTAN.Data.Components.SimDoubleParameter.Unit), new List<string>() { nameof(Unit) }},
        };

        private SIMULTAN.Data.Components.SimDoubleParameter TypedParameter => (SIMULTAN.Data.Components.SimDoubleParameter)Parameter;

        public override string ValueTooltip
        {
            get
            {
                // The outer format uses the invariant culture. Each number is formatted by
                // NumberUtils with the default double format string.
                return string.Format(CultureInfo.InvariantCulture, SIMULTAN.Lang.CM_PARAMETER_TOOLTIP_FORMAT,
                        SIMULTAN.UI.Utils.NumberUtils.ToDisplayString(TypedParameter.Value, SIMULTAN.Lang.UTIL_DEFAULT_DOUBLE_FORMAT),
                        SIMULTAN.UI.Utils.NumberUtils.ToDisplayString(TypedParameter.ValueMin, SIMULTAN.Lang.UTIL_DEFAULT_DOUBLE_FORMAT),
                        SIMULTAN.UI.Utils.NumberUtils.ToDisplayString(TypedParameter.ValueMax, SIMULTAN.Lang.UTIL_DEFAULT_DOUBLE_FORMAT),
                        TypedParameter.Unit);
            }
        }

        /// <summary>
        /// Reads through to the model. Change notification comes from propertyTranslation.
        /// </summary>
        public override string Unit => TypedParameter.Unit;

        public ComponentListDoubleParameterVM(SIMULTAN.Data.Components.SimDoubleParameter parameter,
            ComponentListVM componentListVM, ComponentListComponentVM componentVM,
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
            // Unlike the bool and int variants, this does not look at the kind of multi value, so
            // function and 3D field values are accepted as well.
            if (!this.ComponentListVM.IsReadOnlyList
                && data.GetDataPresent(typeof(List<SIMULTAN.Data.MultiValues.SimMultiValue>)))
            {
                var vals = (List<SIMULTAN.Data.MultiValues.SimMultiValue>)data.GetData(typeof(List<SIMULTAN.Data.MultiValues.SimMultiValue>));

                // Every dropped value must belong to the list's project before a Move is offered.
                var allInProject = vals.All(x => this.ComponentListVM.Project.IsInProject(x));

                if (this.Parameter.Component.HasAccess(UsersManager.CurrentUser, SIMULTAN.Data.Components.SimComponentAccessPrivilege.ReadWrite) && allInProject)
                {
                    return (this, DragDropEffects.Move, null, true);
                }
                else return (null, DragDropEffects.None, null, true);
            }
            return (null, DragDropEffects.None, null, false);
        }

        /// <summary>
        /// This is an iterator, so nothing is evaluated until the caller enumerates the result.
        /// </summary>
        public override IEnumerable<BaseProblemVM> GetDeleteProblems(IEnumerable<BaseComponentListVM> allDeletingVMs, HashSet<object> allDeletingData)
        {
            // Keeps only the referencing calculations that are not in the same deletion. For
            // example, if calculations A and B use this parameter and only A is being deleted, B
            // remains.
            var calculationsToRemove = TypedParameter.ReferencingCalculations.Where(x => !allDeletingData.Contains(x));

            // Yields at most one problem, which lists every remaining calculation. ToList takes a
            // snapshot of the lazy Where.
            if (calculationsToRemove.Any())
            {
                yield return new ParameterInCalculationProblemVM(TypedParameter, calculationsToRemove.ToList());
            }
        }

        protected override (bool hasError, bool hasWarning) AddTypeSpecificErrors()
        {
            bool hasError = false;
            bool hasWarning = false;

            // Setter-Errors
            if (Parameter.State.HasFlag(SimParameterState.ValueCouldNotBeSet_NaN))
            {
                hasWarning = true;
                this.Errors.Add(new ComponentListErrorVM(ListItemErrorState.Warning, SIMULTAN.Lang.CM_STATE_PARAM_NAN,
                    this, this.ComponentListVM));
            }
            else if (Parameter.State.HasFlag(SimParameterState.ValueCouldNotBeSet_OutOfRange))
            {
                hasError = true;
                // The message is filled with the current value, the minimum and the maximum.
                this.Errors.Add(new ComponentListErrorVM(ListItemErrorState.Error,
                    string.Format(SIMULTAN.Lang.CM_STATE_PARAM_OUTOFRANGE, TypedParameter.Value, TypedParameter.ValueMin, TypedParameter.ValueMax),
                    this, this.ComponentListVM));
            }

            // Value Source type matches
            if (TypedParameter.ValueSource != null && TypedParameter.ValueSource is SimMultiValueParameterSource parameterSource)
            {
                var type = parameterSource.GetValue()?.GetType();
                // An int or double source value passes. A null value gives a null type, which
                // produces a warning with an empty type name.
                if (type != typeof(int) && type != typeof(double))
                {
                    hasWarning = true;
                    Errors.Add(new ComponentListErrorVM(ListItemErrorState.Warning,
                        string.Format(SIMULTAN.Lang.CM_PARAMETERS_VALUESOURCE_TYPEMISMATCH, type?.Name, typeof(double).Name),
                        this, ComponentListVM));
                }
            }


            return (hasError, hasWarning);
        }
    }
}
