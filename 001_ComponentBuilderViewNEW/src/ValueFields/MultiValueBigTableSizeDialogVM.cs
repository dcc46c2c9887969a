using SIMULTAN;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System.Windows;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// View model of the <see cref="MultiValueBigTableSizeDialog"/>: the new number of rows and columns of a table
    /// </summary>
    public class MultiValueBigTableSizeDialogVM : ViewModelBase
    {
        /// <summary>
        /// The new number of columns
        /// </summary>
        public int Columns
        {
            get { return columns; }
            set { columns = value; NotifyPropertyChanged(nameof(Columns)); }
        }
        private int columns;

        /// <summary>
        /// The new number of rows
        /// </summary>
        public int Rows
        {
            get { return rows; }
            set { rows = value; NotifyPropertyChanged(nameof(Rows)); }
        }
        private int rows;

        private int originalColumns, originalRows;
        private IServicesProvider serviceProvider;

        /// <summary>
        /// Creates a new <see cref="MultiValueBigTableSizeDialogVM"/>
        /// </summary>
        /// <param name="columns">The current number of columns</param>
        /// <param name="rows">The current number of rows</param>
        /// <param name="serviceProvider">The services of the application</param>
        public MultiValueBigTableSizeDialogVM(int columns, int rows, IServicesProvider serviceProvider)
        {
            this.columns = this.originalColumns = columns;
            this.rows = this.originalRows = rows;
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Checks the new size. A table needs at least one row and one column; making it smaller loses values and
        /// has to be confirmed by the user
        /// </summary>
        /// <returns>True when the table can be resized</returns>
        public bool Validate()
        {
            if (Rows < 1 || Columns < 1)
                return false;

            if (Rows < originalRows || Columns < originalColumns)
            {
                var messageService = serviceProvider?.GetService<IMessageService>();
                if (messageService != null)
                    return messageService.ShowMessage(Lang.CM_TABLE_RESIZE_SMALLER_WARNING, MessageBoxButton.YesNo, MessageBoxResult.No,
                        Lang.CM_TABLE_RESIZE_SMALLER_WARNING_TITLE, MessageType.Warning) == MessageBoxResult.Yes;
            }

            return true;
        }
    }
}
