/*
 * Presents one SimCalculation as an item in the component list tree, under its parent component
 * item. It listens to the calculation's PropertyChanged event. A name change raises Name and
 * SortKey notifications and asks the parent to re-sort, and a State change rebuilds the item's
 * error list. Write access on the owning component decides whether the item is read-only and
 * whether it can be edited or deleted. The constructor subscribes to the calculation and Dispose
 * unsubscribes, so the item has to be disposed once it leaves the list.
 */
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.DeleteDialog;
using ComponentBuilder.ViewNEW.Errors;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.Calculations
{
    public class ComponentListCalculationVM : BaseComponentListVM
    {
        ComponentListComponentVM parentComponentVM;

        /// <summary>
        /// This is null when the calculation has no Factory, and every access check that needs the
        /// current user depends on it.
        /// </summary>
        SimUsersManager UsersManager => Calculation.Factory?.ProjectData.UsersManager;

        public SimCalculation Calculation { get; private set; }

        public override object Data => Calculation;

        public string Name
        {
            get => Calculation.Name;
            set { Calculation.Name = value; }
        }

        /// <summary>
        /// When no users manager can be reached, this returns false, so the item does not report
        /// itself as read-only. Starting an edit still needs a users manager, because
        /// OnStartEditCommand_CanExecute checks for one.
        /// </summary>
        public bool IsReadOnly => UsersManager != null && !Calculation.Component.HasAccess(UsersManager.CurrentUser, SimComponentAccessPrivilege.Write);

        public bool IsMultiValueCalculation => Calculation.IsMultiValueCalculation;

        public ICommand DeleteCommand => ComponentListVM.DeleteCommand;
        public ICommand StartEditCommand { get; private set; }

        public override BaseComponentListVM Parent => parentComponentVM;
        public override string SortKey => Name;

        public ICommand StartCopyCommand => ComponentListVM.CopyCommand;
        public ICommand StartPasteCommand => ComponentListVM.PasteCommand;
        public ICommand StartCutCommand => ComponentListVM.CutCommand;

        /// <summary>
        /// Maps a model property name to the view-model properties to re-raise, and says whether
        /// the parent must re-sort. For example, "Name" raises Name and SortKey and then calls
        /// Parent.OnChildSortKeyChanged.
        /// </summary>
        private static readonly Dictionary<string, (List<string> properties, bool sortKeyChanged)> propertyTranslation = new Dictionary<string, (List<string>, bool)>()
        {
            { "Name", (new List<string>() { nameof(Name), nameof(SortKey) }, true) },
            { "IsMultiValueCalculation", (new List<string>() { nameof(IsMultiValueCalculation) }, false) },
        };

        public ComponentListCalculationVM(SimCalculation calculation, ComponentListComponentVM parentComponentVM, ComponentListVM componentListVM, SIMULTAN.Utils.IServicesProvider serviceProvider)
            : base(componentListVM, serviceProvider)
        {
            Calculation = calculation;
            this.parentComponentVM = parentComponentVM;

            StartEditCommand = new SIMULTAN.UI.LCommand((x) => OnStartEditCommand(), (x) => OnStartEditCommand_CanExecute());

            Calculation.PropertyChanged += Calculation_PropertyChanged;

            // Runs the error refresh once, so the calculation's current State is reflected without
            // waiting for a change event.
            NotifyErrorsChanged();
        }

        private void Calculation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names that are not in the table raise nothing here. State is handled
            // separately below because it only affects errors.
            if (propertyTranslation.TryGetValue(e.PropertyName, out var properties))
            {
                properties.properties.ForEach((prop) => NotifyPropertyChanged(prop));
                if (properties.sortKeyChanged)
                    Parent?.OnChildSortKeyChanged();
            }

            if (e.PropertyName == nameof(Calculation.State))
            {
                NotifyErrorsChanged();
            }
        }

        #region Selection

        public override void GetSelectedChildren(IList<BaseComponentListVM> resultList)
        {
            // A calculation has no children, so the only item it can add is itself, and only when
            // it is selected.
            if (IsSelected)
                resultList.Add(this);
        }

        #endregion

        #region Drag Drop

        public override (object, DragDropEffects, string) AcceptsDrop(System.Windows.IDataObject data)
        {
            // Whether a drop is accepted is decided by the parent component item. This item's own
            // Drop does nothing.
            return parentComponentVM.AcceptsDrop(data);
        }
        public override void Drop(System.Windows.IDataObject data, DragDropEffects effect)
        {
        }

        #endregion

        #region Delete

        /// <summary>
        /// When the calculation has no component, the null-conditional yields null, which is not
        /// equal to true, so deletion is refused.
        /// </summary>
        public override bool CanDelete(SimUser user)
            => Calculation.Component?.HasAccess(user, SimComponentAccessPrivilege.Write) == true;

        public override void Delete(SimUser user)
        {
            // Without write access the call returns and nothing is removed.
            if (CanDelete(user))
                Calculation.Component.Calculations.Remove(Calculation);
        }

        public override IEnumerable<BaseProblemVM> GetDeleteProblems(IEnumerable<BaseComponentListVM> allDeletingVMs, HashSet<object> allDeletingData)
        {
            // Deleting a calculation never reports any problems.
            return Enumerable.Empty<BaseProblemVM>();
        }

        public override void OnParentAccessChanged()
        {
            base.OnParentAccessChanged();

            // IsReadOnly depends on access to the component, so it is raised again whenever the
            // parent's access changes.
            NotifyPropertyChanged(nameof(IsReadOnly));
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes only on the first dispose, so the handler is detached at most once.
            if (!IsDisposed)
            {
                Calculation.PropertyChanged -= Calculation_PropertyChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when the command to start editing this calculation is executed
        /// </summary>
        private void OnStartEditCommand()
        {
            // Repeats the can-execute check, so a direct call also respects read-only lists and
            // missing write access.
            if (OnStartEditCommand_CanExecute())
            {
                IsEditing = true;
                BringIntoView();
            }
        }
        /// <summary>
        /// Checks if the command to start editing this calculation can be executed
        /// </summary>
        private bool OnStartEditCommand_CanExecute()
        {
            return !ComponentListVM.IsReadOnlyList &&
                Calculation.Component != null &&
                UsersManager != null &&
                Calculation.Component.HasAccess(UsersManager.CurrentUser, SimComponentAccessPrivilege.Write);
        }

        #region Errors

        protected override void OnErrorsChanged(bool notifyParent)
        {
            // The error list is rebuilt from scratch on every call, so errors from earlier states
            // do not linger.
            Errors.Clear();
            bool hasErrors = false;
            bool hasWarnings = false;

            // InvalidExpression is tested first, and the else-if skips ParameterNotBound, so at
            // most one error is added even when both flags are set.
            if (Calculation.State.HasFlag(SimCalculationValidity.InvalidExpression))
            {
                Errors.Add(new Errors.ComponentListErrorVM(ListItemErrorState.Error, SIMULTAN.Lang.CM_STATE_CALC_INVALIDEXPRESSION, this, ComponentListVM));
                hasErrors = true;
            }
            else if (Calculation.State.HasFlag(SimCalculationValidity.ParameterNotBound))
            {
                Errors.Add(new Errors.ComponentListErrorVM(ListItemErrorState.Error, SIMULTAN.Lang.CM_STATE_CALC_PARAMNOTBOUND, this, ComponentListVM));
                hasErrors = true;
            }

            // With only the two flags above, the result is Error when either one is present and
            // None otherwise.
            if (hasErrors)
                ErrorState = ListItemErrorState.Error;
            else if (hasWarnings)
                ErrorState = ListItemErrorState.Warning;
            else
                ErrorState = ListItemErrorState.None;

            // Lets the parent component recompute its own error state from its children.
            if (notifyParent)
            {
                parentComponentVM.NotifyErrorsChanged();
            }
        }

        #endregion
    }
}
