using System;
using System.Collections.Generic;
using System.Windows;

namespace SIMULTAN.UI.Utils
{
    /// <summary>
    /// A resource dictionary that loads each source only once. Dictionaries with the same <see cref="Source"/>
    /// share the loaded resources instead of parsing the file again
    /// </summary>
    public class CachedResourceDictionary : ResourceDictionary
    {
        private static Dictionary<Uri, ResourceDictionary> loadedDictionaries = new Dictionary<Uri, ResourceDictionary>();

        private Uri source;

        /// <summary>
        /// The uri of the dictionary to load. When it was loaded before, the loaded dictionary is merged in
        /// </summary>
        public new Uri Source
        {
            get { return this.source; }
            set
            {
                this.source = value;

                if (!loadedDictionaries.TryGetValue(value, out var dictionary))
                {
                    dictionary = new ResourceDictionary { Source = value };
                    loadedDictionaries.Add(value, dictionary);
                }
                this.MergedDictionaries.Add(dictionary);
            }
        }
    }
}
