/*
 * View-models that expose a parameter's value for editing. The base class listens to the
 * parameter's PropertyChanged and, through a static table, re-raises model property names as its
 * own property names; for example a change to ValueSource or Propagation refreshes
 * IsValueReadonly. Each typed subclass adds its own table for Value and calls the base handler
 * first, so both tables apply. IsValueReadonly and CanAssignValueField combine the parameter's
 * value source, allowed operations and propagation with the current user's write access. Dispose
 * removes the handler that the constructor attaches.
 */
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using SIMULTAN.UI.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Point = System.Windows.Point;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// A ViewModel for editing the value of a parameter
    /// </summary>
    public abstract class BaseParameterValuePropertyVM : ViewModelBase
    {
        /// <summary>
        /// Keys are property names raised by the parameter and values are the view-model names to
        /// raise, e.g. ValueSource raises both ValueSource and IsValueReadonly.
        /// </summary>
        private static readonly Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { nameof(SimBaseParameter.ValueSource), new List<string>() { nameof(ValueSource), nameof(IsValueReadonly) } },
            { nameof(SimBaseParameter.Propagation), new List<string>() { nameof(IsValueReadonly) } }
        };


        /// <summary>
        /// Gives the current user whose role decides write access in IsValueReadonly and
        /// CanAssignValueField.
        /// </summary>
        private SimUsersManager usersManager = null;

        public SimBaseParameter Parameter { get; }
        public MainWindowVM MainWindowVM { get; }
        public SimParameterValueSource ValueSource
        {
            get => Parameter.ValueSource;
            set => Parameter.ValueSource = value;
        }

        public virtual bool IsValueReadonly
        {
            get
            {
                var component = Parameter.Component;
                // Without a component there is no access check; the value is read-only if it has a
                // value source, lacks EditValue, or propagates from a reference.
                if (component == null) { return (Parameter.ValueSource != null || !Parameter.AllowedOperations.HasFlag(SimParameterOperations.EditValue) || Parameter.Propagation == SimInfoFlow.FromReference); }
                else { return (Parameter.ValueSource != null || !component.AccessLocal[usersManager.CurrentUser.Role].Access.HasFlag(SimComponentAccessPrivilege.Write) || !Parameter.AllowedOperations.HasFlag(SimParameterOperations.EditValue) || Parameter.Propagation == SimInfoFlow.FromReference); }
            }
        }

        public BaseParameterValuePropertyVM(SimBaseParameter parameter, MainWindowVM mainWindowVM, SimUsersManager usersManager)
        {
            this.usersManager = usersManager;

            this.MainWindowVM = mainWindowVM;
            Parameter = parameter;
            // This subscription keeps the view-model listening to the parameter until Dispose
            // removes it.
            this.Parameter.PropertyChanged += Parameter_PropertyChanged;
        }

        protected virtual void Parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Names not listed in the table raise nothing here.
            if (propertyTranslation.ContainsKey(e.PropertyName))
            {
                propertyTranslation[e.PropertyName].ForEach(x =>
                {
                    NotifyPropertyChanged(x);
                });
            }
        }

        public bool CanAssignValueField()
        {
            // Enum parameters never accept a value field; for the others, the current user must
            // have Write access to the parameter's component.
            return !(this.Parameter is SimEnumParameter) && this.Parameter.Component.HasAccess(this.usersManager.CurrentUser, SimComponentAccessPrivilege.Write);
        }

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps the handler from being removed twice when Dispose runs
            // more than once.
            if (!IsDisposed) { Parameter.PropertyChanged -= Parameter_PropertyChanged; }

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A viewModel exposing the Boolean property of a boolean parameter
    /// </summary>
    public class BoolParameterValuePropertyVM : BaseParameterValuePropertyVM
    {
        /// <summary>
        /// A separate private table with the same name as the base one; each class's handler reads
        /// its own table.
        /// </summary>
        private static readonly Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { nameof(SimBoolParameter.Value), new List<string>() { nameof(Value) } }
        };

        /// <summary>
        /// The constructor only accepts a SimBoolParameter, so this cast matches the stored
        /// parameter.
        /// </summary>
        private SimBoolParameter TypedParameter => (SimBoolParameter)Parameter;

        public Boolean Value
        {
            get { return TypedParameter.Value; }
            set { TypedParameter.Value = value; }
        }

        public BoolParameterValuePropertyVM(SimBoolParameter parameter, MainWindowVM mainWindowVM, SimUsersManager usersManager)
            : base(parameter, mainWindowVM, usersManager) { }

        protected override void Parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The base handler runs first, so a single event can refresh both the base properties
            // and Value.
            base.Parameter_PropertyChanged(sender, e);
            if (propertyTranslation.ContainsKey(e.PropertyName))
            {
                propertyTranslation[e.PropertyName].ForEach(x =>
                {
                    NotifyPropertyChanged(x);
                });
            }
        }
    }

    /// <summary>
    /// A viewModel exposing the Double property of a Double parameter
    /// </summary>
    public class DoubleParameterValuePropertyVM : BaseParameterValuePropertyVM
    {
        /// <summary>
        /// Maps the parameter's Value change to this view-model's Value.
        /// </summary>
        private static readonly Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { nameof(SimDoubleParameter.Value), new List<string>() { nameof(Value) } }
        };

        /// <summary>
        /// The constructor only accepts a SimDoubleParameter, so this cast matches the stored
        /// parameter.
        /// </summary>
        private SimDoubleParameter TypedParameter => (SimDoubleParameter)Parameter;

        public double Value
        {
            get { return TypedParameter.Value; }
            set { TypedParameter.Value = value; }
        }

        public DoubleParameterValuePropertyVM(SimDoubleParameter parameter, MainWindowVM mainWindowVM, SimUsersManager usersManager)
            : base(parameter, mainWindowVM, usersManager) { }

        protected override void Parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The base call keeps the ValueSource and Propagation updates working alongside Value.
            base.Parameter_PropertyChanged(sender, e);
            if (propertyTranslation.ContainsKey(e.PropertyName))
            {
                propertyTranslation[e.PropertyName].ForEach(x =>
                {
                    NotifyPropertyChanged(x);
                });
            }
        }
    }
}
