using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.Behaviours;
using SIMULTAN.UI.Controls.Windows;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Linq;
using System.Reflection.Emit;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.ComponentSelection
{
    /// <summary>
    /// A component selection element that renders its details and allows selecting another one via an explorer
    /// </summary>
    public class ComponentSelectionControl : Control, System.ComponentModel.INotifyPropertyChanged, IDragCommandSource
    {

        #region Dependency properties
        /// <summary>
        /// The <see cref="DependencyProperty"/> of <see cref="SelectedComponent"/>
        /// </summary>
        public static readonly DependencyProperty SelectedComponentProperty =
            DependencyProperty.Register("SelectedComponent", typeof(SimComponent),
                typeof(ComponentSelectionControl), new PropertyMetadata(SelectedComponent_Changed));

        /// <summary>
        /// Gets or sets the <see cref="SimComponent"/> to show / select
        /// </summary>
        public SimComponent SelectedComponent
        {
            get { return (SimComponent)GetValue(SelectedComponentProperty); }
            set { SetValue(SelectedComponentProperty, value); }
        }

        /// <summary>
        /// ComponentName and HasComponent derive from this dependency property. The control
        /// implements INotifyPropertyChanged itself to announce them.
        /// </summary>
        private static void SelectedComponent_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComponentSelectionControl control = (ComponentSelectionControl)d;
            control.NotifyPropertyChanged(nameof(ComponentName));
            control.NotifyPropertyChanged(nameof(HasComponent));
        }


        /// <summary>
        /// The <see cref="DependencyProperty"/> of <see cref="ServicesProvider"/>
        /// </summary>
        public static readonly DependencyProperty ServicesProviderProperty =
            DependencyProperty.Register("ServicesProvider", typeof(IServicesProvider),
                typeof(ComponentSelectionControl));

        /// <summary>
        /// Gets or sets the <see cref="IServicesProvider"/>
        /// </summary>
        public IServicesProvider ServicesProvider
        {
            get { return (IServicesProvider)GetValue(ServicesProviderProperty); }
            set { SetValue(ServicesProviderProperty, value); }
        }
        #endregion

        /// <summary>
        /// Gets the name of the current component
        /// </summary>
        public String ComponentName
        {
            get
            {
                if (SelectedComponent != null)
                    return SelectedComponent.Name;
                // Returns an empty string rather than null when nothing is selected, so bound text
                // never gets null.
                return string.Empty;
            }
        }

        /// <summary>
        /// Is a component selected?
        /// </summary>
        public bool HasComponent => SelectedComponent != null;

        /// <summary>
        /// Command to display the component picker
        /// </summary>
        public ICommand PickCommand { get; }

        /// <inheritdoc/>
        public System.Windows.Input.ICommand StartDragCommand => null;

        #region INotifyPropertyChanged

        /// <summary>
        /// Inherited from <see cref="System.ComponentModel.INotifyPropertyChanged"/>
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies the UI that a property changed
        /// </summary>
        /// <param name="property">The changed property</param>
        protected void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(property));
        }
        #endregion


        /// <summary>
        /// Creates a new empty <see cref="ComponentSelectionControl"/>
        /// </summary>

        public ComponentSelectionControl()
        {
            // The command is created per instance so that it acts on this control's own dependency
            // properties.
            PickCommand = new LCommand(x => OnPickCommand());
        }


        #region Commands
        private void OnPickCommand()
        {
            // Without a ServicesProvider the pick command does nothing.
            if (ServicesProvider != null)
            {
                // The hosting window becomes the picker's owner. The result can be null when the
                // control is not inside a window.
                var window = Window.GetWindow(this);

                // The current component is passed in so the picker can start from it.
                var selectedItem = ServicesProvider.GetService<IComponentSelectionService>().SelectComponent(null, SelectedComponent, window);
                // A null result, such as a cancelled picker, keeps the current selection. Setting
                // a new value triggers SelectedComponent_Changed.
                if (selectedItem != null)
                    SelectedComponent = selectedItem;
            }
        }
        #endregion
    }
}
