/*
 * Base for the check-box entries of the network editor's filter tree: each entry has a display
 * text, a checked state, and methods that add or remove its filter.
 */
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Filters;
using System.ComponentModel;
using System.Windows.Controls;


namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    public abstract class BaseFilterItemVM : BaseTreeViewItemVM, System.IDisposable
    {
        protected SimNetworkEditorWidgetVM EditorVM { get; private set; }

        public abstract string Description { get; }

        public abstract bool IsChecked { get; set; }

        public BaseFilterItemVM(SimNetworkEditorWidgetVM editorWidgetVM)
        {
            this.EditorVM = editorWidgetVM;
        }

        public abstract void AddFilter();

        public abstract void RemoveFilter();

        protected bool IsDisposed { get; private set; }

        /// <summary>
        /// Afterwards EditorVM is null and IsDisposed is true.
        /// </summary>
        public virtual void Dispose()
        {
            this.EditorVM = null;
            this.IsDisposed = true;
        }
    }
}
