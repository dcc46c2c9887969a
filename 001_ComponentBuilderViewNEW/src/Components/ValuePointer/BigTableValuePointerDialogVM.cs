/*
 * Holds the row and column picked in the big table dialog and turns them into a cell pointer. A
 * value of -1 in either index means no selection, which makes IsValid false and CreatePointer
 * return null.
 */
using SIMULTAN.Data.MultiValues;

namespace ComponentBuilder.ViewNEW.Components.ValuePointer
{
    public class BigTableValuePointerDialogVM
    {
        public SimMultiValueBigTable Table { get; private set; }

        public int SelectedRow { get; set; }
        public int SelectedColumn { get; set; }

        public BigTableValuePointerDialogVM(SimMultiValueBigTable table)
        {
            this.Table = table;
        }

        public SimMultiValueParameterSource CreatePointer()
        {
            if (!this.IsValid)
            {
                return null;
            }

            return new SimMultiValueBigTableParameterSource(this.Table, this.SelectedRow, this.SelectedColumn);
        }

        public bool IsValid => this.SelectedRow != -1 && this.SelectedColumn != -1;
    }
}
