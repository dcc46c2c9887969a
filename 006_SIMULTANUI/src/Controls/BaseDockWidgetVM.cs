using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// Base class of the view models of docked widgets (documents and tool panes). The docking manager shows the
    /// widget with <see cref="Title"/>, places it in the pane named <see cref="PreferredPane"/> and tells it when its tab
    /// is selected (<see cref="OnTabSelected"/>). Closing the widget sets <see cref="IsClosed"/>
    /// </summary>
    public abstract class BaseDockWidgetVM : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// The id of the widget in the saved docking layout
        /// </summary>
        public string ContentId
        {
            get { return this.contentId; }
            set
            {
                this.contentId = value;
                NotifyPropertyChanged(nameof(ContentId));
            }
        }
        private string contentId;

        /// <summary>
        /// The title shown in the tab of the widget
        /// </summary>
        public string Title
        {
            get { return this.title; }
            set
            {
                this.title = value;
                NotifyPropertyChanged(nameof(Title));
            }
        }
        private string title;

        /// <summary>
        /// The name of the pane the widget is placed in when it is opened. When null, or when no pane has this name,
        /// the docking manager chooses the pane
        /// </summary>
        public string PreferredPane
        {
            get { return this.preferredPane; }
            set
            {
                this.preferredPane = value;
                NotifyPropertyChanged(nameof(PreferredPane));
            }
        }
        private string preferredPane = null;

        /// <summary>
        /// True when the widget has the focus. Setting it to True asks the window to activate the widget
        /// </summary>
        public bool IsFocused
        {
            get { return this.isFocused; }
            set
            {
                this.isFocused = value;
                NotifyPropertyChanged(nameof(IsFocused));
            }
        }
        private bool isFocused = false;

        /// <summary>
        /// True while the widget is the active one
        /// </summary>
        public bool IsActive
        {
            get { return this.isActive; }
            set
            {
                if (this.isActive != value)
                {
                    this.isActive = value;
                    NotifyPropertyChanged(nameof(IsActive));
                }
            }
        }
        private bool isActive = false;

        /// <summary>
        /// True when the widget has been closed
        /// </summary>
        public bool IsClosed
        {
            get { return this.isClosed; }
            set
            {
                if (this.isClosed != value)
                {
                    this.isClosed = value;
                    NotifyPropertyChanged(nameof(IsClosed));
                }
            }
        }
        private bool isClosed = false;

        /// <summary>
        /// True when the widget can be opened again after it was closed (with <see cref="OpenCommand"/>)
        /// </summary>
        public bool SupportsReopen
        {
            get { return this.supportsReopen; }
            set
            {
                this.supportsReopen = value;
                NotifyPropertyChanged(nameof(SupportsReopen));
            }
        }
        private bool supportsReopen = false;

        /// <summary>
        /// True when selecting items in the widget shows their properties in the property editor
        /// </summary>
        public bool ShowProperties { get; }

        /// <summary>
        /// The groups of properties of the widget's selection. When the widget <see cref="ShowProperties"/>, setting them
        /// shows them in the property editor of the application (<see cref="IPropertyEditorService"/>); null clears it
        /// </summary>
        public IReadOnlyCollection<PropertyItemsGroup> PropertyGroups
        {
            get { return this.propertyGroups; }
            set
            {
                this.propertyGroups = value;
                NotifyPropertyChanged(nameof(PropertyGroups));

                if (this.ShowProperties)
                {
                    var propertyEditorService = this.ServiceProvider?.GetService<IPropertyEditorService>();
                    if (propertyEditorService != null)
                    {
                        if (value == null)
                            propertyEditorService.ClearItems();
                        else
                            propertyEditorService.SetItems(value);
                    }
                }
            }
        }
        private IReadOnlyCollection<PropertyItemsGroup> propertyGroups = null;

        /// <summary>
        /// The services of the application
        /// </summary>
        public IServicesProvider ServiceProvider { get; }

        /// <summary>
        /// Closes the widget: calls <see cref="OnClosing"/> and sets <see cref="IsClosed"/>
        /// </summary>
        public ICommand CloseCommand { get; }

        /// <summary>
        /// Opens the widget again after it was closed (tool panes are hidden when closed) and focuses it.
        /// Can only be executed when the widget <see cref="SupportsReopen"/>
        /// </summary>
        public ICommand OpenCommand { get; }

        #endregion

        /// <summary>
        /// Creates a new widget that shows the properties of its selection
        /// </summary>
        /// <param name="contentId">The id of the widget in the saved docking layout</param>
        /// <param name="serviceProvider">The services of the application</param>
        protected BaseDockWidgetVM(string contentId, IServicesProvider serviceProvider)
            : this(contentId, true, serviceProvider)
        {
        }

        /// <summary>
        /// Creates a new widget
        /// </summary>
        /// <param name="contentId">The id of the widget in the saved docking layout</param>
        /// <param name="showProperties">True when selecting items in the widget shows their properties in the property editor</param>
        /// <param name="serviceProvider">The services of the application</param>
        protected BaseDockWidgetVM(string contentId, bool showProperties, IServicesProvider serviceProvider)
        {
            this.contentId = contentId;
            this.ShowProperties = showProperties;
            this.ServiceProvider = serviceProvider;

            this.CloseCommand = new LCommand(x =>
            {
                OnClosing();
                this.IsClosed = true;
            });
            this.OpenCommand = new LCommand(x =>
            {
                this.IsClosed = false;
                this.IsFocused = true;
            }, x => this.SupportsReopen);
        }

        /// <summary>
        /// Called when the tab of the widget is selected
        /// </summary>
        public virtual void OnTabSelected()
        {
        }

        /// <summary>
        /// Called when the user closes the widget, before <see cref="IsClosed"/> is set
        /// </summary>
        public virtual void OnClosing()
        {
        }
    }
}
