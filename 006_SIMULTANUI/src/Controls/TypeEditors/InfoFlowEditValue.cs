using SIMULTAN.Data.Components;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.UI.Controls.TypeEditors
{
    /// <summary>
    /// The value of an info flow property in the property editor: the info flow and the info flows the user may choose
    /// from. Its editor offers <see cref="AllowedValues"/>; choosing one sets the property to it
    /// </summary>
    public class InfoFlowEditValue
    {
        /// <summary>
        /// The info flow
        /// </summary>
        public SimInfoFlow Value { get; }

        /// <summary>
        /// The info flows the user may choose from (each with the same choice), in the order of <see cref="SimInfoFlow"/>
        /// </summary>
        public IEnumerable<InfoFlowEditValue> AllowedValues
        {
            get
            {
                var allowed = this.allowedInfoFlows ?? Enum.GetValues(typeof(SimInfoFlow)).Cast<SimInfoFlow>();
                return allowed.OrderBy(x => x).Select(x => new InfoFlowEditValue(x, this.allowedInfoFlows)).ToList();
            }
        }

        private IEnumerable<SimInfoFlow> allowedInfoFlows;

        /// <summary>
        /// Creates a new InfoFlowEditValue
        /// </summary>
        /// <param name="value">The info flow</param>
        /// <param name="allowedInfoFlows">The info flows the user may choose from. When null, all info flows are allowed</param>
        public InfoFlowEditValue(SimInfoFlow value, IEnumerable<SimInfoFlow> allowedInfoFlows = null)
        {
            this.Value = value;
            this.allowedInfoFlows = allowedInfoFlows;
        }

        /// <summary>
        /// Two InfoFlowEditValues are equal when they have the same <see cref="Value"/>
        /// </summary>
        /// <param name="obj">The object to compare with</param>
        /// <returns>True when both have the same info flow</returns>
        public override bool Equals(object obj)
        {
            return obj is InfoFlowEditValue other && other.Value == this.Value;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return this.Value.GetHashCode();
        }
    }
}
