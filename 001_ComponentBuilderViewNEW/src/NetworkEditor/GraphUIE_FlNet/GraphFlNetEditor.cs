using ComponentBuilder.ViewNEW.NetworkEditor.GraphCore;
using ComponentBuilder.ViewNEW.NetworkEditor._Interface;
using ComponentBuilder.ViewNEW.SimNetworkEditor;
using System;

namespace ComponentBuilder.ViewNEW.NetworkEditor.GraphUIE_FlNet
{
    /// <summary>
    /// Flags may be combined, so a check must test single bits rather than compare for equality;
    /// Empty (zero) means no bit is set.
    /// </summary>
    [System.Flags]
    public enum ElementVisHighlight
    {
        /// <summary> nothing is shown (in the selected or picked or highlighted color)  </summary>
        Empty = 0,
        /// <summary> full element is shown in selected or picked or isHighlight color</summary>
        Full = 1,
        /// <summary> part of the element is manipulated (e.g Block: part 'text==name', Port: part 'left-right')  </summary>
        Manipulated = 2,
        /// <summary> full element is shown in 'picked' isHighlight color </summary>
        Picked = 4,
        /// <summary> full element is shown in 'highlighted' isHighlight color </summary>
        Highlighted = 8,
    }

    /// <summary>
    /// Role of a node in a flow network: an interior node, where flow enters, or where flow leaves.
    /// </summary>
    public enum NodePosInFlow
    {
        INTERIOR,
        SOURCE,
        SINK
    }


}
