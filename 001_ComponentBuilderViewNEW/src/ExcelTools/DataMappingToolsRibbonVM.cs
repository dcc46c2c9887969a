/*
 * Runs the ribbon for data mapping tools by mirroring the project's SimDataMappingToolCollection
 * as DataMappingToolVM wrappers in Tools, shown through a name-sorted view. Add, remove, edit,
 * duplicate, execute, select-mapped, export and import commands act on that model collection.
 * ToolCollection_CollectionChanged keeps Tools in step, which is why add and duplicate look up the
 * new wrapper in Tools right after adding to the model. MainWindowVM_ProjectChanged rebuilds the
 * wrappers, hooks or unhooks the collection events and refreshes the enabled state of the commands
 * when the project changes. The two override flags read and write AppSettings directly and relay
 * its change notifications.
 */
using ComponentBuilder.Settings;
using ComponentBuilder.ViewNEW.Components;
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.DataMappingTools;
using ComponentBuilder.ViewNEW.DataMappingTools.Editing;
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.DataMapping;
using SIMULTAN.Projects;
using SIMULTAN.Serializer;
using SIMULTAN.Serializer.DXF;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using LocalizationResources = SIMULTAN.Lang;

namespace ComponentBuilder.ViewNEW.ExcelTools
{
    public class DataMappingToolsRibbonVM : ServiceProviderVM
    {
        #region Fields

        private SIMULTAN.DataMapping.SimDataMappingToolCollection toolCollection;
        private MainWindowVM mainWindowVM;
        private DataMappingToolVM selectedTool;

        #endregion

        #region Properties

        /// <summary>
        /// Dispatcher captured in the constructor and handed to ExcelToolExecuter.Execute when a
        /// tool runs.
        /// </summary>
        private Dispatcher CurrentDispatcher { get; }

        /// <summary>
        /// A view that sorts <see cref="Tools"/> by their <see cref="DataMappingToolVM.Name"/> properties
        /// </summary>
        public ICollectionView ToolsView { get; }

