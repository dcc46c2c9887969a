using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using XAMLMarkupExtensions.Base;

namespace SIMULTAN.UI.Localize
{
    /// <summary>
    /// Markup extension that shows the localized resource of a key (<c>{loc:Loc KEY}</c>). A key without a
    /// resource shows as the key. The value is written again when the language of the
    /// <see cref="LocalizationProvider"/> changes
    /// </summary>
    public class LocExtension : NestedMarkupExtension, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event
        /// </summary>
        /// <param name="propertyName">The name of the changed property</param>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// The key of the resource
        /// </summary>
        public string Key
        {
            get { return this.key; }
            set
            {
                this.key = value;
                NotifyPropertyChanged(nameof(Key));
            }
        }
        private string key;

        /// <summary>
        /// Creates a new extension
        /// </summary>
        /// <param name="key">The key of the resource</param>
        public LocExtension(string key)
        {
            this.key = key;
            PropertyChangedEventManager.AddHandler(LocalizationProvider.Instance, LocalizationProvider_UICultureChanged,
                nameof(LocalizationProvider.UICulture));
        }

        /// <summary>
        /// Returns the localized resource of a key in the current language
        /// </summary>
        /// <param name="key">The key of the resource</param>
        /// <returns>The resource, or the key itself when there is none</returns>
        public static object GetResource(string key)
        {
            return LocalizationProvider.Instance.GetResource(key);
        }

        /// <summary>
        /// Returns the resource of <see cref="Key"/>: an image for image properties, a text otherwise
        /// </summary>
        /// <param name="endPoint">The property the value ends up in</param>
        /// <param name="info">The property the value is provided for</param>
        /// <returns>The value for the property</returns>
        public override object FormatOutput(TargetInfo endPoint, TargetInfo info)
        {
            if (this.Key == null)
                return null;

            if (typeof(ImageSource).IsAssignableFrom(endPoint.TargetPropertyType))
                return LocalizationProvider.Instance.ResourceToImageSource(this.Key);

            var resource = GetResource(this.Key);
            if (endPoint.TargetPropertyType == typeof(string))
                return resource?.ToString();
            return resource;
        }

        private void LocalizationProvider_UICultureChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateNewValue();
        }
    }
}
