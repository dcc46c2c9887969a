using System.ComponentModel;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;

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
