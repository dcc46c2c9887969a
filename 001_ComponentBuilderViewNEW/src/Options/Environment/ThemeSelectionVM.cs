using SIMULTAN.UI;
using System;

namespace ComponentBuilder.ViewNEW.Options.Environment
{
    /// <summary>
    /// Model of a theme selection entry
    /// </summary>
    public class ThemeSelectionVM
    {
        /// <summary>
        /// Localized name of the <see cref="Theme"/>
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// The theme to select
        /// </summary>
        public UITheme Theme { get; private set; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="name">Localized name of the theme</param>
        /// <param name="theme">The theme to select</param>
        public ThemeSelectionVM(string name, UITheme theme)
        {
            // The name is stored as passed, so the caller must supply already localized text.
            this.Name = name;
            this.Theme = theme;
        }
    }
}
