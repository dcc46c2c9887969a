using ComponentBuilder.ViewNEW.Components.Components;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Users;
using SIMULTAN.Exceptions;
using SIMULTAN.UI;
using SIMULTAN.UI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Components.DeleteDialog
{
    /// <summary>
    /// A problem VM that reports that a compoent is referenced by other components
    /// </summary>
    public class ComponentReferencedProblemComponentVM : ViewModelBase
    {
        private SimComponentReference reference;
        private SimUsersManager usersManager;

        /// <summary>
        /// The reference that points to the component
        /// </summary>
        public SimComponentReference Reference => this.reference;

        /// <summary>
        /// The referencing component
        /// </summary>
        public SimComponent Component => this.reference.Owner;

        private ComponentReferencedAction action;
        /// <summary>
        /// Gets or sets the delete action that should be performed
        /// </summary>
        public ComponentReferencedAction Action
        {
            get { return action; }
            set
            {
                // A reference whose owner the current user cannot write is always forced to Keep,
                // even when the parent problem asks for Remove.
                if (!CanDelete && value == ComponentReferencedAction.Remove) { action = ComponentReferencedAction.Keep; }
                else { action = value; }

                // Both radio properties are raised so the two options stay mutually exclusive in
                // the view.
                NotifyPropertyChanged(nameof(IsActionDelete));
                NotifyPropertyChanged(nameof(IsActionKeep));
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies if the referenced component should be deleted
        /// </summary>
        public bool IsActionDelete
        {
            get { return action == ComponentReferencedAction.Remove; }
            set
            {
                // Setting false does nothing. Only the option being set to true changes the
                // action.
                if (value) { Action = ComponentReferencedAction.Remove; }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies if the referenced component should be kept
        /// </summary>
        public bool IsActionKeep
        {
            get { return action == ComponentReferencedAction.Keep; }
            set
            {
                if (value) { Action = ComponentReferencedAction.Keep; }
            }
        }

        /// <summary>
        /// Gets the name of the component
        /// </summary>
        public string Name => this.reference.Target.Name;

        /// <summary>
        /// Gets the <see cref="SimComponentReference"/>'s slot
        /// </summary>
        public object Slot => Reference.Slot;

        /// <summary>
        /// Gets the description of the component
        /// </summary>
        public string Description => this.reference.Target.Description;

        /// <summary>
        /// Gets the first line of the description of the component
        /// </summary>
        public string DescriptionFirstLine => this.reference.Target.Description.Split(new string[] { Environment.NewLine }, 2, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();

        /// <summary>
        /// True when the current user's role has write access to the owning component.
        /// </summary>
        public bool CanDelete { get; private set; }

        public ComponentReferencedProblemComponentVM(SimComponentReference reference, SimUsersManager usersManager)
        {
            this.usersManager = usersManager;
            // The access check needs the owner, so the reference must be non-null and the current
            // user must be set.
            this.CanDelete = reference.Owner.AccessLocal[usersManager.CurrentUser.Role].HasAccess(SimComponentAccessPrivilege.Write);
            this.reference = reference;
            // Keep is the default so that nothing is removed unless the user chooses it.
            this.Action = ComponentReferencedAction.Keep;
        }

        /// <summary>
        /// Performs the selected action
        /// </summary>
        /// <param name="removeComponent">The component that is getting removed</param>
        public void Solve(SimComponent removeComponent)
        {
            // Remove deletes the whole reference from the owner. Keep leaves the reference in
            // place but clears its target, so it no longer points at the deleted component.
            if (IsActionDelete) { this.Component.ReferencedComponents.Remove(Reference); }
            else { this.Reference.Target = null; } // The reference is not in the List of the target -> no need to handle that
        }
    }

    /// <summary>
    /// A problem VM that reports that a compoent is referenced by other components
    /// </summary>
    public class ComponentReferencedProblemVM : BaseProblemVM
    {
        private SimComponent problemComponent;
        private List<ComponentReferencedProblemComponentVM> referencingComponents;

        /// <summary>
        /// The problematic component
        /// </summary>
        public SimComponent Component => problemComponent;

        private ComponentReferencedAction action;
        /// <summary>
        /// Gets or sets the delete action that should be performed
        /// </summary>
        public ComponentReferencedAction Action
        {
            get { return action; }
            set
            {
                action = value;

                NotifyPropertyChanged(nameof(IsActionDelete));
                NotifyPropertyChanged(nameof(IsActionKeep));
                // Pushes the choice down to every referencing item. Items without write access
                // still fall back to Keep.
                this.ReferencingComponents.ForEach(x => x.Action = value);
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies if the referenced component should be deleted
        /// </summary>
        public bool IsActionDelete
        {
            get { return action == ComponentReferencedAction.Remove; }
            set
            {
                if (value) { Action = ComponentReferencedAction.Remove; }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies if the referenced component should be kept
        /// </summary>
        public bool IsActionKeep
        {
            get { return action == ComponentReferencedAction.Keep; }
            set
            {
                if (value) { Action = ComponentReferencedAction.Keep; }
            }
        }

        /// <summary>
        /// Gets the header text that should be used when visualizing this problem
        /// </summary>
        public String HeaderText => String.Format(Lang.CM_DELETEDIALOG_REFPROPBLEM_HEADER, XamlUtils.ReplaceSpecialCharacters(problemComponent.Name), referencingComponents.Count);

        /// <summary>
        /// Gets a list of all <see cref="ComponentReferencedProblemComponentVM"/>s that part of this problem
        /// </summary>
        public List<ComponentReferencedProblemComponentVM> ReferencingComponents => this.referencingComponents;

        /// <summary>
        /// Creates a new instance of the <see cref="ComponentReferencedProblemVM"/> class.
        /// </summary>
        /// <param name="problemComponent">The problematic component</param>
        /// <param name="referencingComponents">A list of references pointing to the problematic component</param>
        /// <param name="usersManager">The users manager</param>
        public ComponentReferencedProblemVM(SimComponent problemComponent, List<SimComponentReference> referencingComponents, SimUsersManager usersManager)
        {
            this.problemComponent = problemComponent;
            this.referencingComponents = referencingComponents.Select(x => new ComponentReferencedProblemComponentVM(x, usersManager)).ToList();
            // Referencing components must be built before Action is set, because setting it
            // forwards the value to them.
            this.Action = ComponentReferencedAction.Keep;
        }

        /// <inheritdoc />
        public override void Solve()
        {
            // Each referencing component applies its own action, so mixed choices are allowed.
            this.ReferencingComponents.ForEach(x => x.Solve(problemComponent));
        }
    }
}
