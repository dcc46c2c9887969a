/*
 * A master check-box that copies its checked state to every other item in the editor's Filters
 * list. Each of those items then runs its own setter logic; this setter raises no notification of
 * its own.
 */
namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    public class ShowAllFilterItemVM : BaseFilterItemVM
    {
        public override string Description
        {
            get { return SIMULTAN.Lang.SIMNW_EDITOR_FILTER_SHOWALL_NAME; }
        }

        private bool isChecked;
        public override bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                foreach (BaseFilterItemVM f in this.EditorVM.Filters)
                {
                    // It skips itself, because setting its own IsChecked here would call this
                    // setter again without end.
                    if (!(f is ShowAllFilterItemVM))
                    {
                        f.IsChecked = this.IsChecked;
                    }
                }
            }
        }

        public ShowAllFilterItemVM(SimNetworkEditorWidgetVM editorWidgetVM) : base(editorWidgetVM)
        { }

        public override void AddFilter() //nothing to do here
        {
        }

        public override void RemoveFilter() //nothing to do here
        {
        }
    }
}
