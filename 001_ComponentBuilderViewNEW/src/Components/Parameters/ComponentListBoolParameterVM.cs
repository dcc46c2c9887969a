/*
 * Shows a boolean component parameter as a row in the component list. It reads the parameter
 * through a typed cast and shows its value as the tooltip text. It decides whether a dragged list
 * of multi values may be dropped onto the row. It adds a warning when the parameter's value source
 * produces something other than a bool. The constructor refreshes the error state once the base
 * class has received the parameter, list and component.
 */
using ComponentBuilder.ViewNEW.Components.Errors;
using ComponentBuilder.ViewNEW.Errors;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    public class ComponentListBoolParameterVM : BaseComponentListParameterVM<bool>
    {
        /// <summary>
        /// Casts the base Parameter to the bool parameter type. The constructor only takes a
        /// SimBoolParameter and passes it on to the base.
        /// </summary>
        private SIMULTAN.Data.Components.SimBoolParameter TypedParameter => (SIMULTAN.Data.Components.SimBoolParameter)Parameter;

        public override string ValueTooltip
        {
            get
            {
                // Reads Value through the generic SimBaseParameter<bool> view, and bool.ToString
                // turns it into "True" or "False".
                return ((SIMULTAN.Data.Components.SimBaseParameter<bool>)TypedParameter).Value.ToString();
            }
        }

        public ComponentListBoolParameterVM(SIMULTAN.Data.Components.SimBoolParameter parameter,
            ComponentListVM componentListVM, Components.ComponentListComponentVM componentVM,
            IServicesProvider servicesProvider) : base(parameter, componentListVM, componentVM, servicesProvider)
        {
            // Runs after the base constructor, so the error checks see a fully set-up parameter,
            // list and component.
            NotifyErrorsChanged();
        }

        /// <summary>
        /// The tuple holds the target view model, the allowed effect, the hint text, and whether
        /// the data is a kind this row understands. A result of accepts = true with the effect None
        /// means the drop is recognised but refused.
        /// </summary>
        protected override (BaseComponentListVM targetVM, DragDropEffects allowedEffects, string hintText, bool accepts) AcceptsDropLocal(IDataObject data)
        {
            if (!this.ComponentListVM.IsReadOnlyList
                && data.GetDataPresent(typeof(List<SIMULTAN.Data.MultiValues.SimMultiValue>)))
            {
                var vals = (List<SIMULTAN.Data.MultiValues.SimMultiValue>)data.GetData(typeof(List<SIMULTAN.Data.MultiValues.SimMultiValue>));
                // Only the first dropped value is checked. A function or 3D field is treated as
                // data this row does not understand, so accepts is false.
                if (vals.First() is SIMULTAN.Data.MultiValues.SimMultiValueFunction ||
                    vals.First() is SIMULTAN.Data.MultiValues.SimMultiValueField3D)
                {
                    return (null, DragDropEffects.None, null, false);
                }

                // Every dropped value must belong to the list's project.
                var allInProject = vals.All(x => this.ComponentListVM.Project.IsInProject(x));

                // The drop is a Move only when the current user has ReadWrite access to the owning
                // component. Otherwise the data is still reported as understood, but the effect is
                // None.
                if (this.Parameter.Component.HasAccess(UsersManager.CurrentUser, SIMULTAN.Data.Components.SimComponentAccessPrivilege.ReadWrite) && allInProject)
                {
                    return (this, DragDropEffects.Move, null, true);
                }
                else return (null, DragDropEffects.None, null, true);
            }
            // A read-only list, or data that holds no multi-value list, is not accepted.
            return (null, DragDropEffects.None, null, false);
        }

        /// <summary>
        /// This override only produces warnings, so hasError stays false.
        /// </summary>
        protected override (bool hasError, bool hasWarning) AddTypeSpecificErrors()
        {
            bool hasError = false;
            bool hasWarning = false;

            // Value Source type matches
            if (TypedParameter.ValueSource != null)
            {
                // If GetValue returns null, type is null. That still differs from bool, so the
                // warning is added with an empty type name.
                var type = ((SimMultiValueParameterSource)TypedParameter.ValueSource).GetValue()?.GetType();
                if (type != typeof(bool))
                {
                    hasWarning = true;
                    Errors.Add(new ComponentListErrorVM(ListItemErrorState.Warning,
                        string.Format(SIMULTAN.Lang.CM_PARAMETERS_VALUESOURCE_TYPEMISMATCH, type?.Name, typeof(bool).Name),
                        this, ComponentListVM));
                }
            }


            return (hasError, hasWarning);
        }
    }
}
