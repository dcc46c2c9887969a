/*
 * Keeps a lookup from caller keys to editor widgets opened as documents in the main window, so the
 * editor for a key can be found again instead of being reopened. An entry is dropped, its widget
 * disposed and its handler detached either when the widget leaves the documents collection or when
 * it reports being closed. Whichever of these happens first does the work, and the second finds no
 * entry. Changing the project closes every tracked editor.
 */
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Services;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Services
{
    /// <summary>
    /// Service for opening editor widgets
    /// </summary>
    public class EditorWidgetService : IEditorWidgetService
    {
        private MainWindowVM mainWindowVM;
        private Dictionary<object, BaseDockWidgetVM> editors;

        /// <summary>
        /// Creates a new <see cref="EditorWidgetService"/>
        /// </summary>
        public EditorWidgetService(MainWindowVM mainWindowVM)
        {
            this.editors = new Dictionary<object, BaseDockWidgetVM>();
            this.mainWindowVM = mainWindowVM;

            this.mainWindowVM.Documents.CollectionChanged += Documents_CollectionChanged;
            this.mainWindowVM.ProjectChanged += MainWindowVM_ProjectChanged;
        }

        private void MainWindowVM_ProjectChanged(object sender, System.EventArgs e)
        {
            // The values are copied first, since closing can trigger the handlers below, which
            // remove entries from the dictionary.
            foreach (var editor in this.editors.Values.ToList())
                editor.CloseCommand.Execute(null);
        }

        /// <inheritdoc/>
        public BaseDockWidgetVM Find(object key)
        {
            if (editors.ContainsKey(key))
            {
                return editors[key];
            }

            return null;
        }

        /// <inheritdoc/>
        public void Open(object key, BaseDockWidgetVM widget)
        {
            // Dictionary.Add throws for a key that is already present.
            editors.Add(key, widget);

            mainWindowVM.Documents.Add(widget);

            widget.PropertyChanged += Widget_PropertyChanged;

            widget.IsFocused = true;
        }

        private void Documents_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Remove actions are handled; a widget is matched by reference against the
            // tracked values.
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in e.OldItems)
                {
                    if (item is BaseDockWidgetVM vm)
                    {
                        var found = editors.FirstOrDefault(x => x.Value == item);
                        // A missing match yields the default pair, whose key is null, so untracked
                        // documents are left alone.
                        if (found.Key != null)
                        {
                            vm.Dispose();
                            editors.Remove(found.Key);
                            found.Value.PropertyChanged -= Widget_PropertyChanged;
                        }
                    }
                }
            }
        }

        private void Widget_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is BaseDockWidgetVM widget &&
                e.PropertyName == nameof(widget.IsClosed))
            {
                var found = editors.FirstOrDefault(x => x.Value == widget);
                if (found.Key != null)
                {
                    found.Value.Dispose();
                    editors.Remove(found.Key);
                    found.Value.PropertyChanged -= Widget_PropertyChanged;
                }
            }
        }
    }
}
