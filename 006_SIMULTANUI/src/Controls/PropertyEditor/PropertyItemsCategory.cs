using System;
using System.Collections.Generic;
using System.Linq;
using SIMULTAN.UI.Localize;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// The rows of one category of a <see cref="PropertyItemsGroup"/>
    /// </summary>
    public class PropertyItemsCategory : IDisposable
    {
        /// <summary>
        /// The name of the category (a localization key)
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The name shown: the text of <see cref="Name"/> in the current language
        /// </summary>
        public virtual string DisplayName => LocExtension.GetResource(this.Name)?.ToString() ?? this.Name;

        /// <summary>
        /// The key by which the categories are sorted
        /// </summary>
        public string SortKey { get; }

        /// <summary>
        /// The group the category belongs to
        /// </summary>
        public PropertyItemsGroup Group { get; }

        /// <summary>
        /// Whether the category is shown expanded (see <see cref="IsExpandedAttribute.IsCategoryExpanded"/>)
        /// </summary>
        public bool IsExpanded => this.Rows.Select(x => x.GetAttribute<IsExpandedAttribute>()).FirstOrDefault(x => x != null)?.IsCategoryExpanded ?? true;

        /// <summary>
        /// The rows of the category
        /// </summary>
        public List<PropertyItemsRow> Rows { get; } = new List<PropertyItemsRow>();

        /// <summary>
        /// Creates a new <see cref="PropertyItemsCategory"/>
        /// </summary>
        /// <param name="name">The name of the category</param>
        /// <param name="sortKey">The key by which the categories are sorted</param>
        /// <param name="group">The group the category belongs to</param>
        public PropertyItemsCategory(string name, string sortKey, PropertyItemsGroup group)
        {
            this.Name = name;
            this.SortKey = sortKey;
            this.Group = group;
        }

        /// <summary>
        /// Disposes the rows
        /// </summary>
        public void Dispose()
        {
            this.Rows.ForEach(x => x.Dispose());
        }
    }
}
