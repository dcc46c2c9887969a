using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.DXF;
using SIMULTAN.Serializer.PADXF;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Utils;
using SIMULTAN.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using SIMULTAN.UI.Controls.FastTreeView;
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Utils;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using SIMULTAN.UI.Controls;
using ComponentBuilder.ViewNEW.Components.Parameters;
using SIMULTAN.UI.Controls.PropertyEditor;

namespace ComponentBuilder.ViewNEW.Parameters
{
    /// <summary>
    /// Creates the View model for the parameter list view
    /// </summary>
    [ContextRibbonGroup("PART_Contextual_ParameterList")]
    public class ParameterListVM : BaseDockWidgetVM
    {
        /// <summary>
        /// Reference to main window model for used for navigation
        /// </summary>
        private MainWindowVM mainWindowVM;

        /// <summary>
        /// Reference to source data for currently selected user
        /// </summary>
        private SimUsersManager usersManager;

        /// <summary>
        /// Reference to the value collection of the current project
        /// </summary>
        private SimMultiValueCollection multiValueCollection;

        /// <summary>
        /// Reference to Current Parameters
        /// </summary>
        private ParameterFactory parameterFactory;

        /// <summary>
        /// All parameters
        /// </summary>
        public ObservableCollection<ParameterListDoubleParameterVM> Parameters { get; private set; }

        /// <summary>
        /// The current view
        /// </summary>
        public ICollectionView ParametersView { get; private set; }

        /// <summary>
        /// Is there an open project?
        /// </summary>
        public bool HasProject { get { return mainWindowVM.IsProjectOpen; } }

        /// <summary>
        /// Do some items have selections
        /// </summary>
        private bool hasSelectedItems;
        /// <summary>
        /// Do some items have selections
        /// </summary>
        public bool HasSelectedItems
        {
            get { return hasSelectedItems; }
            set
            {
                hasSelectedItems = value;
                // Every command whose CanExecute reads the selection is re-queried here, so
                // buttons follow the selection.
                this.RemoveCommand.RaiseExecuteChanged();
                this.DuplicateCommand.RaiseExecuteChanged();
                this.EditCommand.RaiseExecuteChanged();
                this.ExportCommand.RaiseExecuteChanged();
                this.ImportCommand.RaiseExecuteChanged();
            }
        }

        /// <summary>
        /// Filter to limit the visible parameters
        /// </summary>
        public Regex FilterRegex { get; set; }

        // highlightRegex
        Regex highlightRegex;
        /// <summary>
        /// Highlight to highlight text that match the expression
        /// </summary>
        public Regex HighlightRegex
        {
            get { return highlightRegex; }
            set
            {
                highlightRegex = value;
                this.NotifyPropertyChanged(nameof(HighlightRegex));
            }
        }

        /// <summary>
        /// Imports a parameter list from DXF
        /// </summary>
        public LCommand ImportCommand { get; private set; }
        /// <summary>
        /// Exports the parameter list as DXF
        /// </summary>
        public LCommand ExportCommand { get; private set; }
        /// <summary>
        /// Adds a new double parameter
        /// </summary>
        public LCommand AddCommand { get; private set; }
        /// <summary>
        /// Removes all selected parameters
        /// </summary>
        public LCommand RemoveCommand { get; private set; }
        /// <summary>
        /// Duplicates all selected parameters
        /// </summary>
        public LCommand DuplicateCommand { get; private set; }
        /// <summary>
        /// Allows editing the name and value of a parameter type of all selected parameters
        /// </summary>
        public LCommand EditCommand { get; private set; }
        /// <summary>
        /// Shows reserved parameters
        /// </summary>
        public LCommand ShowReservedParametersCommand { get; private set; }

        /// <summary>
        /// Reference to the selected parameters
        /// </summary>
        public List<ParameterListDoubleParameterVM> SelectedParameters { get; private set; } = new List<ParameterListDoubleParameterVM>();

