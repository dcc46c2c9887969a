/*
 * Shared base for the layer tree's view models: it keeps the main window view model and a one-shot
 * disposed flag that subclasses check before releasing their event handlers.
 */
using System;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;

namespace GeometryViewer.View.MainWindow
{
    public abstract class BaseDropDownVM : BaseTreeViewItemVM, IDisposable
    {
        public MainWindowVM ParentVM { get; private set; } 
        
        public BaseDropDownVM(MainWindowVM parentVM)
        {
            this.ParentVM = parentVM;
        }

        /// <summary>
        /// Accepts only items of this type whose IsMatch is true; any other object is filtered out.
        /// </summary>
        public bool FilterView(object x)
        {
            return x is BaseDropDownVM vm && vm.IsMatch;
        }


        #region Dispose

        protected bool IsDisposed { get; private set; }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            IsDisposed = true;
        }

        #endregion
    }
}
