/*
 * Presents one named input of a calculation together with the double parameter bound to it, and
 * exposes display strings, a multi-value source and a read-only state for binding. Derived classes
 * decide how parameters are selected, assigned and unbound. The base class wires those abstract
 * handlers into commands in the constructor. The target parameter's PropertyChanged events are
 * forwarded through a static lookup table, so name and value changes refresh the dependent display
 * properties. The subscription moves whenever TargetParameter is set and is dropped in Dispose,
 * and the go-to command expands the component list tree down to the target and selects it.
 */
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.Calculations
{
    public abstract class BaseCalculationParameterPropertyVM : ViewModelBase
    {
        public SimCalculation Calculation { get; private set; }

        private SimDoubleParameter targetParameter;
        public SimDoubleParameter TargetParameter
        {
            get { return targetParameter; }
            set
            {
                // The handler is detached from the old parameter before it is replaced, so a
                // replaced parameter no longer pushes change notifications into this view model.
                if (targetParameter != null)
                    targetParameter.PropertyChanged -= TargetParameter_PropertyChanged;

                targetParameter = value;

                if (targetParameter != null)
                    targetParameter.PropertyChanged += TargetParameter_PropertyChanged;

                // The derived name, presence, multi-value and description properties are raised
                // here because their getters read the target and would otherwise show stale values
                // after it changes.
                NotifyPropertyChanged(nameof(TargetParameter));
                NotifyPropertyChanged(nameof(TargetParameterName));
                NotifyPropertyChanged(nameof(HasTargetParameter));
                NotifyPropertyChanged(nameof(MultiValueSource));
                NotifyPropertyChanged(nameof(TargetDescription));
            }
        }

        public string ParameterName { get; set; }

        public ICommand SelectParameterCommand { get; private set; }
        public ICommand RemoveBindingCommand { get; private set; }
        public ICommand GoToCommand { get; private set; }

        public abstract bool CanAssignParameter(SimBaseParameter parameter, out string message);
        public abstract void AssignParameter(SimBaseParameter parameter);

        protected abstract void OnSelectParameterCommand();
        protected abstract bool OnSelectParameterCommand_CanExecute();

        protected abstract void OnRemoveBindingCommand();
        protected abstract bool OnRemoveBindingCommand_CanExecute();

        /// <summary>
        /// Maps a property name raised by the target parameter to the names of this view model's
        /// properties that depend on it. For example, a NameTaxonomyEntry change raises both
        /// TargetParameterName and ParameterDisplayName. Names absent from the map are ignored.
        /// </summary>
        private static Dictionary<string, List<string>> propertyTranslations = new Dictionary<string, List<string>>()
        {
            {nameof(SimBaseParameter.NameTaxonomyEntry), new List<string>() {nameof(TargetParameterName), nameof(ParameterDisplayName)}},
            {nameof(SimBaseParameter<double>.Value), new List<string>() {nameof(ParameterValue) }},
        };

        /// <summary>
        /// Defaults to the raw ParameterName and is virtual so derived classes can change it; it is
        /// re-raised when the target's name taxonomy entry changes.
        /// </summary>
        public virtual string ParameterDisplayName
        {
            get { return ParameterName; }
        }

        public string TargetParameterName
        {
            get
            {
                if (TargetParameter != null)
                    return TaxonomyLocalizationUtils.GetDisplayName(TargetParameter.NameTaxonomyEntry);
                return null;
            }
        }

        /// <summary>
        /// The multi-value field is returned only when the target's value comes from a
        /// SimMultiValueParameterSource; a target with no value source or another kind of source
        /// yields null.
        /// </summary>
        public SimMultiValue MultiValueSource
        {
            get
            {
                if (TargetParameter != null)
                {
                    if (TargetParameter.ValueSource is SimMultiValueParameterSource mv_source)
                        return mv_source.ValueField;
                }
                return null;
            }
        }

        public string TargetDescription
        {
            get
            {
                if (TargetParameter != null)
                    return string.Format(Lang.CM_PROP_CALCULATION_TARGETINFOFORMAT, TargetParameter.Component.Name);
                return null;
            }
        }

        /// <summary>
        /// Evaluated on each read from the calculation's component and the current user; nothing
        /// here raises a change notification for it.
        /// </summary>
        public bool IsReadOnly
        {
            get { return !Calculation.Component.HasAccess(UsersManager.CurrentUser, SimComponentAccessPrivilege.Write); }
        }

        public string ParameterValue
        {
            get
            {
                // The invariant culture fixes the decimal separator regardless of the user's
                // locale. With no target an empty string is returned, whereas the other display
                // properties return null.
                if (TargetParameter != null)
                    return string.Format(CultureInfo.InvariantCulture, Lang.CM_CALC_PARAMETER_VALUE_FORMAT, TargetParameter.Value);
                return string.Empty;
            }
        }
        public bool HasTargetParameter
        {
            get { return TargetParameter != null; }
        }

        protected SimUsersManager UsersManager { get; private set; }
        protected ComponentListVM ComponentListVM { get; private set; }

        public BaseCalculationParameterPropertyVM(SimCalculation calculation, string parameterName, SimDoubleParameter target,
            ComponentListVM componentListVM, SimUsersManager usersManager)
        {
            this.Calculation = calculation;
            this.ParameterName = parameterName;
            // The backing field is assigned directly, which skips the setter's unsubscribe and
            // notifications during construction; the subscription is added at the end of the
            // constructor instead.
            this.targetParameter = target;
            this.UsersManager = usersManager;
            this.ComponentListVM = componentListVM;

            // Each command delegates both execution and its enabled check to the handlers, so
            // derived classes control select and remove behaviour.
            SelectParameterCommand = new LCommand(x => OnSelectParameterCommand(), x => OnSelectParameterCommand_CanExecute());
            RemoveBindingCommand = new LCommand(x => OnRemoveBindingCommand(), x => OnRemoveBindingCommand_CanExecute());
            GoToCommand = new LCommand(x => this.OnGoToCommand(), x => this.OnGoToCommand_CanExecute());

            if (TargetParameter != null)
                TargetParameter.PropertyChanged += TargetParameter_PropertyChanged;
        }

        private void TargetParameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only property names listed in the translation table trigger notifications; any other
            // change on the parameter is ignored.
            if (propertyTranslations.TryGetValue(e.PropertyName, out var translations))
                translations.ForEach(x => NotifyPropertyChanged(x));
        }

        #region Go To Command

        private void OnGoToCommand()
        {
            // The check is repeated because Execute can be called without CanExecute having been
            // consulted first.
            if (OnGoToCommand_CanExecute())
            {
                var parameter = this.TargetParameter;

                //Build the hierarchy to the parameter
                var hierarchy = this.ComponentListVM.GetVMHierarchy(parameter);
                // The rest of the method treats the last hierarchy entry as the parameter's own
                // item and every earlier entry as an ancestor to expand.
                if (hierarchy == null) return;

                //Deselect 
                this.ComponentListVM.DeselectAll();

                //Select new parameter
                for (int i = hierarchy.Count - 2; i >= 0; i--)
                    hierarchy[i].IsExpanded = true;
                // The loop above starts at Count - 2, so for a three-item hierarchy indices 1 and
                // 0 are expanded while index 2 is selected and scrolled into view.
                hierarchy[hierarchy.Count - 1].IsSelected = true;
                hierarchy[hierarchy.Count - 1].BringIntoView();
            }
        }
        private bool OnGoToCommand_CanExecute()
        {
            // Building the hierarchy here disables the command when the parameter cannot be
            // located in the component list, not only when no target is set.
            return this.TargetParameter != null && this.ComponentListVM.GetVMHierarchy(this.TargetParameter) != null;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The handler is detached only while not yet disposed, so the target stops holding a
            // reference to this view model through its event.
            if (!IsDisposed && TargetParameter != null)
                TargetParameter.PropertyChanged -= TargetParameter_PropertyChanged;

            base.Dispose(disposing);
        }
    }
}
