using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// The properties of a set of objects edited together in the <see cref="PropertyEditor"/>: the properties all objects
    /// have are joined into rows (<see cref="PropertyItemsRow"/>), sorted into categories (<see cref="PropertyItemsCategory"/>)
    /// </summary>
    public class PropertyItemsGroup : INotifyPropertyChanged, IDisposable
    {
        #region INotifyPropertyChanged

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event
        /// </summary>
        /// <param name="propertyName">Name of the changed property</param>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Properties

        /// <summary>
        /// The title of the group
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// The key of the group: groups of the same kind of objects have the same key
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// The objects whose properties are edited
        /// </summary>
        public IReadOnlyList<object> Items { get; }

        /// <summary>
        /// Creates the categories and rows. When null, the plain <see cref="PropertyItemsCategory"/> and <see cref="PropertyItemsRow"/> are used
        /// </summary>
        public IPropertyItemsFactory PropertyItemsFactory
        {
            get { return propertyItemsFactory; }
            set
            {
                propertyItemsFactory = value;
                ClearCategories();
                NotifyPropertyChanged(nameof(Categories));
            }
        }
        private IPropertyItemsFactory propertyItemsFactory;

        /// <summary>
        /// The categories of the browsable properties all objects have, in the order of their sort keys
        /// </summary>
        public List<PropertyItemsCategory> Categories
        {
            get
            {
                if (categories == null)
                    BuildCategories();
                return categories;
            }
        }
        private List<PropertyItemsCategory> categories;

        /// <summary>
        /// The commands of the objects: for each command property marked with <see cref="CommandConverterAttribute"/>,
        /// the command of each object. <see cref="ICommandConverter"/>s join them into the command that is run
        /// </summary>
        public Dictionary<string, List<ICommand>> CommandBindings
        {
            get
            {
                if (commandBindings == null)
                    BuildCategories();
                return commandBindings;
            }
        }
        private Dictionary<string, List<ICommand>> commandBindings;

        #endregion

        /// <summary>
        /// Creates a new <see cref="PropertyItemsGroup"/>
        /// </summary>
        /// <param name="title">The title of the group</param>
        /// <param name="key">The key of the group</param>
        /// <param name="items">The objects whose properties are edited</param>
        public PropertyItemsGroup(string title, string key, IEnumerable<object> items)
        {
            this.Title = title;
            this.Key = key;
            this.Items = items.ToList();
        }

        #region Building

        private void BuildCategories()
        {
            this.categories = new List<PropertyItemsCategory>();
            this.commandBindings = new Dictionary<string, List<ICommand>>();
            if (this.Items.Count == 0)
                return;

            // The properties of every object by name; only names all objects have are shown
            var descriptorsByItem = this.Items.Distinct().ToDictionary(
                x => x,
                x => TypeDescriptor.GetProperties(x).Cast<PropertyDescriptor>().GroupBy(d => d.Name).ToDictionary(g => g.Key, g => g.First()));
            var first = descriptorsByItem[this.Items[0]];

            var categoriesByName = new Dictionary<string, PropertyItemsCategory>();
            foreach (var name in first.Keys)
            {
                if (!descriptorsByItem.Values.All(x => x.ContainsKey(name)))
                    continue;

                var descriptors = descriptorsByItem.ToDictionary(x => x.Key, x => x.Value[name]);
                var descriptor = descriptors[this.Items[0]];

                if (descriptor.GetAttribute<CommandConverterAttribute>() != null)
                {
                    this.commandBindings[name] = descriptorsByItem.Keys.Select(x => descriptors[x].GetValue(x) as ICommand)
                        .Where(x => x != null).ToList();
                    continue;
                }

                if (!descriptor.IsBrowsable)
                    continue;

                string categoryName = descriptor.Category;
                if (!categoriesByName.TryGetValue(categoryName, out var category))
                {
                    string categorySortKey = descriptor.GetAttribute<LogicalSortKeyAttribute>()?.Categorie ?? categoryName;
                    category = this.PropertyItemsFactory != null ?
                        this.PropertyItemsFactory.GenerateCategory(categoryName, categorySortKey, this) :
                        new PropertyItemsCategory(categoryName, categorySortKey, this);
                    categoriesByName.Add(categoryName, category);
                }

                var items = descriptorsByItem.Keys.ToList();
                var row = this.PropertyItemsFactory != null ?
                    this.PropertyItemsFactory.GenerateRow(items, descriptors, category) :
                    new PropertyItemsRow(items, descriptors, category);
                category.Rows.Add(row);
            }

            foreach (var category in categoriesByName.Values)
                category.Rows.Sort((x, y) => string.CompareOrdinal(x.SortKey, y.SortKey));
            this.categories.AddRange(categoriesByName.Values.OrderBy(x => x.SortKey, System.StringComparer.Ordinal));
        }

        private void ClearCategories()
        {
            if (this.categories != null)
            {
                this.categories.ForEach(x => x.Dispose());
                this.categories = null;
            }
            this.commandBindings = null;
        }

        /// <summary>
        /// Creates the categories and rows anew, for example after the objects got other properties
        /// </summary>
        public void ForceUpdate()
        {
            ClearCategories();
            NotifyPropertyChanged(nameof(Categories));
            NotifyPropertyChanged(nameof(CommandBindings));
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Disposes the categories and the objects of the group that are disposable
        /// </summary>
        public void Dispose()
        {
            ClearCategories();
            foreach (var item in this.Items.OfType<IDisposable>())
                item.Dispose();
        }

        #endregion
    }
}
