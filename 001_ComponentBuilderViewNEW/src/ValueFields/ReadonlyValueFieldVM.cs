using SIMULTAN.Data.MultiValues;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// A value field in a value field list that can be looked at and selected
    /// </summary>
    public class ReadonlyValueFieldVM : BaseValueFieldListVM, IDisposable
    {
        /// <summary>
        /// The value field
        /// </summary>
        public SimMultiValue Field { get; }

        /// <summary>
        /// The name of the value field
        /// </summary>
        public string Name => Field.Name;

        /// <summary>
        /// Creates a new <see cref="ReadonlyValueFieldVM"/>
        /// </summary>
        /// <param name="field">The value field</param>
        public ReadonlyValueFieldVM(SimMultiValue field)
        {
            if (field == null)
                throw new ArgumentNullException(nameof(field));

            this.Field = field;
            this.Field.PropertyChanged += Field_PropertyChanged;
        }

        private void Field_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SimMultiValue.Name))
                NotifyPropertyChanged(nameof(Name));
        }

        /// <inheritdoc/>
        public override void GetSelectedItems(List<BaseValueFieldListVM> resultList)
        {
            if (IsSelected)
                resultList.Add(this);
        }

        /// <summary>
        /// Detaches the view model from the value field
        /// </summary>
        public virtual void Dispose()
        {
            this.Field.PropertyChanged -= Field_PropertyChanged;
        }
    }
}
