/*
 * Edits a typed mapping rule's place in the rule tree by changing the underlying rule collections
 * directly: its parent rule's Rules list when a parent view model exists, or the tool's top-level
 * Rules list for a root component rule. The parent's rule is reached through dynamic dispatch, so
 * its Rules member is resolved at runtime and a missing member raises a RuntimeBinderException.
 * Each move command rechecks its CanExecute before moving. Duplicate inserts a clone and then
 * selects the view model that wraps it.
 */
using Microsoft.CSharp.RuntimeBinder;
using SIMULTAN.DataMapping;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    /// <summary>
    /// A typed view model rule that is part of the <see cref="DataMappingEditorVM"/>
    /// </summary>
    public abstract class MappingRuleBaseVM<T> : MappingRuleBaseVM
        where T : ISimDataMappingRuleBase
    {
        /// <summary>
        /// The type safe mapping rule
        /// </summary>
        public T TypedRule => (T)Rule;

        public MappingRuleBaseVM(DataMappingEditorVM editorVM, MappingRuleBaseVM parentVM, IServicesProvider serviceProvider) : base(editorVM, parentVM, serviceProvider)
        { }

        /// <summary>
        /// Rules with no parent that are not component rules are not removed.
        /// </summary>
        public override void Remove()
        {
            if (ParentVM != null)
            {
                ((dynamic)ParentVM).Rule.Rules.Remove(TypedRule);
            }
            else if (Rule is SimDataMappingRuleComponent root)
            {
                EditorVM.Tool.Rules.Remove(root);
            }
        }

        #region Commands

        protected override void OnMoveUpCommand()
        {
            if (OnMoveUpCommand_CanExecute())
            {
                if (ParentVM != null)
                {
                    // Move then shifts the rule one slot earlier; CanExecute has already ruled out
                    // index 0.
                    int index = ((dynamic)ParentVM).Rule.Rules.IndexOf(TypedRule);

                    ((dynamic)ParentVM).Rule.Rules.Move(index, index - 1);
                }
                else if (Rule is SimDataMappingRuleComponent root)
                {
                    var index = EditorVM.Tool.Rules.IndexOf(root);
                    EditorVM.Tool.Rules.Move(index, index - 1);
                }
            }
        }
        protected override bool OnMoveUpCommand_CanExecute()
        {
            if (ParentVM != null)
            {
                var index = ((dynamic)ParentVM).Rule.Rules.IndexOf(TypedRule);
                // IndexOf returns -1 for a rule missing from the list, and that also passes this
                // check.
                return index != 0;
            }
            else if (Rule is SimDataMappingRuleComponent root)
            {
                return EditorVM.Tool.Rules.IndexOf(root) != 0;
            }
            // With no parent and no component rule, both move commands stay disabled.
            return false;
        }

        protected override void OnMoveDownCommand()
        {
            if (OnMoveDownCommand_CanExecute())
            {
                if (ParentVM != null)
                {
                    int index = ((dynamic)ParentVM).Rule.Rules.IndexOf(TypedRule);

                    ((dynamic)ParentVM).Rule.Rules.Move(index, index + 1);
                }
                else if (Rule is SimDataMappingRuleComponent root)
                {
                    var index = EditorVM.Tool.Rules.IndexOf(root);
                    EditorVM.Tool.Rules.Move(index, index + 1);
                }
            }
        }
        protected override bool OnMoveDownCommand_CanExecute()
        {
            if (ParentVM != null)
            {
                var index = ((dynamic)ParentVM).Rule.Rules.IndexOf(TypedRule);
                // With three sibling rules, the one at index 2 equals Count - 1 and cannot move
                // down, while index 1 can move to 2.
                return index != ((dynamic)ParentVM).Rule.Rules.Count - 1;
            }
            else if (Rule is SimDataMappingRuleComponent root)
            {
                return EditorVM.Tool.Rules.IndexOf(root) != EditorVM.Tool.Rules.Count - 1;
            }
            return false;
        }

        protected override void OnDuplicateCommand()
        {
            if (ParentVM != null)
            {
                dynamic d = ParentVM;
                int index = d.Rule.Rules.IndexOf(TypedRule);

                // Clone is also dispatched dynamically, so the concrete rule type must provide it.
                var newRule = ((dynamic)TypedRule).Clone();
                // The copy name is built by inserting the clone's existing name into the localized
                // copy-name format.
                newRule.Name = string.Format(SIMULTAN.Lang.SIM_GENERAL_COPY_NAME_FORMAT, newRule.Name);

                // Inserting directly after the original keeps the duplicate beside its source.
                d.Rule.Rules.Insert(index + 1, newRule);

                // First throws unless ChildRules already holds a view model for the inserted rule,
                // so this lookup depends on that collection tracking the insert.
                var duplicated = ParentVM.ChildRules.First(x => x.Rule == newRule);

                // Clearing every selection first leaves the duplicate as the only selected rule.
                EditorVM.DeselectAllWrite();

                duplicated.IsSelected = true;
            }
            else if (Rule is SimDataMappingRuleComponent root)
            {
                var index = EditorVM.Tool.Rules.IndexOf(root);

                var newRule = ((dynamic)TypedRule).Clone();
                newRule.Name = string.Format(SIMULTAN.Lang.SIM_GENERAL_COPY_NAME_FORMAT, newRule.Name);

                EditorVM.Tool.Rules.Insert(index + 1, newRule);

                // At root level the lookup searches the editor's MappingRules instead of a
                // parent's children.
                var duplicated = EditorVM.MappingRules.First(x => x.Rule == newRule);

                EditorVM.DeselectAllWrite();

                duplicated.IsSelected = true;
            }
        }

        #endregion
    }
}
