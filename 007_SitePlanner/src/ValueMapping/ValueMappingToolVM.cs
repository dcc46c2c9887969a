using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Windows;

namespace SitePlanner.ValueMapping
{
    /// <summary>
    /// The view mode for the value mapping tool
    /// </summary>
    [ContextRibbonGroupAttribute(false)]
    public class ValueMappingToolVM : BaseDockWidgetVM
    {
        private ValueMappingWidgetVM valueMappingWidgetVM;

        /// <summary>
        /// View model associated with the current view
        /// </summary>
        public ValueMappingWidgetVM ValueMappingWidgetVM
        {
            get => valueMappingWidgetVM;
            set 
            {
                if (valueMappingWidgetVM != value) 
                {
                    valueMappingWidgetVM = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private bool isActiveSitePlannerDocument;
        /// <summary>
        /// True, if the active document is a <see cref="SitePlannerVM"/>(or subclass)
        /// </summary>
        public bool IsActiveSitePlannerDocument
        {
            get => isActiveSitePlannerDocument;
            set
            {
                if (isActiveSitePlannerDocument != value)
                {
                    isActiveSitePlannerDocument = value;
                    NotifyPropertyChanged();
                }
            }
        }
        
        /// <summary>
        /// Event for timeline change
        /// </summary>
        public event EventHandler TimelineChanged;

        internal void NotifyTimelineChanged()
        {
            TimelineChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ValueMappingToolVM"/>.
        /// </summary>
        /// <param name="servicesProvider">Provider used to get additional services</param>
        public ValueMappingToolVM(IServicesProvider servicesProvider) : base("ValueMappingToolVM", servicesProvider)
        {

            this.Title = SIMULTAN.Lang.SP_VALUE_MAPPING_TOOL_TITLE;
            // Docks the tool in the bottom tool pane by default.
            this.PreferredPane = "PART_BottomToolPane";
            
            // Until a site-plan document is active the tool shows a mapping view model without a
            // document.
            ValueMappingWidgetVM = new ValueMappingWidgetVM(null, this, servicesProvider);
        }

        /// <summary>
        /// Clean up resources
        /// </summary>
        /// <param name="disposing">True, if the resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {

                // Must match the subscription made in Loaded; it unsubscribes even if Loaded never
                // ran.
                ServiceProvider.GetService<IAnchorablesService>().ActiveDocumentChanged -= ValueMappingToolVM_ActiveDocumentChanged;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The active-document subscription starts here rather than in the constructor, so Loaded
        /// must be called for the tool to follow documents.
        /// </summary>
        public void Loaded()
        {
            ServiceProvider.GetService<IAnchorablesService>().ActiveDocumentChanged += ValueMappingToolVM_ActiveDocumentChanged;
        }

        private void ValueMappingToolVM_ActiveDocumentChanged(object sender, BaseDockWidgetVM doc)
        {
            if(doc is SitePlannerVM spVM)
            {
                // Shares the document's own mapping view model so both show the same state.
                this.ValueMappingWidgetVM = spVM.ValueMappingWidgetVM;
                IsActiveSitePlannerDocument = true;
            }
            else
            {
                // Any other document, or none, gets a fresh empty mapping view model, so earlier
                // site-plan state is not shown.
                this.ValueMappingWidgetVM = new ValueMappingWidgetVM(null, this, ServiceProvider);
                IsActiveSitePlannerDocument = false;
            }
        }
    }
}
