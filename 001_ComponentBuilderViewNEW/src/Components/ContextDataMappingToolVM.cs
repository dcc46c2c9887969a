/*
 * Mirrors a data-mapping tool's rules as ContextDataMappingRuleVM items for a menu, exposing the
 * tool's name. The list is built once from the current rules and then kept in step through the
 * tool's rule collection events. Dispose detaches both handlers and disposes every child view
 * model.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using SIMULTAN.Data.Components;
using SIMULTAN.DataMapping;
using SIMULTAN.UI;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.Components
{
    public class ContextDataMappingToolVM : ViewModelBase
    {
        public SimDataMappingTool Tool { get; }

        public string Name => Tool.Name;

        public ObservableCollection<ContextDataMappingRuleVM> Rules { get; }

        public ContextDataMappingToolVM(SimDataMappingTool tool)
        {
            Tool = tool;
            Tool.PropertyChanged += Tool_PropertyChanged;
            Tool.Rules.CollectionChanged += Rules_CollectionChanged;
            // Each existing rule gets a view model here. Later additions and removals arrive
            // through Rules_CollectionChanged.
            Rules = new ObservableCollection<ContextDataMappingRuleVM>(tool.Rules.Select(x => new ContextDataMappingRuleVM(x)));
        }

        private void Tool_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof(Name) is the string "Name", so this matches the tool's own Name property
            // change.
            if (e.PropertyName == nameof(Name))
                NotifyPropertyChanged(nameof(Name));
        }

        private void Rules_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Only items of type SimDataMappingRuleComponent get a view model on Add.
                    foreach (var item in e.NewItems.OfType<SimDataMappingRuleComponent>())
                    {
                        Rules.Add(new ContextDataMappingRuleVM(item));
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems.OfType<ISimDataMappingRuleBase>())
                    {
                        // The view model is matched by rule reference, and the removed one is
                        // disposed so it releases its subscription to the rule.
                        Rules.RemoveFirst(x => x.Rule == item, out var removedElem);
                        removedElem.Dispose();
                    }
                    break;

                default:
                    // Replace, Move and Reset on the tool's rules throw NotSupportedException.
                    throw new NotSupportedException("Unsupported operation");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                Tool.PropertyChanged -= Tool_PropertyChanged;
                Tool.Rules.CollectionChanged -= Rules_CollectionChanged;
                Rules.ForEach(x => x.Dispose());
            }
            base.Dispose(disposing);
        }
    }
}
