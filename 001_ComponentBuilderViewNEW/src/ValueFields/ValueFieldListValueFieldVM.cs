using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// A value field in the value field list of the project, which can be opened in its editor
    /// </summary>
    public class ValueFieldListValueFieldVM : ReadonlyValueFieldVM
    {
        /// <summary>
        /// Opens the editor of the value field
        /// </summary>
        public ICommand EditCommand { get; }

        private ValueFieldListVM valueFieldList;
        private IServicesProvider serviceProvider;

        /// <summary>
        /// Creates a new <see cref="ValueFieldListValueFieldVM"/>
        /// </summary>
        /// <param name="field">The value field</param>
        /// <param name="valueFieldList">The list that shows the value field</param>
        /// <param name="serviceProvider">The services of the application</param>
        public ValueFieldListValueFieldVM(SimMultiValue field, ValueFieldListVM valueFieldList, IServicesProvider serviceProvider)
            : base(field)
        {
            this.valueFieldList = valueFieldList;
            this.serviceProvider = serviceProvider;

            this.EditCommand = new LCommand(x => StartEdit());
        }

        /// <summary>
        /// Opens the editor of the value field, or brings it to the front when it is open already
        /// </summary>
        /// <returns>The view model of the editor</returns>
        public BaseEditMultiValueVM StartEdit()
        {
            var editorService = this.serviceProvider.GetService<IEditorWidgetService>();

            var editor = editorService.Find(this.Field) as BaseEditMultiValueVM;
            if (editor == null)
            {
                switch (this.Field)
                {
                    case SimMultiValueBigTable table:
                        editor = new EditMultiValueBigTableWidgetVM(table, this.valueFieldList.MainWindowVM, this.serviceProvider);
                        break;
                    case SimMultiValueFunction function:
                        editor = new EditMultiValueFunctionWidgetVM(function, this.valueFieldList.ValueFieldManager, this.valueFieldList.MainWindowVM, this.serviceProvider);
                        break;
                    case SimMultiValueField3D field3D:
                        editor = new EditMultiValueTableWidgetVM(field3D, this.serviceProvider);
                        break;
                }
                editorService.Open(this.Field, editor);
            }
            else
                editor.IsFocused = true;

            return editor;
        }
    }
}
