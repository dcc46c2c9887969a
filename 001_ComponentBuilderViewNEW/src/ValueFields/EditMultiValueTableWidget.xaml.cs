/*
 * Code-behind for the table editor control, together with its view model. The control only loads
 * its XAML. The view model wraps a SimMultiValueField3D and keeps the editor title matching the
 * table's name until it is disposed.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SIMULTAN;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Utils;
using Newtonsoft.Json;
using SIMULTAN.UI;
using Newtonsoft.Json.Converters;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.MultiValueControls;
using Microsoft.Win32;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// Interaktionslogik für EditMultiValueTableWidget.xaml
    /// </summary>
    public partial class EditMultiValueTableWidget : UserControl
    {
        #region Ctor

        public EditMultiValueTableWidget()
        {
            InitializeComponent();
        }
        #endregion
    }

    public class EditMultiValueTableWidgetVM : BaseEditMultiValueVM
    {
        #region Props
        public SimMultiValueField3D Table { get; private set; }
        #endregion

        /// <summary>
        /// The title is formatted once here and again on every Name change. The handler attached
        /// here is removed in Dispose.
        /// </summary>
        public EditMultiValueTableWidgetVM(SimMultiValueField3D table, IServicesProvider services) : base("EditMultiValueTableVM", services)
        {
            this.Table = table;
            this.Table.PropertyChanged += Table_PropertyChanged;
            this.Title = string.Format(Lang.CM_MVT_EDITOR_TITLE_FORMAT, table.Name);
        }

        #region Events
        private void Table_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.Table.Name))
            {
                this.Title = string.Format(Lang.CM_MVT_EDITOR_TITLE_FORMAT, Table.Name);
            }
        }

        /// <summary>
        /// The IsDisposed guard makes the handler removal happen once, and base.Dispose runs on
        /// every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                this.Table.PropertyChanged -= Table_PropertyChanged;
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
