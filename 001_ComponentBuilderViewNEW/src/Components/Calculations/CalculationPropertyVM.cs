/*
 * Wraps a SimCalculation for the property editor. Name and Expression pass straight through to it,
 * and two sorted lists of per-parameter view models are kept in step with the calculation's input
 * and return parameter dictionaries. The constructor builds the initial view models, then
 * subscribes to both dictionaries' CollectionChanged events and to the calculation's
 * PropertyChanged. Dispose removes these subscriptions and disposes the child view models, so an
 * instance has to be disposed when it is no longer shown. Commands add return parameters, open a
 * help window shared by all instances, and switch the calculation between multi-value and scalar
 * mode. Every parameter change re-queries whether the multi-value command can run.
 */
using ComponentBuilder.ViewNEW.Components.Calculations;
using ComponentBuilder.ViewNEW.PropertyEditor;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.Calculations
{
    /// <summary>
    /// Represents a calculation in the property editor
    /// </summary>
    public class CalculationPropertyVM : SIMULTAN.UI.ViewModelBase
    {
        /// <summary>
        /// Shared by all instances, so at most one help window is open at a time. It is set back to
        /// null when that window closes.
        /// </summary>
        private static CalculationHelpWindow helpWindow = null;

        /// <summary>
        /// The wrapped calculation. Name and Expression are read from and written to it directly,
        /// so this view model holds no copy of them.
        /// </summary>
        private SimCalculation calculation;
        private SimUsersManager usersManager;
        private ComponentListVM componentListVM;
        private IServicesProvider serviceProvider;
        /// <summary>
        /// Backing collections for the InputParameters and ReturnParameters views. After
        /// construction they change only in the calculation's CollectionChanged handlers and in
        /// Dispose.
        /// </summary>
        private ObservableCollection<InputParameterPropertyVM> inputParameters;
        private ObservableCollection<ReturnParameterPropertyVM> returnParameters;

        /// <summary>
        /// The name of the calculation object
        /// </summary>
        [DisplayName(nameof(SIMULTAN.Lang.CM_PROP_CALCULATION_NAME))]
        [LogicalSortKey("A", "A")]
        [Category(nameof(SIMULTAN.Lang.CM_PROP_CALC_CATEGORY_GENERAL))]
        public string Name
        {
            get => this.calculation.Name;
            // The calculation's PropertyChanged comes back through propertyTranslation and
            // refreshes this property in the editor.
            set => this.calculation.Name = value;
        }

        /// <summary>
        /// The mathematical expression of this parameter
        /// </summary>
        [DisplayName(nameof(SIMULTAN.Lang.CM_PROP_CALCULATION_EXPRESSION))]
        [LogicalSortKey("B", "A")]
        [Category(nameof(SIMULTAN.Lang.CM_PROP_CALC_CATEGORY_GENERAL))]
        [EditorTemplate("EditorTemplate_Expression", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        public string Expression
        {
            get => this.calculation.Expression;
            set => this.calculation.Expression = value;
        }

        /// <summary>
        /// The list of input parameters
        /// </summary>
        [DisplayName(nameof(SIMULTAN.Lang.CM_PROP_CALCULATION_INPUTPARAM))]
        [LogicalSortKey("D", "A")]
        [Category(nameof(SIMULTAN.Lang.CM_PROP_CALC_CATEGORY_GENERAL))]
        [IsExpanded(true, true)]
        [EditorTemplate("EditorTemplate_InputParameter", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        public ICollectionView InputParameters { get; private set; }

        /// <summary>
        /// The list of return parameters
        /// </summary>
        [DisplayName(nameof(SIMULTAN.Lang.CM_PROP_CALCULATION_RETURNPARAM))]
        [LogicalSortKey("C", "A")]
        [Category(nameof(SIMULTAN.Lang.CM_PROP_CALC_CATEGORY_GENERAL))]
        [IsExpanded(true, true)]
        [EditorTemplate("EditorTemplate_ReturnParameter", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        public ICollectionView ReturnParameters { get; private set; }


        /// <summary>
        /// Command for adding a return parameter
        /// </summary>
        [Browsable(false)]
        public ICommand AddReturnParameterCommand { get; private set; }

        /// <summary>
        /// Command for opening the calculation help window
        /// </summary>
        [Browsable(false)]
        public ICommand OpenHelpCommand { get; private set; }

        /// <summary>
        /// Command to open the multi-value calculation window
        /// </summary>
        [Browsable(false)]
        public LCommand OpenVectorCalculationCommand { get; private set; }



        #region Debug Info

        /// <summary>
        /// Unique ID of the calculation
        /// </summary>
        [Category(nameof(SIMULTAN.Lang.CM_PROP_DEBUGCATEGORY))]
        [DisplayName(nameof(SIMULTAN.Lang.CM_PROP_ID))]
        [LogicalSortKey("A", "Z")]
        [IsExpanded(false, true)]
        [DebugInfo]
        public int Id
        {
            // The calculation's LocalId is cast to int for display in the debug category.
            get => (int)this.calculation.Id.LocalId;
        }

        /// <summary>
        /// Convert a multi-value calculation back to a scalar calculation
        /// </summary>
        [Browsable(false)]
        public ICommand ConvertToScalarCommand { get; private set; }


        #endregion



        #region Constructors


        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="calculation"></param>
        /// <param name="componentListVM"></param>
        /// <param name="usersManager"></param>
        /// <param name="serviceProvider"></param>
        public CalculationPropertyVM(SimCalculation calculation, ComponentListVM componentListVM, SimUsersManager usersManager, IServicesProvider serviceProvider)
        {
            this.usersManager = usersManager;
            this.calculation = calculation;
            this.componentListVM = componentListVM;
            this.serviceProvider = serviceProvider;
            // Calculation_PropertyChanged forwards these changes; the subscription is removed
            // again in Dispose.
            this.calculation.PropertyChanged += this.Calculation_PropertyChanged;

            // Input parameters
            this.inputParameters = new ObservableCollection<InputParameterPropertyVM>(
                this.calculation.InputParams.Select(x => new InputParameterPropertyVM(this.calculation, x.Key, this.componentListVM, this.usersManager)));
            // The editor binds to this default view. Live sorting on ParameterName re-sorts the
            // list when a parameter is renamed, not only when items are added.
            this.InputParameters = CollectionViewSource.GetDefaultView(this.inputParameters);
            this.InputParameters.SortDescriptions.Add(new SortDescription(nameof(InputParameterPropertyVM.ParameterName), ListSortDirection.Ascending));
            (this.InputParameters as ListCollectionView).LiveSortingProperties.Add(nameof(InputParameterPropertyVM.ParameterName));
            (this.InputParameters as ListCollectionView).IsLiveSorting = true;

            // Return parameters
            this.returnParameters = new ObservableCollection<ReturnParameterPropertyVM>(
                this.calculation.ReturnParams.Select((x, xi) => new ReturnParameterPropertyVM(this.calculation, x.Key, xi, this.componentListVM, this.usersManager)));
            // Each return view model gets its position in ReturnParams as Index (xi from Select),
            // while the view itself sorts by display name.
            this.ReturnParameters = CollectionViewSource.GetDefaultView(this.returnParameters);
            this.ReturnParameters.SortDescriptions.Add(new SortDescription(nameof(ReturnParameterPropertyVM.ParameterDisplayName), ListSortDirection.Ascending));
            (this.ReturnParameters as ListCollectionView).LiveSortingProperties.Add(nameof(ReturnParameterPropertyVM.ParameterDisplayName));
            (this.ReturnParameters as ListCollectionView).IsLiveSorting = true;

            // Hooked after both lists are built, so later dictionary changes are mirrored into the
            // view models.
            this.calculation.InputParams.CollectionChanged += this.InputParams_CollectionChanged;
            this.calculation.ReturnParams.CollectionChanged += this.ReturnParams_CollectionChanged;


            // Adding is allowed only while the calculation belongs to a component the current user
            // can write to. The help command has no can-execute check.
            this.AddReturnParameterCommand = new LCommand((x) => this.OnAddReturnParameterCommand(), (x) => this.OnAddReturnParameterCommand_CanExecute());
            this.OpenHelpCommand = new LCommand((x) => this.OnOpenHelpCommand());

            this.OpenVectorCalculationCommand = new LCommand((x) => this.OnOpenVectorCalculationCommand(), (x) => this.OnOpenVectorCalculationCommand_CanExecute());
            this.ConvertToScalarCommand = new LCommand((x) => this.OnConvertToScalarCommand(), (x) => this.OnConvertToScalarCommand_CanExecute());
        }

        /// <summary>
        /// Mirrors ReturnParams changes into returnParameters and keeps each view model's Index
        /// equal to its entry's position.
        /// </summary>
        private void ReturnParams_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    // New entries are treated as appended at the end. For example, with 3 entries
                    // after adding 1, the new view model gets index 2, and several new items get
                    // consecutive indices.
                    int addIndex = this.calculation.ReturnParams.Count - e.NewItems.Count;
                    foreach (KeyValuePair<string, SimDoubleParameter> kvp in e.NewItems)
                    {
                        this.returnParameters.Add(new ReturnParameterPropertyVM(this.calculation, kvp.Key, addIndex, this.componentListVM, this.usersManager));
                        addIndex++;
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (KeyValuePair<string, SimDoubleParameter> kvp in e.OldItems)
                    {
                        // The matching view model is removed first. Then every remaining one at or
                        // above its index moves down by one, so indices 0, 1, 2 with 1 removed
                        // become 0, 1.
                        this.returnParameters.RemoveFirst(x => x.ParameterName == kvp.Key, out var removedItem);
                        foreach (var item in this.returnParameters)
                        {
                            if (item.Index >= removedItem.Index)
                                item.Index--;
                        }
                        removedItem.Dispose();
                    }
                    break;
                // A replaced entry keeps its key, so the existing view model is reused and only
                // its target parameter is swapped. Only the first old and new items of the event
                // are read.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    {
                        var oldKvp = (KeyValuePair<string, SimDoubleParameter>)e.OldItems[0];
                        var vm = this.returnParameters.FirstOrDefault(x => x.ParameterName == oldKvp.Key);
                        if (vm != null)
                        {
                            var kvp = (KeyValuePair<string, SimDoubleParameter>)e.NewItems[0];
                            vm.TargetParameter = kvp.Value;
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    {
                        // Reset disposes everything and rebuilds from scratch, numbering the
                        // entries in dictionary order as the constructor does.
                        int resetIndex = 0;
                        this.returnParameters.ForEach(x => x.Dispose());
                        this.returnParameters.Clear();
                        foreach (var kvp in this.calculation.ReturnParams)
                        {
                            this.returnParameters.Add(new ReturnParameterPropertyVM(this.calculation, kvp.Key, resetIndex, this.componentListVM, this.usersManager));
                            resetIndex++;
                        }
                    }
                    break;
                default:
                    // Any other action, such as Move, throws.
                    throw new NotImplementedException("This type of modification is not supported by the UI");
            }

            // Bound return parameters are part of the multi-value command's condition, so the
            // command is re-queried after every change.
            this.OpenVectorCalculationCommand.RaiseExecuteChanged();
        }

        /// <summary>
        /// Input counterpart of ReturnParams_CollectionChanged. It keeps no index and ignores
        /// actions it doesn't handle.
        /// </summary>
        private void InputParams_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (KeyValuePair<string, SimDoubleParameter> kvp in e.NewItems)
                    {
                        this.inputParameters.Add(new InputParameterPropertyVM(this.calculation, kvp.Key, this.componentListVM, this.usersManager));
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (KeyValuePair<string, SimDoubleParameter> kvp in e.OldItems)
                    {
                        // Removes and disposes every input view model with the removed key.
                        this.inputParameters.RemoveWhere(x => x.ParameterName == kvp.Key, (x) => x.Dispose());
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    {
                        var oldKvp = (KeyValuePair<string, SimDoubleParameter>)e.OldItems[0];
                        var vm = this.inputParameters.FirstOrDefault(x => x.ParameterName == oldKvp.Key);
                        if (vm != null)
                        {
                            var kvp = (KeyValuePair<string, SimDoubleParameter>)e.NewItems[0];
                            vm.TargetParameter = kvp.Value;
                        }

                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    // Reset disposes and clears the input view models without rebuilding them from
                    // InputParams.
                    this.inputParameters.ForEach(x => x.Dispose());
                    this.inputParameters.Clear();
                    break;
                default:
                    break;
            }

            this.OpenVectorCalculationCommand.RaiseExecuteChanged();
        }

        private void Calculation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only property names listed in propertyTranslation are forwarded, each to the view
            // model properties mapped to it.
            if (propertyTranslation.TryGetValue(e.PropertyName, out var translation))
            {
                foreach (var propertySelectorPropertyName in translation)
                    this.NotifyPropertyChanged(propertySelectorPropertyName);
            }

            // A mode switch changes whether convert-to-scalar can run, so that command is
            // re-queried.
            if (e.PropertyName == nameof(SimCalculation.IsMultiValueCalculation))
            {
                ((LCommand)this.ConvertToScalarCommand).RaiseExecuteChanged();
            }
        }


        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // The guard keeps a second Dispose call from unsubscribing again or disposing the
            // children twice.
            if (!this.IsDisposed)
            {
                this.calculation.PropertyChanged -= this.Calculation_PropertyChanged;
                this.calculation.InputParams.CollectionChanged -= this.InputParams_CollectionChanged;
                this.calculation.ReturnParams.CollectionChanged -= this.ReturnParams_CollectionChanged;

                this.inputParameters.ForEach(x => x.Dispose());
                this.returnParameters.ForEach(x => x.Dispose());
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Commands

        private void OnAddReturnParameterCommand()
        {
            // Picks the first unused name in the sequence out01, out02 and so on. With out01 and
            // out02 already present, the loop stops at out03.
            int counter = 1;
            var name = $"out0{counter}";
            while (this.calculation.ReturnParams.ContainsKey(name))
            {
                counter += 1;
                name = $"out0{counter}";
            }
            // The entry is added with no parameter bound. Its view model is created by
            // ReturnParams_CollectionChanged when the Add notification arrives.
            this.calculation.ReturnParams.Add(name, null);
        }

        private bool OnAddReturnParameterCommand_CanExecute()
        {
            return this.calculation.Component != null && this.calculation.Component.HasAccess(this.usersManager.CurrentUser, SimComponentAccessPrivilege.Write);
        }

        private void OnOpenHelpCommand()
        {
            // Brings the open window forward instead of opening a second one.
            if (helpWindow != null)
            {
                helpWindow.Focus();
            }
            else
            {
                helpWindow = new CalculationHelpWindow();
                helpWindow.Show();
                // The instance that opened the window handles its Closed event and clears the
                // shared field, so the next command creates a new window.
                helpWindow.Closed += this.HelpWindow_Closed;
            }
        }

        private void HelpWindow_Closed(object sender, EventArgs e)
        {
            helpWindow.Closed -= this.HelpWindow_Closed;
            helpWindow = null;
        }

        private bool OnOpenVectorCalculationCommand_CanExecute()
        {
            // True only when some input references a scalar parameter whose value comes from a
            // multi-value big table, and at least one return parameter has a value bound.
            return this.calculation.InputParams.Any(x =>
                x.Value != null &&
                x.Value.Component != null &&
                x.Value.GetReferencedParameter() is SimDoubleParameter scalarParam &&
                scalarParam.ValueSource is SimMultiValueBigTableParameterSource) &&
                this.calculation.ReturnParams.Any(x => x.Value != null);

        }

        private void OnOpenVectorCalculationCommand()
        {
            // The multi-value calculation window (another version, with its own calculation element model) is not part
            // of this build: the command only marks the calculation as a multi-value calculation.
            // The resulting PropertyChanged re-queries the convert command's can-execute.
            this.calculation.IsMultiValueCalculation = true;
        }

        private bool OnConvertToScalarCommand_CanExecute()
        {
            // Converting back requires multi-value mode and write access to the calculation's
            // component.
            return this.calculation.IsMultiValueCalculation && this.calculation.Component.HasAccess(this.usersManager.CurrentUser, SimComponentAccessPrivilege.Write);
        }
        private void OnConvertToScalarCommand()
        {
            // Setting the flag raises PropertyChanged, and Calculation_PropertyChanged then
            // re-queries this command's can-execute.
            this.calculation.IsMultiValueCalculation = false;
        }


        /// <summary>
        /// Maps SimCalculation property names to the view model properties to re-raise. A source
        /// name may fan out to several targets, though here Name and Expression each map only to
        /// the property of the same name.
        /// </summary>
        private static readonly Dictionary<string, List<String>> propertyTranslation = new Dictionary<string, List<string>>
        {
            { nameof(SimCalculation.Name), new List<string>
                {
                    nameof(CalculationPropertyVM.Name)
                }
            },
            { nameof(SimCalculation.Expression), new List<string>
                {
                    nameof(CalculationPropertyVM.Expression)
                }
            },
        };

        #endregion

    }
}
