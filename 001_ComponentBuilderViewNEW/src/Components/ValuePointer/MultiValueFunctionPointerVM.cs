/*
 * Presents a pointer to a value on a named graph of a multi-value function and edits it through
 * the function dialog. The text shows the graph name and X value and is refreshed on each
 * ValueChanged of the pointer. Edit checks its arguments and prefills the dialog. When the dialog
 * is confirmed, it assigns a new pointer to every target.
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
    public class MultiValueFunctionPointerVM : BaseMVPointerVM<SimMultiValueFunctionParameterSource>
    {
        /// <summary>
        /// Only the graph name and X appear in the text; Y is not shown.
        /// </summary>
        public override string PointerText
            => string.Format(CultureInfo.InvariantCulture, SIMULTAN.Lang.CM_MVF_POINTER_TEXT_FORMAT, Pointer.GraphName, Pointer.AxisValueX);

        public MultiValueFunctionPointerVM(SimMultiValueFunctionParameterSource pointer) : base(pointer)
        {
            this.Pointer.ValueChanged += Pointer_ValueChanged;
        }

        private void Pointer_ValueChanged(object sender, System.EventArgs e)
        {
            NotifyPropertyChanged(nameof(PointerText));
        }

        public override void Edit(SimMultiValue multiValue, SimMultiValueParameterSource initialPointer, IEnumerable<BaseParameterValuePropertyVM> targets)
        {
            if (targets == null) { throw new ArgumentNullException(nameof(targets) + " may not be null"); }
            if (multiValue == null) { throw new ArgumentNullException(nameof(multiValue) + " may not be null"); }
            // The first target must exist and be non-null because its window becomes the dialog's
            // owner.
            if (targets.FirstOrDefault() == null) { throw new ArgumentException(nameof(targets) + " may not be empty and may not contain null values"); }

            if (!(multiValue is SimMultiValueFunction f)) { throw new ArgumentException(nameof(multiValue) + " is not a SimMultiValueFunction"); }

            var pointer = initialPointer as SimMultiValueFunctionParameterSource;

            var vm = new FunctionValuePointerDialogVM(f);
            // Only X and the graph name are copied from the old pointer; ValuePointerY starts at
            // 0.
            if (pointer != null)
            {
                vm.ValuePointerX = pointer.AxisValueX;
                vm.GraphName = pointer.GraphName;
            }

            var dialog = new FunctionValuePointerDialog(vm) { Owner = targets.First().MainWindowVM.Window };

            var result = dialog.ShowWindowDialog();

            // On OK, every target gets its own pointer built from the dialog values; cancel leaves
            // all targets untouched.
            if (result == true)
            {
                foreach (var target in targets)
                {
                    target.ValueSource = vm.CreatePointer();
                }
            }
        }

        /// <summary>
        /// Drops the ValueChanged subscription, then lets the base remove the rename handler.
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
