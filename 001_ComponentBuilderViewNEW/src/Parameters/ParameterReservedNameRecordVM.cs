using SIMULTAN.UI;
using SIMULTAN.UI.ExtensionMethods;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW.Parameters
{
    /// <summary>
    /// One row of the reserved-names dialog: a name, its definition, a color and whether the name
    /// is shown.
    /// </summary>
    internal class ParameterReservedNameRecordVM 
    {
        public string Name { get; private set; }
        public string Definition { get; private set; }

        public Color PColor { get; private set; }
        public Visibility PNamevisible { get; private set; }

        private Regex highlightRegex;
        public Regex HighlightRegex 
        { 
            get => this.highlightRegex;
            set{ this.highlightRegex = value; }
        }

        public LCommand CopyToClipBoard { get; private set; }


        public ParameterReservedNameRecordVM(string name, string definition, Color color, bool visible = true)
        {
            this.Name = name;
            this.Definition = definition;
            this.PColor = color;
            // Hidden names are collapsed, so they take up no layout space.
            this.PNamevisible = visible ? Visibility.Visible : Visibility.Collapsed;
            this.CopyToClipBoard = new LCommand(x => OnCopyToClipBoard(), x => true);
        }

       

        private void OnCopyToClipBoard()
        {
            string name = this.Name;
            // Only the name goes to the clipboard, as Unicode text; the definition is never
            // copied.
            Clipboard.SetData(DataFormats.UnicodeText, name);
        }
    }
}
