using SIMULTAN;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// View model of the <see cref="ExportFunctionToTableDialog"/>: how a function is sampled into a new or an existing table
    /// </summary>
    public class ExportFunctionToTableDialogVM : ViewModelBase
    {
        /// <summary>
        /// Which graphs of the function are sampled
        /// </summary>
        public enum SourceType
        {
            /// <summary>
            /// All graphs of the function
            /// </summary>
            FunctionBase,
            /// <summary>
            /// Only the graphs of the visible Z layer
            /// </summary>
            VisibleGraphs,
        }

        #region Properties

        /// <summary>
        /// The function that is exported
        /// </summary>
        public SimMultiValueFunction Function { get; }

        /// <summary>
        /// The tables into which the function can be written
        /// </summary>
        public IEnumerable<SimMultiValueBigTable> Tables => factory.OfType<SimMultiValueBigTable>();

        /// <summary>
        /// Which graphs are sampled
        /// </summary>
        public SourceType Source
        {
            get { return source; }
            set
            {
                source = value;
                NotifyPropertyChanged(nameof(Source));
                NotifyPropertyChanged(nameof(UseFunctionBase));
                NotifyPropertyChanged(nameof(UseVisibleGraphs));
            }
        }
        private SourceType source;

        /// <summary>
        /// True when all graphs are sampled, False when only the graphs of the visible Z layer are sampled
        /// </summary>
        public bool UseFunctionBase
        {
            get { return Source == SourceType.FunctionBase; }
            set { Source = value ? SourceType.FunctionBase : SourceType.VisibleGraphs; }
        }

        /// <summary>
        /// True when only the graphs of the visible Z layer are sampled
        /// </summary>
        public bool UseVisibleGraphs
        {
            get { return Source == SourceType.VisibleGraphs; }
            set { UseFunctionBase = !value; }
        }

        /// <summary>
        /// The distance between two samples along the X axis
        /// </summary>
        public double StepSize
        {
            get { return stepSize; }
            set
            {
                stepSize = value;
                NotifyPropertyChanged(nameof(StepSize));
            }
        }
        private double stepSize;

        /// <summary>
        /// True when a new table is created
        /// </summary>
        public bool UseNew
        {
            get { return useNew; }
            set
            {
                useNew = value;
                NotifyPropertyChanged(nameof(UseNew));
                NotifyPropertyChanged(nameof(UseExisting));
            }
        }
        private bool useNew;

        /// <summary>
        /// True when the samples replace the content of an existing table
        /// </summary>
        public bool UseExisting
        {
            get { return !UseNew; }
            set { UseNew = !value; }
        }

        /// <summary>
        /// The name of the new table
        /// </summary>
        public string NewTableName
        {
            get { return newTableName; }
            set
            {
                newTableName = value;
                NotifyPropertyChanged(nameof(NewTableName));
            }
        }
        private string newTableName;

        /// <summary>
        /// The table whose content is replaced
        /// </summary>
        public SimMultiValueBigTable ExistingTable
        {
            get { return existingTable; }
            set
            {
                existingTable = value;
                NotifyPropertyChanged(nameof(ExistingTable));
            }
        }
        private SimMultiValueBigTable existingTable;

        #endregion

        private SimMultiValueCollection factory;
        private IServicesProvider serviceProvider;

        /// <summary>
        /// Creates a new <see cref="ExportFunctionToTableDialogVM"/>
        /// </summary>
        /// <param name="function">The function that is exported</param>
        /// <param name="existingTable">The table chosen at the last export, null to create a new table</param>
        /// <param name="factory">The value fields of the project</param>
        /// <param name="stepSize">The initial step size</param>
        /// <param name="source">The initial source</param>
        /// <param name="serviceProvider">The services of the application</param>
        public ExportFunctionToTableDialogVM(SimMultiValueFunction function, SimMultiValueBigTable existingTable, SimMultiValueCollection factory,
            double stepSize, SourceType source, IServicesProvider serviceProvider)
        {
            if (function == null)
                throw new ArgumentNullException(nameof(function));
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));

            this.Function = function;
            this.factory = factory;
            this.serviceProvider = serviceProvider;

            this.stepSize = stepSize;
            this.source = source;
            this.existingTable = existingTable;
            this.useNew = existingTable == null;
            this.newTableName = function.Name;
        }

        /// <summary>
        /// Checks the input. Replacing an existing table has to be confirmed by the user
        /// </summary>
        /// <returns>IsValid: the export can run; WindowShouldBeClosed: the user cancelled, the dialog closes without export</returns>
        public (bool IsValid, bool WindowShouldBeClosed) Validate()
        {
            var messageService = this.serviceProvider?.GetService<IMessageService>();

            if (double.IsNaN(StepSize) || StepSize <= 0)
            {
                messageService?.ShowMessage(Lang.CM_MVFEXPORT_ERR_STEPSIZE, Lang.CM_ERROR, MessageType.Error);
                return (false, false);
            }

            if (UseNew)
            {
                if (string.IsNullOrWhiteSpace(NewTableName))
                {
                    messageService?.ShowMessage(Lang.CM_MVFEXPORT_ERR_NEWNAME_EMPTY, Lang.CM_ERROR, MessageType.Error);
                    return (false, false);
                }
                if (factory.Any(x => x.Name == NewTableName))
                {
                    messageService?.ShowMessage(Lang.CM_MVFEXPORT_ERR_NAMEEXISTS, Lang.CM_MVFEXPORT_ERR_NAMEEXISTS_TITLE, MessageType.Error);
                    return (false, false);
                }
                return (true, false);
            }

            if (ExistingTable == null)
            {
                messageService?.ShowMessage(Lang.CM_MVFEXPORT_ERR_NOTABLESELECTED, Lang.CM_ERROR, MessageType.Error);
                return (false, false);
            }

            var answer = messageService?.ShowMessage(Lang.CM_MVFEXPORT_OVERRIDE, MessageBoxButton.YesNoCancel, MessageBoxResult.Cancel,
                Lang.CM_MVFEXPORT_OVERRIDE_TITLE, MessageType.Question) ?? MessageBoxResult.Yes;
            switch (answer)
            {
                case MessageBoxResult.Yes:
                    return (true, false);
                case MessageBoxResult.No:
                    return (false, false);
                default:
                    return (false, true);
            }
        }
    }
}
