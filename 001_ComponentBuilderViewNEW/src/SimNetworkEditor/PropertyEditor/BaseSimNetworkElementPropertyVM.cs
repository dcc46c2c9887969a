using SIMULTAN.Data.SimNetworks;
using System.ComponentModel;
using ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor.PropertyVM;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor
{
    /// <summary>
    /// Base property viewmodel for all network objects
    /// </summary>
    public abstract class BaseSimNetworkElementPropertyVM
    {
        /// <summary>
        /// Backing <see cref="ISimNetworkElement"/>
        /// </summary>
        public ISimNetworkElement SimNetworkElement { get; }
        /// <summary>
        /// The editor that created this view model.
        /// </summary>
        protected SimNetworkEditorWidgetVM SimNetworkEditorWidgetVM;

        /// <summary>
        /// Constructor for <see cref="BaseSimNetworkElementPropertyVM"/>
        /// </summary>
        /// <param name="element">Backing <see cref="ISimNetworkElement"/></param>
        /// <param name="parent">Backing <see cref="SimNetworkEditorWidgetVM"/></param>
        protected BaseSimNetworkElementPropertyVM(ISimNetworkElement element, SimNetworkEditorWidgetVM parent)
        {
            this.SimNetworkElement = element;
            this.SimNetworkEditorWidgetVM = parent;
        }

        /// <summary>
        /// Called when a property is renamed
        /// </summary>
        /// <param name="item">Name to set</param>
        public virtual void OnRename(string item)
        {
            this.SimNetworkElement.Name = item;
        }

        /// <summary>
        /// Called when the element is deleted
        /// </summary>
        public virtual void OnDelete()
        {
        }

        /// <summary>
        /// Gets a collection of additional properties for this <see cref="BaseSimNetworkElementPropertyVM"/>
        /// </summary>
        /// <returns>Collection of properties</returns>
        public abstract System.Collections.Generic.IEnumerable<PropertyDescriptor> GetAdditionalProperties();
    }
}
