/*
 * The row model for one flattened tree entry: it holds the displayed content, its indent and role,
 * and whether it has children. IsSelected and IsEnabled read and write the content's
 * IFastTreeViewVM, and return false when the content does not implement it. HasItems and Role
 * raise PropertyChanged so bound containers follow them.
 */
using System.ComponentModel;

namespace SIMULTAN.UI.Controls.FastTreeView
{
    public class FastTreeViewItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Must be set before IsSelected is assigned, since that setter reads
        /// Owner.HandleSelectionChanged.
        /// </summary>
        public FastTreeView Owner { get; set; }
        public object Content { get; set; }

        private bool hasItems;

        public bool HasItems
        {
            get { return hasItems; }
            set { if (hasItems != value) { hasItems = value; NotifyPropertyChanged("HasItems"); } }
        }


        private FastTreeViewItemRole role;

        public FastTreeViewItemRole Role
        {
            get { return role; }
            set { if (role != value) { role = value; NotifyPropertyChanged("Role"); } }
        }


        /// <summary>
        /// Copied once into the container's Indent when the list box prepares the row.
        /// </summary>
        public int Indent { get; set; }


        internal void NotifyPropertyChanged(string prop)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }


        public bool IsSelected
        {
            get
            {
                IFastTreeViewVM vm = this.Content as IFastTreeViewVM;
                return vm != null && vm.IsSelected;
            }
            set
            {
                // While the owner has selection handling turned off, writes (including those from
                // the two-way container binding) do not reach the view model.
                if (Owner.HandleSelectionChanged)
                {
                    IFastTreeViewVM vm = this.Content as IFastTreeViewVM;
                    if (vm != null)
                        vm.IsSelected = value;
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                IFastTreeViewVM vm = this.Content as IFastTreeViewVM;
                return vm != null && vm.IsEnabled;
            }
            set
            {
                IFastTreeViewVM vm = this.Content as IFastTreeViewVM;
                if (vm != null)
                    vm.IsEnabled = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
