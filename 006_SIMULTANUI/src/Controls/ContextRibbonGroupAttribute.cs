using System;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// Names the contextual ribbon group that is shown while a docked widget with this view model is active
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class ContextRibbonGroupAttribute : Attribute
    {
        /// <summary>
        /// The name of the contextual ribbon group to show, or null to show none
        /// </summary>
        public string GroupName { get; }

        /// <summary>
        /// True when all other contextual ribbon groups are hidden while the widget is active
        /// </summary>
        public bool HideOtherGroups { get; }

        /// <summary>
        /// Shows a contextual ribbon group and hides all others
        /// </summary>
        /// <param name="groupName">The name of the contextual ribbon group</param>
        public ContextRibbonGroupAttribute(string groupName)
        {
            this.GroupName = groupName;
            this.HideOtherGroups = true;
        }

        /// <summary>
        /// Shows no group of its own
        /// </summary>
        /// <param name="showGroup">True to keep the contextual ribbon groups that are visible, False to hide all of them</param>
        public ContextRibbonGroupAttribute(bool showGroup)
        {
            this.GroupName = null;
            this.HideOtherGroups = !showGroup;
        }
    }
}
