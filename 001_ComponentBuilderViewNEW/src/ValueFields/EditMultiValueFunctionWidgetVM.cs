/*
 * View model for the function editor. It keeps the editor title in step with the function's name
 * and offers a command that samples the function across its X range into a big table. The table is
 * either newly built and added to the collection, or an existing table whose data is overwritten.
 * The step size, source and existing table from the last confirmed export are stored so the next
 * dialog opens with them. Dispose removes the handler that the constructor attached to the
 * function.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using SIMULTAN;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Utils;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.MultiValueControls;
using SIMULTAN.UI.Controls.Windows;
using SIMULTAN.UI.Utils;
using ComponentBuilder.ViewNEW.MainWindowContent;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// Interaktionslogik für EditMultiValueFunctionWidget.xaml
    /// </summary>
    [ContextRibbonGroup("PART_Contextual_FunctionField")]
    public class EditMultiValueFunctionWidgetVM : BaseEditMultiValueVM
    {
        #region Fields
        /// <summary>
        /// Provides the owner window for the export dialog and for OwnerWindow.
        /// </summary>
        private MainWindowVM mainWindowVM;
        private SimMultiValueCollection factory;
        /// <summary>
        /// These three fields hold the choices from the previous confirmed export and are passed to
        /// the next dialog as its starting values. The step size starts at 0.25 before any export.
        /// </summary>
        private SimMultiValueBigTable lastExisingTable;
        private ExportFunctionToTableDialogVM.SourceType lastSource;
        private double lastStepSize = 0.25;

        #region Props
        public System.Windows.Window OwnerWindow
        {
            get
            {
                return mainWindowVM.Window;
            }
        }
        public SimMultiValueFunction Function { get; private set; }
        public ICommand ExportToTableCommand { get; private set; }
        /// <summary>
        /// Index along the function's Z dimension. It is passed to Sample only when the export
        /// source is not FunctionBase.
        /// </summary>
        private int selectedZIndex;
        public int SelectedZIndex
        {
            get { return this.selectedZIndex; }
            set
            {
                if (this.selectedZIndex != value)
                {
                    this.selectedZIndex = value;
                    this.NotifyPropertyChanged(nameof(SelectedZIndex));
                }
            }
        }
        #endregion

        #endregion

        #region Ctor
        /// <summary>
        /// An ArgumentNullException is thrown when function or mainWindowVM is null. The
        /// PropertyChanged handler attached here stays in place until Dispose removes it.
        /// </summary>
        public EditMultiValueFunctionWidgetVM(SimMultiValueFunction function, SimMultiValueCollection factory, MainWindowVM mainWindowVM, IServicesProvider servicesProvider)
            : base("EditMultiValueFunctionWidgetVM", servicesProvider)
        {
            if (function == null) throw new ArgumentNullException($"{nameof(function)} may not be null");
            if (mainWindowVM == null) throw new ArgumentNullException($"{nameof(mainWindowVM)} may not be null");

            this.Function = function;
            this.Function.PropertyChanged += Function_PropertyChanged;
            this.Title = string.Format(Lang.CM_MVF_EDITOR_TITLE_FORMAT, function.Name);

            this.mainWindowVM = mainWindowVM;
            this.factory = factory;

            this.ExportToTableCommand = new LCommand((x) => OnExportToTableCommand(x));
        }
        #endregion

        #region Events
        private void Function_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.Function.Name))
            {
                this.Title = string.Format(Lang.CM_MVF_EDITOR_TITLE_FORMAT, Function.Name);
            }
        }

        /// <summary>
        /// The IsDisposed check makes the unsubscribe run only on the first call, while the base
        /// class still receives every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                this.Function.PropertyChanged -= Function_PropertyChanged;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Command Methods
        private void OnExportToTableCommand(object parameter)
        {
            var vm = new ExportFunctionToTableDialogVM(this.Function, this.lastExisingTable, this.factory, this.lastStepSize, this.lastSource, ServiceProvider);
            ExportFunctionToTableDialog diag = new ExportFunctionToTableDialog(vm)
            {
                Owner = mainWindowVM.Window,
            };

            // A null dialog result counts as cancel, so nothing is stored or written unless the
            // user confirms.
            if (diag.ShowWindowDialog() ?? false)
            {
                this.lastStepSize = vm.StepSize;
                // Cleared first, so choosing a new table does not leave the previous existing
                // table preselected next time.
                this.lastExisingTable = null;
                if (vm.UseExisting) this.lastExisingTable = vm.ExistingTable;
                this.lastSource = vm.Source;

                List<SimMultiValueBigTableHeader> columnHeaders = new List<SimMultiValueBigTableHeader>();


                // Number of columns from the X range and step. For range 0 to 1 with step 0.25
                // this gives floor(4)+1 = 5: the loop adds 0, 0.25, 0.5 and 0.75, and the maximum
                // 1 is appended after it. For step 0.3 it gives floor(3.33)+1 = 4 headers: 0, 0.3,
                // 0.6 and 1. The last column is therefore the range maximum even when the step
                // does not divide the range.
                int xNum = (int)(Math.Floor((Function.Range.Maximum.X - Function.Range.Minimum.X) / vm.StepSize)) + 1;
                for (int i = 0; i < xNum - 1; i++)
                {
                    columnHeaders.Add(new SimMultiValueBigTableHeader((Function.Range.Minimum.X + vm.StepSize * i).ToDisplayString("F3"), Function.UnitX));
                }
                columnHeaders.Add(new SimMultiValueBigTableHeader(Function.Range.Maximum.X.ToDisplayString("F3"), Function.UnitX));

                List<string> sampleNames;
                List<List<double>> sampleResult;

                if (vm.Source == ExportFunctionToTableDialogVM.SourceType.FunctionBase)
                {
                    var res = Function.Sample(Function.Range.Minimum.X, Function.Range.Maximum.X, vm.StepSize);
                    sampleResult = res.Samples;
                    sampleNames = res.RowNames;
                }
                else
                {
                    var res = Function.Sample(Function.Range.Minimum.X, Function.Range.Maximum.X, vm.StepSize, SelectedZIndex);
                    sampleResult = res.Samples;
                    sampleNames = res.RowNames;
                }

                // Each sampled row name becomes a row header with the default unit.
                var rowHeaders = sampleNames.Select(x => new SimMultiValueBigTableHeader(x, Lang.CM_MV_DEFAULT_UNIT)).ToList();

                if (vm.UseNew)
                {

                    // A new table is added to the collection. In the other branch, the existing
                    // table keeps its identity but gets new data and the same two unit labels.
                    SimMultiValueBigTable table = new SimMultiValueBigTable(vm.NewTableName, Lang.CM_MVFEXPORT_DEFAULT_X_UNIT,
                        Function.UnitX, rowHeaders, columnHeaders, sampleResult, true);
                    factory.Add(table);
                }
                else if (vm.UseExisting)
                {
                    vm.ExistingTable.ReplaceData(rowHeaders, columnHeaders, sampleResult);
                    vm.ExistingTable.UnitX = Lang.CM_MVFEXPORT_DEFAULT_X_UNIT;
                    vm.ExistingTable.UnitY = Function.UnitX;
                }
            }
        }
        #endregion
    }
}
