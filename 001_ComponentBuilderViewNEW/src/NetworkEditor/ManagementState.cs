using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ComponentBuilder.ViewNEW.NetworkEditor
{
    /// <summary>
    /// Management states allowing to block event handling in different cases:
    /// - ADD EDGE:
    ///    - if MouseLeftDown is observed: first check whether a Block is present: if yes, then create an edge to the block.
    ///        - else: create a node and the edge
    ///    - after MouseLeftButtonDown delete dummy edge and node.
    /// </summary>
    public enum ManagementState
    {
        /// <summary>
        /// standard state
        /// </summary>
        NEUTRAL,

        /// <summary>
        /// if left-mouse button event occurs: add node and edge to NetworkCanvasViewModel
        /// </summary>
        ADD_NODE,

        /// <summary>
        /// after left-button event occurs: if node is selected set ADD_EDGE true and add edge
        /// </summary>
        ADD_EDGE,

        /// <summary>
        /// after left-button event occurs: if node is selected set ADD_NETWORK true and add edge
        /// </summary>
        ADD_NETWORK,

        /// <summary>
        /// after left-button event occurs: if node is selected show all options and deselect edge node must not be destroyed?
        /// </summary>
        REROUTE_EDGE,

        /// <summary>
        /// after left-button event occurs: remove element which was right-clicked
        /// </summary>
        REMOVE,

        /// <summary>
        /// after left-button event occurs: apply picked component from ComponentDeck to clicked node (e.g. Block, Port)
        /// </summary>
        ASSIGN_COMP,

        /// <summary>
        /// after left-button event occurs: apply picked component form ComponentDeck to clicked node (e.g. Block, Port)
        /// </summary>
        DISASSOC_COMP,

        /// <summary>
        /// after left-button event occurs: apply value to clicked Edge/Link from ComponentDeck
        /// </summary>
        DEFINE_SOURCE,

        /// <summary>
        /// after left-button event occurs: apply value to clicked Edge/Link from ComponentDeck
        /// </summary>
        DEFINE_SINK,

        /// <summary>
        /// after left-button event occurs: apply value to clicked Edge/Link from ComponentDeck
        /// </summary>
        DEFINE_SIZE_OF_COMP,

        /// <summary>
        /// Allows the user to define the transfer function within a particular node
        /// </summary>
        DEFINE_OPERATIONS_IN_NODE,

        /// <summary>
        /// Copy and paste transfer function to all nodes. Works only on a node.
        /// </summary>
        COPY_OPERATION_TO_ALL_INST,

        /// <summary>
        /// Copy and paste size to all edges. Works only on a node.
        /// </summary>
        COPY_SIZE_TO_ALL_INST,

        /// <summary>
        /// Selection of several elements at once; no left-click behaviour is described for this
        /// state.
        /// </summary>
        MULTI_SELECT,
    }
}
