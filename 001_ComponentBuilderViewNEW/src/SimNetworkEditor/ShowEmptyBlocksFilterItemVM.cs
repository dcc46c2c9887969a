/*
 * A checkable filter item that controls whether a ShowElementWithoutComponent filter sits in the
 * editor's active filters. Only a real change of IsChecked is passed to the editor's
 * HandleFilterChange. AddFilter and RemoveFilter keep at most one such filter in the list.
 */
using SIMULTAN.UI.Filters;
using System.Linq;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    public class ShowEmptyBlocksFilterItemVM : BaseFilterItemVM
    {
        public override string Description
        {
            get { return SIMULTAN.Lang.SIMNW_EDITOR_FILTER_SHOWEMPTYBLOCKS_NAME; }
        }

        private bool isChecked;
        public override bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // Assigning the current value again does nothing, so the editor hears only of real
                // changes.
                if (value != isChecked)
                {
                    isChecked = value;
                    this.EditorVM.HandleFilterChange(this);
                    this.NotifyPropertyChanged(nameof(IsChecked));
                }
            }
        }

        public ShowEmptyBlocksFilterItemVM(SimNetworkEditorWidgetVM editor)
            : base(editor)
        { }

        public override void AddFilter()
        {
            if (!this.EditorVM.ActiveFilters.Any(t => t is ShowElementWithoutComponent))
            {
                this.EditorVM.ActiveFilters.Add(new ShowElementWithoutComponent());
            }
        }

        public override void RemoveFilter()
        {
            var entries = this.EditorVM.ActiveFilters.FirstOrDefault(t => t is ShowElementWithoutComponent);

            if (entries != null)
            {
                this.EditorVM.ActiveFilters.Remove(entries);
            }
        }
    }
}
