/*
 * Opens a modal dialog over the multi-value collection given at construction, narrowed by the
 * caller's filter, and returns the value field the user picked. Null is returned both when the
 * dialog is cancelled and when it is confirmed without a selection.
 */
using ComponentBuilder.ViewNEW.ValueFields.ValueFieldSelection;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Services
{
    public class ValueFieldSelectionService : IValueFieldSelectionService
    {
        private IServicesProvider serviceProvider;
        private SimMultiValueCollection multiValueCollection;
        private Window defaultOwner;

        public ValueFieldSelectionService(IServicesProvider servicesProvider, SimMultiValueCollection multiValueCollection, Window defaultOwner)
        {
            this.serviceProvider = servicesProvider;
            this.multiValueCollection = multiValueCollection;
            this.defaultOwner = defaultOwner;
        }

        public SimMultiValue SelectValueField(IValueFieldFilter filter, Window owner = null)
        {
            MainWindowContent.MainWindowVM mwvm = serviceProvider.GetService<MainWindowContent.MainWindowVM>();

            SelectValueFieldDialog dialog = new SelectValueFieldDialog(new SelectValueFieldDialogVM(multiValueCollection, filter, serviceProvider));
            // Uses the constructor's default owner when no owner is passed.
            if (owner != null)
                dialog.Owner = owner;
            else
                dialog.Owner = this.defaultOwner;
            // Only an explicit true result counts as confirmation. False or null falls through to
            // the null return.
            if(dialog.ShowWindowDialog() == true)
            {
                if (dialog.VM.SelectedItem != null) return dialog.VM.SelectedItem;
            }

            return null;
        }
    }
}
