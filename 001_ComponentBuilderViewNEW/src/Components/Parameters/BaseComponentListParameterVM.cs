/*
 * Wraps a typed simulation parameter for the component list view, exposing its value, whether it
 * can be edited, and commands that act on every selected parameter in the parent list. Value
 * changes on the wrapped parameter are passed on as change notifications for the matching view
 * model properties. The reset, remove and select-pointer commands each check their own CanExecute
 * again before acting. They then loop over all of `ComponentListVM.SelectedParameters`, not just
 * this instance, and replace or clear the value source of each parameter.
 */
using ComponentBuilder.ViewNEW.Services;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// A base view model for parameter types used by the <see cref="ComponentListVM"/>
    /// </summary>
    /// <typeparam name="T">The type of the parameter value</typeparam>
    public abstract class BaseComponentListParameterVM<T> : BaseComponentListParameterVM
    {
        /// <summary>
        /// Parameters whose propagation is in this set are never editable in `IsValueEditable`,
        /// whatever the user's rights.
        /// </summary>
        private static HashSet<SimInfoFlow> readonlyPropagations = new HashSet<SimInfoFlow>() { SimInfoFlow.FromReference, SimInfoFlow.Output };

        /// <summary>
        /// Maps a parameter property name to the view model properties to re-raise, plus a flag for
        /// whether the parent must re-sort. Both flags are false here, so neither change calls
        /// `OnChildSortKeyChanged`.
        /// </summary>
        private static readonly Dictionary<string, (List<string>, bool)> propertyTranslation = new Dictionary<string, (List<string>, bool)>()
        {
            { nameof(SimBaseParameter<T>.Value), (new List<string>(){ nameof(Value), nameof(ValueTooltip) }, false) },
            { nameof(SimBaseParameter<T>.ValueSource), (new List<string>(){ nameof(IsValueEditable) }, false) },
        };

        /// <inheritdoc />
        public abstract string ValueTooltip { get; }

        /// <inheritdoc />
        public virtual T Value
        {
            // The wrapped parameter must be a `SimBaseParameter<T>`; the cast throws
            // `InvalidCastException` otherwise.
            get { return ((SimBaseParameter<T>)Parameter).Value; }
            set { ((SimBaseParameter<T>)Parameter).Value = value; }
        }

        /// <inheritdoc />
        public virtual string Unit { get { return string.Empty; } }

        /// <inheritdoc />
        public override bool IsValueEditable
        {
            get
            {
                // All four conditions must hold. For example, an `Output` parameter with no value
                // source and `EditValue` allowed is still not editable, because of its
                // propagation.
                return !IsReadOnly && ((SimBaseParameter)(SimBaseParameter<T>)Parameter).ValueSource == null
                       && Parameter.AllowedOperations.HasFlag(SimParameterOperations.EditValue)
                       && !readonlyPropagations.Contains(Parameter.Propagation);
            }
        }

        /// <summary>
        /// Used with `All` over the selection, so one selected parameter without write access or
        /// without `EditValue` disables the reset command.
        /// </summary>
        bool CanResetValueSource(BaseComponentListParameterVM x)
        {
            return x.Parameter.Component.HasAccess(UsersManager.CurrentUser, SimComponentAccessPrivilege.Write)
                && ((SimBaseParameter)(SimBaseParameter<T>)Parameter).ValueSource is SimMultiValueParameterSource
                && x.Parameter.AllowedOperations.HasFlag(SimParameterOperations.EditValue);
        }

        /// <summary>
        /// Used with `All` over the selection, in the same way as the reset check but for the
        /// remove command.
        /// </summary>
        bool CanRemoveValueSource(BaseComponentListParameterVM x)
        {
            return x.Parameter.Component.HasAccess(UsersManager.CurrentUser, SimComponentAccessPrivilege.Write)
                && ((SimBaseParameter)(SimBaseParameter<T>)Parameter).ValueSource != null
                && x.Parameter.AllowedOperations.HasFlag(SimParameterOperations.EditValue);
        }

        /// <summary>
        /// Creates a new <see cref="BaseComponentListParameterVM{T}"/> 
        /// </summary>
        /// <param name="parameter">The wrapped parameter</param>
        /// <param name="componentListVM">The parent VM</param>
        /// <param name="componentVM">The parent VM</param>
        /// <param name="servicesProvider">The services provider</param>
        public BaseComponentListParameterVM(SimBaseParameter parameter, ComponentListVM componentListVM, Components.ComponentListComponentVM componentVM, IServicesProvider servicesProvider)
            : base(parameter, componentListVM, componentVM, servicesProvider)
        {

        }

        /// <inheritdoc />
        public override void Parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Parameter_PropertyChanged(sender, e);

            // For example, a `Value` change raises both `Value` and `ValueTooltip`, and a
            // `ValueSource` change raises `IsValueEditable`.
            if (propertyTranslation.TryGetValue(e.PropertyName, out var toNotifyEntry))
            {
                toNotifyEntry.Item1.ForEach(x => NotifyPropertyChanged(x));
                // `Parent` may be null, in which case no re-sort is requested.
                if (toNotifyEntry.Item2) Parent?.OnChildSortKeyChanged();
            }

        }

        /// <inheritdoc />
        internal override void OnResetCommand()
        {
            // Checked again here, so calling the command directly while it is disabled does
            // nothing.
            if (OnResetCommand_CanExecute())
            {
                foreach (var x in ComponentListVM.SelectedParameters)
                {
                    // Only double, integer, string and bool parameters with a multi-value source
                    // are reset. Each gets a fresh pointer from the same value field, and other
                    // selected parameters are left unchanged.
                    if (x.Parameter is SimDoubleParameter dp && dp.ValueSource is SimMultiValueParameterSource mvdps)
                        dp.ValueSource = mvdps.ValueField.CreateNewPointer();
                    if (x.Parameter is SimIntegerParameter ip && ip.ValueSource is SimMultiValueParameterSource mvips)
                        ip.ValueSource = mvips.ValueField.CreateNewPointer();
                    if (x.Parameter is SimStringParameter sp && sp.ValueSource is SimMultiValueParameterSource mvss)
                        sp.ValueSource = mvss.ValueField.CreateNewPointer();
                    if (x.Parameter is SimBoolParameter bp && bp.ValueSource is SimMultiValueParameterSource mvbs)
                        bp.ValueSource = mvbs.ValueField.CreateNewPointer();
                }
            }
        }

        /// <inheritdoc />
        internal override bool OnResetCommand_CanExecute()
        {
            // An empty selection passes `All`, so the command then depends only on the component
            // and the list's read-only state.
            return Parameter.Component != null && !ComponentListVM.IsReadOnlyList && ComponentListVM.SelectedParameters.All(CanResetValueSource);
        }

        /// <inheritdoc />
        internal override void OnRemoveCommand()
        {
            // Checked again so a disabled command has no effect when called directly.
            if (OnRemoveCommand_CanExecute())
            {
                foreach (var x in ComponentListVM.SelectedParameters)
                {
                    // Every selected item is detached from its value source, whatever its value type.
                    x.Parameter.ValueSource = null;
                }
            }
        }

        /// <inheritdoc />
        internal override bool OnRemoveCommand_CanExecute()
        {
            // Same gating as reset, except any non-null value source qualifies, not only
            // multi-value pointers.
            return Parameter.Component != null && !ComponentListVM.IsReadOnlyList && ComponentListVM.SelectedParameters.All(CanRemoveValueSource);
        }

        /// <inheritdoc />
        internal override void OnSelectValuePointerCommand()
        {
            if (OnSelectValuePointerCommand_CanExecute())
            {
                var mainWindow = ServiceProvider.GetService<MainWindowContent.MainWindowVM>();

                var selection = ServiceProvider.GetService<SIMULTAN.UI.Services.IValueFieldSelectionService>();
                // Without a value-field selection service registered, the command returns
                // silently.
                if (selection == null) return;
                // Each selected parameter gets a new pointer into the chosen table, function or 3D
                // field.
                var valueField = selection.SelectValueField(
                    new SIMULTAN.UI.Services.GenericWPFService.ValueFieldFilters.ValueFieldTypeFilter(
                        new List<SIMULTAN.Data.MultiValues.SimMultiValueType>() { SIMULTAN.Data.MultiValues.SimMultiValueType.BigTable,
                    SIMULTAN.Data.MultiValues.SimMultiValueType.Function, SIMULTAN.Data.MultiValues.SimMultiValueType.Field3D }), null);

                // A null result leaves every selected parameter's source unchanged.
                if (valueField != null)
                {
                    // Each parameter receives its own pointer from a separate `CreateNewPointer`
                    // call, not a shared instance.
                    foreach (var x in ComponentListVM.SelectedParameters)
                    {
                        if (x.Parameter is SimDoubleParameter dp)
                            dp.ValueSource = valueField.CreateNewPointer();
                        if (x.Parameter is SimIntegerParameter ip)
                            ip.ValueSource = valueField.CreateNewPointer();
                        if (x.Parameter is SimStringParameter sp)
                            sp.ValueSource = valueField.CreateNewPointer();
                        if (x.Parameter is SimBoolParameter bp)
                            bp.ValueSource = valueField.CreateNewPointer();
                    }
                }
            }
        }

        /// <inheritdoc />
        internal override bool OnSelectValuePointerCommand_CanExecute()
        {
            // Unlike reset and remove, this needs no existing value source; write access and
            // `EditValue` on every selected parameter are enough.
            return Parameter.Component != null && !ComponentListVM.IsReadOnlyList &&
                ComponentListVM.SelectedParameters.All(x => x.Parameter.Component.HasAccess(UsersManager.CurrentUser, SimComponentAccessPrivilege.Write)
                    && x.Parameter.AllowedOperations.HasFlag(SimParameterOperations.EditValue));
        }
    }
}
