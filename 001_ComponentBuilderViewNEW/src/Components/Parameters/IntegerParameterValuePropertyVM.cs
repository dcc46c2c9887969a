using ComponentBuilder.ViewNEW.Services;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Users;
using SIMULTAN.Exceptions;
using SIMULTAN.Projects;
using SIMULTAN.Utils;
using System.Collections.Generic;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// VM for project (shared or project) integer values
    /// </summary>
    public class IntegerParameterValuePropertyVM : BaseParameterValuePropertyVM
    {
        /// <summary>
        /// Re-announces Value whenever the wrapped parameter reports its own Value changed,
        /// including changes made outside this view model.
        /// </summary>
        private static readonly Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { nameof(TypedParameter.Value), new List<string>(){ nameof(Value) } },
        };



        private SimIntegerParameter TypedParameter { get { return (SimIntegerParameter)this.Parameter; } }

        /// <summary>
        /// Integer value
        /// </summary>
        public int Value
        {
            get { return TypedParameter.Value; }
            // Writes straight through to the parameter; the change notification comes back from
            // the parameter rather than from this setter.
            set { TypedParameter.Value = value; }
        }

        /// <summary>
        /// Create a new <see cref="IntegerParameterValuePropertyVM"/>
        /// </summary>
        /// <param name="parameter">The edited parameter</param>
        /// <param name="mainWindowVM">The main window VM for internal communication</param>
        /// <param name="usersManager">The users manager</param>
        public IntegerParameterValuePropertyVM(SimIntegerParameter parameter, MainWindowContent.MainWindowVM mainWindowVM,
            SimUsersManager usersManager) : base(parameter, mainWindowVM, usersManager)
        {
        }

        /// <inheritdoc />
        protected override void Parameter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The base handler runs first so shared state is updated before Value is re-announced.
            base.Parameter_PropertyChanged(sender, e);

            if (propertyTranslation.ContainsKey(e.PropertyName))
            {
                propertyTranslation[e.PropertyName].ForEach(x => NotifyPropertyChanged(x));
            }
        }
    }
}
