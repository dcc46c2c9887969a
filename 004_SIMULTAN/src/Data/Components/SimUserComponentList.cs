using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// A list of components put together by a user (a view on some components of the project)
    /// </summary>
    public class SimUserComponentList : SimNamedObject<SimUserComponentListCollection>
    {
        /// <summary>
        /// The components in the list
        /// </summary>
        public ObservableCollection<SimComponent> RootComponents { get; } = new ObservableCollection<SimComponent>();

        /// <summary>
        /// Initializes a new instance of the SimUserComponentList class
        /// </summary>
        /// <param name="name">The name of the list</param>
        public SimUserComponentList(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Initializes a new instance of the SimUserComponentList class with components
        /// </summary>
        /// <param name="name">The name of the list</param>
        /// <param name="rootComponents">The components in the list</param>
        public SimUserComponentList(string name, IEnumerable<SimComponent> rootComponents) : this(name)
        {
            if (rootComponents == null)
                throw new ArgumentNullException(nameof(rootComponents));
            foreach (var component in rootComponents)
                this.RootComponents.Add(component);
        }

        /// <summary>
        /// Returns the id of the editor (docking content) that shows a user component list
        /// </summary>
        /// <param name="list">The list</param>
        /// <returns>The content id</returns>
        public static string GetContentId(SimUserComponentList list)
        {
            if (list == null)
                throw new ArgumentNullException(nameof(list));
            return "UserComponentListVM-" + list.Name;
        }
    }
}
