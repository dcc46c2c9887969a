using ComponentBuilder.ViewNEW.Components.Parameters;
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.Components;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.Utils;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.Mappings
{
    /// <summary>
    /// View model of the <see cref="EditMappingWindow"/>: edits the parameter mappings between a data component and the
    /// calculator of a <see cref="CalculatorMapping"/>. Changes are written into the mapping by <see cref="CommitChanges"/>
    /// </summary>
    public class EditMappingWindowVM : ServiceProviderVM
    {
        #region Properties

        /// <summary>
        /// The edited mapping
        /// </summary>
        public CalculatorMapping Mapping { get; }

        /// <summary>
        /// The component that provides and receives the values
        /// </summary>
        public SimComponent DataComponent { get; }

        /// <summary>
        /// The name of the mapping
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
                NotifyPropertyChanged(nameof(Name));
            }
        }
        private string name;

        /// <summary>
        /// The tree of the data component
        /// </summary>
        public ReadOnlyComponentListVM DataComponentList { get; }

        /// <summary>
        /// The tree of the calculator component
        /// </summary>
        public ReadOnlyComponentListVM CalculatorComponentList { get; }

        /// <summary>
        /// The mapped parameter pairs
        /// </summary>
        public ObservableCollection<MappingLineVM> Lines { get; } = new ObservableCollection<MappingLineVM>();

        /// <summary>
        /// Maps the selected data parameter to the selected calculator parameter (input of the calculator)
        /// </summary>
        public ICommand AddInputMappingCommand { get; }

        /// <summary>
        /// Maps the selected calculator parameter to the selected data parameter (output of the calculator)
        /// </summary>
        public ICommand AddOutputMappingCommand { get; }

        /// <summary>
        /// Removes the selected lines
        /// </summary>
        public ICommand RemoveCommand { get; }

        #endregion

        /// <summary>
        /// Creates a new <see cref="EditMappingWindowVM"/>
        /// </summary>
        /// <param name="mapping">The edited mapping</param>
        /// <param name="dataComponent">The component that provides and receives the values</param>
        /// <param name="rootProject">The project of the data component</param>
        /// <param name="serviceProvider">The service provider</param>
        public EditMappingWindowVM(CalculatorMapping mapping, SimComponent dataComponent, HierarchicalProject rootProject, IServicesProvider serviceProvider)
            : base(serviceProvider)
        {
            this.Mapping = mapping;
            this.DataComponent = dataComponent;
            this.name = mapping.Name;

            var mainWindowVM = serviceProvider.GetService<MainWindowVM>();
            this.DataComponentList = new ReadOnlyComponentListVM(rootProject, mainWindowVM, serviceProvider,
                new ObservableCollection<SimComponent> { dataComponent }, false);
            this.CalculatorComponentList = new ReadOnlyComponentListVM(rootProject, mainWindowVM, serviceProvider,
                new ObservableCollection<SimComponent> { mapping.Calculator }, false);

            foreach (var input in mapping.InputMapping)
                AddLine(input.DataParameter, input.CalculatorParameter, MappingLineDirection.DataToCalculator);
            foreach (var output in mapping.OutputMapping)
                AddLine(output.DataParameter, output.CalculatorParameter, MappingLineDirection.CalculatorToData);

            this.AddInputMappingCommand = new LCommand(x => OnAddMappingCommand(MappingLineDirection.DataToCalculator), x => OnAddMappingCommand_CanExecute());
            this.AddOutputMappingCommand = new LCommand(x => OnAddMappingCommand(MappingLineDirection.CalculatorToData), x => OnAddMappingCommand_CanExecute());
            this.RemoveCommand = new LCommand(x => OnRemoveCommand(), x => this.Lines.Any(l => l.IsSelected));
        }

        /// <summary>
        /// Writes the name and the lines into the mapping
        /// </summary>
        public void CommitChanges()
        {
            this.Mapping.Name = this.Name;

            this.Mapping.InputMapping.Clear();
            this.Mapping.OutputMapping.Clear();
            foreach (var line in this.Lines)
            {
                var parameterMapping = new CalculatorParameterMapping((SimDoubleParameter)line.DataParameter.Parameter,
                    (SimDoubleParameter)line.CalculatorParameter.Parameter);
                if (line.Direction == MappingLineDirection.DataToCalculator)
                    this.Mapping.InputMapping.Add(parameterMapping);
                else
                    this.Mapping.OutputMapping.Add(parameterMapping);
            }
        }

        private void AddLine(SimDoubleParameter dataParameter, SimDoubleParameter calculatorParameter, MappingLineDirection direction)
        {
            var line = new MappingLineVM(this.DataComponentList.GetVM<ComponentListDoubleParameterVM>(dataParameter),
                this.CalculatorComponentList.GetVM<ComponentListDoubleParameterVM>(calculatorParameter), direction, this);
            line.Index = this.Lines.Count;
            this.Lines.Add(line);
        }

        private void OnAddMappingCommand(MappingLineDirection direction)
        {
            var dataParameter = (ComponentListDoubleParameterVM)this.DataComponentList.SelectedParameters.Single();
            var calculatorParameter = (ComponentListDoubleParameterVM)this.CalculatorComponentList.SelectedParameters.Single();

            var line = new MappingLineVM(dataParameter, calculatorParameter, direction, this);
            line.Index = this.Lines.Count;
            this.Lines.Add(line);
        }
        private bool OnAddMappingCommand_CanExecute()
        {
            return this.DataComponentList.SelectedParameters.Count == 1 && this.DataComponentList.SelectedParameters[0] is ComponentListDoubleParameterVM &&
                this.CalculatorComponentList.SelectedParameters.Count == 1 && this.CalculatorComponentList.SelectedParameters[0] is ComponentListDoubleParameterVM;
        }

        private void OnRemoveCommand()
        {
            foreach (var line in this.Lines.Where(x => x.IsSelected).ToList())
                this.Lines.Remove(line);
            for (int i = 0; i < this.Lines.Count; i++)
                this.Lines[i].Index = i;
        }
    }
}