        /// <summary>
        /// The currently selected <see cref="DataMappingToolVM"/> instance
        /// </summary>
        public DataMappingToolVM SelectedTool
        {
            get { return this.selectedTool; }
            set
            {
                // The equality check avoids redundant notifications. RemoveCommand's enabled state
                // depends on whether a tool is selected, so it is re-evaluated on each change.
                if (this.selectedTool != value)
                {
                    this.selectedTool = value;

                    this.NotifyPropertyChanged(nameof(SelectedTool));
                    ((LCommand)this.RemoveCommand).RaiseExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Returns whether the current project can be mapped or not. This is a wrapper around <see cref="MainWindowVM.IsProjectOpen"/>.
        /// </summary>
        public bool HasProject => this.mainWindowVM.IsProjectOpen;

        /// <summary>
        /// Should Excel files other than the template be overridden?
        /// </summary>
        public bool OverrideExcelFiles
        {
            // Stored in the global AppSettings instance rather than in a field; changes made
            // elsewhere come back through AppSettings_PropertyChanged.
            get { return AppSettings.Instance.OverrideExcelFiles; }
            set { AppSettings.Instance.OverrideExcelFiles = value; }
        }

        /// <summary>
        /// Should all results be overridden by the import?
        /// </summary>
        public bool OverrideExcelResults
        {
            get { return AppSettings.Instance.OverrideExcelResults; }
            set { AppSettings.Instance.OverrideExcelResults = value; }
        }

        /// <summary>
        /// The command to add a new <see cref="SIMULTAN.DataMapping.SimDataMappingTool"/>
        /// </summary>
        public ICommand AddCommand { get; }
        
        /// <summary>
        /// The command to remove the selected <see cref="SIMULTAN.DataMapping.SimDataMappingTool"/>
        /// </summary>
        public ICommand RemoveCommand { get; }
        
        /// <summary>
        /// The command to edit the selected <see cref="SIMULTAN.DataMapping.SimDataMappingTool"/>
        /// </summary>
        public ICommand EditCommand { get; }
        
        /// <summary>
        /// The command to clone the selected <see cref="SIMULTAN.DataMapping.SimDataMappingTool"/>
        /// </summary>
        public ICommand DuplicateCommand { get; }

        /// <summary>
        /// The command to execute the selected <see cref="SIMULTAN.DataMapping.SimDataMappingTool"/> on an excel sheet
        /// </summary>
        public ICommand ExecuteToolCommand { get; }

        /// <summary>
        /// Selects all components in the component list that are linked to a column in the selected tool
        /// </summary>
        public ICommand SelectMappedCommand { get; }

        /// <summary>
        /// Exports the current tools to a file
        /// </summary>
        public ICommand ExportLibraryCommand { get; }

        /// <summary>
        /// Imports tools from a file
        /// </summary>
        public ICommand ImportLibraryCommand { get; }

        /// <summary>
        /// The list of all currently loaded <see cref="DataMappingToolVM"/> instances
        /// </summary>
        public ObservableCollection<DataMappingToolVM> Tools { get; } = new ObservableCollection<DataMappingToolVM>();
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new <see cref="DataMappingToolsRibbonVM"/> instance
        /// </summary>
        /// <param name="toolCollection">The tool collection</param>
        public DataMappingToolsRibbonVM(SimDataMappingToolCollection toolCollection, MainWindowVM mainWindowVM,
            IServicesProvider serviceProvider) : base(serviceProvider)
        {
            // Dispatcher.CurrentDispatcher returns the dispatcher of the calling thread, so the
            // captured one belongs to whichever thread runs this constructor.
            this.CurrentDispatcher = Dispatcher.CurrentDispatcher;
            this.toolCollection = toolCollection;
            this.mainWindowVM = mainWindowVM;

            //Create the ToolsView in the constructor, because the view properties that are declared in XAML are set after the constructor call, and thus this ICollectionView cannot be declared there
            this.Tools = new ObservableCollection<DataMappingToolVM>();
            // The default view is cast to ListCollectionView to reach live sorting. With Name as a
            // live sorting property, renaming a tool re-sorts the view in place; this relies on
            // DataMappingToolVM raising PropertyChanged for Name.
            var view = CollectionViewSource.GetDefaultView(this.Tools) as ListCollectionView;
            view.SortDescriptions.Add(new SortDescription(nameof(DataMappingToolVM.Name), ListSortDirection.Ascending));
            view.IsLiveSorting = true;
            view.LiveSortingProperties.Add(nameof(DataMappingToolVM.Name));
            this.ToolsView = view;

            // LCommand evaluates each can-execute predicate. The predicates depend on HasProject
            // or SelectedTool and are refreshed through RaiseExecuteChanged in
            // MainWindowVM_ProjectChanged.
            this.AddCommand = new LCommand(x => OnAddCommand(), x => this.HasProject);
            this.RemoveCommand = new LCommand(x => OnRemoveCommand(), x => OnRemoveCommand_CanExecute());
            this.EditCommand = new LCommand(x => OnEditCommand(), x => OnEditCommand_CanExecute());
            this.ExecuteToolCommand = new LCommand(x => OnExecuteCommand(), x => OnExecuteCommand_CanExecute());
            this.SelectMappedCommand = new LCommand(x => OnSelectMappedCommand(), x => OnSelectMappedCommand_CanExecute());
            this.DuplicateCommand = new LCommand(x => OnDuplicateCommand(), x => OnDuplicateCommand_CanExecute());

            this.ExportLibraryCommand = new LCommand(x => OnExportLibraryCommand(), x => this.HasProject);
            this.ImportLibraryCommand = new LCommand(x => OnImportLibraryCommand(), x => this.HasProject);

            // Tools stays empty until the first ProjectChanged, because the wrappers are only
            // built in MainWindowVM_ProjectChanged.
            this.mainWindowVM.ProjectChanged += MainWindowVM_ProjectChanged;
            AppSettings.Instance.PropertyChanged += AppSettings_PropertyChanged;
        }
        #endregion

        #region Command Callbacks

        /// <summary>
        /// Picks a name no tool in the collection uses: the plain new-tool name first, then the
        /// collision format with 1, 2, 3 and so on. For example, if the plain name and the variant
        /// for 1 are both taken, the tool gets the variant for 2.
        /// </summary>
        private void OnAddCommand()
        {
            if (this.HasProject)
            {
                //Find new Name
                string newName = LocalizationResources.CM_DMTOOL_NEWNAME;
                int i = 0;
                while (this.toolCollection.Any(t => t.Name == newName))
                {
                    i++;
                    newName = string.Format(LocalizationResources.CM_DMTOOL_COLLISIONNAME, i);
                }

                var newTool = new SIMULTAN.DataMapping.SimDataMappingTool(newName);

                // Adding to the model raises CollectionChanged, and the handler creates the
                // wrapper before Add returns. The lookup in Tools therefore finds the new tool's
                // view model and selects it.
                this.toolCollection.Add(newTool);
                var vm = this.Tools.FirstOrDefault(x => x.Tool == newTool);
                this.SelectedTool = vm;
            }
        }

        private bool OnRemoveCommand_CanExecute()
        {
            return this.HasProject && this.SelectedTool != null;
        }
        private void OnRemoveCommand()
        {
            if (OnRemoveCommand_CanExecute())
            {
                this.toolCollection.Remove(this.SelectedTool.Tool);

                // The collection-changed handler has already dropped the removed tool's wrapper,
                // so the first item of the sorted view is a remaining tool. With no tools left,
                // the selection is cleared.
                var enumerator = this.ToolsView.GetEnumerator();
                if (enumerator.MoveNext())
                    this.SelectedTool = enumerator.Current as DataMappingToolVM;
                else
                    this.SelectedTool = null;
            }
        }

        private bool OnEditCommand_CanExecute()
        {
            return this.HasProject && this.SelectedTool != null;
        }
        private void OnEditCommand()
        {
            if (OnEditCommand_CanExecute())
            {
                // If the editor service already has an editor for this tool, that editor is
                // focused instead of a second one being opened. Otherwise a new
                // DataMappingEditorVM is opened, keyed by the tool.
                var service = this.ServiceProvider.GetService<IEditorWidgetService>();

                var existing = service.Find(this.SelectedTool.Tool) as DataMappingEditorVM;
                if (existing == null)
                {
                    //Open new
                    var newWidget = new DataMappingEditorVM(this.SelectedTool.Tool, this.ServiceProvider);
                    service.Open(this.SelectedTool.Tool, newWidget);
                }
                else
                {
                    //Focus
                    existing.IsFocused = true;
                }
            }
        }

        private bool OnExecuteCommand_CanExecute()
        {
            return this.HasProject && this.SelectedTool != null;
        }
        private void OnExecuteCommand()
        {
            //Pick excel file
            var openService = this.ServiceProvider.GetService<IOpenFileService>();
            // The null-conditional leaves file null when no open-file service is available, and a
            // null file ends the method without running the tool.
            var file = openService?.OpenFile(LocalizationResources.CM_EXCEL_OPEN_TITLE, $"{LocalizationResources.CM_EXCEL_OPEN_FILTER}|{LocalizationResources.SIM_FILTER_ALL_FILES}");

            if (file != null)
            {
                // Only components currently selected in the component list are passed to the
                // execution, as a set of SimComponent.
                var selectedComponents = this.mainWindowVM.ComponentListVM.SelectedComponents
                 .Select(x => x.Component).ToHashSet();

                // The override flags are read from AppSettings at execution time, so the current
                // toggle state applies. The result pairs a list of errors with a list of warnings.
                var result = ExcelToolExecuter.Execute(file, this.SelectedTool.Tool, selectedComponents, new ExcelToolExecutionSettings
                {
                    OverrideExcelFile = AppSettings.Instance.OverrideExcelFiles,
                    OverrideResults = AppSettings.Instance.OverrideExcelResults
                }, CurrentDispatcher);
                var errors = result.Item1;
                var warnings = result.Item2;

                // Errors take precedence: all errors are joined with new lines into one message
                // box. Warnings are shown only when there are no errors, and then only the first
                // one.
                if (errors.Any())
                {
                    this.ServiceProvider.GetService<IMessageService>().ShowMessage(
                        string.Format(LocalizationResources.CM_DMERRORS_MSGBOX, string.Join(Environment.NewLine, errors)),
                        LocalizationResources.CM_DMERRORS_MSGBOX_TITLE, MessageType.Error);
                }
                else if (warnings.Any())
                {
                    this.ServiceProvider.GetService<IMessageService>().ShowMessage(warnings.First(),
                        LocalizationResources.CM_DATAMAPPING_WARNING_TITLE, MessageType.Warning);
                }
            }
        }


        private bool OnDuplicateCommand_CanExecute()
        {
            return this.HasProject && this.SelectedTool != null;
        }
        private void OnDuplicateCommand()
        {
            if (OnDuplicateCommand_CanExecute())
            {
                // Duplicate naming starts with the clone format applied to the source name. On a
                // collision, the collision format is used with counters from 2 upward; if the
                // clone name and variant 2 are taken, variant 3 is used.
                string newName = string.Format(LocalizationResources.CM_DMTOOL_CLONENAME, this.SelectedTool.Tool.Name);
                int i = 2;
                while (this.toolCollection.Any(x => x.Name == newName))
                {
                    newName = string.Format(LocalizationResources.CM_DMTOOL_CLONENAME_COLLISION, this.SelectedTool.Tool.Name, i);
                    i++;
                }

                // The clone is renamed before it is added, so its wrapper is created with the
                // final name and can then be found and selected.
                var clonedTool = this.SelectedTool.Tool.Clone();
                clonedTool.Name = newName;
                this.toolCollection.Add(clonedTool);

                var vm = this.Tools.FirstOrDefault(x => x.Tool == clonedTool);
                this.SelectedTool = vm;
            }
        }


        private bool OnSelectMappedCommand_CanExecute()
        {
            return this.HasProject && this.SelectedTool != null;
        }
        /// <summary>
        /// Gathers every component referenced by any mapping of the selected tool into a set. It
        /// then walks the component list tree to select the matching view models.
        /// </summary>
        private void OnSelectMappedCommand()
        {
            var mappedComponents = new HashSet<SimComponent>();
            foreach (var mapping in SelectedTool.Tool.Rules.Mappings)
                foreach (var component in mapping.Value)
                    mappedComponents.Add(component);

            List<ComponentListComponentVM> selectedVMs = new List<ComponentListComponentVM>();
            SelectMapped(mappedComponents, selectedVMs);
            // Matches are only added to the selection; items already selected stay selected. The
            // first match in tree order is scrolled into view.
            selectedVMs.ForEach(x => x.IsSelected = true);

            if (selectedVMs.Any())
                selectedVMs[0].BringIntoView();
        }

        private void SelectMapped(HashSet<SimComponent> mappedComponents, List<ComponentListComponentVM> selectedVMs)
        {
            foreach (var slot in this.mainWindowVM.ComponentListVM.Slots)
                SelectMapped(slot, mappedComponents, selectedVMs);
        }
        
        /// <summary>
        /// Expands the slot when any component in it, at any depth, matched, so the selected items
        /// become visible. Returns whether that happened.
        /// </summary>
        private bool SelectMapped(ComponentListSlotVM slotVM, HashSet<SimComponent> mappedComponents, List<ComponentListComponentVM> selectedVMs)
        {
            var hasSelection = false;
            // |= is used instead of || so every component is visited even after the first match.
            foreach (var component in slotVM.Components)
                hasSelection |= SelectMapped(component, mappedComponents, selectedVMs);

            if (hasSelection)
                slotVM.IsExpanded = true;

            return hasSelection;
        }

        /// <summary>
        /// Works depth-first: marks this view model if its component is mapped, then recurses into
        /// its children. A node is expanded only when one of its descendants matched, not merely
        /// because it matched itself.
        /// </summary>
        private bool SelectMapped(ComponentListComponentVM compVM, HashSet<SimComponent> mappedComponents, List<ComponentListComponentVM> selectedVMs)
        {
            var selected = false;
            var childSelected = false;

            if (mappedComponents.Contains(compVM.Component))
            {
                selected = true;
                selectedVMs.Add(compVM);
            }

            // OfType skips children that are not component view models.
            foreach (var child in compVM.Children.OfType<ComponentListComponentVM>())
                childSelected |= SelectMapped(child, mappedComponents, selectedVMs);

            if (childSelected)
                compVM.IsExpanded = true;

            return selected || childSelected;
        }

        private void OnExportLibraryCommand()
        {
            var saveService = this.ServiceProvider.GetService<ISaveFileService>();
            var file = saveService.SaveFile(LocalizationResources.CM_DMTOOLLIB_EXPORT_TITLE, $"{LocalizationResources.SIM_FILTER_EXCEL_LIBRARY}|{LocalizationResources.SIM_FILTER_ALL_FILES}");

            if (file != null)
            {
                // Writes the whole project data to the chosen file through ExcelDxfIO.
                ExcelDxfIO.Write(file, this.mainWindowVM.ProjectData);
            }
        }

        private void OnImportLibraryCommand()
        {
            var openService = this.ServiceProvider.GetService<IOpenFileService>();
            var file = openService.OpenFile(LocalizationResources.CM_DMTOOLLIB_IMPORT_TITLE, $"{LocalizationResources.SIM_FILTER_EXCEL_LIBRARY}|{LocalizationResources.SIM_FILTER_ALL_FILES}");

            if (file != null)
            {
                // Snapshot of the tools taken before reading, so the tools that ReadLibrary adds
                // can be told apart. Only those are renamed with the import format, combining the
                // tool's name with the source file's name.
                var preImported = this.toolCollection.ToHashSet();
                // The parser info carries the owning project's global ID and the current project's
                // data managers.
                ExcelDxfIO.ReadLibrary(file, new DXFParserInfo(this.toolCollection.ProjectData.Owner.GlobalID, this.mainWindowVM.CurrentProject.AllProjectDataManagers));

                foreach (var tool in this.toolCollection)
                {
                    if (!preImported.Contains(tool))
                        tool.Name = string.Format(LocalizationResources.CM_DMTOOL_IMPORT_NAME_FORMAT, tool.Name, file.Name);
                }
            }

        }

        #endregion

        #region Event Callbacks

        private void MainWindowVM_ProjectChanged(object sender, EventArgs e)
        {
            // The existing wrappers are disposed and dropped on every project change, whether a
            // project was opened or closed.
            this.Tools.ForEach(x => x.Dispose());
            this.Tools.Clear();

            if (this.HasProject)
            {
                //Load Tools
                foreach (var item in toolCollection)
                    this.Tools.Add(new DataMappingToolVM(item));

                //Hook up events
                this.toolCollection.CollectionChanged += ToolCollection_CollectionChanged;

                if (this.Tools.Any())
                {
                    //Set selected tool
                    var enumerator = this.ToolsView.GetEnumerator();
                    // Selects the first tool in name order, because the view's enumerator follows
                    // the sort rather than insertion order.
                    enumerator.MoveNext();
                    this.SelectedTool = enumerator.Current as DataMappingToolVM;
                }
            }
            else
            {
                this.toolCollection.CollectionChanged -= ToolCollection_CollectionChanged;
            }

            ((LCommand)this.RemoveCommand).RaiseExecuteChanged();
            ((LCommand)this.EditCommand).RaiseExecuteChanged();
            ((LCommand)this.AddCommand).RaiseExecuteChanged();
            ((LCommand)this.ExecuteToolCommand).RaiseExecuteChanged();
            ((LCommand)this.SelectMappedCommand).RaiseExecuteChanged();
            ((LCommand)this.DuplicateCommand).RaiseExecuteChanged();
            ((LCommand)this.ExportLibraryCommand).RaiseExecuteChanged();
            ((LCommand)this.ImportLibraryCommand).RaiseExecuteChanged();
            // HasProject is computed from MainWindowVM, so bindings need this explicit
            // notification.
            this.NotifyPropertyChanged(nameof(this.HasProject));
        }

        #endregion

        #region CollectionChanged

        /// <summary>
        /// Keeps Tools aligned with the model collection: added tools get new wrappers, removed
        /// tools have their wrapper found and disposed, and a reset only clears the wrappers. Any
        /// other action, such as Move or Replace, throws.
        /// </summary>
        private void ToolCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems.OfType<SIMULTAN.DataMapping.SimDataMappingTool>())
                        this.Tools.Add(new DataMappingToolVM(item));
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems.OfType<SIMULTAN.DataMapping.SimDataMappingTool>())
                    {
                        // RemoveFirst returns false when no wrapper matches, and in that case
                        // nothing is disposed.
                        if (this.Tools.RemoveFirst(x => x.Tool == item, out var vm))
                            vm.Dispose();
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    this.Tools.ForEach(x => x.Dispose());
                    this.Tools.Clear();
                    break;
                default:
                    throw new NotImplementedException("Unsupported operation");
            }
        }

        #endregion

        #region Settings Callbacks

        /// <summary>
        /// Relays AppSettings changes to the two override flags as changes of this view model's
        /// matching properties; other settings are ignored.
        /// </summary>
        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(AppSettings.OverrideExcelFiles):
                    this.NotifyPropertyChanged(nameof(OverrideExcelFiles));
                    break;
                case nameof(AppSettings.OverrideExcelResults):
                    this.NotifyPropertyChanged(nameof(OverrideExcelResults));
                    break;
            }
        }

        #endregion
    }
}
