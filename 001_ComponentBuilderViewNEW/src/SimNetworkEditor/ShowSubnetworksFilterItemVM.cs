/*
 * A checkable filter item that adds or removes a single SubnetworksFilter in the editor's active
 * filters. IsChecked reacts only to real changes; it then informs the editor's HandleFilterChange
 * and raises its own property notification.
 */
using System.Collections.Generic;
using System.Linq;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// Filter item for showing subnetworks
    /// </summary>
    public class ShowSubnetworksFilterItemVM : BaseFilterItemVM
    {
        public override string Description
        {
            get { return SIMULTAN.Lang.SIMNW_EDITOR_FILTER_SHOWSUBNETWORKS_NAME; }
        }

        private bool isChecked;
        public override bool IsChecked
        {
            get { return isChecked; }
            set
            {
                if (value != isChecked)
                {
                    isChecked = value;
                    this.EditorVM.HandleFilterChange(this);
                    this.NotifyPropertyChanged(nameof(IsChecked));
                }
            }
        }

        public ShowSubnetworksFilterItemVM(SimNetworkEditorWidgetVM editorWidgetVM) : base(editorWidgetVM)
        { }

        public override void AddFilter()
        {
            // This is a type test: any SubnetworksFilter already present blocks adding a second
            // one, and RemoveFilter takes out only the first one it finds.
            if (!this.EditorVM.ActiveFilters.Any(t => t is ComponentBuilder.ViewNEW.SimNetworkEditor.SubnetworksFilter))
            {
                this.EditorVM.ActiveFilters.Add(new SubnetworksFilter());
            }
        }

        public override void RemoveFilter()
        {
            var entries = this.EditorVM.ActiveFilters.FirstOrDefault(t => t is ComponentBuilder.ViewNEW.SimNetworkEditor.SubnetworksFilter);

            if (entries != null)
            {
                this.EditorVM.ActiveFilters.Remove(entries);
            }
        }
    }
}
