using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SIMULTAN.Data.Components;
using SIMULTAN.UI.Converter;

namespace SIMULTAN.UI.Controls.TypeEditors
{
	/// <summary>
	/// A VM for the <see cref="CategorySelectionControl"/> presenting a <see cref="SimCategory"/> and a flag if it should be included in the current value
	/// </summary>
	public class CategorySelectionControlCategoryVM : INotifyPropertyChanged
	{
		/// <summary>
		/// Gets the value
		/// </summary>
		public SimCategory Value { get; private set; }
		private bool isChecked;

		/// <summary>
		/// Gets or sets if this category should be included in the value
		/// </summary>
		public bool IsChecked
		{
			get { return isChecked; }
			set
			{
				// This guard stops recursion. AddCategory and RemoveCategory set Values, which
				// runs UpdateValues, which assigns IsChecked again with the same value.
				if (this.IsChecked != value)
				{
					this.isChecked = value;
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChecked)));

					// Checking ORs the category into every selected value. Unchecking clears it
					// from every one.
					if (parent.isUpdatingValues)
					{
						return;
					}
					if (value)
					{
						parent.AddCategory(this.Value);
					}
					else
					{
						parent.RemoveCategory(this.Value);
					}
				}
			}
		}

		/// <summary>
		/// Checks if the Category is allowed
		/// </summary>
		public bool CanSelect { get => !parent.IsReadOnly; }

		/// <summary>
		/// Raised when a property on this object has a new value.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		private CategorySelectionControl parent;

		/// <summary>
		/// Creates a new CategorySelectionControlCategoryVM
		/// </summary>
		/// <param name="value"></param>
		/// <param name="parent"></param>
		public CategorySelectionControlCategoryVM(SimCategory value, CategorySelectionControl parent)
		{
			this.Value = value;
			this.parent = parent;
		}
	}

	/// <summary>
	/// A combo box based control for selecting a <see cref="SimCategory"/>
	/// </summary>
	public class CategorySelectionControl : UserControl
	{
		// All 17 category flags
		private static SimCategory All => (SimCategory)((1 << 17) - 1);

		// Set while UpdateValues syncs the check boxes, so that syncing does not edit the values
		internal bool isUpdatingValues;

		/// <summary>
		/// Gets all selectable categories
		/// </summary>
		public IEnumerable<CategorySelectionControlCategoryVM> AllCategories { get; private set; }

		/// <summary>
		/// The Value DependencyProperty
		/// </summary>
		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register("Values", typeof(IEnumerable<object>), typeof(CategorySelectionControl), new PropertyMetadata(Value_Changed));

		/// <summary>
		/// Gets or sets the value
		/// </summary>
		public IEnumerable<object> Values
		{
			get => (IEnumerable<object>)GetValue(ValueProperty);
			set => SetValue(ValueProperty, value);
		}

		internal IEnumerable<SimCategory> TypedValues
		{
			// Entries that are not SimCategory are skipped. A null Values throws here.
			get => Values.Where(x => x is SimCategory).Select(x => (SimCategory)x);
		}

		/// <summary>
		/// The IsReadOnly DependencyProperty
		/// </summary>
		public static readonly DependencyProperty IsReadOnlyProperty =
			DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(CategorySelectionControl), new PropertyMetadata(false));

		/// <summary>
		/// Gets or sets the IsReadOnly property
		/// </summary>
		public bool IsReadOnly
		{
			get => (bool)GetValue(IsReadOnlyProperty);
			set => SetValue(IsReadOnlyProperty, value);
		}

		/// <summary>
		/// Creates a new CategorySelectionControl
		/// </summary>
		public CategorySelectionControl()
		{
			// One view model is created per key of CategoryToDescriptionConverter.AllCategories, once
			// per control.
			this.AllCategories = CategoryToDescriptionConverter.AllCategories.Keys.Select(x => new CategorySelectionControlCategoryVM(x, this)).ToArray();
		}

		/// <summary>
		/// Updates the values when the Value changed
		/// </summary>
		/// <param name="d"></param>
		/// <param name="e"></param>
		private static void Value_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is CategorySelectionControl cat)
			{
				cat.UpdateValues();
			}
		}

		/// <summary>
		/// Updates the interna state and UI to reflect the given value
		/// </summary>
		private void UpdateValues()
		{
			// Start from all 17 bits set, (1 << 17) - 1 = 131071, and intersect every value. A box
			// is checked only if all values contain it. Example: A|B and B|C leave only B. With no
			// values, every box is checked.
			var tmp = All;
			foreach (var cat in this.TypedValues)
			{
				tmp &= cat;
			}

			isUpdatingValues = true;
			try
			{
				foreach (var item in this.AllCategories)
				{
					item.IsChecked = tmp.HasFlag(item.Value);
				}
			}
			finally
			{
				isUpdatingValues = false;
			}
		}

		/// <summary>
		/// Adds a category
		/// </summary>
		/// <param name="cat">The category</param>
		internal void AddCategory(SimCategory cat)
		{
			// Non-category entries keep their position unchanged. A new list is assigned so the
			// dependency property receives a new value.
			var tmp = Values.ToList();
			for (int i = 0; i < tmp.Count; i++)
			{
				if (tmp[i] is SimCategory catInner)
				{
					tmp[i] = catInner | cat;
				}
			}
			this.Values = tmp;
			UpdateValues();
		}

		/// <summary>
		/// Removes a category
		/// </summary>
		/// <param name="cat">The category</param>
		internal void RemoveCategory(SimCategory cat)
		{
			var tmp = Values.ToList();
			for (int i = 0; i < tmp.Count; i++)
			{
				if (tmp[i] is SimCategory catInner)
				{
					// Only the given flag is cleared. Other categories in each value remain.
					tmp[i] = catInner & (~cat);
				}
			}
			this.Values = tmp;
			UpdateValues();
		}
	}

	/// <summary>
	/// A widget presenting a <see cref="SimCategory"/>
	/// </summary>
	public class CategoryTextBlock : UserControl
	{
		/// <summary>
		/// The Value DependencyProperty
		/// </summary>
		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register("Value", typeof(SimCategory), typeof(CategoryTextBlock), new PropertyMetadata(SimCategory.None));

		/// <summary>
		/// Gets or sets the Value
		/// </summary>
		public SimCategory Value
		{
			get => (SimCategory)GetValue(ValueProperty);
			set => SetValue(ValueProperty, value);
		}
	}
}
