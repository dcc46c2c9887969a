using SIMULTAN.UI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace SIMULTAN.UI
{
    /// <summary>
    /// The themes (sets of styles) of the user interface
    /// </summary>
    public enum UITheme
    {
        /// <summary>
        /// The styles of this library (Stylesheets/DarkTheme.xaml)
        /// </summary>
        Generic,
    }

    /// <summary>
    /// Methods for applying a <see cref="UITheme"/> to the running application
    /// </summary>
    public static class UIThemeExtensions
    {
        private static readonly Dictionary<UITheme, Uri> themeSources = new Dictionary<UITheme, Uri>
        {
            { UITheme.Generic, new Uri("pack://application:,,,/SIMULTAN.UI;Component/Stylesheets/DarkTheme.xaml", UriKind.RelativeOrAbsolute) },
        };

        /// <summary>
        /// Applies the theme to the resources of the running application: the stylesheet of the theme replaces the
        /// stylesheets of the other themes. Does nothing when no application is running
        /// </summary>
        /// <param name="theme">The theme</param>
        public static void Apply(this UITheme theme)
        {
            if (Application.Current == null)
                return;

            var dictionaries = Application.Current.Resources.MergedDictionaries;
            var source = themeSources[theme];

            var otherThemes = dictionaries.OfType<CachedResourceDictionary>()
                .Where(x => x.Source != null && x.Source != source && themeSources.ContainsValue(x.Source)).ToList();
            foreach (var dictionary in otherThemes)
                dictionaries.Remove(dictionary);

            if (!dictionaries.OfType<CachedResourceDictionary>().Any(x => x.Source == source))
                dictionaries.Add(new CachedResourceDictionary() { Source = source });
        }
    }
}
