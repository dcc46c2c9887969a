/*
 * Presents a pointer to a point in a 3D multi-value field, given by its X, Y and Z axis values,
 * and edits it through a modal dialog. Value changes of the pointer refresh the displayed text.
 * Edit prefills the dialog from the current pointer and, on OK, assigns a new pointer to each
 * target.
 */
using ComponentBuilder.ViewNEW.Components.Parameters;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Components.ValuePointer
{
    public class MultiValueField3DPointerVM : BaseMVPointerVM<SimMultiValueField3DParameterSource>
    {
        public MultiValueField3DPointerVM(SimMultiValueField3DParameterSource pointer) : base(pointer)
        {
            pointer.ValueChanged += Pointer_ValueChanged;
        }

        private void Pointer_ValueChanged(object sender, System.EventArgs e)
        {
            NotifyPropertyChanged(nameof(PointerText));
        }

        /// <summary>
        /// Axis values are formatted with the invariant culture, so the text does not depend on the
        /// user's locale.
        /// </summary>
        public override string PointerText
            => string.Format(CultureInfo.InvariantCulture, SIMULTAN.Lang.CM_MVT_POINTER_TEXT_FORMAT, Pointer.AxisValueX, Pointer.AxisValueY, Pointer.AxisValueZ);

        public override void Edit(SimMultiValue multiValue, SimMultiValueParameterSource initialPointer, IEnumerable<BaseParameterValuePropertyVM> targets)
        {
            if (targets == null) { throw new ArgumentNullException(nameof(targets) + " may not be null"); }
            if (multiValue == null) { throw new ArgumentNullException(nameof(multiValue) + " may not be null"); }

            var field = multiValue as SimMultiValueField3D;
            // The as-cast above gives null for other types; this check turns that case into an
            // argument error before any dialog is built.
            if (!(multiValue is SimMultiValueField3D)) { throw new ArgumentException(nameof(multiValue) + " is not of type SimMultiValueField3D"); }

            var vm = new MultiValueField3DPointerDialogVM(field);

            // Without a matching initial pointer, the dialog starts at 0, 0, 0.
            var pointer = initialPointer as SimMultiValueField3DParameterSource;
            if (pointer != null)
            {
                vm.ValuePointerX = pointer.AxisValueX;
                vm.ValuePointerY = pointer.AxisValueY;
                vm.ValuePointerZ = pointer.AxisValueZ;
            }

            // The first target's main window owns the dialog; an empty targets collection makes
            // First throw here.
            var dialog = new MultiValueField3DPointerDialog(vm) { Owner = targets.First().MainWindowVM.Window };

            var result = dialog.ShowWindowDialog();

            // Each target gets a separately created pointer, and cancel changes nothing.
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
