using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Taxonomy;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// Base class for the filters of mapping rules. A filter compares one property of an object with its <see cref="Value"/>
    /// </summary>
    public abstract class SimDataMappingFilterBase : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The value the property is compared with. The type depends on the property
        /// </summary>
        public object Value
        {
            get { return this.value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    NotifyPropertyChanged(nameof(Value));
                }
            }
        }
        private object value;

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes the <see cref="PropertyChanged"/> event
        /// </summary>
        /// <param name="property">The name of the property</param>
        protected void NotifyPropertyChanged(string property)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimDataMappingFilterBase class
        /// </summary>
        /// <param name="value">The value to compare with</param>
        protected SimDataMappingFilterBase(object value)
        {
            this.value = value;
        }

        /// <summary>
        /// Returns the value of the filter as it is stored in a copy (taxonomy entry references are copied)
        /// </summary>
        /// <returns>The copied value</returns>
        private protected object CloneValue()
        {
            if (this.value is SimTaxonomyEntryReference reference)
                return new SimTaxonomyEntryReference(reference);
            return this.value;
        }

        #region Matching helpers

        /// <summary>
        /// Returns True when the text matches the regular expression stored as value (null texts never match)
        /// </summary>
        /// <param name="text">The text</param>
        /// <returns>True when the text matches</returns>
        private protected bool MatchName(string text)
        {
            return text != null && this.Value is Regex regex && regex.IsMatch(text);
        }

        /// <summary>
        /// Returns True when the file carries the tag stored as value (a null value matches every file)
        /// </summary>
        /// <param name="file">The file</param>
        /// <returns>True when the file has the tag</returns>
        private protected bool MatchFileTag(ResourceFileEntry file)
        {
            if (!(this.Value is SimTaxonomyEntryReference tag) || tag.Target == null)
                return true;
            return file != null && file.Tags.Any(x => x.Target == tag.Target);
        }

        #endregion
    }

    /// <summary>
    /// Base class for the filters of mapping rules with the enumeration of the properties they can check
    /// </summary>
    /// <typeparam name="TPropertyEnum">The enumeration of the properties</typeparam>
    public abstract class SimDataMappingFilterBase<TPropertyEnum> : SimDataMappingFilterBase
    {
        /// <summary>
        /// The property the filter checks
        /// </summary>
        public TPropertyEnum Property { get; }

        /// <summary>
        /// Initializes a new instance of the SimDataMappingFilterBase class
        /// </summary>
        /// <param name="property">The property the filter checks</param>
        /// <param name="value">The value to compare with</param>
        protected SimDataMappingFilterBase(TPropertyEnum property, object value) : base(value)
        {
            this.Property = property;
        }
    }
}
