/*
 * Provides a WPF control that holds one selected parameter and lets the user change it by dropping
 * exactly one parameter onto it or by opening a selection dialog through the component selection
 * service. The SelectedParameter dependency property holds the state. Its change callback raises
 * INotifyPropertyChanged for derived display properties such as component name, parameter name,
 * multi-value source and propagation. Mouse clicks run the pick command according to EditMode. The
 * drag handlers set HasValidDrop while a suitable payload hovers over the control.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.Behaviours;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.ComponentSelection
{
    /// <summary>
    /// Control for picking a parameter
    /// </summary>
    /// <seealso cref="System.Windows.Controls.Control" />
    public class ParameterSelectionControl : Control, INotifyPropertyChanged, IDragCommandSource
    {
        /// <summary>
        /// The currently selected parameter
        /// </summary>
        public SimBaseParameter SelectedParameter
        {
            get { return (SimBaseParameter)GetValue(SelectedParameterProperty); }
            set { SetValue(SelectedParameterProperty, value); }
        }
        /// <summary>
        /// The currently selected parameter
        /// </summary>
        public static readonly DependencyProperty SelectedParameterProperty =
            DependencyProperty.Register(nameof(SelectedParameter), typeof(SimBaseParameter), typeof(ParameterSelectionControl),
                new PropertyMetadata((PropertyChangedCallback)SelectedParameter_Changed));
        /// <summary>
        /// Runs on every value change of SelectedParameter, whether it comes from a binding, a drop
        /// or the pick dialog, and keeps the derived read-only properties in sync, since they have
        /// no dependency properties of their own.
        /// </summary>
        private static void SelectedParameter_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var me = (ParameterSelectionControl)d;
            me.NotifyPropertyChanged(nameof(ComponentName));
            me.NotifyPropertyChanged(nameof(HasParameter));
            me.NotifyPropertyChanged(nameof(ParameterName));
            me.NotifyPropertyChanged(nameof(MultiValueSource));
            me.NotifyPropertyChanged(nameof(Propagation));
        }

        /// <summary>
        /// Provider for the program services
        /// </summary>
        public IServicesProvider ServicesProvider
        {
            get { return (IServicesProvider)GetValue(ServicesProviderProperty); }
            set { SetValue(ServicesProviderProperty, value); }
        }
        /// <summary>
        /// Provider for the program services
        /// </summary>
        public static readonly DependencyProperty ServicesProviderProperty =
            DependencyProperty.Register(nameof(ServicesProvider), typeof(IServicesProvider), typeof(ParameterSelectionControl));


        /// <summary>
        /// Filter for parameters
        /// </summary>
        public IFilter<SimBaseParameter> Filter
        {
            get { return (IFilter<SimBaseParameter>)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }
        /// <summary>
        /// Filter for parameters
        /// </summary>
        public static readonly DependencyProperty FilterProperty =
            DependencyProperty.Register(nameof(Filter), typeof(IFilter<SimBaseParameter>), typeof(ParameterSelectionControl), new PropertyMetadata());


        /// <summary>
        /// True, if a valid drag-drop operation is executed
        /// </summary>
        public bool HasValidDrop
        {
            get { return (bool)GetValue(HasValidDropProperty); }
            set { SetValue(HasValidDropProperty, value); }
        }
        /// <summary>
        /// True, if a valid drag-drop operation is executed
        /// </summary>
        public static readonly DependencyProperty HasValidDropProperty =
            DependencyProperty.Register(nameof(HasValidDrop), typeof(bool), typeof(ParameterSelectionControl), new PropertyMetadata(false));

        /// <summary>
        /// Specifies the mouse interaction with the control, that's used to open the selection window
        /// </summary>
        public SelectionControlEditMode EditMode
        {
            get { return (SelectionControlEditMode)GetValue(EditModeProperty); }
            set { SetValue(EditModeProperty, value); }
        }
        /// <summary>
        /// Specifies the mouse interaction with the control, that's used to open the selection window
        /// </summary>
        public static readonly DependencyProperty EditModeProperty =
            DependencyProperty.Register(nameof(EditMode), typeof(SelectionControlEditMode), typeof(ParameterSelectionControl),
                new PropertyMetadata(SelectionControlEditMode.LeftClick));


        #region Properties

        /// <summary>
        /// Gets the name of the component that's associated with the parameter
        /// </summary>
        /// <value>
        /// The name of the component.
        /// </value>
        public string ComponentName
        {
            get
            {
                if (SelectedParameter != null)
                    return SelectedParameter.Component.Name;
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns true, if a not-null parameter is set
        /// </summary>
        public bool HasParameter
        {
            get { return this.SelectedParameter != null; }
        }

        /// <summary>
        /// Gets the multi-value based on which the parameter is calculated
        /// </summary>
        public SimMultiValue MultiValueSource
        {
            get
            {
                if (HasParameter)
                {
                    // Null is returned both when no parameter is set and when the parameter's
                    // value source is absent or is not a multi-value source.
                    if (this.SelectedParameter.ValueSource is SimMultiValueParameterSource mv_source)
                        return mv_source.ValueField;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the information flow
        /// </summary>
        public SimInfoFlow Propagation
        {
            get
            {
                // Output is reported when nothing is selected, so HasParameter is what
                // distinguishes an empty control from an output parameter.
                if (HasParameter)
                    return SelectedParameter.Propagation;
                return SimInfoFlow.Output;
            }
        }

        /// <summary>
        /// Gets the name of the parameter
        /// </summary>
        public string ParameterName
        {
            get
            {
                // The display name comes from the parameter's name taxonomy entry, localized
                // through TaxonomyLocalizationUtils.
                if (SelectedParameter != null)
                    return TaxonomyLocalizationUtils.GetDisplayName(SelectedParameter.NameTaxonomyEntry);
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Command used to start the parameter selection
        /// </summary>
        public ICommand PickCommand { get; }

        /// <summary>
        /// Command used to start drag-drop operation
        /// </summary>
        public ICommand StartDragCommand => null;
        #endregion

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifyies a property changed
        /// </summary>
        /// <param name="property"></param>
        protected void NotifyPropertyChanged(string property)
        {
            // This event is separate from the dependency property system, and bindings to the
            // plain CLR properties above depend on it to refresh.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        /// <inheritdoc />
        public ParameterSelectionControl()
        {
            // AllowDrop must be enabled for WPF to deliver the drag and drop events handled below
            // to this control.
            AllowDrop = true;

            // The pick command has no CanExecute predicate, and OnPickCommand does nothing when
            // ServicesProvider is null.
            this.PickCommand = new LCommand(x => OnPickCommand());
        }

        #region Drag and Drop

        /// <summary>
        /// A drop is accepted only for a List&lt;SimBaseParameter&gt; payload with exactly one
        /// element, so an empty list or a list of two parameters is rejected.
        /// </summary>
        private bool CanDrop(IDataObject data)
        {
            return data.GetDataPresent(typeof(List<SimBaseParameter>)) &&
                ((List<SimBaseParameter>)data.GetData(typeof(List<SimBaseParameter>))).Count == 1;
        }

        /// <inheritdoc />
        protected override void OnPreviewDragEnter(DragEventArgs e)
        {
            // Effects start at None so an unsuitable payload shows the no-drop cursor. A suitable
            // payload allows copy or move, sets HasValidDrop and marks the event handled so it
            // goes no further.
            e.Effects = DragDropEffects.None;

            if (CanDrop(e.Data))
            {
                e.Effects = DragDropEffects.Copy | DragDropEffects.Move;
                HasValidDrop = true;
                e.Handled = true;
            }

            base.OnPreviewDragEnter(e);
        }

        /// <inheritdoc />
        protected override void OnPreviewDragOver(DragEventArgs e)
        {
            // The same check runs again on each drag-over event, because WPF re-evaluates the
            // effects while the pointer moves over the control.
            e.Effects = DragDropEffects.None;

            if (CanDrop(e.Data))
            {
                e.Effects = DragDropEffects.Copy | DragDropEffects.Move;
                HasValidDrop = true;
                e.Handled = true;
            }

            base.OnPreviewDragOver(e);
        }

        /// <inheritdoc />
        protected override void OnPreviewDragLeave(DragEventArgs e)
        {
            base.OnPreviewDragLeave(e);

            // Leaving the control clears the feedback flag that enter and over set.
            HasValidDrop = false;
        }

        /// <inheritdoc />
        protected override void OnPreviewDrop(DragEventArgs e)
        {
            // The drop is marked handled even when the payload is rejected, so it is consumed here
            // either way.
            e.Handled = true;
            if (e.Data.GetDataPresent(typeof(List<SimBaseParameter>)))
            {
                var parameters = e.Data.GetData(typeof(List<SimBaseParameter>)) as List<SimBaseParameter>;
                // Only a single-parameter list replaces the selection, and that assignment raises
                // the derived property notifications through the change callback.
                if (parameters != null && parameters.Count == 1)
                {
                    SelectedParameter = parameters.First();
                    HasValidDrop = false;
                }
            }

            base.OnPreviewDrop(e);
        }
        #endregion

        #region Mouse interactions
        /// <inheritdoc />
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // In LeftClick mode the dialog opens when the button is released; LeftDoubleClick mode
            // is handled by the double-click override instead.
            if (this.EditMode == SelectionControlEditMode.LeftClick)
                this.PickCommand.Execute(null);

            base.OnMouseLeftButtonUp(e);
        }

        /// <inheritdoc />
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            // The ChangedButton check keeps a right or middle double-click from opening the
            // dialog.
            if (this.EditMode == SelectionControlEditMode.LeftDoubleClick && e.ChangedButton == MouseButton.Left)
                this.PickCommand.Execute(null);

            base.OnMouseDoubleClick(e);
        }
        #endregion

        #region Pick Command

        private void OnPickCommand()
        {
            if (this.ServicesProvider != null)
            {
                // The owning window is passed to the service together with the current selection.
                var parentWindow = Window.GetWindow(this);
                List<IFilter<SimBaseParameter>> filter = null;
                // A single filter is wrapped in a list for the service call; with no filter set,
                // null is passed rather than an empty list.
                if (this.Filter != null) filter = new List<IFilter<SimBaseParameter>> { this.Filter };

                // The current selection is passed as the starting point, and a null result leaves
                // the selection unchanged.
                var selectedParam = this.ServicesProvider.GetService<IComponentSelectionService>().SelectParameter(filter, this.SelectedParameter, parentWindow);
                if (selectedParam != null)
                    this.SelectedParameter = selectedParam;
            }
        }

        #endregion

    }
}
