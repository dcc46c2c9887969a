/*
 * Wraps a data-mapping rule as a menu entry that exposes the rule's name and a command that maps
 * or unmaps the selected components to this rule. Name notifications are relayed from the rule's
 * PropertyChanged until Dispose detaches the handler.
 */
using System;
using System.ComponentModel;
using System.Linq;
using SIMULTAN.Data.Components;
using SIMULTAN.DataMapping;
using SIMULTAN.UI;

namespace ComponentBuilder.ViewNEW.Components
{
    public class ContextDataMappingRuleVM : ViewModelBase
    {
        public SimDataMappingRuleComponent Rule { get; }

        public System.Windows.Input.ICommand AssignCommand { get; }

        public string Name => Rule.Name;

        public ContextDataMappingRuleVM(SimDataMappingRuleComponent rule)
        {
            Rule = rule;
            this.AssignCommand = new LCommand(x => OnAssignCommand(x), x => OnAssignCommand_CanExecute(x));

            Rule.PropertyChanged += Rule_PropertyChanged;
        }

        private void Rule_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Rule.Name))
                NotifyPropertyChanged(nameof(Name));
        }

        private bool OnAssignCommand_CanExecute(object x)
        {
            // The command is enabled only when the parameter is a component row and the list's
            // selection is non-empty and consists only of components, meaning the object count
            // equals the component count.
            return x is ViewNEW.Components.Components.ComponentListComponentVM vm &&
                    vm.ComponentListVM.SelectedObjects.Count == vm.ComponentListVM.SelectedComponents.Count &&
                    vm.ComponentListVM.SelectedComponents.Count > 0;
        }

        private void OnAssignCommand(object x)
        {
            // The check is repeated because Execute can be invoked without CanExecute.
            if (OnAssignCommand_CanExecute(x))
            {
                var selectedComponents = ((ViewNEW.Components.Components.ComponentListComponentVM)x).ComponentListVM.SelectedComponents;
                // This works as a toggle. For example, with three components selected and one
                // already mapped, the mappings are removed for all three. With none mapped, all
                // three are added.
                bool hasRuleBasedOnSelection = selectedComponents.Any(sc => Rule.Tool.Rules.GetMappings(Rule).Contains(sc.Component));
                if (!hasRuleBasedOnSelection)
                {
                    // Add: If any is not mapped to the rule all selected => then add
                    foreach (var comp in selectedComponents)
                    {
                        Rule.Tool.Rules.AddMapping(Rule, comp.Component);
                    }
                }
                else
                {
                    // Remove: rule based on selection => then remove all
                    foreach (var comp in selectedComponents)
                    {
                        Rule.Tool.Rules.RemoveMapping(Rule, comp.Component);
                    }
                }
            }

        }

        protected override void Dispose(bool disposing)
        {
            // The handler is detached only on the first dispose.
            if (!IsDisposed)
            {
                Rule.PropertyChanged -= Rule_PropertyChanged;
            }
            base.Dispose(disposing);
        }
    }
}
