/*
 * Gives a taxonomy editor view model that passes a fixed true as the fourth base constructor
 * argument and forwards the taxonomies, main window VM and services unchanged.
 */
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.Taxonomies
{
    public class ReadonlyTaxonomyEditorWidgetVM : TaxonomyEditorWidgetVM
    {
        public ReadonlyTaxonomyEditorWidgetVM(SimTaxonomyCollection taxonomies, MainWindowVM mainWindowVM, IServicesProvider serviceProvider)
            : base(taxonomies, mainWindowVM, serviceProvider, true)
        {

        }
    }
}
