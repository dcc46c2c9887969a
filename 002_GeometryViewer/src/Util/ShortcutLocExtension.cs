/*
 * A localization markup extension that shows a localized label followed by a keyboard shortcut
 * stored in UserSettings. ShortCutText is shared with MultiShortcutLocExtension: it reads the
 * gesture from the named UserSettings property by reflection and formats it for the current UI
 * culture. Without a resource key, only the shortcut text is produced.
 */
using GeometryViewer.Model;
using SIMULTAN;
using SIMULTAN.UI.Gestures;
using SIMULTAN.UI.Localize;
using System;
using System.Reflection;
using System.Windows.Input;
using XAMLMarkupExtensions.Base;

namespace GeometryViewer.Util
{
    public class ShortcutLocExtension : LocExtension
    {
        private string shortcutKey;
        public string ShortcutKey
        {
            get { return shortcutKey; }
            set { shortcutKey = value; this.NotifyPropertyChanged("ShortcutKey"); }
        }

        public ShortcutLocExtension(string key, string shortcutKey) : base(key)
        {
            this.shortcutKey = shortcutKey;
        }

        public override object FormatOutput(TargetInfo endPoint, TargetInfo info)
        {
            var format_button = SIMULTAN.Lang.GEO_SHORTCUT_BUTTON_FORMAT;

            string button_resource = string.Empty;
            if (Key != null)
                button_resource = LocExtension.GetResource(Key).ToString();

            var shortcut = ShortCutText(shortcutKey);

            if (Key == null) return shortcut;
            return string.Format(format_button, button_resource, shortcut);
        }

        public static string ShortCutText(string shortcutKey)
        {
            // The shortcut key must exactly match a public property name of UserSettings, case
            // included; a misspelled name therefore fails here with an exception when the text is
            // formatted, not at compile time.
            PropertyInfo prop = typeof(UserSettings).GetProperty(shortcutKey);
            if (prop == null)
                throw new Exception(string.Format("Shortcut {0} not found", shortcutKey));

            var command = (InputGesture)prop.GetValue(UserSettings.Instance);

            // A KeyGesture uses its own culture-specific display string, while a SingleKeyGesture
            // holds one bare key, which the shared KeyConverter turns into text. Any other gesture
            // type, or a null property value, reaches the exception below.
            if (command is KeyGesture gesture) return gesture.GetDisplayStringForCulture(LocalizationProvider.Instance.UICulture);
            else if (command is SingleKeyGesture singleGesture) return keyConverter.ConvertToString(null,
                LocalizationProvider.Instance.UICulture, singleGesture.Key);

            throw new Exception("Unsupported shortcut type");
        }

        static KeyConverter keyConverter = new KeyConverter();
    }
}
