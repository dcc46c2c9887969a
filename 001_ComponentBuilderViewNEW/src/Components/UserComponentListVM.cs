/*
 * View model for one user-defined component list, whose entries are the components gathered in the
 * list's RootComponents collection. Existing components are linked in by dragging them with the
 * link effect, and unlinked with the detach command; both paths call UpdateSlots afterwards. The
 * list's name is followed through PropertyChanged so the title and content id stay in sync.
 * Deleting, unparenting, adding and pasting are restricted compared with the base list.
 */
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Filters;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Components
{
    public class UserComponentListVM : ComponentListVM
    {
        private SimUserComponentList userComponentList;

        /// <summary>
        /// Detach is offered only when every selected item sits directly under a list slot; on an
        /// empty selection All returns true.
        /// </summary>
        public override bool IsDetachVisible => SelectedObjects.All(x => x.Parent is ComponentListSlotVM);

        /// <summary>
        /// The base class is handed the user list's RootComponents, so adds and removes made here
        /// act on that collection.
        /// </summary>
        public UserComponentListVM(HierarchicalProject project, SimComponentCollection components, 
            SimUsersManager usersManager, MainWindowVM mainWindowVM, IServicesProvider serviceProvider, 
            bool isReadOnlyList, SimUserComponentList userComponentList, 
            bool showProperties = true, IFilter<Type> generationFilter = null)
            : base(project, components, usersManager, mainWindowVM, serviceProvider, isReadOnlyList, 
                  userComponentList.RootComponents, showProperties, generationFilter)
        {
            this.userComponentList = userComponentList;
            this.userComponentList.PropertyChanged += this.UserComponentList_PropertyChanged;

            this.Title = userComponentList.Name;
            UpdateContentId();

            this.DetachCommand = new LCommand(
                (x) =>
                {
                    OnDetachCommand();
                },
                (x) =>
                {
                    return OnDetachCommand_CanExecute();
                }
            );
        }

        private void UpdateContentId()
        {
            // The id is built from the list name, e.g. a list named Walls gets
            // "UserComponentListVM-Walls", so two lists with the same name share an id.
            this.ContentId = "UserComponentListVM-" + this.userComponentList.Name;
        }

        private void UserComponentList_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SimUserComponentList.Name))
            {
                this.Title = userComponentList.Name;
                UpdateContentId();
            }
        }

        private bool OnDetachCommand_CanExecute()
        {
            if (IsDetachVisible)
            {
                return SelectedObjects.All(x => x.Parent is ComponentListSlotVM);
            }
            return false;
        }

        /// <summary>
        /// Only components placed directly under a slot are removed from RootComponents, and
        /// nothing here deletes the components themselves; UpdateSlots runs after the loop.
        /// </summary>
        private void OnDetachCommand()
        {
            foreach (var comp in SelectedComponents.Where(x => x.ParentVM is ComponentListSlotVM))
            {
                RootComponents.Remove(comp.Component);
            }

            this.UpdateSlots();
        }

        /// <summary>
        /// Unparenting is never allowed in a user list.
        /// </summary>
        protected override bool OnUnparentCommand_CanExecute()
        {
            return false;
        }

        /// <summary>
        /// Accepts only a List&lt;SimComponent&gt; payload dropped with the link effect and still
        /// accepted by AcceptsDrop; copy or move drops are ignored without feedback.
        /// </summary>
        public override void Drop(IDataObject data, DragDropEffects effect)
        {
            if (data.GetDataPresent(typeof(List<SimComponent>)))
            {
                if (effect == DragDropEffects.Link)
                {
                    if (AcceptsDrop(data).validModes != DragDropEffects.None)
                    {
                        List<SimComponent> components = (List<SimComponent>)data.GetData(typeof(List<SimComponent>));

                        this.AttachComponents(components);
                        this.UpdateSlots();
                    }
                }
            }
        }

        /// <summary>
        /// Adds each component once; components already in the list are skipped, so dragging the
        /// same component in twice does not duplicate it.
        /// </summary>
        public void AttachComponents(IEnumerable<SimComponent> components)
        {
            foreach (var comp in components)
            {
                if (!RootComponents.Contains(comp))
                {
                    RootComponents.Add(comp);
                }
            }
        }

        /// <summary>
        /// Removes each given component from RootComponents without calling UpdateSlots.
        /// </summary>
        public void DetachComponents(IEnumerable<SimComponent> components)
        {
            foreach (var comp in components)
            {
                RootComponents.Remove(comp);
            }
        }

        /// <summary>
        /// Any component list payload is offered only as a link, never as copy or move, and no
        /// location text is returned.
        /// </summary>
        public override (DragDropEffects validModes, string location) AcceptsDrop(IDataObject data)
        {
            if (data.GetDataPresent(typeof(List<SimComponent>)))
            {
                return (DragDropEffects.Link, null);
            }
            return (DragDropEffects.None, null);
        }

        /// <summary>
        /// Deletion needs the base conditions, and no selected component may sit under a slot.
        /// </summary>
        protected override bool OnDeleteCommand_CanExecute()
        {
            if (!base.OnDeleteCommand_CanExecute())
            {
                return false;
            }

            return !SelectedComponents.Any(x => x.ParentVM is ComponentListSlotVM);
        }

        /// <summary>
        /// Adding a component needs at least one selected component on top of the base conditions.
        /// </summary>
        protected override bool OnAddComponentCommand_CanExecute()
        {
            return base.OnAddComponentCommand_CanExecute() && this.SelectedComponents.Count > 0;
        }

        /// <summary>
        /// Paste needs a non-null, non-empty selection; the null check runs first, so Any is never
        /// called on null.
        /// </summary>
        protected override bool OnPasteCommand_CanExecute()
        {
            return SelectedComponents != null && SelectedComponents.Any() && base.OnPasteCommand_CanExecute();
        }
    }
}
