/*
 * Shows a string parameter as a component list row, adding optional decryption of its value, drop
 * handling for value fields and a type check on its value source. IsDecrypted switches the Value
 * property between the stored text and the text decrypted through the project's users manager;
 * while it is on, writes are encrypted before they reach the base Value. AcceptsDropLocal decides
 * whether dragged multi-values may become the value source, and AddTypeSpecificErrors adds a
 * warning when the pointed value isn't a string.
 */
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.Errors;
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// A <see cref="ComponentListParameterVM"/> of type <see cref="string"/>.
    /// </summary>
    public class ComponentListStringParameterVM : BaseComponentListParameterVM<string>
    {
        #region Value View Model

        /// <summary>
        /// Starts false, so Value shows the stored text until the user switches decryption on.
        /// </summary>
        private bool isDecrypted = false;

        /// <summary>
        /// Gets the underlying parameter
        /// </summary>
        private SimStringParameter TypedParameter => (SimStringParameter)Parameter;

        /// <inheritdoc/>
        public override string ValueTooltip => TypedParameter.Value;

        /// <summary>
        /// Gets or sets a value indicating whether the string in <see cref="Value"/> is decrypted.
        /// If <c>true</c>, the value shown is decrypted, otherwise is is encrypted.
        /// </summary>
        public bool IsDecrypted
        {
            get => isDecrypted;
            set
            {
                if (isDecrypted != value)
                {
                    // Switching on with a non-empty value succeeds only if a trial decrypt
                    // succeeds; switching off, or on with an empty value, is accepted directly.
                    // Both notifications are raised even when the switch is refused, so bindings
                    // reread the unchanged state.
                    if (value && !string.IsNullOrEmpty(Value))
                    {
                        if (TypedParameter.Factory.ProjectData.UsersManager.DecryptUserSecret(Value).success)
                            isDecrypted = value;
                    }
                    else
                    {
                        isDecrypted = value;
                    }
                    NotifyPropertyChanged(nameof(IsDecrypted));
                    NotifyPropertyChanged("Value");
                }
            }
        }

        /// <inheritdoc />
        public override string Value
        {
            get
            {
                // If decryption fails the stored text is returned as is.
                if (IsDecrypted && !string.IsNullOrEmpty(base.Value))
                {
                    var result = TypedParameter.Factory.ProjectData.UsersManager.DecryptUserSecret(base.Value);
                    if (result.success) return result.value;
                }

                return base.Value;
            } 
            set
            {
                // While decrypted the user edits clear text, so it is encrypted before storage;
                // otherwise the text is stored as typed.
                if (IsDecrypted)
                {
                    base.Value = TypedParameter.Factory.ProjectData.UsersManager.EncryptUserSecret(value);
                }
                else
                {
                    base.Value = value;
                }
               
            }
        }
        #endregion
        /// <inheritdoc />
        public ComponentListStringParameterVM(SimStringParameter parameter,
                                              ComponentListVM componentListVM, ComponentListComponentVM componentVM, IServicesProvider servicesProvider)
            : base(parameter, componentListVM, componentVM, servicesProvider)
        {
            // Raises the error notification once, after the base constructor has run.
            NotifyErrorsChanged();
        }

        /// <inheritdoc />
        protected override (BaseComponentListVM targetVM, DragDropEffects allowedEffects, string hintText, bool accepts) AcceptsDropLocal(IDataObject data)
        {
            // Only a list that isn't read-only takes a drop, and only when the data holds a List
            // of SimMultiValue.
            if (!ComponentListVM.IsReadOnlyList
                && data.GetDataPresent(typeof(List<SimMultiValue>)))
            {
                var multiValues = (List<SimMultiValue>)data.GetData(typeof(List<SimMultiValue>));
                var firstMultivalue = multiValues.First();
                // Only the first dragged value's type is checked; functions and 3D fields are
                // refused with accepts false.
                if (firstMultivalue is SimMultiValueFunction || firstMultivalue is SimMultiValueField3D)
                    return (null, DragDropEffects.None, null, false);

                // Every dragged value must belong to the list's project.
                bool projectCheck = multiValues.All(x => ComponentListVM.Project.IsInProject(x));

                if (Parameter.Component.HasAccess(UsersManager.CurrentUser, SimComponentAccessPrivilege.Write) && projectCheck)
                {
                    return (this, DragDropEffects.Move, null, true);
                }
                else
                {
                    // Recognised but not allowed: accepts is true while the effect is None, unlike
                    // the refusals that return false.
                    return (null, DragDropEffects.None, null, true);
                }
            }
            else
            {
                return (null, DragDropEffects.None, null, false);
            }
        }

        /// <inheritdoc />
        protected override (bool hasError, bool hasWarning) AddTypeSpecificErrors()
        {
            bool hasError = false, hasWarning = false;

            if (Parameter.ValueSource != null)
            {
                // A null value gives a null type, which also counts as a mismatch and leaves the
                // type name empty in the message; e.g. a value of type double warns with Double
                // and String.
                Type valueType = ((SimMultiValueParameterSource)Parameter.ValueSource).GetValue()?.GetType();
                if (valueType != typeof(string))
                {
                    hasWarning = true;
                    Errors.Add(new ComponentListErrorVM(ComponentBuilder.ViewNEW.Errors.ListItemErrorState.Warning,
                    string.Format(Lang.CM_PARAMETERS_VALUESOURCE_TYPEMISMATCH, valueType?.Name, typeof(string).Name),
                    this, ComponentListVM));
                }

            }

            // hasError is never set here, so this check yields warnings only.
            return (hasError, hasWarning);
        }
    }
}