        /// <summary>
        /// Creates a new Parameter List viewmodel
        /// </summary>
        /// <param name="mainWindowVM">Reference to main window model for used for navigation</param>
        /// <param name="serviceProvider"></param>
        public ParameterListVM(MainWindowVM mainWindowVM, IServicesProvider serviceProvider) : base("ParameterList", serviceProvider)
        {
            this.SupportsReopen = true;
            this.Title = "Parameters";
            this.mainWindowVM = mainWindowVM;

            this.Parameters = new ObservableCollection<ParameterListDoubleParameterVM>();

            this.parameterFactory = mainWindowVM.ProjectData.ParameterLibraryManager;
            this.multiValueCollection = mainWindowVM.ProjectData.ValueManager;
            this.usersManager = mainWindowVM.ProjectData.UsersManager;

            this.mainWindowVM.ProjectChanged += MainWindowVM_ProjectChanged;

            parameterFactory.ParameterRecord.CollectionChanged += ParameterRecord_CollectionChanged;

            // This is the default view of Parameters, so the sort and filter set here apply to
            // every binding that uses that default view.
            ParametersView = CollectionViewSource.GetDefaultView(Parameters) as ListCollectionView;
            ParametersView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            // ViewFilter only reads IsMatch, which Filter sets. Changes to IsMatch are not watched
            // by the view, so it has to be refreshed afterwards.
            ParametersView.Filter = ViewFilter;
            ((ListCollectionView)ParametersView).IsLiveSorting = true;
            ((ListCollectionView)ParametersView).LiveSortingProperties.Add(nameof(ParameterListDoubleParameterVM.Name));

            this.ImportCommand = new LCommand((x) => OnImportCommand(), (x) => this.HasProject);
            // Enabled with an open project and a non-empty list, or with any selection. The export
            // itself writes the selected parameters, or the whole list when none is selected.
            this.ExportCommand = new LCommand((x) => OnExportCommand(), (x) => ((this.HasProject && this.Parameters.Count > 0) || SelectedParameters.Count > 0));
            this.AddCommand = new LCommand((x) => OnAddDoubleCommand(), (x) => true);
            this.RemoveCommand = new LCommand((x) => OnRemoveCommand(), (x) => this.HasSelectedItems);
            this.DuplicateCommand = new LCommand((x) => this.OnDuplicateCommand(), (x) => this.HasSelectedItems);
            // Editing needs exactly one selected parameter.
            this.EditCommand = new LCommand((x) => OnEditCommand(), (x) => this.HasSelectedItems && SelectedParameters.Count == 1);
            this.ShowReservedParametersCommand = new LCommand((x) => OnShowReservedParametersCommand(), (x) => true);
        }

        /// <summary>
        /// Filters the Parameters
        /// </summary>
        public void Filter(SIMULTAN.UI.Filters.IFilter filter, Regex highlightRegex)
        {
            foreach (var par in Parameters)
                par.Filter(filter, highlightRegex);

            // Re-runs ViewFilter for every item, because the view does not react to IsMatch
            // changing on its own.
            this.ParametersView.Refresh();
        }

        /// <summary>
        /// View filter used for in the view for Filtering 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool ViewFilter(object obj)
        {
            // Anything that is not a double parameter item is hidden.
            if (obj is ParameterListDoubleParameterVM param)
            { return param.IsMatch; }
            else
                return false;
            
        }

        /// <summary>
        /// Is called when the Proect is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindowVM_ProjectChanged(object sender, EventArgs e)
        {
            // HasProject is computed from the main window, so its change has to be announced here.
            // Import and export depend on it and are re-queried too.
            this.NotifyPropertyChanged(nameof(HasProject));

            this.ExportCommand.RaiseExecuteChanged();
            this.ImportCommand.RaiseExecuteChanged();
        }

