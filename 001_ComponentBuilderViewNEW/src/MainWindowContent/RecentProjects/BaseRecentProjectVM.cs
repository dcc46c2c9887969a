/*
 * Base for recent-project entries: subclasses supply LastAccess, and LastAccessString formats it
 * with the culture's general short date-time pattern "g".
 */
using SIMULTAN.UI;
using System;

namespace ComponentBuilder.ViewNEW.MainWindowContent.RecentProjects
{
    public abstract class BaseRecentProjectVM : ViewModelBase
    {
        public abstract DateTime LastAccess { get; }

        public string LastAccessString
        {
            get
            {
                return this.LastAccess.ToString("g");
            }
        }
    }
}
