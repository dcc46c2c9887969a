/*
 * Keeps a dockable, grouped list of value fields in step with a multi-value collection and offers
 * commands to create, remove, duplicate, import and export those fields. The constructor
 * subscribes to the collection's change events, and ValueRecord_CollectionChanged mirrors every
 * add or remove into Groups, which holds one group per MVType. Selection made in the item view
 * models is gathered by OnSelectionChanged, which rebuilds SelectedValueFields, updates
 * HasSelectedItems and re-queries the commands that depend on the selection. Most command handlers
 * change only the collection and rely on its Add notification to create the list item, then look
 * that item up again to select it.
 */
using SIMULTAN;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Exceptions;
using SIMULTAN.Serializer.CSV;
using SIMULTAN.Serializer.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ComponentBuilder.Util;
using ComponentBuilder.ViewNEW;
using GeometryViewer;
using System.Windows.Controls;
using ComponentBuilder.ViewNEW.MainWindowContent;
using Microsoft.Win32;
using SIMULTAN.Excel;
using SIMULTAN.Serializer;
using System.Text.RegularExpressions;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// Value fields are shown in groups keyed by MVType, and each group holds item view models that
    /// wrap one SimMultiValue. The commands are gated either on an open project or on the current
    /// selection.
    /// </summary>
    [ContextRibbonGroup("PART_Contextual_ValueFields")]
    public class ValueFieldListVM : BaseDockWidgetVM
    {
        /// <summary>
        /// Underlying collection mirrored by Groups; its CollectionChanged event is the only path
        /// by which items are added to or removed from the list.
        /// </summary>
        private SimMultiValueCollection valueFieldManager;
        private MainWindowVM mainWindowVM;
        /// <summary>
        /// Backing field for HasSelectedItems, set only by OnSelectionChanged.
        /// </summary>
        private bool hasSelectedItems = false;
        private Regex highlightRegex;

        /// <summary>
        /// Holds one group per MVType that currently has at least one field. AddItem creates a
        /// group on first use, and the Remove branch of ValueRecord_CollectionChanged drops a group
        /// once it is empty.
        /// </summary>
        public ObservableCollection<ValueFieldListGroupVM> Groups { get; private set; }
        /// <summary>
        /// Default view over Groups, sorted by the localized type name and filtered through
        /// ViewFilter; Filter calls Refresh on it to re-run the predicate.
        /// </summary>
        public ICollectionView GroupsView { get; private set; }

        // true if there is an active project
        public bool HasProject => mainWindowVM.IsProjectOpen;
        public MainWindowVM MainWindowVM => mainWindowVM;

        /// <summary>
        /// Raised last in OnSelectionChanged, after SelectedValueFields and the command states are
        /// already up to date.
        /// </summary>
        public event EventHandler SelectionChanged;
        /// <summary>
        /// Every set re-queries CanExecute of RemoveCommand and DuplicateCommand, because both are
        /// gated on this flag.
        /// </summary>
        public bool HasSelectedItems 
        {
            get { return hasSelectedItems; } 
            set { hasSelectedItems = value; this.RemoveCommand.RaiseExecuteChanged(); this.DuplicateCommand.RaiseExecuteChanged(); }
        }
        /// <summary>
        /// Rebuilt from scratch on each OnSelectionChanged and contains only the value field items
        /// from the selection, not any other entries.
        /// </summary>
        public List<ValueFieldListValueFieldVM> SelectedValueFields { get; private set; } = new List<ValueFieldListValueFieldVM>();
        public SimMultiValueCollection ValueFieldManager { get => valueFieldManager; }

        /// <summary>
        /// Read by ViewFilter on every refresh; when null, no regex filter is built and null is
        /// passed to the groups.
        /// </summary>
        public Regex FilterRegex { get; set; }
        /// <summary>
        /// Raises a property change so bound views can re-apply highlighting without a full filter
        /// refresh.
        /// </summary>
        public Regex HighlightRegex { get => highlightRegex; set { highlightRegex = value; NotifyPropertyChanged(nameof(HighlightRegex)); } }


        #region Commands

        /// <summary>
        /// Command for creating a new 3D value field
        /// </summary>
        public LCommand NewField3DCommand { get; private set; }
        /// <summary>
        /// Command for creating a new value function
        /// </summary>
        public LCommand NewFunctionFieldCommand { get; private set; }
        /// <summary>
        /// Command for creating a new big table
        /// </summary>
        public LCommand NewBigTableCommand { get; private set; }
        /// <summary>
        /// Command for removing value fields
        /// </summary>
        public LCommand RemoveCommand { get; private set; }
        /// <summary>
        /// Command for removing unused value fields
        /// </summary>
        public LCommand RemoveUnusedCommand { get; private set; }
        /// <summary>
        /// Command for duplicating value fields
        /// </summary>
        public LCommand DuplicateCommand { get; private set; }
        /// <summary>
        /// Command for import Excel
        /// </summary>
        public LCommand ImportExcelCommand { get; private set; }
        /// <summary>
        /// Command for import Excel
        /// </summary>
        public LCommand ImportExcelWithRowNamesCommand { get; private set; }
        /// <summary>
        /// Command for import from CSV
        /// </summary>
        public LCommand ImportFromCSVCommand { get; private set; }
        /// <summary>
        /// Enabled only when exactly one value field is selected and it is a big table; re-queried
        /// from OnSelectionChanged.
        /// </summary>
        public LCommand ExportToCSVCommand { get; private set; }
        public LCommand ImportLibraryCommand { get; private set; }
        /// <summary>
        /// Enabled while at least one field is selected; re-queried from OnSelectionChanged and not
        /// on project change.
        /// </summary>
        public LCommand ExportLibraryCommand { get; private set; }

        #endregion

        /// <summary>
        /// Groups starts empty here. List items are created only by AddItem, in response to Add
        /// notifications from the collection after this subscription.
        /// </summary>
        public ValueFieldListVM(SimMultiValueCollection multiValueCollection, MainWindowVM mainWindowVM, SIMULTAN.Utils.IServicesProvider serviceProvider) : base("ValueFieldList", serviceProvider)
        {
            this.SupportsReopen = true;
            this.Title = Lang.CM_VALUEFIELD_TITLE;

            this.valueFieldManager = multiValueCollection;
            this.valueFieldManager.CollectionChanged += ValueRecord_CollectionChanged;
            this.Groups = new ObservableCollection<ValueFieldListGroupVM>();

            this.mainWindowVM = mainWindowVM;
            this.mainWindowVM.ProjectChanged += MainWindowVM_ProjectChanged;

            // Collection initialization
            this.Groups = new ObservableCollection<ValueFieldListGroupVM>();
            // The default view is taken as a ListCollectionView so that sorting and the filter
            // predicate can be set on it.
            this.GroupsView = System.Windows.Data.CollectionViewSource.GetDefaultView(this.Groups) as ListCollectionView;
            // Sorting on TypeLocalizedNaming orders the groups by the displayed, localized type
            // name rather than by the enum value.
            this.GroupsView.SortDescriptions.Add(new System.ComponentModel.SortDescription(nameof(ValueFieldListGroupVM.TypeLocalizedNaming), ListSortDirection.Ascending));
            // hide items that don't fit the filter
            this.GroupsView.Filter = ViewFilter;

            ///
            /// Commands
            /// 
            this.NewField3DCommand = new LCommand((x) => OnNewField3DCommand(), (x) => HasProject);
            // Creation and import commands read HasProject, so MainWindowVM_ProjectChanged must
            // re-query them whenever a project opens or closes.
            this.NewFunctionFieldCommand = new LCommand((x) => OnNewFunctionFieldCommand(), (x) => HasProject);
            this.NewBigTableCommand = new LCommand((x) => OnNewBigTableCommand(), (x) => HasProject);
            // Remove and Duplicate depend on the selection and are re-queried by the
            // HasSelectedItems setter.
            this.RemoveCommand = new LCommand((x) => OnRemoveCommand(), (x) => HasSelectedItems);
            this.RemoveUnusedCommand = new LCommand((x) => OnRemoveUnusedCommand(), (x) => HasProject);
            this.DuplicateCommand = new LCommand((x) => OnDuplicateCommand(), (x) => HasSelectedItems);
            this.ImportExcelCommand = new LCommand((x) => ImportExcel(false), (x) => HasProject);
            this.ImportExcelWithRowNamesCommand = new LCommand((x) => ImportExcel(true), (x) => HasProject);
            this.ImportFromCSVCommand = new LCommand((x) => OnImportFromCSVCommand(), (x) => HasProject);
            // CSV export depends on the selected items and is re-queried by OnSelectionChanged.
            this.ExportToCSVCommand = new LCommand((x) => OnExportToCSVCommand(), (x) => OnExportToCSVCommand_CanExecute());
            this.ExportLibraryCommand = new LCommand((x) => OnExportLibraryCommand(), (x) => OnExportLibraryCommand_CanExecute());
            this.ImportLibraryCommand = new LCommand((x) => OnImportLibraryCommand(), (x) => OnImportLibraryCommand_CanExecute());
        }

        #region OnEventMethods

        /// <summary>
        /// Notifies bindings of HasProject and re-queries each command whose CanExecute reads it.
        /// The export commands are left out because they depend on the selection rather than on the
        /// project.
        /// </summary>
        private void MainWindowVM_ProjectChanged(object sender, EventArgs e)
        {
            this.NotifyPropertyChanged(nameof(HasProject));
            this.NewField3DCommand.RaiseExecuteChanged();
            this.NewFunctionFieldCommand.RaiseExecuteChanged();
            this.NewBigTableCommand.RaiseExecuteChanged();
            this.RemoveUnusedCommand.RaiseExecuteChanged();
            this.ImportExcelCommand.RaiseExecuteChanged();
            this.ImportExcelWithRowNamesCommand.RaiseExecuteChanged();
            this.ImportFromCSVCommand.RaiseExecuteChanged();
            this.ImportLibraryCommand.RaiseExecuteChanged();
        }

        /// <summary>
        /// Add creates an item for each new field. Remove finds the group by the field's MVType,
        /// removes the item wrapping that field and drops the group once it is empty. Reset clears
        /// all groups. Replace and Move change nothing.
        /// </summary>
        private void ValueRecord_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    // Each new item is cast directly to SimMultiValue, so an item of another type
                    // throws InvalidCastException here, unlike the pattern match used in the
                    // Remove branch.
                    foreach (var item in e.NewItems)
                        AddItem((SimMultiValue)item);
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        if (item is SimMultiValue mv)
                        {
                            // Groups are matched by MVType, the same key AddItem uses, so a field
                            // is always looked up in the group it was added to.
                            var group = this.Groups.FirstOrDefault(x => x.Type == mv.MVType);
                            if (group != null)
                            {
                                group.Fields.RemoveWhere((x) => x.Field == mv);
                                // if the group no longer has fields, remove it
                                if (group.Fields.Count == 0)
                                {
                                    this.Groups.Remove(group);
                                }
                            }
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    // Every group and item is discarded; nothing is re-added from the collection
                    // in this branch.
                    this.Groups.Clear();
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    break;
                default:
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Adds an item to the collection
        /// </summary>
        private ValueFieldListValueFieldVM AddItem(SimMultiValue field)
        {
            ValueFieldListGroupVM group = this.Groups.FirstOrDefault(x => x.Type == field.MVType);

            //create group, if necessary
            if (group == null)
            {
                group = new ValueFieldListGroupVM(field.MVType);
                this.Groups.Add(group);
            }

            var created = new ValueFieldListValueFieldVM(field, this, this.ServiceProvider);
            group.Fields.Add(created);
            return created;
        }

        /// <summary>
        /// Collects the selected entries of every group into a single list, then keeps only the
        /// value field items for SelectedValueFields. HasSelectedItems counts every collected
        /// entry, not only the value field items.
        /// </summary>
        public void OnSelectionChanged()
        {
            List<BaseValueFieldListVM> selection = new List<BaseValueFieldListVM>();
            this.Groups.ForEach(x => x.GetSelectedItems(selection));

            // Cleared before refilling, so items that are no longer selected drop out of the list.
            this.SelectedValueFields.Clear();

            foreach (var item in selection)
            {
                if (item is ValueFieldListValueFieldVM vf)
                {
                    ValueFieldListValueFieldVM field = item as ValueFieldListValueFieldVM;
                    this.SelectedValueFields.Add(field);
                }
            }

            this.HasSelectedItems = selection.Count > 0;

            // Both export commands read SelectedValueFields, so they are re-queried only after the
            // list has been rebuilt.
            this.ExportLibraryCommand.RaiseExecuteChanged();
            this.ExportToCSVCommand.RaiseExecuteChanged();
            this.SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Selects the specific value field in the UI
        /// </summary>
        public void Select(SimMultiValue valueField, bool deselectOthers = false)
        {
            // Looks up the group by type and then the item by field reference; if either is
            // missing, nothing happens. Otherwise the group is expanded first so the item can be
            // scrolled into view before it is selected.
            var group = this.Groups.FirstOrDefault(x => x.Type == valueField.MVType);

            if (group != null)
            {
                var field = group.Fields.FirstOrDefault(x => x.Field == valueField);

                if (field != null)
                {
                    group.IsExpanded = true;
                    field.BringIntoView();
                    field.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Deselects all selected value fields
        /// </summary>
        public void DeselectAll()
        {
            // Iterates over a snapshot, because deselecting can lead to OnSelectionChanged
            // rebuilding SelectedValueFields while the loop is still running.
            foreach (var item in this.SelectedValueFields.ToList())
            {
                item.IsSelected = false;
            }
        }

        /// <summary>
        /// Filter the value fields
        /// </summary>
        public void Filter(Regex filterText, Regex highlightRegex)
        {
            // Both values are stored before Refresh, since Refresh re-runs ViewFilter, which reads
            // them for every group.
            this.FilterRegex = filterText;
            this.HighlightRegex = highlightRegex;

            this.GroupsView.Refresh();
        }

        /// <summary>
        /// Objects that are not groups are hidden. A fresh ValueFieldRegexFilter is built on each
        /// call from FilterRegex, and the group's own Filter decides its visibility and applies the
        /// highlight.
        /// </summary>
        private bool ViewFilter(object obj)
        {
            ValueFieldListGroupVM group = obj as ValueFieldListGroupVM;

            ValueFieldRegexFilter filter = null;
            if (this.FilterRegex != null)
                filter = new ValueFieldRegexFilter(this.FilterRegex);

            return group != null && group.Filter(filter, this.HighlightRegex);
        }
        #region Command Callbacks

        /// <summary>
        /// Tries the localized name format with 0, 1, 2 and so on until the name is unused; if the
        /// names for 0 and 1 exist, the new field gets the name for 2. The new field is then added,
        /// found again in its group, selected, and opened in an editor.
        /// </summary>
        private void OnNewField3DCommand()
        {
            int i = 0;
            string freeName = String.Format(Lang.CM_MV_NEW_MVT_NAME_FORMAT, i);

            while (this.valueFieldManager.Any(x => x.Name == freeName))
            {
                i++;
                freeName = String.Format(Lang.CM_MV_NEW_MVT_NAME_FORMAT, i);
            }

            // X {0,1}, Y {0,1} and Z {0} give 2 × 2 × 1 = 4 cells, which matches the four zero
            // data values.
            var valueField = new SimMultiValueField3D(freeName, new List<double>() { 0, 1 }, Lang.CM_MV_NEW_MVT_UNIT_X, new List<double>() { 0, 1 }, Lang.CM_MV_NEW_MVT_UNIT_Y, new List<double>() { 0 }, Lang.CM_MV_NEW_MVT_UNIT_Z, new List<double>() { 0, 0, 0, 0 }, false);
            // The item lookup below depends on ValueRecord_CollectionChanged having created the
            // item on this Add; if it is not found, the field is neither selected nor edited.
            this.valueFieldManager.Add(valueField);

            var group = this.Groups.FirstOrDefault(x => x.Type == valueField.MVType);
            if (group != null)
            {
                group.IsExpanded = true;
                var field = group.Fields.FirstOrDefault(x => x.Field == valueField) as ValueFieldListValueFieldVM;
                if (field != null)
                {
                    field.IsSelected = true;
                    var editor = field.StartEdit();
                    // Focusing the name is deferred to ApplicationIdle so it runs after pending
                    // dispatcher work, such as layout of the new editor, has been processed.
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                    {
                        editor.FocusName();
                    }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                }
            }
        }

        /// <summary>
        /// Uses the same free-name search, add, select and edit sequence as OnNewField3DCommand.
        /// The new function field spans the rectangle (0,0)–(1,1), has a single Z value of 0 and
        /// starts with no graphs.
        /// </summary>
        private void OnNewFunctionFieldCommand()
        {
            int i = 0;
            string freeName = String.Format(Lang.CM_MV_NEW_MVF_NAME_FORMAT, i);

            while (this.valueFieldManager.Any(x => x.Name == freeName))
            {
                i++;
                freeName = String.Format(Lang.CM_MV_NEW_MVF_NAME_FORMAT, i);
            }

            var valueField = new SimMultiValueFunction(freeName, Lang.CM_MV_NEW_MVF_UNIT_X, Lang.CM_MV_NEW_MVF_UNIT_Y, Lang.CM_MV_NEW_MVF_UNIT_Z, new SIMULTAN.Data.SimMath.SimRect(new SIMULTAN.Data.SimMath.SimPoint(0, 0), new SIMULTAN.Data.SimMath.SimPoint(1, 1)), new List<double>() { 0 }, new List<SimMultiValueFunctionGraph>());
            this.valueFieldManager.Add(valueField);

            var group = this.Groups.FirstOrDefault(x => x.Type == valueField.MVType);
            if (group != null)
            {
                group.IsExpanded = true;
                var field = group.Fields.FirstOrDefault(x => x.Field == valueField) as ValueFieldListValueFieldVM;
                if (field != null)
                {
                    field.IsSelected = true;
                    var editor = field.StartEdit();
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                    {
                        editor.FocusName();
                    }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                }
            }
        }

        /// <summary>
        /// Uses the same free-name search, add, select and edit sequence as OnNewField3DCommand.
        /// The new big table has one column header, one row header and a 1 × 1 data grid holding 0.
        /// </summary>
        private void OnNewBigTableCommand()
        {
            int i = 0;
            string freeName = String.Format(Lang.CM_MV_NEW_MVBT_NAME_FORMAT, i);

            while (this.valueFieldManager.Any(x => x.Name == freeName))
            {
                i++;
                freeName = String.Format(Lang.CM_MV_NEW_MVBT_NAME_FORMAT, i);
            }

            var valueField = new SimMultiValueBigTable(freeName, Lang.CM_MV_NEW_MVBT_UNIT_X, Lang.CM_MV_NEW_MVBT_UNIT_Y, new List<SimMultiValueBigTableHeader>() { new SimMultiValueBigTableHeader(String.Format(Lang.CM_MV_NEW_MVBT_COLUMN_HEADER_FORMAT, 1), Lang.CM_MBT_NEW_COLUMN_UNIT) }, new List<SimMultiValueBigTableHeader>() { new SimMultiValueBigTableHeader(String.Format(Lang.CM_MV_NEW_MVBT_ROW_HEADER_FORMAT, 1), Lang.CM_MBT_NEW_ROW_UNIT) }, new List<List<double>>() { new List<double>() { 0 } }, true);
            this.valueFieldManager.Add(valueField);

            var group = this.Groups.FirstOrDefault(x => x.Type == valueField.MVType);
            if (group != null)
            {
                group.IsExpanded = true;
                var field = group.Fields.FirstOrDefault(x => x.Field == valueField) as ValueFieldListValueFieldVM;
                if (field != null)
                {
                    field.IsSelected = true;
                    var editor = field.StartEdit();
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                    {
                        editor.FocusName();
                    }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                }
            }
        }

        private void OnRemoveCommand()
        {
            // ToList takes a snapshot, because each Remove fires the collection event, which edits
            // group Fields and Groups while the lazy query would still be enumerating them.
            foreach (var vf in this.Groups.SelectMany(x => x.Fields.Where(f => f.IsSelected)).Select(x => x.Field).ToList())
            {
                this.valueFieldManager.Remove(vf);
            }
        }

        /// <summary>
        /// Passes the project's components and the selected fields to RemoveUnused, which decides
        /// which fields are removed. The command is gated on an open project, not on the selection,
        /// so the pool can be empty.
        /// </summary>
        private void OnRemoveUnusedCommand()
        {
            List<SimMultiValue> valueFieldPool = this.Groups.SelectMany(x => x.Fields.Where(f => f.IsSelected)).Select(x => x.Field).ToList();
            this.valueFieldManager.RemoveUnused(this.mainWindowVM.CurrentProject.AllProjectDataManagers.Components, valueFieldPool);
        }

        private void OnDuplicateCommand()
        {
            // A snapshot is taken because duplicating can add fields to the collection and so
            // change the groups being enumerated.
            foreach (var vf in this.Groups.SelectMany(x => x.Fields.Where(f => f.IsSelected)).Select(x => x.Field).ToList())
            {
                ComponentBuilder.Util.MultiValueUtils.DuplicateValueField(vf);
            }
        }

        /// <summary>
        /// Command to import Excel
        /// </summary>
        private void ImportExcel(bool hasRowNames)
        {
            // Does nothing if no open-file service is registered or if the dialog is cancelled.
            // The hasRowNames argument chooses which importer method is called, and both import
            // into ValueFieldManager with default unit texts.
            var service = this.ServiceProvider.GetService<IOpenFileService>();
            if (service != null)
            {
                var fileInfo = service.OpenFile(Lang.CM_MV_EXCEL_DIALOG_TITLE, Lang.CM_MV_EXCEL_DIALOG_FILTER);
                if (fileInfo != null)
                {
                    try
                    {
                        var cpExcelCollectionImport = new ExcelStandardImporter();
                        // Only one sheet is read
                        if (hasRowNames)
                        {
                            cpExcelCollectionImport.ImportBigTableWNamesFromFile(fileInfo, this.ValueFieldManager, Lang.CM_MV_DEFAULT_UNIT, Lang.CM_MV_DEFAULT_UNIT, Lang.CM_MV_DEFAULT_UNIT, 0);
                        } else { 
                            cpExcelCollectionImport.ImportBigTableFromFile(fileInfo, this.ValueFieldManager, Lang.CM_MV_DEFAULT_UNIT, Lang.CM_MV_DEFAULT_UNIT, Lang.CM_MBT_DEFAULT_ROW_FORMAT, Lang.CM_MV_DEFAULT_UNIT, 0); 
                        }
                    }
                    catch (FileInUseException)
                    {
                        // A file held open elsewhere gets its own message. Any other exception is
                        // written to a file whose path is shown to the user.
                        ServiceProvider.GetService<IMessageService>()?.ShowMessage(Lang.CM_MV_EXCEL_IN_USE, Lang.CM_MV_EXCEL_IN_USE_TITLE, MessageType.Error);
                    }
                    catch (Exception e)
                    {
                        FileInfo fileError = ExceptionToFileWriter.Write(e);
                        ServiceProvider.GetService<IMessageService>()?.ShowMessage(String.Format(Lang.CM_MV_EXCEL_IMPORT_FAILED, fileError.FullName), Lang.CM_MV_EXCEL_IMPORT_FAILED_TITLE, MessageType.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Exports a BigTable value field to a CSV file
        /// </summary>
        private void OnExportToCSVCommand()
        {
            // File
            var saveFileService = this.ServiceProvider.GetService<ISaveFileService>();
            // Uses the first selected field's name as the suggested file name. CanExecute allows
            // this command only when exactly one big table is selected.
            FileInfo fileInfo = saveFileService?.SaveFile(Lang.CM_MV_EXPORT_CSV, Lang.SIM_FILTER_CSV_FILES + "|" + Lang.SIM_FILTER_ALL_FILES, this.SelectedValueFields.FirstOrDefault().Name);


            // CSV Export settings
            bool? result;
            // Nothing is exported if no save service exists or if the file dialog is cancelled.
            if (fileInfo != null)
            {
                // Show Ui for export settings
                var c = new CSVExpImpSettingsDialogVM(title: Lang.CM_VALUEFIELDS_CSV_EXPORTDIALOG_TITLE);
                c.FileName = fileInfo.Name;
                c.FilePath = fileInfo.FullName;

                ExportCSVDialog settingsDialog = new ExportCSVDialog()
                {
                    DataContext = c
                };
                settingsDialog.ShowWindowDialog();
                var settingsVM = settingsDialog.DataContext as CSVExpImpSettingsDialogVM;
                result = settingsDialog.WindowDialogResult;

                // Only an explicit false cancels; a null dialog result still continues to the
                // export.
                if (result == false)
                {
                    return;
                }

                // Set defaults if values are not set.
                if((settingsVM.Delimiter is null) | (settingsVM.Delimiter == ""))
                {
                    // A null or empty delimiter falls back to a comma, and the user is told which
                    // value was used.
                    settingsVM.Delimiter = ",";
                    this.ServiceProvider.GetService<IMessageService>()?.ShowMessage(string.Format(Lang.CM_VALUEFIELDS_CSV_DELIMITER_ISMISSING, settingsVM.Delimiter), Lang.CM_WARNING, MessageType.Warning);
                }
                if ((settingsVM.DecimalSeparator is null) | (settingsVM.DecimalSeparator == ""))
                {
                    // A missing decimal separator falls back to the invariant culture's currency
                    // decimal separator, which is ".", and the user is warned.
                    settingsVM.DecimalSeparator = CultureInfo.InvariantCulture.NumberFormat.CurrencyDecimalSeparator;
                    this.ServiceProvider.GetService<IMessageService>()?.ShowMessage(string.Format(Lang.CM_VALUEFIELDS_CSV_DECIMALSEP_ISMISSING, settingsVM.DecimalSeparator), Lang.CM_WARNING, MessageType.Warning);
                }
                if (settingsVM.Delimiter == settingsVM.DecimalSeparator)
                {
                    // An identical delimiter and decimal separator only triggers a warning; the
                    // export still runs with those settings.
                    this.ServiceProvider.GetService<IMessageService>()?.ShowMessage(Lang.CM_VALUEFIELDS_CSV_DECIMALDELIMITER_ISSAME, Lang.CM_WARNING, MessageType.Warning);
                }

                // Export
                try
                {
                    // Exports the single selected big table using the dialog's header and unit
                    // flags. Any failure is logged to a file and reported with the exception
                    // message and the log path.
                    SIMULTAN.Serializer.CSV.BigTableToCSVExporter.ExportToCSV(this.SelectedValueFields.FirstOrDefault().Field as SimMultiValueBigTable, fileInfo.FullName, settingsVM.Delimiter, settingsVM.DecimalSeparator, "", settingsVM.ColumnHeaders, settingsVM.RowHeaders, settingsVM.ColumnUnits, settingsVM.RowUnits);
                }
                catch (Exception exc)
                {
                    var errFile = ExceptionToFileWriter.Write(exc);
                    this.ServiceProvider.GetService<IMessageService>()?.ShowMessage(
                        String.Format(Lang.CM_TABLECSVEXPORT_FAILED, exc.Message, errFile.FullName), Lang.CM_TABLECSVEXPORT_FAILED_TITLE, MessageType.Error);
                }

            }
        }

        /// <summary>
        /// True only when exactly one field is selected and that field is a SimMultiValueBigTable.
        /// </summary>
        private bool OnExportToCSVCommand_CanExecute()
        {
            if (this.HasSelectedItems && this.SelectedValueFields.Count == 1 && this.SelectedValueFields.FirstOrDefault().Field is SimMultiValueBigTable)
            {
                return true;
            }
            else { return false; }
        }

        /// <summary>
        /// Called when the command to import a table from CSV is called
        /// </summary>
        private void OnImportFromCSVCommand()
        {
            // Lets the user choose a CSV file, edit the import settings in a dialog, and import
            // the file as a new big table. The new table is then expanded, selected and scrolled
            // into view.
            var openFileService = this.ServiceProvider.GetService<IOpenFileService>();

            var importFile = openFileService?.OpenFile(Lang.CM_VALUEFIELDS_CSVIMPORT_TITLE, Lang.SIM_FILTER_CSV_FILES + "|" + Lang.SIM_FILTER_ALL_FILES);
            if (importFile != null)
            {
                // Show Ui for import settings
                var c = new CSVExpImpSettingsDialogVM(title: Lang.CM_VALUEFIELDS_CSVIMPORT);
                c.FilePath = importFile.FullName;
                // The default table name is the file name without its extension, and the user can
                // change it in the dialog.
                c.FileName = Path.GetFileNameWithoutExtension(importFile.FullName);

                var importDialog = new ImportCSVDialog()
                {
                    DataContext = c,
                    Owner = MainWindowVM.Window,
                };
                importDialog.ShowWindowDialog();
                // As with export, only an explicit false result cancels the import.
                if (importDialog.WindowDialogResult == false)
                {
                    return;
                }

                var settingsVM = importDialog.DataContext as CSVExpImpSettingsDialogVM;

                SimMultiValueBigTable created = null;
                try
                {
                    // Reads the file from the path held in the settings view model, which may
                    // differ from the file first chosen, and passes default unit and header
                    // formats for rows and columns.
                    created = CSVToValueFieldImporter.Import(
                        this.ValueFieldManager,
                        new FileInfo(settingsVM.FilePath),
                        new CSVToValueFieldImporterSettings()
                        {
                            Name = settingsVM.FileName,
                            Delimiter = settingsVM.Delimiter,
                            HasColumnHeaders = settingsVM.ColumnHeaders,
                            HasColumnUnits = settingsVM.ColumnUnits,
                            HasRowHeaders = settingsVM.RowHeaders,
                            HasRowUnits = settingsVM.RowUnits,
                            DecimalSeparator = settingsVM.DecimalSeparator
                        },
                        Lang.CM_MV_DEFAULT_UNIT, Lang.CM_MV_DEFAULT_UNIT,
                        Lang.CM_MBT_NEW_ROW_FORMAT, Lang.CM_MBT_NEW_ROW_UNIT,
                        Lang.CM_MBT_NEW_COLUMN_FORMAT, Lang.CM_MBT_NEW_COLUMN_UNIT,
                        null);
                }
                catch (SIMULTAN.Serializer.CSV.CSVImportException ex)
                {
                    // The failure reason is looked up in the translation table and formatted with
                    // ReasonData, and the method returns without selecting anything. Exceptions of
                    // other types are not caught here.
                    this.ServiceProvider.GetService<IMessageService>().ShowMessage(
                        string.Format(CSVImportExceptionTranslations.Translation[ex.Reason], ex.ReasonData), Lang.CM_ERROR, MessageType.Error);
                    return;
                }

                // Highlight the table
                var group = this.Groups.Where(g => g.Fields.Any(f => f.Field.Id == created.Id)).FirstOrDefault();
                // The new table is located by Id, relying on the Add notification having already
                // created its item in a group.
                var field = group.Fields.Where(f => f.Field.Id == created.Id).FirstOrDefault();

                // deselect the elements, else the new element cannot be selected
                this.SelectedValueFields.ToList().ForEach(f => f.IsSelected = false);

                // The group is expanded before the item is selected, and both item and group are
                // scrolled into view.
                group.IsExpanded = true;
                field.IsSelected = true;
                field.BringIntoView();
                group.BringIntoView();
            }
        }

        /// <summary>
        /// Imports a multi-value library file into the current project; nothing happens if no
        /// service is registered or if the dialog is cancelled.
        /// </summary>
        private void OnImportLibraryCommand()
        {
            var service = this.ServiceProvider.GetService<IOpenFileService>();
            var importFile = service?.OpenFile(Lang.CM_IMPORT_MVLIB_TITLE, Lang.SIM_FILTER_MULTIVALUE_FILES + "|" + Lang.SIM_FILTER_ALL_FILES);

            if (importFile != null)
            {
                // The imported fields reach this list through the collection's Add notifications,
                // not through any code in this method.
                ProjectExportImport.ImportMultiValueLibrary(this.mainWindowVM.CurrentProject, importFile);
            }
        }

        private bool OnImportLibraryCommand_CanExecute()
        {
            return this.HasProject;
        }

        /// <summary>
        /// Writes only the selected fields to the chosen file, passing the project's value manager
        /// along with them.
        /// </summary>
        private void OnExportLibraryCommand()
        {
            var service = this.ServiceProvider.GetService<ISaveFileService>();
            var exportFile = service?.SaveFile(Lang.CM_EXPORT_MVLIB_TITLE, Lang.SIM_FILTER_MULTIVALUE_FILES + "|" + Lang.SIM_FILTER_ALL_FILES, Lang.CM_EXPORT_MULTIVALUE_DEFAULT_NAME);

            if (exportFile != null)
            {
                ProjectExportImport.ExportMultiValueLibrary(exportFile, this.mainWindowVM.CurrentProject.AllProjectDataManagers.ValueManager, this.SelectedValueFields.Select(x => x.Field));
            }
        }

        /// <summary>
        /// Only the selection count is checked, so this can be true without an open project; it is
        /// re-queried only from OnSelectionChanged.
        /// </summary>
        private bool OnExportLibraryCommand_CanExecute()
        {
            return this.SelectedValueFields.Count > 0;
        }
        #endregion

    }
}
