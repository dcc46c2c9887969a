using ComponentBuilder.ViewNEW.Components.Components;
using SIMULTAN.Data.Components;
using SIMULTAN.UI;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Components.DeleteDialog
{
    /// <summary>
    /// Contains logic that is shared between all deletion dialogs
    /// </summary>
    public abstract class BaseDeleteDialogVM : ServiceProviderVM
    {
        /// <summary>
        /// Gets the collection of all problems that were found
        /// </summary>
        public ObservableCollection<BaseProblemVM> Problems { get; private set; }

        private string headerText;
        /// <summary>
        /// Gets the header text that is shown above the dialog
        /// </summary>
        public string HeaderText
        {
            get => headerText;
            protected set { headerText = value; NotifyPropertyChanged(nameof(HeaderText)); }
        }

        private string title;
        /// <summary>
        /// Gets the dialog title
        /// </summary>
        public string Title
        {
            get => title;
            protected set { title = value; NotifyPropertyChanged(nameof(Title)); }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="BaseDeleteDialogVM"/> class
        /// </summary>
        /// <param name="servicesProvider">The <see cref="IServicesProvider"/> for the view</param>
        public BaseDeleteDialogVM(IServicesProvider servicesProvider) : base(servicesProvider)
        {
            this.Problems = new ObservableCollection<BaseProblemVM>();
        }

        /// <summary>
        /// Flattens a collection of <see cref="BaseComponentListVM"/>, including all of their children. This includes all children that are not expanded
        /// </summary>
        /// <param name="topLevelElements">The top-level elements that are inspected</param>
        /// <returns>A list that contains all <see cref="BaseComponentListVM"/>s that are part of the hierarchy of the top-level items</returns>
        public static List<BaseComponentListVM> FlattenTree(IEnumerable<BaseComponentListVM> topLevelElements)
        {
            // Only component VMs can have children, so only they are walked. The list is used as a
            // stack, depth first.
            var inspectionList = topLevelElements.Where(x => x is ComponentListComponentVM).Select(x => (ComponentListComponentVM)x).ToList();
            // The top-level items are counted even when they are not components.
            var result = new HashSet<BaseComponentListVM>(topLevelElements);

            while (inspectionList.Count > 0)
            {
                var item = inspectionList[inspectionList.Count - 1];
                inspectionList.RemoveAt(inspectionList.Count - 1);

                foreach (var child in item.ChildrenCollection)
                {
                    // The set check keeps a child that is reached twice from being added or walked
                    // twice.
                    if (!result.Contains(child))
                    {
                        result.Add(child);
                        if (child is ComponentListComponentVM c) { inspectionList.Add(c); }
                    }
                }
            }

            // The order of the result is not defined because it comes from a HashSet.
            return result.ToList();
        }
    }
}
