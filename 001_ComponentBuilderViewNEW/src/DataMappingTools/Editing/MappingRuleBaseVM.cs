/*
 * Common base for tree-view wrappers of data mapping rules. It holds the editor, the parent
 * wrapper and the services, and exposes child wrappers, property rows and filters as observable
 * collections. Each editing command is bound to an abstract handler that a subclass supplies.
 * ChildRules_CollectionChanged copies a model child collection's changes into ChildRules, building
 * wrappers through RuleVMFactory, and then refreshes the editor preview.
 */
using ComponentBuilder.ViewNEW.DataMappingTools.Filter;
using ComponentBuilder.ViewNEW.DataMappingTools.PropertyEditing;
using SIMULTAN.Data.Components;
using SIMULTAN.DataMapping;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    /// <summary>
    /// Base view model for all data mapping rules
    /// </summary>
    public abstract class MappingRuleBaseVM : BaseTreeViewItemVM, IDisposable
    {
        public abstract ISimDataMappingRuleBase Rule { get; }
        public DataMappingEditorVM EditorVM { get; }
        public MappingRuleBaseVM ParentVM { get; }
        public IServicesProvider ServiceProvider { get; }

        public string Name
        {
            get => Rule.Name;
            set
            {
                // Skips the write when the name is equal, so a binding update with the same text
                // does not touch the rule.
                if (Rule.Name != value)
                {
                    Rule.Name = value;
                }
            }
        }

        /// <summary>
        /// Filtered and unfiltered children are the same collection, so no filtering applies to
        /// child rules.
        /// </summary>
        public override IEnumerable Children { get => ChildRules; }
        public override IEnumerable UnfilteredChildren => ChildRules;
        public ObservableCollection<MappingRuleBaseVM> ChildRules { get; } = new ObservableCollection<MappingRuleBaseVM>();

        public ObservableCollection<DataMappingPropertiesListItemVM> Properties { get; } = new ObservableCollection<DataMappingPropertiesListItemVM>();

        public ObservableCollection<DataMappingFilterVM> MappingFilter { get; } = new ObservableCollection<DataMappingFilterVM>();

        public ICommand AddPropertyCommand { get; }
        protected abstract void OnAddPropertyCommand();

        public ICommand AddFilterCommand { get; }
        protected abstract void OnAddFilterCommand();

        /// <summary>
        /// Taken from the editor rather than created here, so every rule wrapper shares one remove
        /// command instance.
        /// </summary>
        public ICommand RemoveCommand => EditorVM.RemoveCommand;
        public abstract void Remove();

        public ICommand MoveUpCommand { get; }
        protected abstract void OnMoveUpCommand();
        protected abstract bool OnMoveUpCommand_CanExecute();

        public ICommand MoveDownCommand { get; }
        protected abstract void OnMoveDownCommand();
        protected abstract bool OnMoveDownCommand_CanExecute();

        public ICommand DuplicateCommand { get; }
        protected abstract void OnDuplicateCommand();

        public MappingRuleBaseVM(DataMappingEditorVM editorVM, MappingRuleBaseVM parentVM, IServicesProvider serviceProvider)
        {
            this.ServiceProvider = serviceProvider;

            this.EditorVM = editorVM;
            this.ParentVM = parentVM;

            this.AddPropertyCommand = new LCommand((x) => this.OnAddPropertyCommand());
            this.AddFilterCommand = new LCommand((x) => this.OnAddFilterCommand());

            this.MoveUpCommand = new LCommand((x) => this.OnMoveUpCommand(), (x) => this.OnMoveUpCommand_CanExecute());
            this.MoveDownCommand = new LCommand((x) => this.OnMoveDownCommand(), (x) => this.OnMoveDownCommand_CanExecute());

            this.DuplicateCommand = new LCommand((x) => this.OnDuplicateCommand());

            this.EditorVM = editorVM;
        }

        protected bool IsDisposed { get; private set; }
        public void Dispose() => Dispose(true);
        protected virtual void Dispose(bool disposing)
        {
            this.IsDisposed = true;
        }

        /// <summary>
        /// Get all selected children
        /// </summary>
        /// <param name="selectedRules">The selected rules</param>
        public void GetSelectedChildren(List<MappingRuleBaseVM> selectedRules)
        {
            // Walks depth first and adds this wrapper before its descendants, so a parent comes
            // before its selected children. The caller supplies and owns the list.
            if (IsSelected)
            {
                selectedRules.Add(this);
            }

            foreach (var item in this.ChildRules)
            {
                item.GetSelectedChildren(selectedRules);
            }
        }


        protected void ChildRules_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                // New wrappers are inserted at the model's start index plus their offset. Two
                // items added at index 3 land at 3 and 4, which keeps both lists aligned.
                case NotifyCollectionChangedAction.Add:
                    // iterate through new items and add
                    for (int i = 0; i < e.NewItems.Count; i++)
                        this.ChildRules.Insert(e.NewStartingIndex + i, RuleVMFactory.Create((ISimDataMappingRuleBase)e.NewItems[i], this.EditorVM, this, this.ServiceProvider));

                    break;
                case NotifyCollectionChangedAction.Remove:
                    // remove as many items as in the old items from position e.OldStartingIndex
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        // Removing at the same start index each time works because later items
                        // shift down. Each wrapper is disposed before it leaves the list.
                        this.ChildRules[e.OldStartingIndex].Dispose();
                        this.ChildRules.RemoveAt(e.OldStartingIndex);
                    }
                    break;
                // Only a single-item move is mirrored, using the model's old and new indices.
                case NotifyCollectionChangedAction.Move:
                    // move the element from the old position to the new one
                    this.ChildRules.Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                // Replace and Reset throw an exception, so the model list must not be replaced or
                // cleared in one step.
                default:
                    throw new NotSupportedException("Unsupported operation");
            }

            // Runs after every supported change so the preview reflects the new rule structure.
            this.EditorVM.RefreshPreview();
        }
    

        /// <summary>
        /// Gets parent rules
        /// </summary>
        public IEnumerable<ISimDataMappingRuleBase> GetParentRules()
        {
            // Starts at this wrapper but yields only its ancestors, nearest first. For a rule two
            // levels deep it yields the parent and then the root, and for a top-level rule it
            // yields nothing.
            var current = this;
            while (current.ParentVM != null)
            {
                current = current.ParentVM;
                yield return current.Rule;
            }
        }

        public abstract RulePropertyBaseVM GetPropertyVM();
    }
}
