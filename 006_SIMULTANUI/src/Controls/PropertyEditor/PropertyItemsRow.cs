using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using SIMULTAN.UI.Localize;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// One property of all objects of a <see cref="PropertyItemsGroup"/>: shows the value when all objects have the same
    /// value (null otherwise) and writes a new value into all objects
    /// </summary>
    public class PropertyItemsRow : INotifyPropertyChanged, IDisposable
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
        /// The objects whose property the row shows
        /// </summary>
        public List<object> Items { get; }

        /// <summary>
        /// The descriptor of the property for each object
        /// </summary>
        public Dictionary<object, PropertyDescriptor> Descriptors { get; }

        /// <summary>
        /// The category the row belongs to
        /// </summary>
        public PropertyItemsCategory Category { get; }

        /// <summary>
        /// The descriptor of the first object, which gives name, type and attributes
        /// </summary>
        protected PropertyDescriptor FirstDescriptor => this.Descriptors[this.Items[0]];

        /// <summary>
        /// The name of the property
        /// </summary>
        public string Name => this.FirstDescriptor.Name;

        /// <summary>
        /// The name shown: the text of the descriptor's display name (a localization key) in the current language
        /// </summary>
        public virtual string DisplayName
        {
            get
            {
                var key = this.FirstDescriptor.DisplayName;
                return LocExtension.GetResource(key)?.ToString() ?? key;
            }
        }

        /// <summary>
        /// The key by which the rows of a category are sorted (see <see cref="LogicalSortKeyAttribute.Key"/>); the display name when not given
        /// </summary>
        public string SortKey => GetAttribute<LogicalSortKeyAttribute>()?.Key ?? this.DisplayName;

        /// <summary>
        /// The type of the value
        /// </summary>
        public Type ValueType => this.FirstDescriptor.PropertyType;

        /// <summary>
        /// The template that edits the value, or null to take the template of <see cref="ValueType"/>
        /// </summary>
        public EditorTemplateAttribute EditorTemplate => GetAttribute<EditorTemplateAttribute>();

        /// <summary>
        /// Whether the editor of the value is shown expanded (see <see cref="IsExpandedAttribute.IsPropertyExpanded"/>)
        /// </summary>
        public bool IsExpanded => GetAttribute<IsExpandedAttribute>()?.IsPropertyExpanded ?? false;

        /// <summary>
        /// True when the property cannot be written in one of the objects
        /// </summary>
        public virtual bool IsReadOnly => this.Items.Any(x => this.Descriptors[x].IsReadOnly);

        /// <summary>
        /// The value when all objects have the same value, otherwise null. Setting writes the value into all objects
        /// </summary>
        public virtual object Value
        {
            get
            {
                var first = this.Descriptors[this.Items[0]].GetValue(this.Items[0]);
                foreach (var item in this.Items.Skip(1))
                {
                    if (!Equals(first, this.Descriptors[item].GetValue(item)))
                        return null;
                }
                return first;
            }
            set
            {
                foreach (var item in this.Items)
                {
                    var descriptor = this.Descriptors[item];
                    if (!descriptor.IsReadOnly)
                        descriptor.SetValue(item, value);
                }
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The value of the property in each object, in the order of <see cref="Items"/> (editor controls that show all
        /// selected objects at once take these). Setting writes each value into the object at its place
        /// </summary>
        public IEnumerable<object> Values
        {
            get => this.Items.Select(x => this.Descriptors[x].GetValue(x)).ToList();
            set
            {
                var values = value.ToList();
                for (int i = 0; i < this.Items.Count; i++)
                {
                    var descriptor = this.Descriptors[this.Items[i]];
                    if (!descriptor.IsReadOnly)
                        descriptor.SetValue(this.Items[i], values[i]);
                }
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(Value));
            }
        }

        #endregion

        /// <summary>
        /// Creates a new <see cref="PropertyItemsRow"/>
        /// </summary>
        /// <param name="items">The objects (at least one)</param>
        /// <param name="descriptors">The descriptor of the property for each object</param>
        /// <param name="category">The category the row belongs to</param>
        public PropertyItemsRow(List<object> items, Dictionary<object, PropertyDescriptor> descriptors, PropertyItemsCategory category)
        {
            this.Items = items;
            this.Descriptors = descriptors;
            this.Category = category;

            foreach (var item in items)
            {
                var descriptor = descriptors[item];
                descriptor.AddValueChanged(item, Descriptor_ValueChanged);
                if (descriptor is INotifyPropertyChanged changed)
                    changed.PropertyChanged += Descriptor_PropertyChanged;
            }
        }

        /// <summary>
        /// Returns an attribute of the property
        /// </summary>
        /// <typeparam name="T">The type of the attribute</typeparam>
        /// <returns>The attribute, or null when the property has none</returns>
        public T GetAttribute<T>() where T : Attribute
        {
            return this.FirstDescriptor.GetAttribute<T>();
        }

        /// <summary>
        /// Reads the value and the read-only state anew, for example after something the property depends on changed
        /// </summary>
        public void ForceUpdate()
        {
            NotifyPropertyChanged(nameof(Value));
            NotifyPropertyChanged(nameof(Values));
            NotifyPropertyChanged(nameof(IsReadOnly));
        }

        private void Descriptor_ValueChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged(nameof(Value));
            NotifyPropertyChanged(nameof(Values));
        }

        private void Descriptor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ForceUpdate();
        }

        /// <summary>
        /// Removes the event handlers from the descriptors
        /// </summary>
        public virtual void Dispose()
        {
            foreach (var item in this.Items)
            {
                var descriptor = this.Descriptors[item];
                descriptor.RemoveValueChanged(item, Descriptor_ValueChanged);
                if (descriptor is INotifyPropertyChanged changed)
                    changed.PropertyChanged -= Descriptor_PropertyChanged;
            }
        }
    }
}
