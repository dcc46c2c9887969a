/*
 * A localization markup extension that renders a localized label together with two keyboard
 * shortcuts. Both shortcut keys name properties of UserSettings. FormatOutput resolves them
 * through ShortcutLocExtension.ShortCutText, joins them with the multi-shortcut format, and then
 * wraps the result with the label using the button format.
 */
using SIMULTAN.UI.Localize;
using System;
using XAMLMarkupExtensions.Base;

namespace GeometryViewer.Util
{
    public class MultiShortcutLocExtension : LocExtension
    {
        private string shortcutKey1;
        public string ShortcutKey1
        {
            get { return shortcutKey1; }
            set { shortcutKey1 = value; this.NotifyPropertyChanged("ShortcutKey1"); }
        }

        private string shortcutKey2;
        public string ShortcutKey2
        {
            get { return shortcutKey2; }
            set { shortcutKey2 = value; this.NotifyPropertyChanged("ShortcutKey2"); }
        }

        public MultiShortcutLocExtension(string key, string shortcutKey1, string shortcutKey2) : base(key)
        {
            this.shortcutKey1 = shortcutKey1;
            this.shortcutKey2 = shortcutKey2;
        }

        public override object FormatOutput(TargetInfo endPoint, TargetInfo info)
        {
            var format_button = SIMULTAN.Lang.GEO_SHORTCUT_BUTTON_FORMAT;
            var format_multishortcut = SIMULTAN.Lang.CM_MULTISHORTCUT_FORMAT;

            string button_resource = string.Empty;
            if (Key != null)
                button_resource = LocExtension.GetResource(Key).ToString();

            var shortcut1 = ShortcutLocExtension.ShortCutText(shortcutKey1);
            var shortcut2 = ShortcutLocExtension.ShortCutText(shortcutKey2);

            // Without a resource key, only the two joined shortcuts are returned. An unknown
            // shortcut name has already thrown in ShortCutText before this point, so an invalid
            // name fails at formatting time.
            if (Key == null) return String.Format(format_multishortcut, shortcut1, shortcut2);
            return String.Format(format_button, button_resource, String.Format(format_multishortcut, shortcut1, shortcut2));
        }
    }
}
