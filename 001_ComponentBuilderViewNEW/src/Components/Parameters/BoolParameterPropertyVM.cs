/*
 * Adds a Value row for boolean parameters on top of the base property view. The row is a
 * BoolParameterValuePropertyVM created in the constructor and disposed with this view. The
 * overridden handler runs the base mapping first and then raises Value when the parameter's Value
 * or ValueSource changes, so the row refreshes both after direct edits and after pointer changes.
 */
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Users;
using SIMULTAN.UI.Controls.PropertyEditor;
using System.Collections.Generic;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// Property view Model for <see cref="SimBoolParameter"/>
    /// </summary>
    public class BoolParameterPropertyVM : BaseParameterPropertyVM
    {
        /// <summary>
        /// Kept apart from the base table; both Value and ValueSource map to Value, since the shown
        /// value depends on either.
        /// </summary>
        private static readonly Dictionary<string, string> propertyTranslation = new Dictionary<string, string>()
        {
            {"Value", "Value" },
            {"ValueSource", "Value" },
        };

        /// <summary>
        /// Gets or sets the value 
        /// </summary>
        [DisplayName("CM_PROP_PARAMETER_VALUE")]
        [Category("CM_PROP_PARAMETER_CATEGORY_VALUE")]
        [LogicalSortKey("A", "B")]
        [EditorTemplate("BoolParameterValuePropertyVM_Editor", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        [ParameterWritePermission(SimParameterOperations.EditValue)]
        public BoolParameterValuePropertyVM Value { get; private set; }

        /// <summary>
        /// Created a new <see cref="BoolParameterPropertyVM"/>
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="isReadOnly"></param>
        public BoolParameterPropertyVM(SimBoolParameter parameter, bool isReadOnly, MainWindowVM mainWindowVM, SimUsersManager usersManager) :
            base(parameter, isReadOnly, mainWindowVM, usersManager)
        {
            // The child row gets the same parameter, main window and users manager as this view.
            this.Value = new BoolParameterValuePropertyVM(parameter, mainWindowVM, usersManager);
        }

        /// <inheritdoc />
        protected override void Parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Parameter_PropertyChanged(sender, e);

            if (propertyTranslation.ContainsKey(e.PropertyName))
            {
                NotifyPropertyChanged(propertyTranslation[e.PropertyName]);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // Disposes the child row before the base class unsubscribes from the parameter.
                this.Value.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
