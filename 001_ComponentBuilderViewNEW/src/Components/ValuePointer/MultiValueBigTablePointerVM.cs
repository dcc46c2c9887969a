/*
 * Presents a pointer to one cell of a big table and edits it through a modal dialog. The displayed
 * text is refreshed whenever the pointer reports a value change. Edit preselects the current cell
 * and shows the dialog owned by the first target's main window. On OK with a valid cell, it writes
 * a new pointer to every target.
 */
using ComponentBuilder.ViewNEW.Components.Parameters;
using SIMULTAN.Data;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Components.ValuePointer
{
    public class MultiValueBigTablePointerVM : BaseMVPointerVM<SimMultiValueBigTableParameterSource>
    {
        public MultiValueBigTablePointerVM(SimMultiValueBigTableParameterSource pointer) : base(pointer)
        {
            pointer.ValueChanged += Pointer_ValueChanged;
        }

        private void Pointer_ValueChanged(object sender, System.EventArgs e)
        {
            NotifyPropertyChanged(nameof(PointerText));
        }

        /// <summary>
        /// Row and column are shown one-based, so the cell at index (0, 2) is formatted with 1 and
        /// 3.
        /// </summary>
        public override string PointerText => string.Format(CultureInfo.InvariantCulture, SIMULTAN.Lang.CM_MVBT_POINTER_TEXT_FORMAT, this.Pointer.Row + 1, this.Pointer.Column + 1);

        public override void Edit(SimMultiValue multiValue, SimMultiValueParameterSource initialPointer, IEnumerable<BaseParameterValuePropertyVM> targets)
        {
            if (targets == null) { throw new ArgumentNullException(nameof(targets) + " may not be null"); }
            if (multiValue == null) { throw new ArgumentNullException(nameof(multiValue) + " may not be null"); }
            // The first target must exist and be non-null because its window becomes the dialog's
            // owner.
            if (targets.FirstOrDefault() == null) { throw new ArgumentException(nameof(targets) + " may not be empty and may not contain null values"); }

            if (!(multiValue is SimMultiValueBigTable table)) { throw new ArgumentException(nameof(multiValue) + " is not a MultiValueBigTable"); }

            // A null initial pointer, or one of another kind, leaves SelectedRow and
            // SelectedColumn at 0.
            var pointer = initialPointer as SimMultiValueBigTableParameterSource;

            var vm = new BigTableValuePointerDialogVM(table);
            if (pointer != null)
            {
                vm.SelectedRow = pointer.Row;
                vm.SelectedColumn = pointer.Column;
            }

            var dialog = new BigTableValuePointerDialog(vm) { Owner = targets.First().MainWindowVM.Window };

            bool? result = dialog.ShowWindowDialog();

            // Cancel leaves all targets unchanged; OK also requires both indices to differ from
            // -1.
            if (result == true)
            {
                if (vm.IsValid)
                {
                    foreach (var target in targets)
                    {
                        // CreatePointer runs once per target, so each target receives its own
                        // pointer instance.
                        target.ValueSource = vm.CreatePointer();
                    }
                }
            }
        }

        /// <summary>
        /// Removes the ValueChanged subscription before the base removes the rename handler.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (!this.IsDisposed)
            {
                this.Pointer.ValueChanged -= Pointer_ValueChanged;
            }
            base.Dispose(isDisposing);
        }
    }
}
