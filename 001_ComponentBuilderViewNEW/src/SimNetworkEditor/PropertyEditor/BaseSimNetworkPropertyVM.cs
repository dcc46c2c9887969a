using System.ComponentModel;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor
{
    /// <summary>
    /// Common base for network property view models that keeps the editor and the element they
    /// describe.
    /// </summary>
    public class BaseSimNetworkPropertyVM : ViewModelBase
    {
        /// <summary>
        /// Hidden from property grids; only the derived properties are meant to be shown.
        /// </summary>
        [Browsable(false)]
        public ISimNetworkElement NetworkElement { get; }

        /// <summary>
        /// The editor that created this view model.
        /// </summary>
        [Browsable(false)]
        public SimNetworkEditorWidgetVM Editor { get; }

        /// <summary>
        /// The description of the element (only displayed)
        /// </summary>
        [DisplayName("CM_PROP_DESCRIPTION"), Category("CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL"), LogicalSortKey("B", "A")]
        public string Description => this.NetworkElement.Description;

        /// <summary>
        /// Constructor for <see cref="BaseSimNetworkPropertyVM"/>
        /// </summary>
        /// <param name="editorVM">Backing <see cref="SimNetworkEditorWidgetVM"/></param>
        /// <param name="networkElement">Backing <see cref="ISimNetworkElement"/></param>
        public BaseSimNetworkPropertyVM(SimNetworkEditorWidgetVM editorVM, ISimNetworkElement networkElement)
        {
            this.Editor = editorVM;
            this.NetworkElement = networkElement;
        }
    }
}
