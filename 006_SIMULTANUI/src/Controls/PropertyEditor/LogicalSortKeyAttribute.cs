using System;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// Gives the order in which the property editor shows categories and properties. Categories are
    /// sorted by <see cref="Categorie"/>, the properties inside a category by <see cref="Key"/> (ordinal text order).
    /// A property may carry it more than once; the property editor uses the first one it finds
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class LogicalSortKeyAttribute : Attribute
    {
        /// <summary>
        /// The sort key of the category the property belongs to
        /// </summary>
        public string Categorie { get; }

        /// <summary>
        /// The sort key of the property inside its category
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// Creates a new attribute
        /// </summary>
        /// <param name="Categorie">The sort key of the category the property belongs to</param>
        /// <param name="Key">The sort key of the property inside its category</param>
        public LogicalSortKeyAttribute(string Categorie, string Key)
        {
            this.Categorie = Categorie;
            this.Key = Key;
        }
    }
}
