/*
 * View-model for a docked editor of one data mapping tool. It mirrors the tool's write rules
 * (Rules) and read rules (ReadRules) into two observable view-model collections and keeps them in
 * step through CollectionChanged handlers that depend on matching indices. The selection in the
 * active expander is gathered into SelectedRules or SelectedReadRules and turned into property
 * editor groups. Commands add uniquely named rules under the selected parent, remove, preview or
 * execute the tool. Event subscriptions to the tool and to the global AppSettings are made in the
 * constructor and undone in Dispose.
 */
using ComponentBuilder.Settings;
using ComponentBuilder.ViewNEW.DataMappingTools.Preview;
using ComponentBuilder.ViewNEW.DataMappingTools.PropertyEditing;
using SIMULTAN;
using SIMULTAN.Data;
using SIMULTAN.Data.Components;
using SIMULTAN.DataMapping;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.FastTreeView;
using FastTreeView = SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using static SIMULTAN.Lang;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    [ContextRibbonGroup("PART_Contextual_DataMappingEdit")]
    public class DataMappingEditorVM : BaseDockWidgetVM
    {
        /// <summary>
        /// Dispatcher of the thread that constructed the view-model, handed to
        /// ExcelToolExecuter.Execute when running against an Excel file.
        /// </summary>
        private Dispatcher CurrentDispatcher { get; }

        /// <summary>
        /// The mapping tool
        /// </summary>
        public SimDataMappingTool Tool { get; }
        /// <summary>
        /// Name of the tool
        /// </summary>
        public string Name
        {
            get { return Tool.Name; }
            // Writes only on a real change; the tool's PropertyChanged then returns through
            // Tool_PropertyChanged, which raises the notification for this property.
            set { if (Tool.Name != value) Tool.Name = value; }
        }
        /// <summary>
        /// Name of the macro for executing the tool in excel script format
        /// </summary>
        public string MacroName
        {
            get { return Tool.MacroName; }
            // Same pattern as Name: the write goes to the tool and the notification comes back
            // through propertyTranslation.
            set { if (Tool.MacroName != value) Tool.MacroName = value; }
        }

        /// <summary>
        /// Starts at 0, so the write expander is the active one until the view sets otherwise.
        /// </summary>
        private int selectedExpanderIndex;
        /// <summary>
        /// Index of the currently activated expander
        /// 0: Write Expander
        /// 1: Read Expander
        /// </summary>
        public int SelectedExpanderIndex
        {
            get { return selectedExpanderIndex; }
            set
            {
                if (selectedExpanderIndex != value)
                {
                    selectedExpanderIndex = value;
                    NotifyPropertyChanged(nameof(SelectedExpanderIndex));

                    // Rebuilds selection and property groups for the newly active side, so the
                    // property editor shows that side's rules; values other than 0 or 1 leave both
                    // selections untouched.
                    if (selectedExpanderIndex == 0)
                        OnWriteSelectionChanged(MultiSelectionChangedReason.Changed);
                    else if (selectedExpanderIndex == 1)
                        OnReadSelectionChanged(MultiSelectionChangedReason.Changed);

                    ((LCommand)RemoveCommand).RaiseExecuteChanged();
                    ((LCommand)PreviewRuleCommand).RaiseExecuteChanged();
                }
            }
        }



        /// <summary>
        /// Root mapping rules, mapped as view-models
        /// </summary>
        public ObservableCollection<MappingRuleBaseVM> MappingRules { get; }
        /// <summary>
        /// Root unmapping rules, mapped as view-models
        /// </summary>
        public ObservableCollection<MappingReadRuleVM> UnmappingRules { get; }

        /// <summary>
        /// Should excel files be overriden
        /// </summary>
        public bool OverrideExcelFiles
        {
            // Pass-through to the global settings; change notifications for these two properties
            // come from AppSettings_PropertyChanged, not from the setters.
            get { return AppSettings.Instance.OverrideExcelFiles; }
            set { AppSettings.Instance.OverrideExcelFiles = value; }
        }
        /// <summary>
        /// Should excel results be overriden
        /// </summary>
        public bool OverrideExcelResults
        {
            get { return AppSettings.Instance.OverrideExcelResults; }
            set { AppSettings.Instance.OverrideExcelResults = value; }
        }


        #region Commands

        /// <summary>
        /// Opens a dialog to add one or multiple component rules
        /// </summary>
        public ICommand AddComponentRuleCommand { get; }
        /// <summary>
        /// Opens a dialog to add one or multiple parameter rules
        /// </summary>
        public ICommand AddParameterRuleCommand { get; }
        /// <summary>
        /// Opens a dialog to add one ore multiple instance rules
        /// </summary>
        public ICommand AddInstanceRuleCommand { get; }
        /// <summary>
        /// Opens a dialog to add one ore multiple face rules
        /// </summary>
        public ICommand AddFaceRuleCommand { get; }
        /// <summary>
        /// Opens a dialog to add one ore multiple volume rules
        /// </summary>
        public ICommand AddVolumeRuleCommand { get; }

        /// <summary>
        /// Removes the selected elements from the tool
        /// </summary>
        public ICommand RemoveCommand { get; }
        /// <summary>
        /// Lets the user select a component, and populates the <see cref="DataMappingPreviewWindow"/>
        /// </summary>
        public ICommand PreviewRuleCommand { get; }

        /// <summary>
        /// Starts executing the tool, and shows dialogs afterward with warnings
        /// </summary>
        public ICommand ExecuteTableCommand { get; }
        /// <summary>
        /// Starts executing the tool on a user-selected excel file
        /// </summary>
        public ICommand ExecuteExcelCommand { get; }

        /// <summary>
        /// Adds a new read rule to the tool
        /// </summary>
        public ICommand AddReadRuleCommand { get; }


        #endregion

        #region Selection

        /// <summary>
        /// While false, the selection handlers clear their list without rescanning, so the many
        /// callbacks raised during a bulk deselect or removal each produce an empty selection; the
        /// caller restores the flag and triggers one final rebuild.
        /// </summary>
        private bool handleSelectionChanged = true;

        /// <summary>
        /// List of the currently selected write rules
        /// </summary>
        public List<MappingRuleBaseVM> SelectedRules { get; } = new List<MappingRuleBaseVM>();

        /// <summary>
        /// Called when the selection changes in the currently active write drawer
        /// </summary>
        /// <param name="reason"></param>
        public void OnWriteSelectionChanged(MultiSelectionChangedReason reason)
        {
            // The list is rebuilt from scratch on every call: cleared, then filled by each root
            // view-model walking its own subtree through GetSelectedChildren.
            SelectedRules.Clear();
            if (handleSelectionChanged)
            {
                MappingRules.ForEach(x => x.GetSelectedChildren(SelectedRules));
            }

            // Rules whose GetPropertyVM returns null are skipped, so this list can be shorter than
            // SelectedRules.
            List<RulePropertyBaseVM> selectedRuleVMs = new List<RulePropertyBaseVM>();
            foreach (var rule in SelectedRules)
            {
                RulePropertyBaseVM ruleVM = rule.GetPropertyVM();
                if (ruleVM != null) selectedRuleVMs.Add(ruleVM);
            }

            List<SIMULTAN.UI.Controls.PropertyEditor.PropertyItemsGroup> propertyGroups
                = new List<SIMULTAN.UI.Controls.PropertyEditor.PropertyItemsGroup>();
            // One editable rule gives a group titled with its name, several give a group titled
            // with the count, and none leaves the list empty, which clears the property editor.
            if (selectedRuleVMs.Count == 1)
                propertyGroups.Add(new SIMULTAN.UI.Controls.PropertyEditor.PropertyItemsGroup(string.Format(CM_DMTOOLPROP_GROUP, selectedRuleVMs.First().Name), "datamappingrules", selectedRuleVMs));
            else if (selectedRuleVMs.Count > 1)
                propertyGroups.Add(new SIMULTAN.UI.Controls.PropertyEditor.PropertyItemsGroup(string.Format(CM_DMTOOLPROP_GROUP_MULTIPLE, selectedRuleVMs.Count), "datamappingrules", selectedRuleVMs));


            // A new list is assigned each time instead of modifying the previous one.
            PropertyGroups = propertyGroups;

            ((LCommand)RemoveCommand).RaiseExecuteChanged();
            ((LCommand)PreviewRuleCommand).RaiseExecuteChanged();
        }

        /// <summary>
        /// Deselects all currently selected write rules
        /// </summary>
        public void DeselectAllWrite()
        {
            handleSelectionChanged = false;
            // ToList takes a snapshot because clearing IsSelected can call back into
            // OnWriteSelectionChanged, which clears SelectedRules while it is being enumerated.
            SelectedRules.ToList().ForEach(x => x.IsSelected = false);
            handleSelectionChanged = true;

            // With the flag restored, this single call rebuilds the now empty selection and
            // refreshes the property groups and command states.
            OnWriteSelectionChanged(MultiSelectionChangedReason.Changed);
        }


        /// <summary>
        /// List of all currently selected read rules
        /// </summary>
        public List<MappingReadRuleVM> SelectedReadRules { get; } = new List<MappingReadRuleVM>();

        /// <summary>
        /// Called when the selection changes in the currently active read drawer
        /// </summary>
        /// <param name="reason"></param>
        public void OnReadSelectionChanged(MultiSelectionChangedReason reason)
        {
            SelectedReadRules.Clear();
            if (handleSelectionChanged)
            {
                // Read rules form a flat list, so only the root collection is scanned, unlike the
                // recursive walk for write rules.
                SelectedReadRules.AddRange(UnmappingRules.Where(x => x.IsSelected));
            }

            List<ReadRulePropertyVM> selectedRuleVMs = new List<ReadRulePropertyVM>();
            foreach (var rule in SelectedReadRules)
            {
                ReadRulePropertyVM ruleVM = rule.GetPropertyVM();
                if (ruleVM != null) selectedRuleVMs.Add(ruleVM);
            }

            List<SIMULTAN.UI.Controls.PropertyEditor.PropertyItemsGroup> propertyGroups
                = new List<SIMULTAN.UI.Controls.PropertyEditor.PropertyItemsGroup>();
            // The single-rule title takes no arguments, unlike the write side, which inserts the
            // rule's name.
            if (selectedRuleVMs.Count == 1)
                propertyGroups.Add(new SIMULTAN.UI.Controls.PropertyEditor.PropertyItemsGroup(string.Format(CM_DMTOOLPROP_UNMAPGROUP), "dataunmappingrules", selectedRuleVMs));
            else if (selectedRuleVMs.Count > 1)
                propertyGroups.Add(new SIMULTAN.UI.Controls.PropertyEditor.PropertyItemsGroup(string.Format(CM_DMTOOLPROP_UNMAPGROUP_MULTIPLE, selectedRuleVMs.Count), "dataunmappingrules", selectedRuleVMs));


            PropertyGroups = propertyGroups;

            ((LCommand)RemoveCommand).RaiseExecuteChanged();
            ((LCommand)PreviewRuleCommand).RaiseExecuteChanged();
        }


        /// <summary>
        /// Deselects all currently selected read rules
        /// </summary>
        public void DeselectAllRead()
        {
            handleSelectionChanged = false;
            // Snapshot for the same reason as in DeselectAllWrite: deselecting can clear
            // SelectedReadRules during enumeration.
            SelectedReadRules.ToList().ForEach(x => x.IsSelected = false);
            handleSelectionChanged = true;

            OnReadSelectionChanged(MultiSelectionChangedReason.Changed);
        }
        #endregion

        /// <summary>
        /// Creates a new <see cref="DataMappingEditorVM"/>
        /// </summary>
        /// <param name="tool">tool to show</param>
        /// <param name="serviceProvider">the service provider</param>
        public DataMappingEditorVM(SimDataMappingTool tool, IServicesProvider serviceProvider) : base("DataMappingEditor", serviceProvider)
        {
            // Dispatcher.CurrentDispatcher returns the dispatcher of the calling thread, so the
            // view-model is expected to be built on the UI thread.
            CurrentDispatcher = Dispatcher.CurrentDispatcher;
            // The window title embeds the tool name and is updated in Tool_PropertyChanged when
            // the name changes.
            Title = string.Format(CM_DMTOOL_EDIT_TITLE, tool.Name);

            //Create rule vm elements
            MappingRules = new ObservableCollection<MappingRuleBaseVM>(
                tool.Rules.Select(x => (MappingRuleBaseVM)new MappingRuleComponentVM(x, this, null, serviceProvider)));
            // Both collections are built in the same order as tool.Rules and tool.ReadRules, so
            // index N of a view-model list wraps index N of the tool list; the CollectionChanged
            // handlers rely on this alignment. Root write rules get a null parent view-model.
            UnmappingRules = new ObservableCollection<MappingReadRuleVM>(tool.ReadRules.Select(x => new MappingReadRuleVM(x, serviceProvider)));
            this.Tool = tool;
            // These three subscriptions must be removed in Dispose, or the tool keeps this
            // view-model alive and continues to update it.
            tool.PropertyChanged += Tool_PropertyChanged;
            tool.Rules.CollectionChanged += Rules_CollectionChanged;
            tool.ReadRules.CollectionChanged += ReadRules_CollectionChanged;

            #region Commands
            // Each command pairs an execute action with its CanExecute check, and every execute
            // handler checks that condition again before acting.
            AddComponentRuleCommand = new LCommand((x) => OnAddComponentRuleCommand(), (x) => OnAddComponentRuleCommand_CanExecute());
            AddParameterRuleCommand = new LCommand((x) => OnAddParameterRuleCommand(), (x) => OnAddParameterRuleCommand_CanExecute());
            AddInstanceRuleCommand = new LCommand((x) => OnAddInstanceRuleCommand(), (x) => OnAddInstanceRuleCommand_CanExecute());
            AddFaceRuleCommand = new LCommand((x) => OnAddFaceRuleCommand(), (x) => OnAddFaceRuleCommand_CanExecute());
            AddVolumeRuleCommand = new LCommand((x) => OnAddVolumeRuleCommand(), (x) => OnAddVolumeRuleCommand_CanExecute());

            RemoveCommand = new LCommand((x) => OnRemoveCommand(), (x) => OnRemoveCommand_CanExecute());
            PreviewRuleCommand = new LCommand((x) => OnPreviewRuleCommand(), (x) => OnPreviewRuleCommand_CanExecute());

            ExecuteTableCommand = new LCommand((x) => OnExecuteTableCommand(), (x) => OnExecuteTableCommand_CanExecute());
            ExecuteExcelCommand = new LCommand((x) => OnExecuteExcelCommand(), (x) => OnExecuteExcelCommand_CanExecute());

            // No CanExecute is given, so adding a read rule is always enabled.
            AddReadRuleCommand = new LCommand((x) => OnAddReadRuleCommand());
            #endregion

            // AppSettings.Instance is shared and outlives this view-model, so the handler is
            // detached in Dispose.
            AppSettings.Instance.PropertyChanged += AppSettings_PropertyChanged;
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the two Excel override settings are forwarded as notifications on this
            // view-model; other settings are ignored.
            switch (e.PropertyName)
            {
                case nameof(AppSettings.OverrideExcelFiles):
                    NotifyPropertyChanged(nameof(OverrideExcelFiles));
                    break;
                case nameof(AppSettings.OverrideExcelResults):
                    NotifyPropertyChanged(nameof(OverrideExcelResults));
                    break;
            }
        }

        private void ReadRules_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Inserts at NewStartingIndex + i to keep index alignment; for example, two
                    // rules added at index 3 land at positions 3 and 4.
                    for (int i = 0; i < e.NewItems.Count; i++)
                        UnmappingRules.Insert(e.NewStartingIndex + i, new MappingReadRuleVM((SimDataMappingReadRule)e.NewItems[i], ServiceProvider));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Each pass removes at the same OldStartingIndex because later items shift
                    // down; removing two rules at index 1 disposes and removes position 1 twice,
                    // which takes out the original items 1 and 2. Each view-model is disposed
                    // before it leaves the list.
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        UnmappingRules[e.OldStartingIndex].Dispose();
                        UnmappingRules.RemoveAt(e.OldStartingIndex);
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    // Only the single-item form of Move is mirrored.
                    UnmappingRules.Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                default:
                    // Replace and Reset are not mirrored; they throw here while this view-model is
                    // subscribed.
                    throw new NotImplementedException("Unsupported operation");
            }
        }

        private void Rules_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Same index-aligned mirroring as ReadRules_CollectionChanged, but each new root rule
            // is wrapped as a component rule view-model with this editor as owner.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    for (int i = 0; i < e.NewItems.Count; i++)
                        MappingRules.Insert(e.NewStartingIndex + i,
                            new MappingRuleComponentVM((SimDataMappingRuleComponent)e.NewItems[i], this, null, ServiceProvider));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        MappingRules[e.OldStartingIndex].Dispose();
                        MappingRules.RemoveAt(e.OldStartingIndex);
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    MappingRules.Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                default:
                    throw new NotImplementedException("Unsupported operation");
            }

            ((LCommand)ExecuteTableCommand).RaiseExecuteChanged();
            ((LCommand)ExecuteExcelCommand).RaiseExecuteChanged();
            // Any change to the root rules can change what the open preview shows and whether
            // execution is possible, so the command states and the preview are refreshed after
            // every action.
            RefreshPreview();
        }

        /// <summary>
        /// Maps tool property names to the names of this view-model's wrapper properties; it is
        /// shared by all instances.
        /// </summary>
        static Dictionary<string, string> propertyTranslation = new Dictionary<string, string>()
        { { nameof(SimDataMappingTool.Name), nameof(Name) },
              { nameof(SimDataMappingTool.MacroName), nameof(MacroName) } };

        private void Tool_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Tool properties missing from the map raise no notification here.
            if (propertyTranslation.TryGetValue(e.PropertyName, out string propertyName))
            {
                NotifyPropertyChanged(propertyName);
            }

            // Keeps the window title in sync with a renamed tool.
            if (e.PropertyName == nameof(SimDataMappingTool.Name))
            {
                Title = string.Format(CM_DMTOOL_EDIT_TITLE, Tool.Name);
            }
        }

        #region RemoveRule

        private bool OnRemoveCommand_CanExecute()
        {
            // Remove works on whichever expander is active and needs at least one selected rule
            // there.
            return (SelectedExpanderIndex == 0 && SelectedRules.Count >= 1) || (SelectedExpanderIndex == 1 && SelectedReadRules.Count >= 1);
        }

        private void OnRemoveCommand()
        {
            if (OnRemoveCommand_CanExecute())
            {
                if (SelectedExpanderIndex == 0)
                {
                    // Iterates over a copy because removing rules changes the tree and can change
                    // SelectedRules.
                    foreach (var rule in SelectedRules.ToList())
                    {
                        var parentRules = rule.GetParentRules().ToHashSet();
                        // Skips a rule when one of its ancestors is also selected, because
                        // removing the ancestor already takes the descendant with it. For example,
                        // if parent P and child C are both selected, C's parent set contains
                        // P.Rule, so only P.Remove() runs.
                        if (!SelectedRules.Any(x => parentRules.Contains(x.Rule)))
                        {
                            rule.Remove();
                        }
                    }
                }
                else if (SelectedExpanderIndex == 1)
                {
                    // Model rules are collected first because each removal runs
                    // ReadRules_CollectionChanged, which disposes the matching view-model; the
                    // flag keeps intermediate selection callbacks from rescanning.
                    var readRules = SelectedReadRules.Select(x => x.Rule).ToList();
                    handleSelectionChanged = false;
                    foreach (var rule in readRules)
                        Tool.ReadRules.Remove(rule);
                    handleSelectionChanged = true;

                    // One rebuild after all removals updates the property groups and command
                    // states.
                    OnReadSelectionChanged(MultiSelectionChangedReason.Changed);
                }
            }
        }


        #endregion

        #region PreviewRule

        /// <summary>
        /// A single preview window is reused across previews; it is null while no window is open.
        /// </summary>
        private DataMappingPreviewWindow previewWindow;

        private bool OnPreviewRuleCommand_CanExecute()
        {
            // Preview needs exactly one selected write rule that is a root rule, meaning its
            // ParentVM is null.
            return this.SelectedExpanderIndex == 0 && this.SelectedRules.Count == 1 && this.SelectedRules[0].ParentVM == null;
        }

        private void OnPreviewRuleCommand()
        {
            if (this.OnPreviewRuleCommand_CanExecute())
            {
                // A null result from the selection service ends the command without opening or
                // changing any preview.
                SimComponent selectedComponent = this.ServiceProvider.GetService<SIMULTAN.UI.Services.IComponentSelectionService>().SelectComponent(null, null, null);
                if (selectedComponent != null)
                {
                    var activeRule = this.SelectedRules[0];

                    // The first preview creates and shows the window; later previews retarget the
                    // existing window's rule and component and bring it to the front.
                    if (this.previewWindow == null)
                    {

                        this.previewWindow = new DataMappingPreviewWindow(new DataMappingPreviewRuleVM(activeRule.Rule, selectedComponent, this.ServiceProvider));
                        this.previewWindow.Closed += this.PreviewWindow_Closed;
                        this.previewWindow.Show();
                    }
                    else
                    {
                        this.previewWindow.VM.Rule = activeRule.Rule;
                        this.previewWindow.VM.Component = selectedComponent;
                        this.previewWindow.Activate();
                    }
                }
            }
        }

        private void PreviewWindow_Closed(object sender, EventArgs e)
        {
            // Clearing the reference makes the next preview open a new window and turns
            // RefreshPreview into a no-op.
            this.previewWindow = null;
        }
        #endregion

        #region AddComponentRule
        /// <summary>
        /// View-model types under which a component rule may be nested as a child.
        /// </summary>
        private HashSet<Type> componentParentTypes = new HashSet<Type>() {
            typeof(MappingRuleComponentVM), typeof(MappingRuleInstanceVM), typeof(MappingRuleFaceVM), typeof(MappingRuleVolumeVM)
        };

        private bool OnAddComponentRuleCommand_CanExecute()
        {
            // With nothing selected the new rule becomes a root rule; with exactly one selected
            // rule of an allowed type it becomes that rule's child.
            return SelectedRules.Count == 0 || (SelectedRules.Count == 1 && componentParentTypes.Contains(SelectedRules.First().GetType()));
        }

        private void OnAddComponentRuleCommand()
        {
            if (OnAddComponentRuleCommand_CanExecute())
            {
                var parentRule = SelectedRules.FirstOrDefault();

                // Sheet choice: the parent's sheet if there is a parent, otherwise the last root
                // rule's sheet, otherwise the default sheet name.
                string sheetName = CM_DMTOOL_DEFAULTSHEET;

                if (parentRule != null)
                    sheetName = parentRule.Rule.SheetName;
                else if (Tool.Rules.Count > 0)
                    sheetName = Tool.Rules[Tool.Rules.Count - 1].SheetName;

                string ruleName = CM_DMTOOL_MAPPINGRULE_DEFAULTNAME;
                int collisionCounter = 0;
                IEnumerable<ISimDataMappingRuleBase> siblingRules = Tool.Rules;
                if (parentRule != null)
                    siblingRules = (IEnumerable<ISimDataMappingRuleBase>)Enumerable.OfType<ISimDataMappingRuleBase>(((dynamic)parentRule.Rule).Rules);

                // Name uniqueness is checked among siblings only. If the default name and
                // collision names 1 and 2 are already taken, the counter stops at 3 and that
                // formatted name is used.
                while (siblingRules.Any(r => r.Name == ruleName))
                {
                    collisionCounter++;
                    ruleName = string.Format(CM_DMTOOL_MAPPINGRULE_DEFAULTNAME_COLLISION, collisionCounter);
                }

                SimDataMappingRuleComponent rule = new SimDataMappingRuleComponent(sheetName) { Name = ruleName };

                // Clears the current selection first so the new rule ends up as the only selected
                // rule.
                DeselectAllWrite();

                if (parentRule == null)
                {
                    Tool.Rules.Add(rule);
                    // First relies on Rules_CollectionChanged having already inserted the matching
                    // view-model during Add; it throws if none matches.
                    MappingRules.First(x => x.Rule == rule).IsSelected = true;
                }
                else
                {
                    ((dynamic)parentRule.Rule).Rules.Add(rule);
                    // The child view-model comes from the parent view-model's ChildRules, not from
                    // this class's collections.
                    var ruleVM = parentRule.ChildRules.First(x => x.Rule == rule);

                    // Expands the parent so the newly selected child is visible.
                    parentRule.IsExpanded = true;
                    ruleVM.IsSelected = true;
                }
            }
        }
        #endregion
        #region AddParameterRule
        /// <summary>
        /// Parameter rules may be added only under component and instance rule view-models.
        /// </summary>
        private HashSet<Type> parameterParentTypes = new HashSet<Type>() {
            typeof(MappingRuleComponentVM), typeof(MappingRuleInstanceVM)
        };

        private bool OnAddParameterRuleCommand_CanExecute()
        {
            return SelectedRules.Count == 1 && parameterParentTypes.Contains(SelectedRules.First().GetType());
        }

        private void OnAddParameterRuleCommand()
        {
            if (OnAddParameterRuleCommand_CanExecute())
            {
                // AddChildRule overwrites the constructor argument with the parent's sheet and
                // assigns a unique name.
                AddChildRule(new SimDataMappingRuleParameter("empty"));
            }
        }
        #endregion
        #region AddInstanceRule
        /// <summary>
        /// Instance rules may be added under component, face and volume rules, but not under
        /// another instance rule.
        /// </summary>
        private HashSet<Type> instanceParentType = new HashSet<Type>() {
            typeof(MappingRuleComponentVM), typeof(MappingRuleFaceVM), typeof(MappingRuleVolumeVM)
        };

        private bool OnAddInstanceRuleCommand_CanExecute()
        {
            return SelectedRules.Count == 1 && instanceParentType.Contains(SelectedRules.First().GetType());
        }

        private void OnAddInstanceRuleCommand()
        {
            if (OnAddInstanceRuleCommand_CanExecute())
            {
                AddChildRule(new SimDataMappingRuleInstance("empty"));
            }
        }
        #endregion
        #region AddFaceRule
        /// <summary>
        /// Face rules may be added under every write rule type listed here, including another face
        /// rule.
        /// </summary>
        private HashSet<Type> faceParentType = new HashSet<Type>() {
            typeof(MappingRuleComponentVM), typeof(MappingRuleInstanceVM), typeof(MappingRuleFaceVM), typeof(MappingRuleVolumeVM)
        };

        private bool OnAddFaceRuleCommand_CanExecute()
        {
            return SelectedRules.Count == 1 && faceParentType.Contains(SelectedRules.First().GetType());
        }

        private void OnAddFaceRuleCommand()
        {
            if (OnAddFaceRuleCommand_CanExecute())
            {
                AddChildRule(new SimDataMappingRuleFace("empty"));
            }
        }
        #endregion
        #region AddVolumeRule
        /// <summary>
        /// Volume rules may be added under component, instance and face rules, but not under
        /// another volume rule.
        /// </summary>
        private HashSet<Type> volumeParentType = new HashSet<Type>() {
            typeof(MappingRuleComponentVM), typeof(MappingRuleInstanceVM), typeof(MappingRuleFaceVM)
        };

        private bool OnAddVolumeRuleCommand_CanExecute()
        {
            return SelectedRules.Count == 1 && volumeParentType.Contains(SelectedRules.First().GetType());
        }

        private void OnAddVolumeRuleCommand()
        {
            if (OnAddVolumeRuleCommand_CanExecute())
            {
                AddChildRule(new SimDataMappingRuleVolume("empty"));
            }
        }

        /// <summary>
        /// Precondition: exactly one write rule is selected; the calling commands check this
        /// through their CanExecute methods. The child takes the parent's sheet and the first
        /// default name not used by its siblings.
        /// </summary>
        private void AddChildRule<T>(T child) where T : ISimDataMappingRuleBase
        {
            var parentRule = SelectedRules.First();

            string sheetName = parentRule.Rule.SheetName;

            string ruleName = CM_DMTOOL_MAPPINGRULE_DEFAULTNAME;
            int collisionCounter = 0;
            // Reads the parent's child list through dynamic and filters it to
            // ISimDataMappingRuleBase, as in OnAddComponentRuleCommand.
            IEnumerable<ISimDataMappingRuleBase> rules = (IEnumerable<ISimDataMappingRuleBase>)Enumerable.OfType<ISimDataMappingRuleBase>(((dynamic)parentRule.Rule).Rules);
            while (rules.Any(x => x.Name == ruleName))
            {
                collisionCounter++;
                ruleName = string.Format(CM_DMTOOL_MAPPINGRULE_DEFAULTNAME_COLLISION, collisionCounter);
            }

            // Name and sheet are set before the child joins the parent's list.
            child.Name = ruleName;
            child.SheetName = sheetName;

            DeselectAllWrite();

            ((dynamic)parentRule.Rule).Rules.Add(child);

            // The cast to object makes this a reference comparison against the newly created
            // child.
            var ruleVM = parentRule.ChildRules.First(x => x.Rule == (object)child);

            parentRule.IsExpanded = true;
            ruleVM.IsSelected = true;
        }


        #endregion

        #region ExecuteToTable

        private bool OnExecuteTableCommand_CanExecute()
        {
            // Executing to a table needs at least one root write rule.
            return Tool.Rules.Count > 0;
        }

        private void OnExecuteTableCommand()
        {
            // Only the second item of the result is used, and it is passed on as warnings to
            // display.
            var result = Tool.Execute(null, "{0}_{1}", true, true);

            ExcelToolExecuter.DisplayWarningsMessage(result.Item2, this.ServiceProvider);
        }
        #endregion
        #region ExecuteExcel

        private bool OnExecuteExcelCommand_CanExecute()
        {
            return Tool.Rules.Count > 0;
        }

        private void OnExecuteExcelCommand()
        {
            // If no open-file service is registered or the dialog returns null, nothing is
            // executed.
            var ofs = ServiceProvider.GetService<IOpenFileService>();
            var fileAndExcel = ofs?.OpenFile(CM_EXCEL_OPEN_TITLE, $"{CM_EXCEL_OPEN_FILTER}|{SIM_FILTER_ALL_FILES}");
            if (fileAndExcel != null)
            {
                // The override flags are read from AppSettings at the moment of execution, and the
                // captured dispatcher is passed along.
                var execResult = ExcelToolExecuter.Execute(fileAndExcel, Tool, null, 
                    new ExcelToolExecutionSettings() { 
                        OverrideExcelFile = AppSettings.Instance.OverrideExcelFiles,
                        OverrideResults = AppSettings.Instance.OverrideExcelResults
                    }, CurrentDispatcher);
                var errors = execResult.Item1;
                var warnings = execResult.Item2;

                // Errors take priority and are all listed in one message; warnings are shown only
                // when there are no errors, and only the first warning is shown.
                if (errors.Any())
                {
                    this.ServiceProvider.GetService<IMessageService>().ShowMessage(string.Format(CM_DMERRORS_MSGBOX, string.Join(Environment.NewLine, errors)),
                        CM_DMERRORS_MSGBOX_TITLE, MessageType.Error, null);
                }
                else if (warnings.Any())
                {
                    this.ServiceProvider.GetService<IMessageService>().ShowMessage(warnings.First(), CM_DATAMAPPING_WARNING_TITLE, MessageType.Warning, null);
                }
            }
        }

        #endregion
        #region AddReadRule

        private void OnAddReadRuleCommand()
        {
            // Appends a default read rule; its view-model is created by
            // ReadRules_CollectionChanged.
            Tool.ReadRules.Add(new SimDataMappingReadRule());
        }
        #endregion

        public void RefreshPreview()
        {
            // Does nothing while no preview window is open.
            if (previewWindow != null)
                previewWindow.VM.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed guard keeps a second Dispose from disposing the rule view-models
            // again or detaching handlers twice.
            if (!this.IsDisposed)
            {
                MappingRules.ForEach(x => x.Dispose());
                UnmappingRules.ForEach(x => x.Dispose());

                // Detaches from the tool and from the shared settings so neither keeps a reference
                // to this disposed view-model.
                Tool.PropertyChanged -= Tool_PropertyChanged;
                Tool.Rules.CollectionChanged -= Rules_CollectionChanged;
                Tool.ReadRules.CollectionChanged -= ReadRules_CollectionChanged;
                AppSettings.Instance.PropertyChanged -= AppSettings_PropertyChanged;
            }

            base.Dispose(disposing);
        }
    }
}