        /// <summary>
        /// Is called after the collection that contains all ParameterTypes is changed. This can happen
        /// because of an operation that is not triggered by the ParameterListItemVM
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ParameterRecord_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // An add deselects everything selected so far, so only the newly added items
                    // end up selected. The loop runs over a copy so that clearing IsSelected
                    // cannot change SelectedParameters while it is being walked.
                    SelectedParameters.ToList().ForEach(p => p.IsSelected = false);

                    foreach (var par in e.NewItems)
                    {
                        // Only double parameters get a list item. Other parameter types added to
                        // the record never show up in this list.
                        if (par is SimDoubleParameter parameter)
                        {
                            var parameterListItemVM = new ParameterListDoubleParameterVM(parameter, this, this.mainWindowVM, parameterFactory, this.usersManager);
                            if (parameterListItemVM != null)
                            {
                                parameterListItemVM.IsSelected = true;
                                AddItem(parameterListItemVM);
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var par in e.OldItems)
                    {
                        var param = par as SimBaseParameter;
                        // SingleOrDefault throws if two list items wrap the same parameter, so
                        // Parameters must hold at most one item per parameter. Removed parameters
                        // without a list item, such as non-double ones, are skipped.
                        var vm = Parameters.Where(p => p.Parameter == param).SingleOrDefault();
                        if (vm != null)
                        {
                            Parameters.Remove(vm);
                            vm.Dispose();
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // A reset drops every entry. Items come back only through later Add
                    // notifications.
                    this.Parameters.Clear();
                    break;
            }

        }

        #region Selected Items
        /// <summary>
        /// Is called after the selected items have been changed
        /// </summary>
        /// <param name="reasons">The reasons why the method has been called</param>
        /// <param name="resendOnMouseUp">If true, multi mouse up is called and the method is called again. This happens when the entire mesh was clicked.</param>
        public void OnSelectionChanged(MultiSelectionChangedReason reasons, ref bool resendOnMouseUp)
        {

            List<BaseParameterListVM> selection = new List<BaseParameterListVM>();
            // Each item appends its selected items into the shared list. The cast below throws
            // InvalidCastException if any returned item is not a ParameterListDoubleParameterVM.
            this.Parameters.ToList().ForEach(p => p.GetSelectedItems(selection));

            this.SelectedParameters.Clear();
            foreach (var item in selection)
            {
                this.SelectedParameters.Add((ParameterListDoubleParameterVM)item);
            }

            this.HasSelectedItems = selection.Count > 0;

            // The property editor is rebuilt only when the selection change has a reason. With
            // Nothing, the caller is asked to call again on mouse up instead.
            if (reasons != MultiSelectionChangedReason.Nothing)
                AddParametersToPropertyEditor();

            this.ExportCommand.RaiseExecuteChanged();

            if (reasons == MultiSelectionChangedReason.Nothing)
                resendOnMouseUp = true;
        }

        /// <summary>
        /// Add given item to ui
        /// </summary>
        /// <param name="parameterListItemVM"></param>
        private void AddItem(ParameterListDoubleParameterVM parameterListItemVM)
        {
            parameterListItemVM.IsSelected = true;

            this.Parameters.Add(parameterListItemVM);
        }
        #endregion

        #region PropertyEditor
        /// <summary>
        /// Shows all selected parameters in the property editor
        /// </summary>
        private void AddParametersToPropertyEditor()
        {
            if (SelectedParameters.Count > 0)
            {
                string title = "";
                if (SelectedParameters.Count == 1)
                {
                    // With one parameter selected, the title uses its display name. With three
                    // selected, the multiple-selection title gets the count 3.
                    title = string.Format(SIMULTAN.Lang.CM_PROP_PARAMETER_TITLE_SINGLE, SelectedParameters.First().Parameter.NameTaxonomyEntry.GetDisplayName());
                }

                else if (SelectedParameters.Count > 1)
                {
                    title = string.Format(SIMULTAN.Lang.CM_PROP_PARAMETER_TITLE_MULTIPLE, SelectedParameters.Count);
                }


                // Select is deferred, so the property view models are created when the group
                // enumerates the sequence. Parameter types without a matching branch yield null.
                PropertyItemsGroup propertyItemsGroup = new PropertyItemsGroup(title, "parametergroup", SelectedParameters.Select(x => PropertyVMFromParameter(x.Parameter)));
                PropertyGroups = new List<PropertyItemsGroup>() { propertyItemsGroup };
            }
            else
            {
                // An empty selection clears the property editor.
                PropertyGroups = null;
            }
        }

        /// <summary>
        /// Creats a property editor viewmodel of the given parameter
        /// </summary>
        /// <param name="parameter">Parameter that is represented by the returned viewmodel</param>
        /// <returns>Propertyeditor viewmodel for the given parameter</returns>
        private object PropertyVMFromParameter(SimBaseParameter parameter)
        {
            // Each supported parameter type gets its own property view model. The descriptor
            // factory is the same for all of them.
            if (parameter is SimDoubleParameter par)
            {
                return new PropertyEditorTypeDescriptor<DoubleParameterPropertyVM>(new DoubleParameterPropertyVM(par, false, this.mainWindowVM, this.usersManager), (prop, val) =>
                {
                    return new ParameterPropertyDescriptor(prop, val, this.usersManager);
                });
            }
            else if (parameter is SimIntegerParameter intPar)
            {
                return new PropertyEditorTypeDescriptor<DoubleParameterPropertyVM>(new IntegerParameterPropertyVM(intPar, false, this.mainWindowVM, this.usersManager), (prop, val) =>
                {
                    return new ParameterPropertyDescriptor(prop, val, this.usersManager);
                });
            }
            else if (parameter is SimStringParameter strPar)
            {
                return new PropertyEditorTypeDescriptor<DoubleParameterPropertyVM>(new StringParameterPropertyVM(strPar, false, this.mainWindowVM, this.usersManager), (prop, val) =>
                {
                    return new ParameterPropertyDescriptor(prop, val, this.usersManager);
                });
            }
            else if (parameter is SimBoolParameter boolPar)
            {
                return new PropertyEditorTypeDescriptor<DoubleParameterPropertyVM>(new BoolParameterPropertyVM(boolPar, false, this.mainWindowVM, this.usersManager), (prop, val) =>
                {
                    return new ParameterPropertyDescriptor(prop, val, this.usersManager);
                });
            }
            else if (parameter is SimEnumParameter enumPar)
            {
                return new PropertyEditorTypeDescriptor<DoubleParameterPropertyVM>(new EnumParameterPropertyVM(enumPar, false, this.mainWindowVM, this.usersManager), (prop, val) =>
                {
                    return new ParameterPropertyDescriptor(prop, val, this.usersManager);
                });
            }
            else
                return null;
        }
        #endregion

        #region Drag Drop
        /// <summary>
        /// Checks if something has been selected and can be dragged into the site planner
        /// </summary>
        /// <returns></returns>
        public bool CanDrag()
        {
            return SelectedParameters.Count > 0;
        }

        #endregion

        #region Import/Export

        /// <summary>
        /// Automatically imports a parameter list
        /// </summary>
        private void OnImportCommand()
        {
            try
            {
                var dialog = new OpenFileDialog { Filter = "dxf files|*.padxf| All files(*.*) | *.*" };
                if (dialog.ShowDialog() == true)
                {
                    // A file that is gone by the time it is read is skipped without a message.
                    if (System.IO.File.Exists(dialog.FileName))
                    {
                        // Reads CurrentProject, so the command is enabled only while HasProject is
                        // true.
                        DXFParserInfo info = new DXFParserInfo(mainWindowVM.CurrentProject.GlobalID, mainWindowVM.ProjectData);
                        // Any parameters this read adds to the parameter record reach the list
                        // through ParameterRecord_CollectionChanged, not here.
                        ParameterDxfIO.Read(new System.IO.FileInfo(dialog.FileName), info);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, from the dialog or from parsing, ends in a message. Nothing is
                // rethrown.
                this.ServiceProvider.GetService<IMessageService>().ShowMessage(string.Format(SIMULTAN.Lang.CM_PARAMLIST_DXFLOADFAILED, ex.Message)
                                                                 , SIMULTAN.Lang.CM_PARAMLIST_DXFLOADFAILED_TITLE);
            }
        }

        /// <summary>
        /// Automatically exports the parameter list
        /// </summary>
        private void OnExportCommand()
        {
            try
            {
                var dialog = new SaveFileDialog() { OverwritePrompt = true, FileName = "ParameterRecord", DefaultExt = ".padxf", Filter = "dxf files|*.padxf" };
                bool? res = dialog.ShowDialog();

                List<SimBaseParameter> parametersToExport = new List<SimBaseParameter>();

                // The selected parameters are collected, or all listed ones when none is selected.
                // The list is built before the dialog result is checked.
                if (SelectedParameters.Count > 0)
                    SelectedParameters.ForEach(p => parametersToExport.Add(p.Parameter));
                else
                    Parameters.ToList().ForEach(p => parametersToExport.Add(p.Parameter));

                // ShowDialog returns false or null on cancel, and then nothing is written.
                if (res.HasValue && res.Value == true)
                {
                    ParameterDxfIO.Write(new System.IO.FileInfo(dialog.FileName), this.mainWindowVM.ProjectData, parametersToExport);
                }
            }
            catch (Exception ex)
            {
                this.ServiceProvider.GetService<IMessageService>().ShowMessage(string.Format(SIMULTAN.Lang.CM_PARAMLIST_DXFEXPORTFAILED, ex.Message)
                                                                 , SIMULTAN.Lang.CM_PARAMLIST_DXFEXPORTFAILED_TITLE);
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Adds a new double parameter
        /// </summary>
        private void OnAddDoubleCommand()
        {
            // A new parameter named "Parameter" with value 0.0 and all operations allowed.
            var new_par = new SimDoubleParameter("Parameter", "", 0.0, SimParameterOperations.All);

            // The lookup below relies on the record's Add notification having already created the
            // list item through ParameterRecord_CollectionChanged. If no item is found, nothing is
            // selected or put into edit mode.
            parameterFactory.ParameterRecord.Add(new_par);

            var param = Parameters.FirstOrDefault(p => p.Parameter == new_par);
            if (param != null)
            {
                param.IsSelected = true;
                param.IsEditing = true;
            }
        }

        /// <summary>
        /// Removes the selected Parameters
        /// </summary>
        private void OnRemoveCommand()
        {
            // Iterates a copy, so removals that update the selection do not disturb the loop.
            foreach (var par in SelectedParameters.ToList())
            {
                par.Remove();
            }
        }

        /// <summary>
        /// Duplicates the selected parameters
        /// </summary>
        private void OnDuplicateCommand()
        {
            // Iterates a copy, because the record's Add handler deselects all selected items for
            // each duplicate that is added.
            foreach (var par in SelectedParameters.ToList())
            {
                par.Duplicate();
            }
        }

        /// <summary>
        /// Edits the selected parameter as a new one is edited: its name in the list, its value in the property editor
        /// that shows the selection
        /// </summary>
        private void OnEditCommand()
        {
            var param = SelectedParameters.FirstOrDefault();
            if (param != null)
                param.IsEditing = true;
        }

        /// <summary>
        /// Shows the reserved parameters dialog
        /// </summary>
        private void OnShowReservedParametersCommand()
        {
            ReservedParametersDialog dialog = new ReservedParametersDialog();
            ReservedParametersDialogVM vm = new ReservedParametersDialogVM(ServiceProvider);
            dialog.DataContext = vm;
            // The owner comes from the service provider so the dialog stays modal over that
            // window.
            dialog.Owner = this.ServiceProvider.GetService<System.Windows.Window>();
            dialog.ShowWindowDialog();
        }
        #endregion

    }
}
